/*
 * Forwards each physics step of contact with a layer-8 collider to RadarMain.currentlyCollide
 * while waiting or playing.
 */
using UnityEngine;

public class RadarCollide : MonoBehaviour {

	public RadarMain myMission;
	
		void Start () {
	
	}
	
	void OnCollisionStay (Collision check) {
		if(Config.Step!=RaceStep.Playing && Config.Step!=RaceStep.WaitPlayer)return;
		if(check.gameObject.layer==8 ){ //player
	        myMission.currentlyCollide();
		}
	}
}
