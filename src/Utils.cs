using UnityEngine;

/// <summary>
/// Small helpers shared by the scripts.
/// </summary>
public static class Utils {

	public static float DistanceFast(Vector3 a, Vector3 b)
	{
		float dx = a.x - b.x;
		float dy = a.y - b.y;
		float dz = a.z - b.z;
		return Mathf.Sqrt(dx * dx + dy * dy + dz * dz);
	}

	// Index of the mission with this Id in Config.AllMissions, -1 if none.
	public static int MissionGetPosFromId(int id)
	{
		for (int i = 0; i < Config.AllMissions.Count; i++)
		{
			if (Config.AllMissions[i].Id == id) return i;
		}
		return -1;
	}

	public static string NbToPos(int n)
	{
		int last2 = n % 100;
		if (last2 >= 11 && last2 <= 13) return n + "th";
		switch (n % 10)
		{
		case 1: return n + "st";
		case 2: return n + "nd";
		case 3: return n + "rd";
		}
		return n + "th";
	}

	public static int nbRandom(int n)
	{
		return Random.Range(0, n);
	}

	public static int nbRandomSens()
	{
		return Random.Range(0, 2) == 0 ? -1 : 1;
	}
}
