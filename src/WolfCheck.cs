using UnityEngine;

/// <summary>
/// Waypoint for a dog or sheep; a null nextId marks the exit.
/// </summary>
public class WolfCheck : MonoBehaviour {
	
	// gameobject suivant les parcours
	public WolfCheck nextId;
	// distance minimale à laquelle le wolfCheck est determiné OK
	public float minDistanceOK = 10.0f;
}
