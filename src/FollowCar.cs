/*
 * Runs a follow mission. Each frame during play it measures the horizontal distance between the
 * Player and the AI car, fails the mission when the player drops too far behind, and wins a short
 * time after the AI reports it has finished. The largest distance seen is the score, where lower
 * is better, and hitting the target through CollisionAi also fails. Start must find the Main
 * Camera, Player and Missions objects and the AIMain on aiCar.
 */
using UnityEngine;

public class FollowCar : MonoBehaviour {

	public float DistanceFailed = 2.0f ;
	private Transform myCar ;
	public Transform aiCar ;

	private AIMain aimainCar ;

	/// <summary>
	/// distance is the current scaled gap; maxDistance is the largest gap seen so far.
	/// </summary>
	private float distance = 1000.0f ;
	private float maxDistance = 0.0f ;

	private Write myWrite ;
	private Vector2 v2Heli ;
	private Vector2 v2Car ;
	private bool onceFinish ;

	public float waitBegin = 0.0f ;
	private float countBegin ;

	private ManageMission manageMission ;


	private string Msg1 = "Folllow the target!" ;
	private string Msg2 = "Tail the target vehicle! Don't hit it!" ;
	private string Msg3 = "Tail the car! Not too close, not too far" ;

	void Start () 
	{
		onceFinish = false ;
		Config.winScore = "0" ;
		Config.currentScore = -1.0f ;
		distance = 1000.0f ;
		maxDistance = 0.0f ;

		aimainCar = aiCar.GetComponent (typeof(AIMain)) as AIMain ;
		myWrite = GameObject.Find ("Main Camera" ).GetComponent (typeof(Write)) as Write ;
		myWrite.changeTextNotFin () ;
		myCar = GameObject.Find ("Player" ).transform ; 
		manageMission = GameObject.Find ("Missions" ).GetComponent< ManageMission >() ;

		v2Heli = Vector2.zero ;
		v2Car = Vector2.zero ;


		// opt3 picks the goal text: 1 or 2 swap in another message, and any other value keeps
		// Msg1.
		if ( Config.currentMISSION.opt3 == 1.0f ) Msg1 = Msg2 ;
		else if ( Config.currentMISSION.opt3 == 2.0f ) Msg1 = Msg3 ;
		
		myWrite.ecrireTopLeft (Msg1 , 0, true);
	}

	void Update () 
	{
		// An optional start delay counts up while Playing and skips the frame until it passes
		// waitBegin. It then clamps countBegin to waitBegin so this block stops running.
		if ( waitBegin != 0 && countBegin != waitBegin && Config.Step == RaceStep.Playing ) 
		{
			countBegin += Time.deltaTime ;

			if ( countBegin > waitBegin ) countBegin = waitBegin ;
			else return ;
		}

		if ( Config.Step != RaceStep.Playing ) return ;

		// Only x and z are compared, so height differences do not count.
		v2Heli.x = myCar.position.x ;
		v2Heli.y = myCar.position.z ;


		v2Car.x = aiCar.position.x ;
		v2Car.y = aiCar.position.z ;

		// The gap is floored, then divided by 1.5: 7.8 units becomes 7, then about 4.67.
		distance = Mathf.Floor (  Vector2.Distance ( v2Heli, v2Car)  ) / 1.5f ;




		// Faileld
		if ( distance > DistanceFailed  )
		{

			// Falling past DistanceFailed fails the mission at once, even during the win delay.
			missionFailed ( "You have been outrun..." );


		}
		// FINISH
		else if ( aimainCar.aiMainFinished && ! onceFinish ) 
		{
			Debug.Log ("aiMainFinished = true"  );
			// onceFinish keeps a second win from being scheduled and makes later hits in
			// CollisionAi do nothing.
			onceFinish = true ;	
			Invoke ( "missionOK" , 0.8f );
		}
		else
		{

			if ( distance > maxDistance ) maxDistance = distance ;
			
			// The stored score is the worst gap, while winScore shows the current one.
			Config.currentScore = maxDistance ;
			Config.winScore =  distance.ToString("F1");
			
		}

	}

	private void missionFailed ( string msg )
	{
		myWrite.hasFailedExplication = true ;
		myWrite.failedExplication = msg ;
		manageMission.LostMission();
	}

	private void missionOK( )
	{
		if ( Config.Step != RaceStep.Playing ) return ;

		// A smaller worst gap earns more stars, so star3 is the tightest threshold.
		float score = maxDistance;
		
		if ( score <= Config.currentMISSION.star3)
			Config.winNbStar = 3 ;
		else if ( score <= Config.currentMISSION.star2)
			Config.winNbStar = 2 ;
		else
			Config.winNbStar = 1 ;

		Config.winScore = score.ToString("F1") ;
		
		
		myWrite.changeTextFin () ;
		
		manageMission.WinMission();
		
	}

	
	public void CollisionAi()
	{
		// After finishing is scheduled, a hit no longer fails the mission.
		if ( onceFinish ) return ;

		aimainCar.PlayerHitAI() ;

		
		audio.Play();

		missionFailed("You have hit the target...");

	}
}
