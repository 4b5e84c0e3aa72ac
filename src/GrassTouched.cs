/*
 * Counts driving onto grass like a cone touch: while playing, a layer-8 collider entering this
 * trigger calls CheckMain.TouchCone.
 */
using UnityEngine;

public class GrassTouched : MonoBehaviour {
		private CheckMain myCheckmain;
		
	// Use this for initialization
	private void Awake () {	
		myCheckmain=GameObject.Find("Mission").GetComponent(typeof(CheckMain)) as CheckMain;
	}

	void OnTriggerEnter (Collider check) {
		if(Config.Step!=RaceStep.Playing )return;
		if(check.gameObject.layer==8 ){ //car
	        myCheckmain.TouchCone();
		}
	}
}
