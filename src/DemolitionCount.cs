/*
 * Runs a clear-the-road mission. It resets the score and shows the goal text at start, and each
 * DemolitionOne adds a point through touchObject. MissionOK turns the score into stars and a win.
 */
using UnityEngine;

public class DemolitionCount : MonoBehaviour {

	public bool isFinnished ;

	private Write myWrite ;
	private float refreshDist ;
	private ManageMission manageMission ;

	private string Msg1 = "Clear the road : Remove all of the\nobjects on the road !";



	void Start () {

		isFinnished = false ;
		Config.currentScore = 0.0f ;


		myWrite = GameObject.Find ("Main Camera" ).GetComponent (typeof(Write)) as Write ;
		manageMission = GameObject.Find ("Missions" ).GetComponent< ManageMission >() ;
		myWrite.ecrireTopLeft (Msg1 , 0, true);
	}

	public void touchObject() {
		Config.currentScore ++ ;
	}

	public void MissionOK()
	{
		isFinnished = true ;
		
		// A higher score is better, so the star3 threshold is tested first: with star3 10 and
		// star2 5, a score of 7 earns 2 stars.
		if ( Config.currentScore >= Config.currentMISSION.star3)
			Config.winNbStar = 3 ;
		else if ( Config.currentScore >= Config.currentMISSION.star2)
			Config.winNbStar = 2 ;
		else
			Config.winNbStar = 1 ;

		Config.winScore = Config.currentScore.ToString();

		manageMission.WinMission();
	}

	
}
