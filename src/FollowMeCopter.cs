using UnityEngine;

/// <summary>
/// Drives the AI chopper along a ParcoursInit chain and fails the mission when the player lets it
/// get further away than DistanceFailed.
/// </summary>
public class FollowMeCopter : MonoBehaviour {
	private ParcoursInit currentPos;
	private AiPointToPointMove myPointToPointMove;
	private AiMove aiMove;
	private Vector3 vGoal;
	
	public Transform myPlayer; // heli du player
	public Transform aiHeli; // mon heli	
	
	private float maxDistance;
	private bool isFinnished;
	public float DistanceFailed = 2.0f;
	
	private Write myWrite;
	private bool once;
	private float distance = 1000f;
	
	private bool _stillFlying = true;  // booleen de mission peconnment ou proche du sol
	private bool _stillScoring = true; // booleen pour savoir si on arrete de compter le score
	public bool stillFlying {
		get {
			return _stillFlying;
		}
		set {
			_stillFlying = value;
		}
	}
	public bool stilLScoring {
		get {
			return _stillScoring;
		}
		set {
			_stillScoring = value;
		}
	}
	
	private float wait1sec;
	
	private string Msg10 = "Nobody can outrun you !";
	// texte de départ
	private string Msg1 = "Follow the chopper!";
	
	// Use this for initialization
	void Start () {
		wait1sec = 0f;
		_stillScoring = true;
		_stillFlying = true;
		// effacement du score
		Config.winScore = "0";
		Config.currentScore = -1f;
		distance = 1000f;
		isFinnished = false;
		maxDistance = 0f;
		this.audio.volume = 0.8f;
		once = false;
		
		// premier point du parcours en cours
		currentPos = (ParcoursInit) GameObject.Find("ParcoursPos1").GetComponent(typeof(ParcoursInit));
		// AI
		aiHeli = GameObject.Find("AI").transform;
		// Avion du player
		myPlayer = GameObject.Find("Player").transform;
		// On recupere le component AI
		myPointToPointMove = (AiPointToPointMove) gameObject.GetComponent(typeof(AiPointToPointMove));
		aiMove = (AiMove) gameObject.GetComponent(typeof(AiMove));
		vGoal = currentPos.transform.position; // premiere destination
		// affichage texte
		myWrite = (Write) GameObject.Find("Main Camera").GetComponent(typeof(Write));
		v2Heli = Vector2.zero;
		v2Car = Vector2.zero;
		rotatePale1 = (HeliRotateY) GameObject.Find("ai_pale1").GetComponent(typeof(HeliRotateY));
		rotatePale2 = (HeliRotateX) GameObject.Find("ai_pale2").GetComponent(typeof(HeliRotateX));
		
		myWrite.ecrireTopLeft(Msg1,0,true);
		myWrite.changeTextNotFin();
		manageMission = GameObject.Find("Missions").GetComponent<ManageMission>();
	}
	
	private Vector2 v2Heli;
	private Vector2 v2Car;
	public AudioClip heliStop;
	private HeliRotateY rotatePale1;
	private HeliRotateX rotatePale2;
	private float velocity2;
	private float velocity3;
	
	public float waitBegin;
	private float countBegin;
	
	private ManageMission manageMission;
	
	// Update is called once per frame
	void Update () {
		// Optional start delay: while counting up to waitBegin during step 1 the whole frame is
		// skipped; clamping countBegin to waitBegin makes this block run only until the delay is
		// spent.
		if (waitBegin != 0 && countBegin != waitBegin && Config.Step == RaceStep.Playing) {
			countBegin += Time.deltaTime;
			if (countBegin > waitBegin) {
				countBegin = waitBegin;
			} else {
				return;
			}
		}
		
		if (Config.Step == RaceStep.Playing && !isFinnished) {
			if (!once) {
				once = true;
				aiHeli.audio.Play();
			}
		} else if (isFinnished || !stillFlying) {
				rotatePale1.setSpeedAbs(Mathf.SmoothDamp(rotatePale1.getSpeed(),20,ref velocity2,1.8f));
				rotatePale2.setSpeedAbs(Mathf.SmoothDamp(rotatePale2.getSpeed(),20,ref velocity3,1.8f));
		}
		
		v2Heli.x = myPlayer.position.x;
		v2Heli.y = myPlayer.position.z;
		v2Car.x = aiHeli.position.x;
		v2Car.y = aiHeli.position.z;
		// Horizontal gap only (x and z), floored then divided by 1.5, so a 7.9 unit gap gives 7 /
		// 1.5 = 4.67.
		distance = Mathf.Floor((Vector2.Distance(v2Heli, v2Car))) / (1.5f);
		
		// gestion du calcul du score
		if (_stillScoring) {
			// The first 3 seconds of scoring are a grace period so the player can close in before
			// the distance counts.
			if (wait1sec < 3f) {
				wait1sec += Time.deltaTime;
			} else {
				if (Config.Step == RaceStep.Playing) {
					// si on dépasse la distance limite alors on perd !!
					if (distance > DistanceFailed) {
						missionFailed();
					}
					// si on gagne des points
					if (distance > maxDistance) {
						maxDistance = distance;
						Config.currentScore = maxDistance;
					}
					// mise à jour du score
					Config.winScore = distance.ToString("F1");
				}
			}
		}
		
		float distToPoint = myPointToPointMove.go(vGoal);
		if (distToPoint < currentPos.minDistanceOK) {
			// With several successors the next point is drawn at random, which makes the route
			// branch.
			if (currentPos.nextId.Length > 1) { // si plusieurs point les nextId sont differents
				if (currentPos.isLastScoring) {
					// stop the score calculus
					stopScoring();
				}
				int rand = Random.Range(0,currentPos.nextId.Length);
				currentPos = (ParcoursInit) currentPos.nextId[rand].GetComponent(typeof(ParcoursInit));
			} else if (currentPos.nextId.Length == 1) {
				if (currentPos.isLastScoring) {
					// stop the score calculus
					stopScoring();
				}
				currentPos = (ParcoursInit) currentPos.nextId[0].GetComponent(typeof(ParcoursInit));
			} else {
				// arreter l'heli s'il ne pas de prochaine cible (c'est terminé)
				// la distance de fin doit etre plus petite que la distance min de generation de target
				if (distToPoint < (currentPos.minDistanceOK/4f)) { 
					stopTheChopper();
				}
			}
			// nouveau point
			vGoal = currentPos.transform.position;
		}
	}
	
	public void stopTheChopper() {
		// Guard so the stop sound and kinematic switch happen once.
		if (!stillFlying) return;
		Debug.Log("Stop called");
			stillFlying = false;
			aiMove.AllStop();
			// Kinematic so physics no longer moves the landed chopper.
			rigidbody.isKinematic = true;
			
			// descente
			audio.clip = heliStop;
			audio.volume = 0.8f;		
			audio.loop = false;
			audio.pitch = 1f;
			audio.Play();
	}
	
	// permet d'imposer à la fin l'arret de l'heli ... envoyé par les fonction d'atterissage et coin
	public void forceFinish() {
		// Ends the mission from outside; the score is frozen before isFinnished is set so rotor
		// spin-down and scoring both stop.
		if (isFinnished) return; // protection en cas de double appel
		
		// IMPORTANT ... pas mais pas OBLIGATOIRE
		// protection, au cas ou l'IA voudrait s'arreter on stop le calcul du score
		// important on recupere le score
		stopScoring();
		// la mission est terminée
		isFinnished = true;
	}

	
	public void stopScoring() {
		// Runs only once, so the star count is set a single time from maxDistance.
		if (!_stillScoring) return;
		
		_stillScoring = false;
		myWrite.ecrireTopLeft(Msg10,0,false);
		
		float score = maxDistance;
		// Thresholds are upper bounds: a maxDistance at or below star3 gives 3 stars, at or below
		// star2 gives 2.
		if (score <= Config.currentMISSION.star3) {
			Config.winNbStar = 3; // nb etoile gagné
		} else if (score <= Config.currentMISSION.star2) {
			Config.winNbStar = 2; // nb etoile gagné
		} else {
			Config.winNbStar = 1; // nb etoile gagné
		}
		Config.winScore = score.ToString("F1");
		myWrite.changeTextFin();
	}
	
	private void missionFailed() {
		myWrite.hasFailedExplication=true;
		myWrite.failedExplication = "You have been outrun...";
		manageMission.LostMission();
	}
}
