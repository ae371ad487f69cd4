// Stand-in for UnityEngine.Screen (Unity 4): a fixed 1280x720 landscape screen and the cursor lock flag.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width => 1280;
		public static int height => 720;
		public static bool lockCursor { get; set; }
	}
}
