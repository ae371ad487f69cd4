// Stand-in for UnityEngine.Transform (Unity 4): the hierarchy of GameObjects and their position,
// rotation and scale, local and in the world.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;

		internal Transform() { }

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		public Vector3 localPosition
		{
			get { return localPos; }
			set { localPos = value; }
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPos : parentTransform.PointToWorld(localPos); }
			set { localPos = parentTransform == null ? value : parentTransform.PointToLocal(value); }
		}

		public Quaternion localRotation
		{
			get { return localRot; }
			set { localRot = value; }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRot : Quaternion.Mul(parentTransform.rotation, localRot); }
			set { localRot = parentTransform == null ? value : Quaternion.Mul(Quaternion.Inverse(parentTransform.rotation), value); }
		}

		public Vector3 localEulerAngles
		{
			get { return localRot.eulerAngles; }
			set { localRot = Quaternion.Euler(value); }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localScale
		{
			get { return localScl; }
			set { localScl = value; }
		}

		Vector3 WorldScale => parentTransform == null ? localScl : Mul(parentTransform.WorldScale, localScl);

		static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

		static float Div(float a, float b) => b == 0f ? 0f : a / b;

		// A point given in this transform's space, in world space.
		Vector3 PointToWorld(Vector3 p)
		{
			Vector3 q = localPos + localRot * Mul(localScl, p);
			return parentTransform == null ? q : parentTransform.PointToWorld(q);
		}

		Vector3 PointToLocal(Vector3 world)
		{
			Vector3 p = (parentTransform == null ? world : parentTransform.PointToLocal(world)) - localPos;
			p = Quaternion.Inverse(localRot) * p;
			return new Vector3(Div(p.x, localScl.x), Div(p.y, localScl.y), Div(p.z, localScl.z));
		}

		// Turns about the local axes, z then x then y.
		public void Rotate(float xAngle, float yAngle, float zAngle) => localRot = Quaternion.Mul(localRot, Quaternion.Euler(xAngle, yAngle, zAngle));

		// Turns about an axis given in local space, by degrees.
		public void Rotate(Vector3 axis, float angle) => localRot = Quaternion.Mul(localRot, Quaternion.AngleAxis(angle, axis));

		// Unity 4's older form: about a local axis, by radians.
		public void RotateAroundLocal(Vector3 axis, float angle) => Rotate(axis, angle * Mathf.Rad2Deg);

		// Moves along the local axes (unscaled).
		public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);

		// Points the forward (z) axis at the target, keeping up towards world up.
		public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.parentTransform != null) t = t.parentTransform;
				return t;
			}
		}

		public int childCount => children.Count;

		public int GetChildCount() => children.Count;

		public Transform GetChild(int index) => children[index];

		// A child by name, or a path of names separated by '/'; inactive children are found too.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in t.children)
					if (child.go.name == part) { next = child; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name) => Find(name);

		public IEnumerator GetEnumerator()
		{
			for (int i = 0; i < children.Count; i++) yield return children[i];
		}

		internal void SetParent(Transform value, bool keepWorld)
		{
			if (value == parentTransform) return;
			for (Transform t = value; t != null; t = t.parentTransform)
				if (t == this) { Debug.LogError("Cannot make " + name + " a child of itself"); return; }
			bool was = go.activeInHierarchy;
			Vector3 worldPos = position, worldScale = WorldScale;
			Quaternion worldRot = rotation;
			parentTransform?.children.Remove(this);
			parentTransform = value;
			value?.children.Add(this);
			if (keepWorld)
			{
				position = worldPos;
				rotation = worldRot;
				Vector3 s = value == null ? Vector3.one : value.WorldScale;
				localScl = new Vector3(Div(worldScale.x, s.x), Div(worldScale.y, s.y), Div(worldScale.z, s.z));
			}
			Engine.ActiveChanged(go, was);
		}

		internal static void CopyLocalPose(Transform from, Transform to)
		{
			to.localPos = from.localPos;
			to.localRot = from.localRot;
			to.localScl = from.localScl;
		}

		// For a copy at the root: the original's place in the world.
		internal static void CopyWorldPose(Transform from, Transform to)
		{
			to.localPos = from.position;
			to.localRot = from.rotation;
		}
	}
}
