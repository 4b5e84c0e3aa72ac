/*
 * Runs a pursuit. During a scripted intro, the player is held braked while the camera is turned.
 * Timed Invoke calls then flash the chosen radar, restore the camera and switch on the siren.
 * Sustained contact reported by RadarCollide fills an arrest gauge in Config.currentScore2 to 100
 * and wins. The target's inOUT flag also wins. Stars come from RadarStar pickups counted in
 * currentScore.
 */
using UnityEngine;

public class RadarMain : MonoBehaviour {

	private Write myWrite;
	private CarPhysics myPlayer;
	
	private RadarFlash myRadar;
	private PlayerMove playerMove;
	/// <summary>
	/// Counts down in Update, and ActiveGyro sets it negative, which ends the hold.
	/// </summary>
	private float waitBeforeStart=5f;
	public  float waitCoef=1f;
	public  float TimeToArrest=5f;
	private float timeArrest;
	private ManageMission manageMission; //for finnish the mission
	private bool isFinnished;
	public AIMain myAICar;
	private GyroManage myGyro;
	private CameraMove myCameraMove;
	
	public bool isTraficLight;
	public float lastTickTime=0f;
	
	private void Awake () {
		myWrite=GameObject.Find("Main Camera").GetComponent(typeof(Write)) as Write;
		playerMove=GameObject.Find("Player").GetComponent(typeof(PlayerMove)) as PlayerMove;
		manageMission=GameObject.Find("Missions").GetComponent<ManageMission>();
		myGyro=GameObject.Find("Player").GetComponent(typeof(GyroManage)) as GyroManage;
		myCameraMove=GameObject.Find("Main Camera").GetComponent(typeof(CameraMove)) as CameraMove;
		waitBeforeStart=2.4f;
		timeArrest=0f;
		isFinnished=false;
		// opt1 of 1 or 2 picks that radar; any other value uses radar 3.
		if(Config.currentMISSION.opt1==1)myRadar=manageMission.Radar1.GetComponent<RadarFlash>();
		else if (Config.currentMISSION.opt1==2)myRadar=manageMission.Radar2.GetComponent<RadarFlash>();
		else myRadar=manageMission.Radar3.GetComponent<RadarFlash>();
	}
	
	private void Start () {
		Config.winScore="0";
		Config.currentScore=0f;
		Config.currentScore2=0f;
		myWrite.ecrireTopLeft("Ram the target!",0,true);
		if(!isTraficLight){
			// With waitCoef 1, the radar flashes at 2 s, the camera returns at 2.5 s and the siren
			// starts at 3 s. The traffic-light variant skips the flash.
			Invoke ("FlashRadar",2f*waitCoef);
			Invoke ("RetourCam",2f*waitCoef+0.5f);
			Invoke ("ActiveGyro",2f*waitCoef+1f);
		}else{
			Invoke ("RetourCam",2f*waitCoef+0.2f);
			Invoke ("ActiveGyro",2f*waitCoef);
		}
		myCameraMove.setRotate(new Vector3(0,80,0));
	}

	private void FlashRadar(){
		myRadar.activeFlash();	
	}
	private void RetourCam(){
		myCameraMove.setResetView(true);	
	}
	private void ActiveGyro(){
		waitBeforeStart=-1f;
		myGyro.SetForceGyro(true);
	}
	
	public void currentlyCollide () {
		if(isFinnished)return;
		// Accepts at most one tick every 0.02 s.
		if(Time.time<lastTickTime+0.02f)return;
		lastTickTime=Time.time;
		timeArrest+=Time.deltaTime;
		// The gauge is a percentage rounded up: timeArrest 2.01 with TimeToArrest 5 gives 40.2,
		// which becomes 41.
		Config.currentScore2=Mathf.Ceil((timeArrest/TimeToArrest)*100);
		if(Config.currentScore2>=100){
			MissionOK();
			myAICar.CarDestroy(); //the tiger
		}
	}

	private void Update () {
		// For the first 2.4 seconds, or until the lights come on, the player is held braked and the
		// camera kept in the intro view.
		if(waitBeforeStart>=0){
			waitBeforeStart-=Time.deltaTime;
			playerMove.Reset(false);
			myCameraMove.setResetView(false);
		}
		// The isFinnished guard keeps MissionOK from running every frame.
		if(!isFinnished && myAICar.inOUT){
			Config.currentScore2=100f;
			MissionOK();
		}

	}
	
	public void MissionOK () {
		isFinnished=true;
		myAICar.ForceFinnish();
		if(Config.currentScore>=Config.currentMISSION.star3)Config.winNbStar=3;
		else if (Config.currentScore>=Config.currentMISSION.star2)Config.winNbStar=2;
		else Config.winNbStar=1;
		Config.winScore=Config.currentScore.ToString();
		manageMission.WinMission();
	}
	
	public void MissionFailed () {
		isFinnished=true;
		myWrite.hasFailedExplication=true;
		myWrite.failedExplication="The target escaped!";
		manageMission.LostMission();
	}

	public void getStar(){
		audio.Play();
	    Config.currentScore++;
	}
}
