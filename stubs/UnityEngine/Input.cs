// Stand-in for the Unity engine: Input (touches and tilt set by the host), Touch, TouchPhase.
namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		internal static Touch[] touchList = new Touch[0];
		internal static Vector3 tilt;

		public static int touchCount { get { return touchList.Length; } }
		public static Touch GetTouch(int index) { return touchList[index]; }
		public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
		public static Vector3 acceleration { get { return tilt; } }

		internal static void Reset() { touchList = new Touch[0]; tilt = Vector3.zero; }
	}
}
