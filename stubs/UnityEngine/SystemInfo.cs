// Stand-in for UnityEngine.SystemInfo (Unity 4): the device's model name (env GAME_DEVICE_MODEL; a test may set it) and an identifier kept in the persistent data folder, so each fresh folder is a new device.
using System.IO;

namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string deviceModel { get; set; } = System.Environment.GetEnvironmentVariable("GAME_DEVICE_MODEL") ?? "Player stand-in";

		public static string deviceUniqueIdentifier
		{
			get
			{
				string path = Path.Combine(Application.persistentDataPath, "device-id");
				if (!File.Exists(path))
				{
					Directory.CreateDirectory(Application.persistentDataPath);
					File.WriteAllText(path, System.Guid.NewGuid().ToString("N"));
				}
				return File.ReadAllText(path);
			}
		}
	}
}
