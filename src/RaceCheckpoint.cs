/*
 * Runs a multi-lap street race over a CheckWarn chain. validCheckPoint advances the lit marker and
 * wraps to firstCheck at the end of a lap while laps remain. On the final lap it rates stars by
 * how many AI cars had finished. Config.currentScore holds the zero-based lap and currentScore2
 * the player's live position. The position is recomputed each playing frame from the per-lap AI
 * pass lists on the current and previous markers and from ground distances. The race is lost once
 * every AI car reaches its goal.
 */
using UnityEngine;
using System.Collections.Generic;

public class RaceCheckpoint : MonoBehaviour {
	public CheckWarn firstCheck;
	private CheckWarn currentCheck;
    private Write myWrite;
	public AIMain[] AIcars;
	
	private Transform myPlayer;
	
	private AudioSource myAudioOk;
	private ManageMission manageMission;

		
	private void Awake () {

		Config.winScore="0";
		Config.currentScore=0f;
		// Position shown before the first Update.
		Config.currentScore2=4f;
		
		currentCheck=firstCheck;
		myWrite=GameObject.Find("Main Camera").GetComponent(typeof(Write)) as Write;
		manageMission=GameObject.Find("Missions").GetComponent<ManageMission>();
		myPlayer=GameObject.Find("Player").transform;
		
		myAudioOk=audio;
	}

	private void Start () {
		currentCheck.startClignote();
		myWrite.ecrireTopLeft("Don't miss the checkpoints",0,true);
		myWrite.changeBeacon(currentCheck.transform);

	}
	
	private void Update () {
		if(Config.Step!=RaceStep.Playing)return;
		// The current lap, used as the index into AIPassCheckByTour.
		int nbTour=(int)Config.currentScore;
		int nbAiAheadOfPlayer=0;
		// Distance on the XZ plane, ignoring height.
		float distancePlayer=Vector2.Distance(new Vector2(myPlayer.position.x,myPlayer.position.z) ,new Vector2(currentCheck.transform.position.x ,currentCheck.transform.position.z));		
		// Stays true only if every AI car has isGoal set, and also stays true when AIcars is
		// empty.
		bool isTheLastone=true;
		foreach(AIMain ai in AIcars){
			if(!ai.isGoal)isTheLastone=false;
			if(!currentCheck.AIPassCheckByTour[nbTour].listAiCar.Contains(ai)){ //this Ai not pass the currentCheckpoint
				// AI cars that have not yet passed the previous marker this lap are not counted as
				// rivals. On firstCheck, previousCheck is null, so every AI car counts.
				if(currentCheck.previousCheck!=null && !currentCheck.previousCheck.AIPassCheckByTour[nbTour].listAiCar.Contains(ai))continue; //AI is behind the previous CheckPoint pas un concurrent
				float distanceAi=Vector2.Distance(new Vector2(ai.transform.position.x ,ai.transform.position.z),new Vector2(currentCheck.transform.position.x ,currentCheck.transform.position.z));
				if(distanceAi<distancePlayer){
					nbAiAheadOfPlayer++;
				}
			}
		}
		// Position = cars already past the current marker + rivals closer to it + 1. For example,
		// 1 car past and 2 closer put the player 4th.
		Config.currentScore2=currentCheck.AIPassCheckByTour[nbTour].listAiCar.Count+nbAiAheadOfPlayer+1;
		if(isTheLastone)missionFailed();
	}

    public void validCheckPoint () {
		if(Config.Step!=RaceStep.Playing)return;
		currentCheck.stopClignote();

		if(currentCheck.nextCheck!=null ){ // Checkpoint middle of track
			myAudioOk.Play();
			currentCheck=currentCheck.nextCheck;
			currentCheck.startClignote();
			myWrite.changeBeacon(currentCheck.transform);
		}else if(Config.currentScore<Config.currentMISSION.opt1-1){ //OK checkpoint end Of MAP and the score is below the number of lap
			myAudioOk.Play();
			currentCheck=firstCheck;
			currentCheck.startClignote();
			myWrite.changeBeacon(currentCheck.transform);
			Config.currentScore++;
		}else{ //GAME WON
			// Starts from opt2 and subtracts each AI car without isGoal. For example, opt2=4 with
			// one unfinished car gives 3, and fewer gives more stars.
			int aiFinished=(int)Config.currentMISSION.opt2;
			foreach (AIMain ai in AIcars){
				if(!ai.isGoal)aiFinished--;
			}
			if(aiFinished<=Config.currentMISSION.star3)Config.winNbStar=3;
			else if (aiFinished<=Config.currentMISSION.star2)Config.winNbStar=2;
			else Config.winNbStar=1;
			Config.winScore=aiFinished.ToString();
			manageMission.WinMission();
		}
	}
	private void missionFailed () {
		myWrite.hasFailedExplication=true;
		myWrite.failedExplication="Your are the last";
		manageMission.LostMission();
	}

}
public class RacePosition {
	/// <summary>
	/// AI cars that passed one marker during one lap.
	/// </summary>
	public List<AIMain> listAiCar ;
	
	public RacePosition () {
		listAiCar=new List<AIMain>();
		listAiCar.Clear ();
	}
}
