using UnityEngine;

/// <summary>
/// First script of the game scene: builds the mission catalogue and reads the saved settings
/// before the other scripts wake up.
/// </summary>
public class InitGame : MonoBehaviour {

	public GUISkin skin;
	// Screen size the GUI sizes are designed for; the ratios scale them to the real screen.
	public float refWidth = 1024f;
	public float refHeight = 768f;

	void Awake () {
		InitMissions.setAllMissions();

		Config.PadMode = PlayerPrefs.GetInt("pad", Config.PadMode);
		Config.Quality = PlayerPrefs.GetInt("quality", Config.Quality);
		Config.STARS = PlayerPrefs.GetInt("stars", 0);

		Config.WidthRatio = Screen.width / refWidth;
		Config.HeightRatio = Screen.height / refHeight;
		Config.guiskin = skin;
	}

	void Start () {
		// The saved control mode picks which steering pad shows, as the pause dialog does.
		ManageGUI myGui = GameObject.Find("GuiControl").GetComponent<ManageGUI>();
		myGui.guiSteerPad.gameObject.SetActive(Config.PadMode == 2);
		myGui.guiRightPad.gameObject.SetActive(Config.PadMode == 1);
	}
}
