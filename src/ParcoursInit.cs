using UnityEngine;

/// <summary>
/// One route point; nextId lists successors, and an empty list marks the end of the route.
/// </summary>
public class ParcoursInit : MonoBehaviour {
	
	// gameobject suivant les parcours
	public GameObject[] nextId;
	// distance minimale à laquelle le parcours est determiné OK
	// -> plus on va vite plus on doit avancer tot pour anticiper !!
	public float minDistanceOK = 10.0f;
	/// <summary>
	/// Passing this point ends scoring for the follow mission.
	/// </summary>
	public bool isLastScoring;
}
