// Not a Unity class: the frame loop and settings of the engine stand-in, driven by the start
// (player/) and the tests. Engine.Step() runs one frame: the Destroys of input fed between frames,
// pending Starts, FixedUpdate, Update, root motion, coroutines, LateUpdate, OnGUI, the Destroys due,
// then the frame's input expires. It also keeps the scene and the lifecycle; the app's pause and
// resume (ApplicationPause) and quit are sent from here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal const float FrameTime = 0.02f;

		/// <summary>Application.persistentDataPath (env GAME_DATA_PATH, default "persistent" beside the program).</summary>
		public static string DataPath { get; set; } = Setting("GAME_DATA_PATH", "persistent");

		/// <summary>The assets folder (env GAME_ASSETS_PATH, default "Assets" beside the program).</summary>
		public static string AssetsPath { get; set; } = Setting("GAME_ASSETS_PATH", "Assets");

		/// <summary>Debug.isDebugBuild (env GAME_DEBUG_BUILD=1).</summary>
		public static bool DebugBuild { get; set; } = System.Environment.GetEnvironmentVariable("GAME_DEBUG_BUILD") == "1";

		/// <summary>Set when the game calls Application.Quit.</summary>
		public static bool QuitRequested { get; internal set; }

		/// <summary>Exceptions thrown by game code that the engine called (logged, as Unity does, and kept here).</summary>
		public static IReadOnlyList<Exception> Exceptions => exceptions;

		internal static readonly List<GameObject> scene = new List<GameObject>();
		static readonly List<Component> live = new List<Component>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(Object obj, double due)> destroyQueue = new List<(Object, double)>();
		static readonly List<Exception> exceptions = new List<Exception>();
		static int frame;
		static double fixedTime;

		static string Setting(string variable, string folder) =>
			System.Environment.GetEnvironmentVariable(variable) is string s && s.Length > 0 ? s : Path.Combine(AppContext.BaseDirectory, folder);

		/// <summary>Runs one frame.</summary>
		public static void Step()
		{
			// What a fed input (a click between frames) destroyed goes at the end of that input's frame, as in Unity.
			RunDestroys();
			frame++;
			Time.realtime += FrameTime;
			Time.now += FrameTime * Time.timeScale;
			RunStarts();
			fixedTime += FrameTime * Time.timeScale;
			while (Time.fixedDeltaTime > 0f && fixedTime >= Time.fixedDeltaTime - 1e-6)
			{
				fixedTime -= Time.fixedDeltaTime;
				Time.inFixedStep = true;
				Broadcast("FixedUpdate");
				Time.inFixedStep = false;
			}
			Broadcast("Update");
			Animator.UpdateAll();
			RunCoroutines();
			Broadcast("LateUpdate");
			Broadcast("OnGUI");
			RunDestroys();
			Input.EndFrame();
			scene.RemoveAll(g => g.destroyed);
			live.RemoveAll(c => c.destroyed);
		}

		/// <summary>Runs frames for the given time (frames of 0.02 s).</summary>
		public static void Run(float seconds)
		{
			for (int n = (int)Math.Round(seconds / FrameTime); n > 0; n--) Step();
		}

		/// <summary>The prefab asset at a path under AssetsPath, e.g. "Prefabs/Managers" (not in the scene:
		/// Object.Instantiate it); null if there is no such file.</summary>
		public static GameObject LoadPrefab(string path)
		{
			if (path.EndsWith(".prefab")) path = path.Substring(0, path.Length - 7);
			string file = Resources.FindFile(AssetsPath, path, typeof(GameObject));
			return file == null ? null : (GameObject)Resources.LoadFile(file);
		}

		/// <summary>Destroys the scene and clears the engine's statics (time, caches, stored prefs).</summary>
		public static void Reset()
		{
			foreach (GameObject go in scene.ToArray())
				if (go.transformComponent.parentTransform == null) DestroyNow(go);
			scene.Clear();
			live.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			frame = 0;
			fixedTime = 0;
			Time.Reset();
			PlayerPrefs.Forget();
			Resources.Forget();
			QuitRequested = false;
			Application.targetFrameRate = -1;
			Screen.lockCursor = false;
			Input.Reset();
			exceptions.Clear();
		}

		internal static void Quit()
		{
			foreach (Component c in live.ToArray())
				if (!c.destroyed) Send(c, "OnApplicationQuit");
			QuitRequested = true;
		}

		/// <summary>The OS sends the app to the background (true) or brings it back (false): OnApplicationPause to every active object.</summary>
		public static void ApplicationPause(bool paused)
		{
			foreach (GameObject go in scene.ToArray())
				go.SendMessage("OnApplicationPause", paused);
		}

		internal static void Report(Exception e)
		{
			exceptions.Add(e);
			string text = e.ToString();
			int cut = text.IndexOf("\n   at System.Reflection.");
			Debug.Write(cut > 0 ? text.Substring(0, cut) : text);
		}

		// ---- components and lifecycle ----

		internal static Component Attach(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = go;
			go.components.Add(c);
			return c;
		}

		internal static Component Add(GameObject go, Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (r.m_Type0 != null && go.GetComponent(r.m_Type0) == null) Add(go, r.m_Type0);
			Component c = Attach(go, type);
			if (go.inScene && go.activeInHierarchy) Awaken(c);
			return c;
		}

		static bool IsEnabled(Component c) => !(c is Behaviour b) || b.enabledState;

		static void Awaken(Component c)
		{
			if (c.awoken) return;
			c.awoken = true;
			live.Add(c);
			Send(c, "Awake");
			if (!c.destroyed && !c.enableSent && IsEnabled(c) && c.go.activeInHierarchy)
			{
				c.enableSent = true;
				Send(c, "OnEnable");
			}
		}

		// The object's activeInHierarchy may have changed from `was`: bring its live subtree up or down.
		internal static void ActiveChanged(GameObject go, bool was)
		{
			if (!go.inScene || go.destroyed || go.activeInHierarchy == was) return;
			var comps = new List<Component>();
			Gather(go, comps);
			foreach (Component c in comps)
			{
				if (c.destroyed) continue;
				if (!was)
				{
					if (!c.go.activeInHierarchy) continue;
					if (!c.awoken) Awaken(c);
					else if (!c.enableSent && IsEnabled(c)) { c.enableSent = true; Send(c, "OnEnable"); }
				}
				else
				{
					StopCoroutines(c);
					if (c.enableSent) { c.enableSent = false; Send(c, "OnDisable"); }
				}
			}
		}

		// The object's components, then its active children's, depth first.
		static void Gather(GameObject go, List<Component> comps)
		{
			foreach (Component c in go.components)
				if (!(c is Transform)) comps.Add(c);
			foreach (Transform child in go.transformComponent.children.ToArray())
				if (child.go.activeState) Gather(child.go, comps);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!b.awoken || b.destroyed || !b.go.activeInHierarchy) return;
			if (b.enabledState && !b.enableSent) { b.enableSent = true; Send(b, "OnEnable"); }
			else if (!b.enabledState && b.enableSent) { b.enableSent = false; Send(b, "OnDisable"); }
		}

		static void RunStarts()
		{
			for (bool any = true; any; )
			{
				any = false;
				foreach (Component c in live.ToArray())
				{
					if (c.started || c.destroyed || !IsEnabled(c) || !c.go.activeInHierarchy) continue;
					c.started = any = true;
					Send(c, "Start");
				}
			}
		}

		static void Broadcast(string message)
		{
			foreach (Component c in live.ToArray())
				if (c.started && !c.destroyed && IsEnabled(c) && c.go.activeInHierarchy) Send(c, message);
		}

		// ---- messages ----

		static readonly Dictionary<(Type, string, Type), MethodInfo> messages = new Dictionary<(Type, string, Type), MethodInfo>();

		// The method a message reaches on a component type: public or private, declared on the type or
		// a base below Component; with a value, one taking that value is preferred, else one without.
		internal static MethodInfo FindMessage(Type type, string name, object value) => FindMessage(type, name, value?.GetType(), true);

		static MethodInfo FindMessage(Type type, string name, Type valueType, bool allowArgument)
		{
			var key = (type, name, allowArgument ? valueType ?? typeof(void) : null);
			if (messages.TryGetValue(key, out MethodInfo found)) return found;
			int best = 0;
			for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					ParameterInfo[] ps = m.GetParameters();
					int score = ps.Length == 0 ? (valueType == null ? 3 : 1)
						: ps.Length == 1 && allowArgument ? (valueType == null ? 2 : ps[0].ParameterType.IsAssignableFrom(valueType) ? 3 : 0)
						: 0;
					if (score > best) { best = score; found = m; }
				}
			messages[key] = found;
			return found;
		}

		static void Send(Component c, string message)
		{
			MethodInfo m = FindMessage(c.GetType(), message, null, false);
			if (m != null) Invoke(c, m, null);
		}

		// Calls m on c; an exception is logged, as Unity does; an IEnumerator result runs as a coroutine.
		internal static void Invoke(Component c, MethodInfo m, object[] args)
		{
			try
			{
				ParameterInfo[] ps = m.GetParameters();
				if (args != null && args[0] == null && ps[0].ParameterType.IsValueType)
					args[0] = Activator.CreateInstance(ps[0].ParameterType);
				object result = m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
				if (result is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e);
			}
			catch (Exception e)
			{
				Report(e);
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine(owner);
			co.done = true;
			if (routine == null) return co;
			if (!Object.Alive(owner) || !owner.go.inScene || !owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return co;
			}
			co.done = false;
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Report(e); co.done = true; return; }
				if (co.done) return;
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) co.done = true;
					continue;
				}
				object wait = top.Current;
				if (wait is IEnumerator nested) { co.stack.Push(nested); continue; }
				co.wait = wait;
				co.yieldFrame = frame;
				if (wait is WaitForSeconds w) co.resumeTime = Time.now + w.seconds;
				return;
			}
		}

		static bool Ready(Coroutine co)
		{
			if (frame <= co.yieldFrame) return false;
			switch (co.wait)
			{
				case WaitForSeconds _: return Time.now >= co.resumeTime - 1e-5;
				case Coroutine other: return other.done;
				case IYieldWait w: return w.IsDone;
				default: return true;
			}
		}

		// Each waiting coroutine that is ready, at most once a frame (Advance sets yieldFrame); again
		// while some ran, for those whose awaited coroutine ended meanwhile.
		static void RunCoroutines()
		{
			for (bool again = true; again; )
			{
				again = false;
				foreach (Coroutine co in coroutines.ToArray())
				{
					if (co.done) continue;
					if (!Object.Alive(co.owner) || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
					if (!Ready(co)) continue;
					Advance(co);
					again = true;
				}
			}
			coroutines.RemoveAll(co => co.done);
		}

		static void StopCoroutines(Component owner)
		{
			foreach (Coroutine co in coroutines)
				if (ReferenceEquals(co.owner, owner)) co.done = true;
		}

		// ---- destruction ----

		internal static void QueueDestroy(Object obj, float delay) => destroyQueue.Add((obj, Time.now + delay));

		static void RunDestroys()
		{
			for (int i = 0; i < destroyQueue.Count; )
			{
				(Object obj, double due) = destroyQueue[i];
				if (due > Time.now + 1e-5) { i++; continue; }
				destroyQueue.RemoveAt(i);
				DestroyNow(obj);
			}
		}

		// OnDisable and OnDestroy for what was alive, then the object (with its children) is gone.
		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed || obj.beingDestroyed) return;
			if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed.");
				return;
			}
			var comps = new List<Component>();
			var objects = new List<GameObject>();
			if (obj is GameObject go) GatherAll(go, objects, comps);
			else if (obj is Component one) comps.Add(one);
			obj.beingDestroyed = true;
			foreach (Component c in comps) c.beingDestroyed = true;
			foreach (GameObject g in objects) g.beingDestroyed = true;
			foreach (Component c in comps)
			{
				StopCoroutines(c);
				if (c.enableSent) { c.enableSent = false; Send(c, "OnDisable"); }
			}
			foreach (Component c in comps)
				if (c.awoken) Send(c, "OnDestroy");
			foreach (Component c in comps) c.destroyed = true;
			foreach (GameObject g in objects) g.destroyed = true;
			obj.destroyed = true;
			if (obj is GameObject root) root.transformComponent.SetParent(null, false);
			else if (obj is Component comp && comp.go != null) comp.go.components.Remove(comp);
		}

		static void GatherAll(GameObject go, List<GameObject> objects, List<Component> comps)
		{
			objects.Add(go);
			comps.AddRange(go.components);
			foreach (Transform child in go.transformComponent.children) GatherAll(child.go, objects, comps);
		}

		// ---- types by name ----

		static readonly Dictionary<string, Type> componentTypes = new Dictionary<string, Type>();
		static bool referencesLoaded;

		internal static Type FindComponentType(string name)
		{
			if (componentTypes.TryGetValue(name, out Type found)) return found;
			found = SearchType(name);
			if (found == null && !referencesLoaded)
			{
				referencesLoaded = true;
				LoadReferencedAssemblies();
				found = SearchType(name);
			}
			if (found != null) componentTypes[name] = found;
			return found;
		}

		static bool IsSystem(Assembly a)
		{
			string n = a.GetName().Name;
			return n.StartsWith("System") || n.StartsWith("Microsoft") || n == "mscorlib" || n == "netstandard";
		}

		static Type SearchType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (IsSystem(a) || a.IsDynamic) continue;
				Type[] types;
				try { types = a.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
					if (t != null && (t.Name == name || t.FullName == name) && !t.IsAbstract && typeof(Component).IsAssignableFrom(t))
						return t;
			}
			return null;
		}

		// The game's assembly may not be loaded yet when a prefab names its classes.
		static void LoadReferencedAssemblies()
		{
			var loaded = new HashSet<string>();
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) loaded.Add(a.GetName().Name);
			var pending = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
			while (pending.Count > 0)
			{
				Assembly a = pending.Dequeue();
				if (IsSystem(a) || a.IsDynamic) continue;
				foreach (AssemblyName r in a.GetReferencedAssemblies())
				{
					if (!loaded.Add(r.Name)) continue;
					try { pending.Enqueue(Assembly.Load(r)); } catch (Exception) { }
				}
			}
		}
	}
}
