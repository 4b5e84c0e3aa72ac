using UnityEngine;

/// <summary>
/// One route point of the AI cars; points chain through nextId, and a null nextId ends the route.
/// </summary>
public class AIChecks : MonoBehaviour {

	public AIChecks nextId;
	public float minDistanceOK = 8f;
	public bool defaultNoMissionEnd = true; // like CheckWarn: false marks a point that can end the mission
	public float laneWidth = 3f;

	/// <summary>
	/// Lane 1 aims at the point itself, each lane above one laneWidth further to the right (along
	/// the point's right vector); lane 0 or less keeps the car's own sideways offset within a lane.
	/// </summary>
	public Vector3 getGoal(int modeCourse, Vector3 carPosition)
	{
		Vector3 right = transform.right;
		float side;
		if (modeCourse <= 0)
			side = Mathf.Clamp(Vector3.Dot(carPosition - transform.position, right), -laneWidth, laneWidth);
		else
			side = (modeCourse - 1) * laneWidth;
		return transform.position + right * side;
	}
}
