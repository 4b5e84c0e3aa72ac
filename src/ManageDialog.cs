/*
 * Keeps at most one of four panels visible: each show method turns the shared Canvas and its own
 * panel on or off together and always switches the other three off.
 */
using UnityEngine;

public class ManageDialog : MonoBehaviour {


	public GameObject Canvas;
	public GameObject PauseUI;
	public GameObject WinUI;
	public GameObject LostUI;
	public GameObject LoadingMission;


	/// <summary>
	/// Because hiding any panel also hides Canvas, showing one panel and then hiding another leaves
	/// nothing on screen.
	/// </summary>
	public void  showPause ( bool  yes  ){
		if (yes) {
			Canvas.SetActive (true);
			PauseUI.SetActive (true);
		} else {
			Canvas.SetActive (false);
			PauseUI.SetActive (false);
		}
		WinUI.SetActive (false);
		LostUI.SetActive (false);
		LoadingMission.SetActive (false);
	}

    public void  showLoadingMission ( bool  yes  ){
		if (yes) {
			Canvas.SetActive (true);
			LoadingMission.SetActive (true);
		} else {
			Canvas.SetActive (false);
			LoadingMission.SetActive (false);
		}
		WinUI.SetActive (false);
		LostUI.SetActive (false);
		PauseUI.SetActive (false);
	}
	
	public void  showWin ( bool  yes  ){
		if (yes) {
			Canvas.SetActive (true);
			WinUI.SetActive (true);
		} else {
			Canvas.SetActive (false);
			WinUI.SetActive (false);
		}
		LoadingMission.SetActive (false);
		LostUI.SetActive (false);
		PauseUI.SetActive (false);
	}
	
	public void  showLost ( bool  yes  ){
		if (yes) {
			Canvas.SetActive (true);
			LostUI.SetActive (true);
		} else {
			Canvas.SetActive (false);
			LostUI.SetActive (false);
		}
		LoadingMission.SetActive (false);
		WinUI.SetActive (false);
		PauseUI.SetActive (false);
	}
}
