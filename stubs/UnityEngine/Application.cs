// Stand-in for the Unity engine: Application, Screen and QualitySettings.
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		static string data;

		public static string dataPath
		{
			get
			{
				if (data == null) data = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "unity-standin-data")).FullName;
				return data;
			}
		}

		/// <summary>
		/// Only records the name; no scene is loaded, unlike Unity.
		/// </summary>
		public static void LoadLevel(string name) { Host.LoadedLevel = name; }
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1024;
		public static int height { get; internal set; } = 768;
	}

	public static class QualitySettings
	{
		public static int pixelLightCount { get; set; } = 4;
	}
}
