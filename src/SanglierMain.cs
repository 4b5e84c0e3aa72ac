/*
 * Runs a timed run. It counts down from opt1 seconds while playing and fails with "Time is up" at
 * zero. It also counts touched objects in currentScore. missionFAILED(true) reports leaving the
 * track instead.
 */
using UnityEngine;

public class SanglierMain : MonoBehaviour {
	
	public float mytime;
	
	//GUI AND Write
	private Write myWrite;
	
	private string Msg1="Finish quickly and safely!";
	private ManageMission manageMission;

	private void Start () {
		Config.currentScore=0f;
		mytime=Config.currentMISSION.opt1;  //Nb seconds
		Config.winScore=mytime.ToString("F1"); 
		myWrite=GameObject.Find("Main Camera").GetComponent(typeof(Write)) as Write;
		manageMission=GameObject.Find("Missions").GetComponent<ManageMission>();
		
		myWrite.ecrireTopLeft(Msg1,0,true);
	}
	
	private void Update () {
		if(Config.Step==RaceStep.Playing){
			mytime-=Time.deltaTime;
			if(mytime<0){
				mytime=0;
				missionFAILED();
			}
			Config.winScore=mytime.ToString("F1"); 
		}
	}
	
	public void TouchObject(){ //timer and score for display and calcul star on this case Star if Win with low number of cone or balise
		if(Config.Step==RaceStep.Playing){
			Config.currentScore++;
			audio.Play();
		}
	}
	
	public void MissionOK () {
		// Fewer touches give more stars. For example, with star3=0 and star2=2, one touch gives 2
		// stars.
		if(Config.currentScore<=Config.currentMISSION.star3)Config.winNbStar=3;
		else if (Config.currentScore<=Config.currentMISSION.star2)Config.winNbStar=2;
		else Config.winNbStar=1;
		Config.winScore=Config.currentScore.ToString();
	}
	public void missionFAILED (bool border=false) {
		myWrite.hasFailedExplication=true;
		if(border){ 
			myWrite.failedExplication="Left the track...";
		}else{
			myWrite.failedExplication="Time is up...";
		}
		manageMission.LostMission();
	}
}
