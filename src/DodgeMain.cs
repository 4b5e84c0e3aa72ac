/*
 * Runs a dodge-the-racers mission, in which the score is the number of distinct AI cars hit. AI
 * cars report hits through CollisionAi via the static current reference. MissionOK and
 * MissionFailed end the mission, and the isFinish flag lets only the first of them act.
 */
using UnityEngine;
using System.Collections.Generic;

public class DodgeMain : MonoBehaviour {


	Write myWrite ;
	bool isFinish ;
	
	private ManageMission manageMission ;

	public Transform balloonExplode ;

	private string Msg1 = "Go to the end of the bridge";

	/// <summary>
	/// Holds each AI car hit at most once, and its count is the score.
	/// </summary>
	List<AIMain> aicars = new List <AIMain>();

	/// <summary>
	/// Set in Start; it stays null until then.
	/// </summary>
	public static DodgeMain current = null;

	void Start () 
	{
		Config.currentScore = 0.0f ;

		myWrite = GameObject.Find ("Main Camera" ).GetComponent (typeof(Write)) as Write ;
		manageMission =  GameObject.Find ("Missions" ).GetComponent< ManageMission >() ;

		myWrite.ecrireTopLeft (Msg1 , 0, true);

		current = this;

	}

	void Update () {
		// Outside the Playing step the score is left frozen.
		if (Config.Step == RaceStep.Playing)
			Config.currentScore = aicars.Count; 
	}

	public void CollisionAi(AIMain aicar)
	{
		// The Contains check keeps a car that touches again from adding to the count or spawning
		// another explosion.
		if ( Config.Step == RaceStep.Playing && ! aicars.Contains ( aicar ) ) 
		{
			aicars.Add( aicar );
			Instantiate (balloonExplode , aicar.transform.position + (Vector3.up * 2.0f ) , aicar.transform.rotation );
			
			audio.Play();
		}
	}

	public void MissionOK()
	{
		if ( isFinish )
			return ;
		isFinish = true ;
		
		float score = Mathf.Round ( Config.currentScore ) ;
		
		// Fewer hits are better here: with star3 0 and star2 2, a score of 1 earns 2 stars.
		if ( score <= Config.currentMISSION.star3)
			Config.winNbStar = 3 ;
		else if ( score <= Config.currentMISSION.star2)
			Config.winNbStar = 2 ;
		else
			Config.winNbStar = 1 ;

		Config.winScore = score.ToString() ;

		manageMission.WinMission();
	}
	
	public void MissionFailed()
	{
		if ( isFinish )
			return ;

		isFinish = true ;

		myWrite.hasFailedExplication = true ;
		myWrite.failedExplication = "Don't fall from the bridge !" ;
		manageMission.LostMission();



	}

	
	
}
