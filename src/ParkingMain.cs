/*
 * Start zeroes the shared scores and ParkingStar pickups raise currentScore through getStar.
 * MissionOK maps the count to stars, so more pickups give more stars.
 */
using UnityEngine;

public class ParkingMain : MonoBehaviour {
	private Write myWrite;
	
	private CarPhysics myPlayer;

	private void Awake () {	
		myWrite=GameObject.Find("Main Camera").GetComponent(typeof(Write)) as Write;
	}
	
	private void Start () {
		Config.winScore="0";
		Config.currentScore=0f;
		Config.currentScore2=0f;
		myWrite.ecrireTopLeft("Follow your friend",0,true);
	}

	public void MissionOK () {
		// A star is reached when the score is at or above star3 or star2.
		if(Config.currentScore>=Config.currentMISSION.star3)Config.winNbStar=3;
		else if (Config.currentScore>=Config.currentMISSION.star2)Config.winNbStar=2;
		else Config.winNbStar=1;
		Config.winScore=Config.currentScore.ToString();
	}
	
	public void getStar(){
		audio.Play();
	    Config.currentScore++;
	}
}
