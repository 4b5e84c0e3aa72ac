/*
 * Runs a countdown drive to Beacon. While playing and unfinished, mytime falls from opt1 seconds
 * and winScore shows it with one decimal. currentScore shows the scaled distance to Beacon.
 * Getting within 24 units wins through missionOK, and running out of time hands the loss to
 * ManageMission.
 */
using UnityEngine;

public class RescueMain : MonoBehaviour {

	private float mytime;
	public bool isFinnished;
	
	//GUI AND Write
	public  Transform Beacon;
	private Write myWrite;
	
	private CarPhysics myPlayer;
	private string Msg1="Drive to the plane crash,\nGo fast !!";
	private ManageMission manageMission;
	
	void Awake () {	
		myPlayer=GameObject.Find("Player").GetComponent<CarPhysics>();
		manageMission=GameObject.Find("Missions").GetComponent<ManageMission>();
	}
	
	private void Start () {
		isFinnished=false;
		Config.currentScore=0f;
		mytime=Config.currentMISSION.opt1;  //Nb seconds
		Config.winScore=mytime.ToString("F1"); 
		isFinnished=false;
		
		myWrite=GameObject.Find("Main Camera").GetComponent(typeof(Write)) as Write;

		// opt2 == 1 selects the accident wording.
		if(Config.currentMISSION.opt2==1)Msg1="Drive to the accident\nGo fast !!";
		myWrite.ecrireTopLeft(Msg1,0,true);
		myWrite.changeBeacon(Beacon);
	}
	
	private void Update () {
		if(Config.Step==RaceStep.Playing && !isFinnished){
			mytime-=Time.deltaTime;
			if(mytime<0){
				mytime=0;
				missionFailed();
			}
			Config.winScore=mytime.ToString("F1"); 
			float distanceJoueur=Vector2.Distance(new Vector2(Beacon.position.x,Beacon.position.z) ,new Vector2(myPlayer.transform.position.x ,myPlayer.transform.position.z));
			// The distance is divided by 1.8 and rounded, so 90 units shows 50.
			Config.currentScore=Mathf.RoundToInt(distanceJoueur/1.8f);
			if(distanceJoueur<24){
				missionOK();
			}
		}
	}
	private void missionFailed () {
		myWrite.hasFailedExplication=true;
		myWrite.failedExplication="It is too late...";
		manageMission.LostMission();
	}
	public void missionOK() {
		isFinnished=true;
		// Reads back the displayed one-decimal remaining time. Stars need strictly more remaining
		// time than star3 or star2.
		float mytimefloat=float.Parse(Config.winScore);
		if(mytimefloat>Config.currentMISSION.star3)Config.winNbStar=3;
		else if (mytimefloat>Config.currentMISSION.star2)Config.winNbStar=2;
		else Config.winNbStar=1;
		Config.winScore=mytimefloat.ToString(); 
		manageMission.WinMission();
	}
}
