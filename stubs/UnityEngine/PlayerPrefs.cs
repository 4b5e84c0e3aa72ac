// Stand-in for the Unity engine: PlayerPrefs (in memory, read from and saved to Host.PrefsFile as "key<TAB>value" lines).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> data;

		static Dictionary<string, string> Data
		{
			get
			{
				if (data != null) return data;
				data = new Dictionary<string, string>();
				if (File.Exists(Host.PrefsFile))
					foreach (string line in File.ReadAllLines(Host.PrefsFile))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) data[line.Substring(0, tab)] = line.Substring(tab + 1);
					}
				return data;
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Data.TryGetValue(key, out string s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value) { Data[key] = value.ToString(CultureInfo.InvariantCulture); }

		public static void Save()
		{
			string dir = Path.GetDirectoryName(Path.GetFullPath(Host.PrefsFile));
			Directory.CreateDirectory(dir);
			File.WriteAllLines(Host.PrefsFile, Data.Select(kv => kv.Key + "\t" + kv.Value));
		}

		public static void DeleteAll()
		{
			data = new Dictionary<string, string>();
			if (File.Exists(Host.PrefsFile)) File.Delete(Host.PrefsFile);
		}

		internal static void Forget() { data = null; }
	}
}
