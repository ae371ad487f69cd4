// Stand-in for UnityEngine.Animator (Unity 4): holds its parameters, layer weights and look-at; no state machine runs. The state it reports is set by the start or a test, and with root motion it moves its object by the walkSpeed and strafeSpeed parameters.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, int> integers = new Dictionary<string, int>();
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		readonly Dictionary<int, int> states = new Dictionary<int, int>();
		internal readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();
		internal Vector3 lookAtPosition;
		internal float lookAtWeight;

		public bool applyRootMotion = true;
		public float speed { get; set; } = 1f;

		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;
		public void SetInteger(string name, int value) { integers[name] = value; }
		public int GetInteger(string name) => integers.TryGetValue(name, out int v) ? v : 0;
		public void SetBool(string name, bool value) { bools[name] = value; }
		public void SetLayerWeight(int layerIndex, float weight) { layerWeights[layerIndex] = weight; }
		public void SetLookAtPosition(Vector3 lookAtPosition) { this.lookAtPosition = lookAtPosition; }
		public void SetLookAtWeight(float weight) { lookAtWeight = weight; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
			new AnimatorStateInfo(states.TryGetValue(layerIndex, out int hash) ? hash : 0);

		// Feeding: the state a layer is in, by full name ("HitLayer.HitState").
		public void SetCurrentState(int layerIndex, string stateName) { states[layerIndex] = StringToHash(stateName); }

		// FNV-1a of the UTF-16 code units: stable from run to run.
		public static int StringToHash(string name)
		{
			uint h = 2166136261;
			foreach (char ch in name)
				h = (h ^ ch) * 16777619;
			return (int)h;
		}

		// Called by Engine.Step each frame after Update: root motion moves the object along its forward by walkSpeed and its right by strafeSpeed (units per second), at the animator's speed.
		internal static void UpdateAll()
		{
			foreach (Object o in FindSceneObjectsOfType(typeof(Animator)))
			{
				Animator a = (Animator)o;
				if (!a.enabled || !a.applyRootMotion || !a.gameObject.activeInHierarchy)
					continue;
				Transform t = a.transform;
				Vector3 step = t.rotation * new Vector3(a.GetFloat("strafeSpeed"), 0f, a.GetFloat("walkSpeed"));
				t.position += step * (a.speed * Time.deltaTime);
			}
		}
	}
}
