/*
 * Runs a checkpoint sprint over a linked chain of CheckWarn markers that starts at firstCheck,
 * with only one marker lit at a time. Awake resets the shared Config score fields and finds the
 * HUD and the end marker, and Start then lights the first check. While the race is playing, the
 * player is timed. CheckWarn triggers call validCheckPoint, and cone and grass scripts call
 * TouchCone. On the last marker, the stars are rated from the time and from whether anything was
 * touched.
 */
using UnityEngine;

public class CheckMain : MonoBehaviour {
	public CheckWarn firstCheck;
	private CheckWarn currentCheck;
	private Clignote myWarn;
	/// <summary>
	/// Elapsed race seconds. It only grows in SPRINT1 missions while playing and not finished.
	/// </summary>
	private float mytime;
    private Write myWrite;	
	private bool isFinnished;
	private bool isTouchCone; //to calculate star
	/// <summary>
	/// Gates the timing, the HUD text and the star rating; it is true only for SPRINT1 missions.
	/// </summary>
	private bool isCheckpointMainMission; 
		private void Awake () {
		isTouchCone=false;
		isFinnished=false;
		mytime=0f;
		Config.winScore="0";
		Config.currentScore=0f;
		currentCheck=firstCheck;
		// If "EndMission" is absent, myWarn stays null, and validCheckPoint checks for that.
		if(GameObject.Find("EndMission")) myWarn=GameObject.Find("EndMission").GetComponent(typeof(Clignote)) as Clignote;
		myWrite=GameObject.Find("Main Camera").GetComponent(typeof(Write)) as Write;
		if(Config.currentMISSION.Type==OneMission.SPRINT1)isCheckpointMainMission=true;
	}
    private void Start () {
		currentCheck.startClignote();
		if(isCheckpointMainMission){
			if(Config.currentMISSION.opt1==0)myWrite.ecrireTopLeft("Get to the finish.",0,true);
			else if (Config.currentMISSION.opt1==1)myWrite.ecrireTopLeft("Get to the finish\nHigh speed!",0,true);
			myWrite.changeBeacon(currentCheck.transform);			
		}
	}
	private void Update () {
		if(isCheckpointMainMission && Config.Step==RaceStep.Playing && !isFinnished){
			mytime+=Time.deltaTime;
			// The time is shown with one decimal, so 12.345 s reads "12.3".
			Config.winScore=mytime.ToString("F1");
		}
	}
	public void TouchCone (){
		Config.currentScore++;
		isTouchCone=true;
	}
    public void validCheckPoint () {
		// Triggers that arrive before or after the playing step are ignored.
		if(Config.Step!=RaceStep.Playing)return;
		currentCheck.stopClignote();
		if(currentCheck.nextCheck!=null ){
			audio.Play();
			currentCheck=currentCheck.nextCheck;
			currentCheck.startClignote();
			myWrite.changeBeacon(currentCheck.transform);
		}
		else {
			if(myWarn!=null)myWarn.setWarning(true);
			isFinnished=true;
			audio.Play();
			myWrite.ecrireTopLeft("Good Work!",2,false);
			if(isCheckpointMainMission){
				// Rounds to tenths: 12.34*10 = 123.4, which rounds to 123, and 123/10 gives 12.3.
				float newmytime=(Mathf.Round(mytime*10))/10; //arrondy a 0.1
				if(Config.currentMISSION.opt1==0 || Config.currentMISSION.opt1==1){
					// Three stars need no touch and a time at or under star2, and any touch caps
					// the result at two. For example, star2=30 and a time of 28.0 with a touch
					// give 2 stars.
					if(!isTouchCone &&  newmytime<=Config.currentMISSION.star2)Config.winNbStar=3;
					else if (newmytime<=Config.currentMISSION.star2)Config.winNbStar=2;
					else Config.winNbStar=1;
					// Replaces the live timer text with the rounded final time.
					Config.winScore=newmytime.ToString("F1");
				}
			}
		}
	}
}
