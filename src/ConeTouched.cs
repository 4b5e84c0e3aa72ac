using UnityEngine;

/// <summary>
/// Each collision with the player car while playing counts as a touched cone for the star rating.
/// </summary>
public class ConeTouched : MonoBehaviour {
		private CheckMain myCheckmain;
		
	// Use this for initialization
	private void Awake () {	
		myCheckmain=GameObject.Find("Mission").GetComponent(typeof(CheckMain)) as CheckMain;
	}

	void OnCollisionEnter (Collision check) {
		/*for the cone we add Rigidbody at game Start for physic
		for the map optimisation only after game Start*/
		if(!rigidbody)gameObject.AddComponent<Rigidbody>();
		if(Config.Step!=RaceStep.Playing )return;
		if(check.gameObject.layer==8 ){ //car
	        myCheckmain.TouchCone();
		}
	}
}
