/*
 * Runs the pause dialog. askForPause toggles between paused and running based on Config.Step:
 * pausing saves the step in Config.LastStep, freezes time and audio, hides the controls and shows
 * the dialog through ManageDialog, and the next call reverses all of this. On each pause,
 * InitPauseDiag syncs the control images, quality slider and respawn label with Config. The
 * control and quality handlers write their choice to Config and PlayerPrefs immediately. Garage
 * and Home reset timeScale before loading a scene, since it is 0 while paused.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseGui : MonoBehaviour {
	private GameObject allControl;
	private Write  myWrite;
	private ManageGUI  myGui;
	private ManageQuality  myQuality;
	public Text  textQuality;
	public Text  textControl;
	public Text  textRespawn;
	
	public Image imgCtrlButton;
	public Image imgCtrlWheel;
	public Image imgCtrlGyro;
	public Sprite ctrlButton1;
	public Sprite ctrlButton2;
	public Sprite ctrlWheel1;
	public Sprite ctrlWheel2;
	public Sprite ctrlGyro1;
	public Sprite ctrlGyro2;
	public Slider sliderQuality;
	private ManageMission myMissions;


	private void  Awake (){
		allControl = GameObject.Find ("AllControls");
		myQuality = (ManageQuality)GameObject.Find ("Fps").GetComponent(typeof(ManageQuality));
		myWrite = (Write)GameObject.Find ("Main Camera").GetComponent(typeof(Write));
		myGui = (ManageGUI)GameObject.Find ("GuiControl").GetComponent(typeof(ManageGUI));
		myMissions = GameObject.Find ("Missions").GetComponent<ManageMission> ();
	}
	
	/// <summary>
	/// Reapplies PadMode through the click handlers, which also reset pad visibility and save
	/// again; a PadMode or Quality outside the listed values leaves the matching widgets unchanged.
	/// </summary>
	private void  InitPauseDiag (){
		
		Debug.Log( " Quality is " + Config.Quality);
		if( Config.PadMode == 0 ){
			onClick_ControlGyro();
		}
		if( Config.PadMode == 1 ){
			onClick_ControlButton();
		}
		if( Config.PadMode == 2 ) {
			onClick_ControlWheel();
		}
		
		if( Config.Quality == -1  ){
			
			sliderQuality.value = 0f;
			textQuality.text = "Quality : Low";
			
		}
		
		if( Config.Quality == 0 ){
			
			sliderQuality.value = 0.5f;
			textQuality.text = "Quality : Normal";
			
		}
		
		if( Config.Quality == 1 ){
			
			sliderQuality.value = 1f;
			textQuality.text = "Quality : High";
			
		}

		if (Config.MissionStep != 0) {
			textRespawn.text = "Abort Mission";
		} else {
			textRespawn.text = "Respawn";
		}

	}

	//ButtonMode 0: GYRO 1: BUTTON 2: WHEEL
	public void onClick_ControlButton(){
		// Buttons mode shows the horizontal right pad and hides the steering wheel; wheel mode
		// does the reverse, and gyro hides both.
		imgCtrlButton.sprite = ctrlButton1;
		imgCtrlWheel.sprite = ctrlWheel2;
		imgCtrlGyro.sprite = ctrlGyro2;
		textControl.text = "Control : Buttons";
		Config.PadMode = 1;
		myGui.guiSteerPad.gameObject.SetActive (false);
		myGui.guiRightPad.gameObject.SetActive (true);
		// Saved immediately under the key pad, so the choice persists beyond this scene.
		PlayerPrefs.SetInt ("pad", Config.PadMode);
		PlayerPrefs.Save ();
	}
	
	public void onClick_ControlWheel(){
		imgCtrlButton.sprite = ctrlButton2;
		imgCtrlWheel.sprite = ctrlWheel1;
		imgCtrlGyro.sprite = ctrlGyro2;
		textControl.text = "Control : Wheel";
		Config.PadMode = 2;
		myGui.guiSteerPad.gameObject.SetActive (true);
		myGui.guiRightPad.gameObject.SetActive (false);
		PlayerPrefs.SetInt ("pad", Config.PadMode);
		PlayerPrefs.Save ();
	}


	public void onClick_ControlGyro() {
		imgCtrlButton.sprite = ctrlButton2;
		imgCtrlWheel.sprite = ctrlWheel2;
		imgCtrlGyro.sprite = ctrlGyro1;
		textControl.text = "Control : Gyro";
		Config.PadMode = 0;
		myGui.guiSteerPad.gameObject.SetActive (false);
		myGui.guiRightPad.gameObject.SetActive (false);
		PlayerPrefs.SetInt ("pad", Config.PadMode);
		PlayerPrefs.Save ();
	}
	
	public void  onClick_Resume (){
		askForPause ();
	}

	public void onClick_Retry(){
		// Unpausing first restores Step, time and controls before the mission abort runs.
		askForPause ();
		myMissions.onClickAbortMission ();
	}

	public void  onClick_Garage (){
		// timeScale is 0 while paused and is global, so it must be reset before the scene changes.
		Time.timeScale = 1f;
		Application.LoadLevel ("Garage");
	}

	public void onClick_Home(){
		Time.timeScale = 1f;
		Application.LoadLevel ("Menu");
	}
	
	
	public void  onClick_Quality (){
		float _qual = sliderQuality.value;
		// The slider is split in thirds: below 1/3 is Low (-1), above 2/3 is High (1), and the
		// middle, including the exact boundaries, is Normal (0); for example, 0.5 gives Normal.
		if (_qual < .33333334f) {
			Config.Quality = -1;
			myQuality.SetQuality (0f);
			PlayerPrefs.SetInt ("quality", Config.Quality);
			PlayerPrefs.Save ();
			textQuality.text = "Quality : Low";
		} else if (_qual > .666666666f) {
			Config.Quality = 1;
			myQuality.SetQuality (1f);
			PlayerPrefs.SetInt ("quality", Config.Quality);
			PlayerPrefs.Save ();
			textQuality.text = "Quality : High";
		} else {
			Config.Quality = 0;
			myQuality.SetQuality (0.5f);
			PlayerPrefs.SetInt ("quality", Config.Quality);
			PlayerPrefs.Save ();
			textQuality.text = "Quality : Normal";
		}
		
	}
	
	public void  askForPause (){
		// Steps 2 and 6 only pause audio, and steps 8, 9 and 10 are ignored; neither case opens
		// the dialog or changes Step.
		if (Config.Step == 2 || Config.Step == 6) {
			AudioListener.pause = true;
			return;
		} else if (Config.Step == 8 || Config.Step == 9 || Config.Step == 10) {
			return;
		} else if (Config.Step != 3) {
			Config.LastStep = Config.Step;
			Config.Step = 3;
			allControl.SetActive (false);
			Config.showGUI = false;
			myWrite.ecrirePause ();
			Time.timeScale = 0f;
			AudioListener.pause = true;
			InitPauseDiag ();

			GetComponentInParent<ManageDialog>().showPause (true);

			myMissions.hideSkipButton ();
		} else {
			
			Debug.Log ("unpause:  last step = " + Config.LastStep + " SIC=" + 7);
			
			// The controls come back as they were during the intro (nothing else shows them after
			// it); when the saved step is 7 the skip button returns too.
			allControl.SetActive (true);
			Config.showGUI = true;
			if (Config.LastStep == 7) {
				myWrite.Clear ();
				myMissions.showSkipButton ();
			}
			Time.timeScale = 1f;
			// Audio resumes only when Config.muteAll is off, so a mute survives the pause.
			if (!Config.muteAll)
				AudioListener.pause = false;

			// Restored last, after controls, time and audio, so the game resumes in the step it
			// was paused from.
			Config.Step = Config.LastStep;
			
			
			myWrite.clearPause ();

			GetComponentInParent<ManageDialog>().showPause (false);
		} 
		
	}
}
