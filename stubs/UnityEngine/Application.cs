// Stand-in for UnityEngine.Application (Unity 4), the part about the player: its data folder
// (Engine.DataPath), Quit (sends OnApplicationQuit, sets Engine.QuitRequested) and frame settings.
using System.IO;

namespace UnityEngine
{
	public static partial class Application
	{
		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(Engine.DataPath);
				return Engine.DataPath;
			}
		}

		public static void Quit() => Engine.Quit();

		public static int targetFrameRate { get; set; } = -1;

		public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Low;
	}
}
