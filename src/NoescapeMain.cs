using UnityEngine;

/// <summary>
/// Mission type 25 (TAIL2): ram the racers off the road. Each crashed racer counts in
/// Config.currentScore; the mission ends when opt2 racers are out or when one reaches its route's end.
/// </summary>
public class NoescapeMain : MonoBehaviour {

	private ManageMission manageMission;
	private Write myWrite;
	private bool isFinish;

	private string Msg1 = "Smash the racers!";

	void Start () {
		Config.currentScore = 0f;
		Config.winScore = "0";
		isFinish = false;
		myWrite = GameObject.Find("Main Camera").GetComponent(typeof(Write)) as Write;
		manageMission = GameObject.Find("Missions").GetComponent<ManageMission>();
		myWrite.ecrireTopLeft(Msg1, 0, true);
	}

	public void isOUT (bool isOut) {
		if (!isOut || isFinish) return;
		Config.currentScore++;
		if (Config.currentScore >= Config.currentMISSION.opt2) finishOK();
	}

	public void finishOK () {
		if (isFinish) return;
		isFinish = true;
		// More racers crashed is better: star3 and star2 are minimum counts.
		if (Config.currentScore >= Config.currentMISSION.star3) Config.winNbStar = 3;
		else if (Config.currentScore >= Config.currentMISSION.star2) Config.winNbStar = 2;
		else Config.winNbStar = 1;
		Config.winScore = Config.currentScore.ToString();
		manageMission.WinMission();
	}
}
