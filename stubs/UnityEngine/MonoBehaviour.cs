// Stand-in for UnityEngine.MonoBehaviour (Unity 4): the base of the game's scripts; the engine
// calls their Awake/OnEnable/Start/FixedUpdate/Update/LateUpdate/OnGUI/OnDisable/OnDestroy and
// runs their coroutines.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

		// Starts the named method (private ones too) as a coroutine.
		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Engine.FindMessage(GetType(), methodName, null);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return Engine.StartCoroutine(this, null);
			}
			return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, null));
		}
	}
}
