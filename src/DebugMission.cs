/*
 * Draws a debug bar of buttons at the top of the screen. It picks a mission number, teleports the
 * Player to that mission's respawn point, and can wipe PlayerPrefs.
 */
using UnityEngine;

public class DebugMission : MonoBehaviour 
{
	Transform myPlayer ;
	int nbmission ;
	
	StartMission[] allLevelPositions;


	void Start () {

		myPlayer = GameObject.Find ("Player").transform ;
		// nbmission is one-based, so it stays within 1 to allLevelPositions.Length through the
		// buttons below.
		nbmission = 1 ;

		allLevelPositions = GameObject.Find ("Missions").GetComponentsInChildren< StartMission >() ;
	}
	
	void OnGUI () {
		GUI.depth = 2 ;
		GUI.skin = Config.guiskin;

		float wButton = Screen.width * 0.05f ;

		if (GUI.Button(new Rect(Screen.width /2f, 0, wButton, wButton * 0.3f), "--")){
			if (nbmission > 1) nbmission -- ;
		}

		if (GUI.Button(new Rect(Screen.width /2f + wButton * 1.1f, 0, wButton, wButton * 0.3f), "++")){
			// The upper bound is the number of StartMission children found under Missions.
			if (nbmission < allLevelPositions.Length) nbmission ++ ;
		}

		// lbl
		GUI.Label(new Rect(Screen.width /2f + wButton * 2.2f, 0, wButton, wButton * 0.3f), nbmission.ToString() , "GameLabelMission");

		if (GUI.Button(new Rect(Screen.width /2f + wButton * 3.0f, 0, wButton, wButton * 0.3f), "GO")){
			// Subtracts one to turn the one-based number into an array index: mission 3 reads
			// element 2.
			myPlayer.rotation = allLevelPositions[nbmission -1].ReSpawn.rotation ;
			myPlayer.position = allLevelPositions[nbmission -1].ReSpawn.position ;

			// Setting the refresh timer high lets the quality check run right after the teleport.
			Config.refreshObjectQualityTime = 999.0f ;
		}


		if (GUI.Button(new Rect(Screen.width /2f + wButton * 4.2f, 0, wButton, wButton * 0.3f), "Reset")){
			PlayerPrefs.DeleteAll() ;
		}
	}
}
