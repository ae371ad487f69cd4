// Stand-in for UnityEngine.Resources and UnityEngine.TextAsset (Unity 4): Load(path) finds
// <Engine.AssetsPath>/Resources/<path>.<ext> (names matched ignoring case): a .prefab file gives a
// prefab GameObject (see Prefabs.cs), a .renderTexture file a blank RenderTexture of its m_Width and
// m_Height, another file a TextAsset; no file gives null. Each asset is loaded once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path) => Load(path, typeof(Object));

		public static Object Load(string path, Type systemTypeInstance)
		{
			string file = FindFile(Path.Combine(Engine.AssetsPath, "Resources"), path, systemTypeInstance);
			return file == null ? null : LoadFile(file);
		}

		// Nothing is held that could be unloaded.
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();

		internal static Object LoadFile(string file)
		{
			if (loaded.TryGetValue(file, out Object asset)) return asset;
			if (file.EndsWith(".prefab")) return Prefabs.Load(file, loaded);
			asset = file.EndsWith(".renderTexture") ? LoadRenderTexture(file) : new TextAsset(File.ReadAllBytes(file));
			asset.name = Path.GetFileNameWithoutExtension(file);
			loaded[file] = asset;
			return asset;
		}

		// The size as Unity writes it in a .renderTexture file: "m_Width: 512" and "m_Height: 512" lines.
		static RenderTexture LoadRenderTexture(string file)
		{
			string text = File.ReadAllText(file);
			int Size(string key) => int.Parse(Regex.Match(text, key + @":\s*(\d+)").Groups[1].Value);
			return new RenderTexture(Size("m_Width"), Size("m_Height"), 24);
		}

		// The file <root>/<path>.<ext>; with several, the one that gives the asked type.
		internal static string FindFile(string root, string path, Type type)
		{
			string dir = root;
			string[] parts = path.Replace('\\', '/').Trim('/').Split('/');
			for (int i = 0; i < parts.Length - 1 && dir != null; i++) dir = Match(Directory.Exists(dir) ? Directory.GetDirectories(dir) : null, parts[i]);
			if (dir == null || !Directory.Exists(dir)) return null;
			string best = null;
			foreach (string f in Directory.GetFiles(dir))
			{
				if (!string.Equals(Path.GetFileNameWithoutExtension(f), parts[parts.Length - 1], StringComparison.OrdinalIgnoreCase)) continue;
				if (f.EndsWith(".meta")) continue;
				Type given = f.EndsWith(".prefab") ? typeof(GameObject) : f.EndsWith(".renderTexture") ? typeof(RenderTexture) : typeof(TextAsset);
				if (type.IsAssignableFrom(given)) return f;
				best = best ?? f;
			}
			return type == typeof(Object) ? best : null;
		}

		static string Match(string[] entries, string name)
		{
			if (entries == null) return null;
			foreach (string e in entries)
				if (Path.GetFileName(e) == name) return e;
			foreach (string e in entries)
				if (string.Equals(Path.GetFileName(e), name, StringComparison.OrdinalIgnoreCase)) return e;
			return null;
		}

		internal static void Forget()
		{
			loaded.Clear();
			Prefabs.Forget();
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] data;

		internal TextAsset(byte[] data) { this.data = data; }

		public string text => new StreamReader(new MemoryStream(data), Encoding.UTF8, true).ReadToEnd();

		public byte[] bytes => data;
	}
}
