/*
 * Runs the camera intro. Awake either finishes at once when the intro is off, or logs the screen
 * view, swaps the main camera for the intro rig and shows the skip button. Update ends the intro
 * when the follower stops moving, and Finish restores the main camera and hides the intro objects.
 */
using UnityEngine;

public class IntroCamScript : MonoBehaviour {
 
	[HeaderAttribute("Public Members")]
 
	public Camera 	mainCamera;
	public GameObject stuffToEnable;
	public GameObject stuffToDistableOnExit;

	public PointFollow3D myFollower;
	
	private bool wasFollowingLastFrame;

	void Awake(){

		if (!Config.showIntro){

			Finish();
			return;

		}

		// The stored flag separates a first viewing from repeats.
		if (PlayerPrefs.GetInt("logscreen_intro", 0) == 0){
			
			PlayerPrefs.SetInt("logscreen_intro", 1);
			PlayerPrefs.Save();
			GoogleAnalytics.Instance.LogScreen("intro");
			
		} else {
			GoogleAnalytics.Instance.LogScreen("intro_repeat");
		}

		mainCamera.enabled = false;
		mainCamera.GetComponent<AudioListener>().enabled = false;

		stuffToEnable.SetActive(true);
		Config.Step = 7;
		((ManageMission) GameObject.Find("Missions").GetComponent(typeof(ManageMission))).showSkipButton();

		myFollower = GetComponent<PointFollow3D>();

	}

	void Update(){
		
		// Comparing with last frame's value fires Finish once, on the change from moving to
		// stopped.
		if (wasFollowingLastFrame){

			if (!myFollower.isMoving){

				Finish();

			}

		}
		
		wasFollowingLastFrame = myFollower.isMoving;


	}

	public void Finish(){

		Config.showIntro = false;
		Config.Step = RaceStep.WaitPlayer;

		mainCamera.enabled = true;
		mainCamera.GetComponent<AudioListener>().enabled = true;

		stuffToEnable.SetActive(false);
		stuffToDistableOnExit.SetActive(false);
		
		GoogleAnalytics.Instance.LogScreen("intro_skipped");

		name = "nointro";
		
		((ManageMission) GameObject.Find("Missions").GetComponent(typeof(ManageMission))).hideSkipButton();

	}

}
