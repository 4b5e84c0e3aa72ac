// Stand-in for the Unity engine: Time (scaled game time, advanced by Host.Frame).
namespace UnityEngine
{
	public static class Time
	{
		internal static double now;
		internal static bool inFixed;
		static float delta, smooth;
		static bool any;

		public static float time { get { return (float)now; } }
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : delta; } }
		public static float smoothDeltaTime { get { return smooth; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;

		internal static void Advance(float dt)
		{
			// Unity caps deltaTime at maximumDeltaTime; this stub has no cap.
			delta = dt * timeScale;
			now += delta;
			smooth = any ? smooth + (delta - smooth) * 0.2f : delta;
			any = true;
		}

		internal static void Reset()
		{
			now = 0; delta = smooth = 0f; any = inFixed = false;
			fixedDeltaTime = 0.02f; timeScale = 1f;
		}
	}
}
