/*
 * Runs a pickup course. Start zeroes the shared scores, ParcoursStar pickups call getStar to raise
 * currentScore, and MissionOK turns the count into one to three stars. MissionFailed hands the
 * loss to ManageMission.
 */
using UnityEngine;

public class ParcoursMain : MonoBehaviour {

	private Write myWrite;
	
	public GameObject ActiveThisone;
	public Transform Airplane;

	private void Awake () {	
		myWrite=GameObject.Find("Main Camera").GetComponent(typeof(Write)) as Write;
		if(ActiveThisone)ActiveThisone.SetActive(true);
	}
	
	private void Start () {
		Config.winScore="0";
		Config.currentScore=0f;
		Config.currentScore2=0f;
		myWrite.ecrireTopLeft("Go to the parking space",0,true);
	}

	public void MissionOK () {
		// Thresholds are met at or above. For example, star2=3, star3=5 and 4 pickups give 2
		// stars.
		if(Config.currentScore>=Config.currentMISSION.star3)Config.winNbStar=3;
		else if (Config.currentScore>=Config.currentMISSION.star2)Config.winNbStar=2;
		else Config.winNbStar=1;
		Config.winScore=Config.currentScore.ToString();
	}
	
	public void MissionFailed () {
		ManageMission myManageMission=GameObject.Find("Missions").GetComponent<ManageMission>();
		myManageMission.LostMission();
	}

	public void getStar(){
		audio.Play();
	    Config.currentScore++;
	}
}
