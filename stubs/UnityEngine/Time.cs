// Stand-in for UnityEngine.Time (Unity 4): each frame lasts 0.02 s of real time, scaled by timeScale
// for the game clock; inside FixedUpdate deltaTime is fixedDeltaTime.
namespace UnityEngine
{
	public static class Time
	{
		internal static double now, realtime;
		internal static bool inFixedStep;

		public static float deltaTime => inFixedStep ? fixedDeltaTime : Engine.FrameTime * timeScale;

		public static float fixedDeltaTime { get; set; } = 0.02f;

		public static float time => (float)now;

		public static float timeScale { get; set; } = 1f;

		public static float realtimeSinceStartup => (float)realtime;

		internal static void Reset()
		{
			now = realtime = 0;
			inFixedStep = false;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
		}
	}
}
