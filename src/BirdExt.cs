/*
 * Runs a mission where sheep or dogs must be driven out, with opt1 of the current mission choosing
 * dogs (1) or sheep (2). Each frame, Update measures the player's distance to every target still
 * in play and tells near ones to move on or attack. Once a second it also points the beacon at the
 * nearest one. Targets report leaving through OneMore and hits through TouchObject; once every
 * target is out, stars are worked out and missionEnd is scheduled. Scores reach the HUD through
 * Config: elapsed time in winScore, the hurt count in currentScore and the nearest distance in
 * currentScore2.
 */
using UnityEngine;

public class BirdExt : MonoBehaviour {
	
	private Write myWrite;
	
	public AudioSource audioHurt;
	public AudioSource audioOk;
	public AudioClip clip1;
	public AudioClip clip2;
	public AudioClip clip3;
	public AudioClip succes;
	
	public bool isFinished;
	
	// pour mesurer le temps de la mission ... puis on le divise par 100
	private float mytime; 
	
	/// <summary>
	/// Collected once in Start; OneMore's finish check only sees these targets.
	/// </summary>
	private WolfOne[] allChildren;
	
	// Use this for initialization
	void Start () {
		Config.winScore = "0";
		Config.currentScore = 0;
		Config.currentScore2 = 0;
		isFinished = false;
		nbWolfFind = 0;
		
		myWrite = (Write) GameObject.Find("Main Camera").GetComponent(typeof(Write));
		allChildren = GameObject.Find("Mission").GetComponentsInChildren<WolfOne>();
		myHover = GameObject.Find("Player").transform;
		manageMission = GameObject.Find("Missions").GetComponent<ManageMission>();
		
		if (Config.currentMISSION.opt1 == 1f) {
			myWrite.ecrireTopLeft("Chase away 5 dogs : "+nbWolfFind+" / 5",0,true);
		} else {
			myWrite.ecrireTopLeft("Find and bring back the 5 sheep : "+nbWolfFind+" / 5",0,true);
		}
		Invoke("PlayWolf",2.0f);
	}
	
	private void PlayWolf() {
		// Returns without rescheduling, so the sound loop ends for good once the step leaves these
		// two states.
		if (Config.Step != RaceStep.Playing && Config.Step != RaceStep.WaitPlayer) return;
		
		if (!isFinished) {
			// on joue une fois tous les 15 à 25 secondes
			if (Config.currentMISSION.opt1 == 2f) {
				int rand = Utils.nbRandom(3);
				if (rand == 0) audio.clip = clip1;
				else if (rand == 1) audio.clip = clip2;
				else audio.clip = clip3;
			}
	
			audio.Play();
			Invoke("PlayWolf",7f + (float) Utils.nbRandom(5));
		}
	}
	
	/// <summary>
	/// Starts at 1 so the first Update already refreshes the beacon.
	/// </summary>
	private float refreshDist = 1f; // rafraichissement beacon
	private Transform myHover;
	private int nbWolfFind;
	
	private ManageMission manageMission;
	
	// Update is called once per frame
	void Update () {
		if (Config.Step != RaceStep.Playing && Config.Step != RaceStep.WaitPlayer) return;
		
		if (!isFinished) {
			bool refreshDistance=false;
			refreshDist += Time.deltaTime;
			if (refreshDist >= 1f) {
				refreshDist = 0f;
				refreshDistance=true;
			}
			// 1000 stays if no target is in play, so currentScore2 then reads 1000 / 1.8, about
			// 555.6.
			float minDist = 1000f;
			float minDist2 = 1000f;
			foreach (WolfOne checkTmp in allChildren) {
				if (checkTmp.isOut || checkTmp.isAlmostOut) continue; // on n'execute pas ceux deja sorti
				
				float dist = Vector3.Distance(myHover.position,checkTmp.transform.position);
				if (dist < minDist) {
					minDist = dist;
				}
				// on regarde si on va pas rafraichir le beacon
				if (refreshDistance && !checkTmp.isAlmostOut && dist < minDist2) {
					minDist2 = dist;
					myWrite.changeBeacon(checkTmp.transform);
				}
				
				// Under 10 units the target moves on; from 10 to under 25 it attacks.
				if (dist < 10f) {
					checkTmp.GoNextCheck();
				} else if (dist < 25f) {
					checkTmp.Attack();
				}
			}
			Config.currentScore2 = minDist / 1.8f;
			
			// The timer is frozen during WaitPlayer while targets still react.
			if (Config.Step != RaceStep.WaitPlayer) {
				mytime += Time.deltaTime;
				// on envoi le score au Hud
				Config.winScore = mytime.ToString("F1");
			}
		}
	}
	
	public void TouchObject() {
		if (Config.Step != RaceStep.Playing || isFinished) return;
		
		if (Config.currentMISSION.opt1 == 1f) {
			myWrite.ecrireTopLeft("You hurt a dog!",1,true);
		} else {
			myWrite.ecrireTopLeft("You have hurt a sheep !",1,true);
		}
		audioHurt.Play();
		Config.currentScore += 1;
	}
	
	public void OneMore() {
		// on vérifie que tous les chiens sont chassés !
		bool gameOver = true;
		nbWolfFind += 1;
		
		if (Config.currentMISSION.opt1 == 1f) {
			myWrite.ecrireTopLeft("Chase away 5 dogs : "+nbWolfFind+" / 5",0,true);
		} else {
			myWrite.ecrireTopLeft("Find and bring back the 5 sheep : "+nbWolfFind+" / 5",0,true);
		}
		
		foreach (WolfOne checkTmp in allChildren) {
			if (!checkTmp.isOut) {
				gameOver = false;
				break;
			}
		}
		// The isFinished check makes the star award happen only once.
		if (gameOver && !isFinished) {
			audioOk.clip = succes;
			audioOk.Play();
			isFinished = true;
			Config.currentScore2 = -1;
			if (Config.currentMISSION.opt1 == 1f) {
				myWrite.ecrireTopLeft("Good Job! The dogs are gone!",2,false);
				
				// arrondi au dixieme
				float roundedTime = Mathf.Round(mytime * 10f) / 10f;
				
				// Example with star2 = 15: 12.3 s and no hurts gives 3 stars, one hurt gives 2,
				// and 16 s gives 1.
				if (roundedTime <= Config.currentMISSION.star2 && Config.currentScore == 0) {
					Config.winNbStar = 3; // etoile gagné
				} else if (roundedTime <= Config.currentMISSION.star2) {
					Config.winNbStar = 2; // etoile gagné
				} else {
					Config.winNbStar = 1; // etoile gagné
				}
				
				Config.winScore = roundedTime.ToString("F1");				
			} else {
				myWrite.ecrireTopLeft("Good !! The Sheep are in the farm",2,false);
				float nbHurt = Config.currentScore;
				
				// Fewer hurts is better: with star3 = 0 and star2 = 2, 0 hurts gives 3 stars, 2
				// gives 2 and 3 gives 1.
				if (nbHurt <= Config.currentMISSION.star3) {
					Config.winNbStar = 3; // etoile gagné
				} else if (nbHurt <= Config.currentMISSION.star2) {
					Config.winNbStar = 2; // etoile gagné
				} else {
					Config.winNbStar = 1; // etoile gagné
				}
				Config.winScore = Config.currentScore.ToString();
			}
			
			// missionEnd wins only if the step is still Playing after the 3.5 s delay.
			Invoke("missionEnd",3.5f);
		} else {
			audioOk.Play();
		}
	}
	
	public void missionFAILED() {
		myWrite.hasFailedExplication=true;
		myWrite.failedExplication = "Left the area";
		manageMission.LostMission();
	}
	
	private void missionEnd() {
		if (Config.Step != RaceStep.Playing) return;
		
		manageMission.WinMission();
	}
	
}
