/*
 * A pickup: a layer-8 collider hides it, so it counts only once, and adds to the parent
 * ParkingMain's score.
 */
using UnityEngine;

public class ParkingStar : MonoBehaviour {

	
	private ParkingMain myMission;

	private void Start () {
			myMission=transform.parent.GetComponent(typeof(ParkingMain)) as ParkingMain;
	}

	void OnTriggerEnter (Collider check) {
		if(check.gameObject.layer==8)	{
			gameObject.SetActive(false);
			myMission.getStar();
		}
	}
}
