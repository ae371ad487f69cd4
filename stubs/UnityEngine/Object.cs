// Stand-in for UnityEngine.Object (Unity 4): the base of what the engine owns. A destroyed object
// equals null and converts to false; Instantiate deep-copies; Destroy takes effect at the frame's end.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed, beingDestroyed, dontDestroyOnLoad;

		public Object() { }

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value ?? ""; }
		}

		internal static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

		public static implicit operator bool(Object exists) => Alive(exists);

		public static bool operator ==(Object x, Object y)
		{
			if (ReferenceEquals(x, null)) return !Alive(y);
			if (ReferenceEquals(y, null)) return !Alive(x);
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) => !(x == y);

		public override bool Equals(object other) => other is Object o ? this == o : other == null && !Alive(this);

		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

		public override string ToString() => name + " (" + GetType().FullName + ")";

		internal Object ShallowCopy() => (Object)MemberwiseClone();

		public static Object Instantiate(Object original) => Cloner.Instantiate(original, null, null);

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
			Cloner.Instantiate(original, position, rotation);

		public static void Destroy(Object obj) => Destroy(obj, 0f);

		public static void Destroy(Object obj, float t)
		{
			if (!ReferenceEquals(obj, null)) Engine.QueueDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);

		public static void DontDestroyOnLoad(Object target)
		{
			if (!ReferenceEquals(target, null)) target.dontDestroyOnLoad = true;
		}

		// Components (or GameObjects) on active scene objects; the array has the asked element type.
		public static Object[] FindSceneObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in Engine.scene)
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c)) found.Add(c);
			}
			Object[] result = (Object[])Array.CreateInstance(type, found.Count);
			found.CopyTo(result);
			return result;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindSceneObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
	}
}
