/*
 * Ends a mission when a layer-8 collider reaches this trigger during play. It waits WaitTime
 * seconds, then calls the finishing method that matches the current mission's type and reports a
 * win to ManageMission. A Clignote on the same object, if present, must be warning for the finish
 * to count.
 */
using UnityEngine;

public class EndMission : MonoBehaviour {


	
	public float WaitTime = 0.8f ;
	
	private bool isFin ;
	private ManageMission manageMission ;

	private Clignote myWarn ;


	void Start () 
	{
		isFin = false ;
		manageMission = GameObject.Find ("Missions" ).GetComponent< ManageMission >() ;

		myWarn = gameObject.GetComponent<Clignote>() ;
	}

	void OnTriggerEnter(Collider check) 
	{
		if ( Config.Step != RaceStep.Playing ) return ;

		if ( check.gameObject.layer == 8 && ! isFin ) 
		{
			// When a Clignote exists but is not warning, the entry is ignored and isFin stays
			// false, so a later entry can still finish.
			if ( myWarn && ! myWarn.isWarning )
			{
				return ;
			}
			 
			isFin = true ;
			// isFin blocks further entries during the delay.
			Invoke ( "FIN" , WaitTime ) ;
		}
	}
	
	void FIN() {
			
		// The step is checked again because the mission may have ended during the wait.
		if ( Config.Step != RaceStep.Playing ) return ;


		// Picks the mission's own finishing handler by type number; a type with no branch goes
		// straight to WinMission.
		if ( Config.currentMISSION.Type == 2 )
		{
			GameObject.Find ("Mission" ).GetComponent<ParkingMain>().MissionOK() ;
		}
		else if ( Config.currentMISSION.Type == OneMission.FALL_OR_NOT1 )
		{
			GameObject.Find ("Mission" ).GetComponent<SanglierMain>().MissionOK() ;
		}
		else if ( Config.currentMISSION.Type == OneMission.OBSTACLE_COURSE1 )
		{
			GameObject.Find ("Mission" ).GetComponent<ParcoursMain>().MissionOK() ;
		}
		else if ( Config.currentMISSION.Type == 30 )
		{
			GameObject.Find ("Mission" ).GetComponent<DemolitionCount>().MissionOK() ;
		}
		else if ( Config.currentMISSION.Type == OneMission.DODGE_THE_RACERS )
		{
			
			GameObject.Find ("Mission" ).GetComponent<DodgeMain>().MissionOK() ;
		}
		else if ( Config.currentMISSION.Type == OneMission.FOLLOW1 )
		{
			
			GameObject.Find ("AI" ).GetComponent<FollowMeCopter>().forceFinish() ;
		}

		// WinMission runs after whichever handler ran, then isFin is cleared so the trigger can
		// fire again.
		manageMission.WinMission();
		isFin = false ;
	}
}
