using UnityEngine;

/// <summary>
/// Ground distance, height gap and signed heading angle from one point to another.
/// </summary>
public class Param2Point {

	public float distanceXZ;
	public float distanceY;
	// Degrees from the heading to the target, -180..180, positive when the target is on the right.
	public float angleXZ;

	public void calculParam(Vector3 from, Vector3 to, float headingY)
	{
		float dx = to.x - from.x;
		float dz = to.z - from.z;
		distanceXZ = Mathf.Sqrt(dx * dx + dz * dz);
		distanceY = to.y - from.y;
		float a = Mathf.Atan2(dx, dz) * Mathf.Rad2Deg - headingY;
		a %= 360f;
		if (a > 180f) a -= 360f;
		else if (a < -180f) a += 360f;
		angleXZ = a;
	}

	public float maxDistance()
	{
		return Mathf.Max(distanceXZ, Mathf.Abs(distanceY));
	}
}
