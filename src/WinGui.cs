using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Mission complete dialog: shows the stars and score, saves the best star count per mission and
/// adds the stars gained over it to the total.
/// </summary>
public class WinGui : MonoBehaviour {

	public Text  myScore;
	public Image  Star1;
	public Image  Star2;
	public Image  Star3;
	public Sprite  StarOn;
	public Sprite  StarOff;

	private Write  myWrite;
	public GameObject  IASi6;
	private GUITexture  i6Ads;

	private void Awake(){

		myWrite = (Write)GameObject.Find("Main Camera").GetComponent(typeof(Write));
	}

	public void  showWin ( bool  yes  ){
		GetComponentInParent<ManageDialog>().showWin (yes);
		if (yes) {
			int nb = Config.winNbStar;
			Star1.sprite = nb >= 1 ? StarOn : StarOff;
			Star2.sprite = nb >= 2 ? StarOn : StarOff;
			Star3.sprite = nb >= 3 ? StarOn : StarOff;
			myScore.text = Config.currentMISSION.starmsg + " : " + Config.winScore + " " + Config.currentMISSION.starunite;

			// Only the stars above the saved best are added, so replaying never counts a star twice.
			string key = "mission_" + Config.currentMISSION.Id;
			int best = PlayerPrefs.GetInt (key, 0);
			if (nb > best) {
				Config.STARS += nb - best;
				PlayerPrefs.SetInt (key, nb);
				PlayerPrefs.SetInt ("stars", Config.STARS);
				PlayerPrefs.Save ();
			}
			audio.Play ();

			myWrite.ecrireMission ("Mission  Complete", 0);

			i6Ads = (GUITexture)IASi6.GetComponent(typeof(GUITexture));
			float hh = 250f * Config.WidthRatio;
			i6Ads.pixelInset = new UnityEngine.Rect (6 * Config.WidthRatio, Screen.height - hh - Config.WidthRatio * 6,
			                                         hh, hh);

			GoogleAnalytics.Instance.LogEvent ("Mission Complete", "Level " + Config.nbMission, string.Empty, 0);
			IASi6.SetActive (true);

		} else {
			IASi6.SetActive (false);
		}
	}
}
