// Stand-in for UnityEngine.Component (Unity 4): a part attached to a GameObject; its lookups go
// through that GameObject.
using System;

namespace UnityEngine
{
	public partial class Component : Object
	{
		internal GameObject go;
		// Lifecycle state: Awake called, Start called, OnEnable delivered (and not yet OnDisable).
		internal bool awoken, started, enableSent;

		public GameObject gameObject => go;

		public Transform transform => go?.transformComponent;

		public override string name
		{
			get { return go != null ? go.name : base.name; }
			set { if (go != null) go.name = value; else base.name = value; }
		}

		public string tag
		{
			get { return go.tag; }
			set { go.tag = value; }
		}

		public T GetComponent<T>() where T : Component => go.GetComponent<T>();

		public Component GetComponent(Type type) => go.GetComponent(type);

		public T[] GetComponents<T>() where T : Component => go.GetComponents<T>();

		public T GetComponentInChildren<T>() where T : Component => go.GetComponentInChildren<T>();

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component =>
			go.GetComponentsInChildren<T>(includeInactive);

		public void SendMessage(string methodName) => go.SendMessage(methodName);

		public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
	}
}
