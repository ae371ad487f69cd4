// Stand-in for UnityEngine.GameObject (Unity 4): a named, tagged holder of components in the
// Transform hierarchy; active or not; found by name; reached by SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed partial class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal readonly Transform transformComponent;
		internal bool activeState = true;
		internal readonly bool inScene;
		string tagName = "Untagged";

		public GameObject(string name) : this(name, true) { }

		// scene false: a prefab asset, which gets no lifecycle calls and is not found in the scene.
		internal GameObject(string name, bool scene)
		{
			this.name = name;
			inScene = scene;
			transformComponent = (Transform)Engine.Attach(this, typeof(Transform));
			if (scene) Engine.scene.Add(this);
		}

		public Transform transform => transformComponent;

		public GameObject gameObject => this;

		public string tag
		{
			get { return tagName; }
			set { tagName = value; }
		}

		public bool activeSelf => activeState;

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transformComponent; t != null; t = t.parentTransform)
					if (!t.go.activeState) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (activeState == value) return;
			bool was = activeInHierarchy;
			activeState = value;
			Engine.ActiveChanged(this, was);
		}

		public T AddComponent<T>() where T : Component => (T)Engine.Add(this, typeof(T));

		// The class is looked up by name in the loaded assemblies.
		public Component AddComponent(string className)
		{
			Type type = Engine.FindComponentType(className);
			if (type == null)
			{
				Debug.LogError("AddComponent: no component class named " + className);
				return null;
			}
			return Engine.Add(this, type);
		}

		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>() where T : Component
		{
			var found = new List<T>();
			foreach (Component c in components)
				if (c is T t) found.Add(t);
			return found.ToArray();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}

		// Depth first, this object first; objects inactive in the hierarchy are skipped unless asked.
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
		{
			var found = new List<T>();
			if (includeInactive || activeInHierarchy) Collect(this, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> found) where T : Component
		{
			foreach (Component c in go.components)
				if (c is T t) found.Add(t);
			foreach (Transform child in go.transformComponent.children)
				if (includeInactive || child.go.activeState) Collect(child.go, includeInactive, found);
		}

		// An active scene object by name; a name with '/' is a path ("/Root/Child" starts at a root).
		public static GameObject Find(string name)
		{
			string[] parts = name.Trim('/').Split('/');
			string rest = parts.Length > 1 ? string.Join("/", parts, 1, parts.Length - 1) : null;
			foreach (GameObject go in Engine.scene)
			{
				if (go.destroyed || go.name != parts[0] || !go.activeInHierarchy) continue;
				if (name.StartsWith("/") && go.transformComponent.parentTransform != null) continue;
				Transform t = rest == null ? go.transformComponent : go.transformComponent.Find(rest);
				if (t != null && t.go.activeInHierarchy) return t.go;
			}
			return null;
		}

		public void SendMessage(string methodName) => SendMessage(methodName, null);

		// Calls the named method (private ones too) on every component of this active object.
		public void SendMessage(string methodName, object value)
		{
			if (destroyed || !activeInHierarchy) return;
			foreach (Component c in components.ToArray())
			{
				if (c.destroyed) continue;
				MethodInfo m = Engine.FindMessage(c.GetType(), methodName, value);
				if (m == null) continue;
				object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
				Engine.Invoke(c, m, args);
			}
		}
	}
}
