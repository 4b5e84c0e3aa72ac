/*
 * A pickup: a layer-8 collider hides it, so it counts only once, and adds to the parent
 * RadarMain's star score.
 */
using UnityEngine;

public class RadarStar : MonoBehaviour {

	private RadarMain myMission;
	
	// Use this for initialization
	private void Start () {
		myMission=transform.parent.GetComponent(typeof(RadarMain)) as RadarMain;
	}

	void OnTriggerEnter (Collider check) {
		if(check.gameObject.layer==8)	{
			gameObject.SetActive(false);
			myMission.getStar();
		}
	}
}
