/*
 * A pickup: a layer-8 collider hides it, so it counts only once, and raises the parent
 * ParcoursMain's score.
 */
using UnityEngine;

public class ParcoursStar : MonoBehaviour {

	
	private ParcoursMain myMission;

	private void Start () {
			myMission=transform.parent.GetComponent(typeof(ParcoursMain)) as ParcoursMain;
	}

	void OnTriggerEnter (Collider check) {
		if(check.gameObject.layer==8)	{
			gameObject.SetActive(false);
			myMission.getStar();
		}
	}
}
