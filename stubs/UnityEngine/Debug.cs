// Stand-in for UnityEngine.Debug (Unity 4): log lines go to standard output; isDebugBuild is the
// Engine.DebugBuild setting; nothing is drawn.
namespace UnityEngine
{
	public static class Debug
	{
		public static bool isDebugBuild => Engine.DebugBuild;

		public static void Log(object message) => Write(message?.ToString() ?? "Null");

		public static void LogWarning(object message) => Write("Warning: " + (message?.ToString() ?? "Null"));

		public static void LogError(object message) => Write("Error: " + (message?.ToString() ?? "Null"));


		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }

		internal static void Write(string line)
		{
			lock (System.Console.Out) System.Console.Out.WriteLine(line);
		}
	}
}
