// Stand-in for the Unity engine: Resources.Load (host-registered assets, else PNG files under Host.ResourcesFolder).
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			if (Host.assets.TryGetValue(path, out Object asset) && asset) return asset;
			if (loaded.TryGetValue(path, out Object done) && done) return done;
			// Only PNG files load here, unlike Unity, which loads any asset type.
			string file = Path.Combine(Host.ResourcesFolder, path + ".png");
			if (!File.Exists(file)) return null;
			Texture2D tex = Texture2D.FromPngFile(file);
			tex.name = Path.GetFileName(path);
			return loaded[path] = tex;
		}

		internal static void Forget() { loaded.Clear(); }
	}
}
