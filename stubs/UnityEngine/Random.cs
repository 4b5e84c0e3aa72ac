// Stand-in for the Unity engine: Random.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();
		static int s;

		public static int seed { get => s; set { s = value; rng = new System.Random(value); } }
		public static float value => (float)rng.NextDouble();
		public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;
		public static float Range(float min, float max) => min + (max - min) * value;
	}
}
