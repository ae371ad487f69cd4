// Stand-in for UnityEngine.Input, Touch, TouchPhase and KeyCode (Unity 4): the state of one finger, keys and axes, fed by the start or a test; as on a phone, the finger is also mouse button 0. The joysticks the device reports come from env GAME_JOYSTICKS (comma-separated names) or a test.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly List<Touch> fingers = new List<Touch>();
		static readonly HashSet<string> held = new HashSet<string>(), pressed = new HashSet<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static Vector2 pointer;

		public static int touchCount => fingers.Count;
		public static Touch GetTouch(int index) => fingers[index];
		public static Vector3 mousePosition => pointer;
		public static bool GetMouseButtonDown(int button) => button == 0 && FingerIn(TouchPhase.Began);
		public static bool GetKey(string name) => held.Contains(name);
		public static bool GetKeyDown(KeyCode key) => pressed.Contains(key.ToString().ToLowerInvariant());
		public static bool anyKey => held.Count > 0 || (fingers.Count > 0 && !FingerIn(TouchPhase.Ended) && !FingerIn(TouchPhase.Canceled));
		public static bool anyKeyDown => pressed.Count > 0 || FingerIn(TouchPhase.Began);
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
		public static string[] GetJoystickNames() => joysticks;

		// Feeding: the joysticks (game pads) the device reports.
		public static string[] joysticks = (System.Environment.GetEnvironmentVariable("GAME_JOYSTICKS") ?? "").Split(',', System.StringSplitOptions.RemoveEmptyEntries);

		public static void ResetInputAxes()
		{
			axes.Clear();
			held.Clear();
			pressed.Clear();
		}

		// Feeding: puts the finger down at a screen position (Began), or moves it (Moved, or Stationary if it did not move).
		public static void SetTouch(Vector2 position)
		{
			TouchPhase phase = fingers.Count == 0 || FingerIn(TouchPhase.Ended) ? TouchPhase.Began
				: Vector2.Distance(fingers[0].position, position) > 0f ? TouchPhase.Moved : fingers[0].phase;
			fingers.Clear();
			fingers.Add(new Touch(position, phase));
			pointer = position;
		}

		// Feeding: lifts the finger; it reports Ended for this frame and is gone after.
		public static void ReleaseTouch()
		{
			if (fingers.Count > 0)
				fingers[0] = new Touch(fingers[0].position, TouchPhase.Ended);
		}

		// Feeding: key names as Unity writes them ("joystick button 3", "escape"); a key going down is "Down" for one frame.
		public static void SetKey(string name, bool down)
		{
			if (down && held.Add(name))
				pressed.Add(name);
			else if (!down)
				held.Remove(name);
		}

		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

		static bool FingerIn(TouchPhase phase) => fingers.Count > 0 && fingers[0].phase == phase;

		// Called by Engine.Step at the end of every frame: "Down" flags and phases last one frame, a lifted finger goes, an unanswered GUI click expires.
		internal static void EndFrame()
		{
			pressed.Clear();
			if (FingerIn(TouchPhase.Ended) || FingerIn(TouchPhase.Canceled))
				fingers.Clear();
			else if (fingers.Count > 0)
				fingers[0] = new Touch(fingers[0].position, TouchPhase.Stationary);
			GUI.EndFrame();
		}

		// Called by Engine.Reset.
		internal static void Reset()
		{
			ResetInputAxes();
			fingers.Clear();
			pointer = new Vector2(0f, 0f);
			GUI.EndFrame();
		}
	}

	public struct Touch
	{
		public Vector2 position { get; }
		public TouchPhase phase { get; }

		internal Touch(Vector2 position, TouchPhase phase) { this.position = position; this.phase = phase; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { Escape = 27 }
}
