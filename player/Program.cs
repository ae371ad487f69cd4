// The start: stands in for the Unity player. It loads the boot objects of the main scene, runs
// frames, and reads typed commands on standard input that play the device's part.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Program
{
	// What the main scene holds: the Managers object, the menu room, the camera and the NGUI root;
	// with GAME_SCENE=LDTest, the level-design test scene: a room named "level", the camera, the
	// NGUI root and the LDTest object, which makes the Managers and plays that room.
	public static string[] BootObjects => System.Environment.GetEnvironmentVariable("GAME_SCENE") == "LDTest"
		? new[] { "level", "Main Camera", "UI Root", "LDTest" } : new[] { "Managers", "levelMenu", "Main Camera", "UI Root" };

	const string Help = "commands: click <path> | touch <x> <y> | touch <path> | drag <x> <y> | release | type <path> <text> | key <name> | keydown <name> | keyup <name> | axis <name> <value> | collide <path> <path> | state <path> <layer> <name> | pause | resume | wait <seconds> | screen | quit (in a path, name[n] is the n-th object of that name)";

	public static int Main(string[] args)
	{
		Boot();
		Engine.Run(1f);
		Console.WriteLine("ready; " + Help);
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			Console.WriteLine(Command(words));
		}
		return 0;
	}

	/// <summary>Puts the boot objects into the scene under their own names, as a scene holds them.</summary>
	public static void Boot()
	{
		// The game's scripts, which nothing here names, so that the prefabs find their classes.
		System.Reflection.Assembly.Load("Game");
		foreach (string name in BootObjects)
		{
			GameObject prefab = Engine.LoadPrefab("Prefabs/" + (name == "level" ? "Room" : name));
			if (prefab == null)
				throw new InvalidOperationException("missing Assets/Prefabs/" + name + ".prefab");
			GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
			go.name = name;
		}
	}

	/// <summary>Carries out one typed command and runs a frame after it; gives what to print.</summary>
	public static string Command(string[] words)
	{
		string result = "ok";
		Vector2 point = words.Length > 2 && (words[0] == "touch" || words[0] == "drag") ? new Vector2(Number(words[1]), Number(words[2])) : new Vector2(0f, 0f);
		switch (words[0])
		{
			case "click":
				string path = string.Join(" ", words.Skip(1));
				GameObject target = Find(path);
				if (target != null)
					UICamera.Click(target);
				else
				{
					GUI.Click(path);
					result = "no object " + path + "; sent to the debug buttons";
				}
				break;
			case "touch":
				// "touch <path>": the finger lands on that UI object, which then gets the drags and the release.
				UICamera.touched = words.Length == 2 ? Find(words[1]) : null;
				if (words.Length == 2 && UICamera.touched == null)
					return "no object " + words[1];
				Input.SetTouch(point);
				break;
			case "drag":
				Input.SetTouch(point);
				break;
			case "release":
				Input.ReleaseTouch();
				break;
			case "type":
				// "type <path> <text>": the keyboard writes the text into that input field, then Enter.
				GameObject field = Find(words.ElementAtOrDefault(1) ?? "");
				if (field == null || field.GetComponent<UIInput>() == null)
					return "no input field " + words.ElementAtOrDefault(1);
				field.GetComponent<UIInput>().text = string.Join(" ", words.Skip(2));
				UICamera.Submit(field);
				break;
			case "key":
				string key = string.Join(" ", words.Skip(1));
				Input.SetKey(key, true);
				Engine.Step();
				Input.SetKey(key, false);
				break;
			case "keydown":
			case "keyup":
				// A key held down until "keyup", e.g. the pad's charge button.
				Input.SetKey(string.Join(" ", words.Skip(1)), words[0] == "keydown");
				break;
			case "axis":
				if (words.Length < 3)
					return Help;
				Input.SetAxis(words[1], Number(words[2]));
				break;
			case "collide":
				// Only enabled colliders touch; of several of one name, the newest: the shot just fired.
				GameObject a = FindAll(words.Length > 1 ? words[1] : "").LastOrDefault(o => o.GetComponent<Collider>()?.enabled != false), b = Find(words.Length > 2 ? words[2] : "");
				if (a == null || b == null)
					return "no object " + (a == null ? words.ElementAtOrDefault(1) : words.ElementAtOrDefault(2));
				Physics.Collide(a, b);
				break;
			case "state":
				GameObject animated = Find(words.Length > 1 ? words[1] : "");
				if (animated == null || words.Length < 4)
					return "no object " + words.ElementAtOrDefault(1);
				if (animated.GetComponent<Animator>() == null)
					return "no Animator on " + words[1];
				animated.GetComponent<Animator>().SetCurrentState((int)Number(words[2]), string.Join(" ", words.Skip(3)));
				break;
			case "pause":
			case "resume":
				// The OS sends the app to the background, or brings it back.
				Engine.ApplicationPause(words[0] == "pause");
				break;
			case "quit":
				Application.Quit();
				return "bye";
			case "wait":
				Engine.Run(words.Length > 1 ? Number(words[1]) : 1f);
				return "ok";
			case "screen":
				return Screen();
			default:
				return Help;
		}
		Engine.Step();
		return result;
	}

	/// <summary>The active scene object whose path ends with the given one ("Shop(Clone)/Close" or "Close");
	/// a name may say which of the active objects of that name, oldest first: "ShopSticker[2]".</summary>
	public static GameObject Find(string path) => FindAll(path).FirstOrDefault();

	/// <summary>All the active scene objects whose path ends with the given one, oldest first.</summary>
	static IEnumerable<GameObject> FindAll(string path)
	{
		string[] want = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
		if (want.Length == 0)
			yield break;
		Transform[] all = UnityEngine.Object.FindSceneObjectsOfType(typeof(Transform)).Cast<Transform>().Where(t => t.gameObject.activeInHierarchy).ToArray();
		foreach (Transform t in all)
		{
			Transform at = t;
			int i = want.Length - 1;
			while (i >= 0 && at != null && Named(at, want[i], all))
			{
				at = at.parent;
				i--;
			}
			if (i < 0)
				yield return t.gameObject;
		}
	}

	static bool Named(Transform t, string part, Transform[] all)
	{
		int open = part.LastIndexOf('[');
		if (open < 0 || !part.EndsWith("]") || !int.TryParse(part[(open + 1)..^1], out int n))
			return t.name == part;
		Transform[] same = all.Where(o => o.name == part.Substring(0, open)).ToArray();
		return Array.IndexOf(same, t) == n - 1;
	}

	/// <summary>The screen, as text: the active labels' texts and sprites' names, by path.</summary>
	public static string Screen()
	{
		StringBuilder text = new StringBuilder();
		foreach (UnityEngine.Object o in UnityEngine.Object.FindSceneObjectsOfType(typeof(UIWidget)))
		{
			UIWidget w = (UIWidget)o;
			if (!w.enabled || !w.gameObject.activeInHierarchy)
				continue;
			string shown = w is UILabel label ? "\"" + label.text + "\"" : w is UISprite sprite ? "[" + sprite.spriteName + "]" : null;
			if (!string.IsNullOrEmpty(shown) && shown != "\"\"" && shown != "[]")
				text.AppendLine(PathOf(w.transform) + ": " + shown);
		}
		return text.ToString().TrimEnd();
	}

	static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

	static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);
}
