/*
 * Runs two timed waiting screens inside a ManageDialog parent: a mission briefing (type 0) and a
 * refuel screen (any other type). showLoadingMission fills the chosen panel, resets the timers and
 * enables the component, so Update runs only while a screen is waiting. Update cycles dots on the
 * label every 0.2 seconds and, after 3.8 seconds or at once when Config.NOADS is set, swaps the
 * loading button for the go button and disables itself. Closing hides the banner after a briefing
 * or, after a refuel, may show an interstitial through ShowInt. typeLoading is set on open and
 * read by Update and by the close path.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingMissionGui : MonoBehaviour {

	[Header ("LOADING MISSION")]

	public Text  NbMission;
	public Text  NameMission;
	public Text  goalScore3;
	public Text  goalScore2;
	public Text  goalScore1;
	public Text  Label1;
	public Text  Label2;
	public Text  Label3;
	public Text  Objective;
	public Text  Loading;
	public Image  Star1;
	public Image  Star2;
	public Image  Star3;
	public Sprite  StarOn;
	public Sprite  StarOff;
	public GameObject  BtGo;
	public GameObject  BtLoading;
	public GameObject  UILoadingMission;
	public GameObject  UIRefuel;
	
	
	[Header ("REFUEL")]

	public Image  foregroundProgress;
	public GameObject  BtGoFUEL;
	public GameObject  BtLoadingFUEL;
	public Text  LoadingFUEL;
	public Text  KMtext;
	public Text  Speedtext;
	public Text  Startext;
	
	/// <summary>
	/// Seconds since the screen opened; it drives both the 3.8 second wait and the refuel bar fill.
	/// </summary>
	private float  countLoading;
	/// <summary>
	/// Seconds since the last dot step; it is reset to 0 every time it passes 0.2.
	/// </summary>
	private float  countLoading2;
	/// <summary>
	/// Position 0 to 5 in the dot cycle; steps 4 and 5 count back down, so the dots go 0, 1, 2, 3,
	/// 2, 1 and repeat.
	/// </summary>
	private int  StepLoading;
	private int  typeLoading;
	private AdmobController admobController;
	
	/// <summary>
	/// The ad controller is optional: with no object named Admob it stays null, and every ad call
	/// in this class checks for that first.
	/// </summary>
	private void Awake ()
	{
		if (GameObject.Find("Admob")) {
			admobController = (AdmobController)GameObject.Find("Admob").GetComponent(typeof(AdmobController));
		}
	}
	
	private void Update ()
	{
		countLoading += Time.deltaTime;
		countLoading2 += Time.deltaTime;
		// One step every 0.2 seconds, so the six-step dot cycle takes about 1.2 seconds.
		if (countLoading2 > 0.2f) {
			countLoading2 = 0f;
			
			if (StepLoading == 0) {
				if (typeLoading == 0) {
					Loading.text = "LOADING";
				} else {
					LoadingFUEL.text = "REFUEL";
				}
			} else if (StepLoading == 1) {
				if (typeLoading == 0) {
					Loading.text = "LOADING.";
				} else {
					LoadingFUEL.text = "REFUEL.";
				}
			} else if (StepLoading == 2) {
				if (typeLoading == 0) {
					Loading.text = "LOADING..";
				} else {
					LoadingFUEL.text = "REFUEL..";
				}
			} else if (StepLoading == 3) {
				if (typeLoading == 0) {
					Loading.text = "LOADING...";
				} else {
					LoadingFUEL.text = "REFUEL...";
				}
			} else if (StepLoading == 4) {
				if (typeLoading == 0) {
					Loading.text = "LOADING..";
				} else {
					LoadingFUEL.text = "REFUEL..";
				}
			} else if (StepLoading == 5) {
				if (typeLoading == 0) {
					Loading.text = "LOADING.";
				} else {
					LoadingFUEL.text = "REFUEL.";
				}
			}
			
			StepLoading++;
			if (StepLoading > 5) {
				StepLoading = 0;
			}
		}
		
		
		// The wait ends after 3.8 seconds, or on the first frame when Config.NOADS is set;
		// disabling the component stops Update until showLoadingMission enables it again.
		if (countLoading >= 3.8 || Config.NOADS) {
			enabled = false;
			if (typeLoading == 0) {
				BtGo.SetActive(true);
				BtLoading.SetActive(false);
			} else {
				BtGoFUEL.SetActive (true);
				BtLoadingFUEL.SetActive (false);
			}
		}
		// Only the refuel screen shows progress, filling from 0 to 1 over the wait; for example,
		// 1.9 seconds gives 0.5.
		if(typeLoading == 1) {
			foregroundProgress.fillAmount = (countLoading / 3.8f);
		}
		
	}
	
	
	/// <summary>
	/// yes opens the screen of the given type and no closes it; the parent toggles the shared
	/// canvas, and all audio is paused while the screen is open and unpaused when it closes.
	/// </summary>
	public void  showLoadingMission ( bool  yes ,   int  type  ){
		GetComponentInParent<ManageDialog>().showLoadingMission (yes);
		AudioListener.pause = yes;
		
		 // Stored before branching so that Update and the close path act on the same type.
		 typeLoading = type;
		
		if (yes) {
			
			if (typeLoading == 0) {
				// The banner is shown only when the controller exists and isAdMini returns false.
				if (admobController != null && !admobController.isAdMini()){
					admobController.showAd ();
				}
				UILoadingMission.SetActive (true);
				UIRefuel.SetActive (false);
				NbMission.text = "- Mission " + Config.nbMission + " - ";
				NameMission.text = Config.currentMISSION.line1;
				
				// Stars come from the value saved under mission_ plus the mission Id, defaulting
				// to 0; any value other than 0, 1 or 2 lights all three stars.
				int scoremissiontext = PlayerPrefs.GetInt ("mission_" + Config.currentMISSION.Id, 0);
				if (scoremissiontext == 0) {
					Star1.sprite = StarOff;
					Star2.sprite = StarOff;
					Star3.sprite = StarOff;
				} else if (scoremissiontext == 1) {
					Star1.sprite = StarOn;
					Star2.sprite = StarOff;
					Star3.sprite = StarOff;
				} else if (scoremissiontext == 2) {
					Star1.sprite = StarOn;
					Star2.sprite = StarOn;
					Star3.sprite = StarOff;
				} else {
					Star1.sprite = StarOn;
					Star2.sprite = StarOn;
					Star3.sprite = StarOn;
				}
				
				// Three mission cases use a fixed three-star message; every other mission builds
				// it from starmsg, starsigne3, star3 and starunite, the same way the two-star line
				// does.
				if (Config.currentMISSION.Type == OneMission.SPRINT1 && Config.currentMISSION.opt1 == 0) {
					goalScore3.text = ": No Cones touched";
				} else if (Config.currentMISSION.Type == OneMission.SPRINT1 && Config.currentMISSION.opt1 == 1) {
					goalScore3.text = ": No Grass touched";
				} else if (Config.currentMISSION.Type == OneMission.GUARD_DOG && Config.currentMISSION.opt1 == 1) {
					goalScore3.text = ": Don't hurt the wolves";
				} else {			
					goalScore3.text = ": " + Config.currentMISSION.starmsg + " " + Config.currentMISSION.starsigne3 + " " + Config.currentMISSION.star3 + " " + Config.currentMISSION.starunite;
				}
				goalScore2.text = ": " + Config.currentMISSION.starmsg + " " + Config.currentMISSION.starsigne2 + " " + Config.currentMISSION.star2 + " " + Config.currentMISSION.starunite;
				
				goalScore1.text = ": Achieve the Mission";
				
				Label1.text = Config.currentMISSION.introCam1;
				Label2.text = Config.currentMISSION.introCam2;
				Label3.text = Config.currentMISSION.introCam3;
				
				Objective.text = Config.currentMISSION.line2;
				
				// Resetting the timers and dot step restarts the wait from zero each time the
				// screen opens.
				countLoading = 0f;
				countLoading2 = 0f;
				StepLoading = 0;
				BtGo.SetActive(false);
				BtLoading.SetActive(true);
				enabled = true;

			} else{
				UILoadingMission.SetActive (false);
				UIRefuel.SetActive (true);
				
				KMtext.text = "Total Distance : " + Config.DistanceKM.ToString("F1") + " km";
				// For example, MaxSpeed 50 with SpeedAdjust 3.6 shows 180 km/h, because F0 keeps
				// no decimals.
				Speedtext.text = "Max Speed : " + (Config.MaxSpeed * Config.SpeedAdjust).ToString("F0") + " km/h";
				Startext.text = "Bonus stars found : " + PlayerPrefs.GetInt ("findstars", 0) + " / 10";
				
				countLoading = 0f;
				countLoading2 = 0f;
				StepLoading = 0;
				BtGoFUEL.SetActive(false);
				BtLoadingFUEL.SetActive(true);
				enabled = true;
			}
		} else{
			// Runs on every close, whatever the type, before the type-specific ad handling.
			IAS_Manager.RefreshBanners(0, 1, false, null);
			if(typeLoading == 0) {
				if(admobController != null){
					admobController.hideAd();
				}
			} else {
				ShowInt();
			}
		}
	}
	
	/// <summary>
	/// When Config.nbMissionRefuel is even, it shows a loaded interstitial and advances the
	/// counter; if none is loaded it only requests one, leaving the counter even so the next refuel
	/// tries again. On odd counts it preloads if needed and advances. For example, counter 0 and
	/// loaded: ad shown, counter 1; next refuel: no ad, counter 2.
	/// </summary>
	private void ShowInt(){
		if (admobController != null) {
			if (Config.nbMissionRefuel % 2 == 0) {
				if (admobController.isInterstitielLoaded ()) {
					admobController.showInterstitial ();
					Config.nbMissionRefuel++;
				} else {
					admobController.loadInterstitial ();
				}
			} else {
				if (admobController.isInterstitielLoaded () == false) {
					admobController.loadInterstitial ();
				}
				Config.nbMissionRefuel++;
			}
		}
		
	}
}
