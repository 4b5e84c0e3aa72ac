/*
 * Shows and hides the mission-failed dialog through the parent ManageDialog. Opening sets the
 * retry label from the mission state, plays a sound, writes the failure message, places and shows
 * IASi6, and logs an analytics event; closing hides IASi6 and may show an interstitial.
 */
using UnityEngine;
using UnityEngine.UI;

public class LostGui : MonoBehaviour {

	public Text  myRetry;
	public GameObject  myBTAbortMission;

	private Write  myWrite;
	public GameObject  IASi6;
	private GUITexture  i6Ads;

	private AdmobController admobController;

	private void Awake(){

		myWrite = (Write)GameObject.Find("Main Camera").GetComponent(typeof(Write));
	}

	private void Start (){
		if (GameObject.Find("Admob")) {
			admobController = (AdmobController)GameObject.Find("Admob").GetComponent(typeof(AdmobController));
		}
	}

	
	public void  showLost ( bool  yes  ){
		GetComponentInParent<ManageDialog>().showLost (yes);
		if (yes) {
			// A nonzero Config.MissionStep offers abort and a mission retry, while zero offers
			// only a respawn.
			if(Config.MissionStep != 0){
				myBTAbortMission.SetActive (true);
				myRetry.text = "Retry Mission";
			} else {
				myBTAbortMission.SetActive (false);
				myRetry.text = "Respawn";
			}
			audio.Play ();

			myWrite.ecrireMission ("Mission  Failed", 1);
			
			i6Ads = (GUITexture)IASi6.GetComponent(typeof(GUITexture));
			// A square 250 units wide scaled by Config.WidthRatio, 6 scaled units from the left
			// and top; pixelInset y counts from the bottom, so the top edge is reached by
			// subtracting from Screen.height.
			float hh = 250f * Config.WidthRatio;
			i6Ads.pixelInset = new UnityEngine.Rect (6 * Config.WidthRatio, Screen.height - hh - Config.WidthRatio * 6,
			                                         hh, hh);

			GoogleAnalytics.Instance.LogEvent ("Mission Failed", "Level " + Config.nbMission, string.Empty, 0);
			IASi6.SetActive (true);
		
		} else {
			IASi6.SetActive (false);

			ShowInt();
			
		}
	}

	public void  onClick_Home ()
	{
		Application.LoadLevel ("menu");
	}
	
	private void ShowInt(){
		if (admobController != null) {
			// An ad is shown when the remainder is 1 and one is loaded; if none is loaded the
			// counter is kept, so the next failure tries again.
			if (Config.nbMissionFail % Config.PubHz == 1) {
				if (admobController.isInterstitielLoaded ()) {
					admobController.showInterstitial ();
					Config.nbMissionFail++;
				} else {
					admobController.loadInterstitial ();
				}
			} else {
				if (admobController.isInterstitielLoaded () == false) {
					admobController.loadInterstitial ();
				}
				Config.nbMissionFail++;
			}
		}
		
	}

}
