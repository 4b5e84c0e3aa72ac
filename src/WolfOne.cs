/*
 * Drives one target of the BirdExt mission as a state machine in stepAnim: 0 is idle, 1 is an
 * attack pose that returns to idle after 0.7 s, and 2 walks toward the current WolfCheck and then
 * its nextId. BirdExt calls GoNextCheck and Attack by player distance. Reaching a check with no
 * nextId, or a hit by a layer 8 object, sets isOut and reports to BirdExt.OneMore, after which
 * FixedUpdate does nothing.
 */
using UnityEngine;

public class WolfOne : MonoBehaviour {
	
	private Animation myAnim;
	
	// pour savoir si le mouton est sorti
	public bool isOut;
	/// <summary>
	/// Set when a walk starts so BirdExt ignores this target; in sheep mode it is cleared at each
	/// check, so the player must push it again.
	/// </summary>
	public bool isAlmostOut;
	
	// gestion de l'anim script pour l'anim
	private int stepAnim;
	
	private Rigidbody thisRigidbody;
	private Transform thisTransform;
	private Param2Point myParam2Point;
	
	private WolfCheck currentCheck;
	public WolfCheck firstCheck;
	
	private Vector3 vGoal;
	
	private BirdExt myMission;
	
	private float countTime;
	/// <summary>
	/// Counts walks started; SheepOrWolfAnim runs the sheep on the first one and walks it
	/// afterwards.
	/// </summary>
	private int check;
	
	public float MAXSPEED = 0.1f;
	public float MAXTURN = 0.5f;
	private float currentSpeedMove;
	
	void Awake() {
		myMission = (BirdExt) GameObject.Find("Mission").GetComponent(typeof(BirdExt));
		myAnim = animation;
		myAnim.Play(SheepOrWolfAnim("idle"));
		stepAnim = 0;
		countTime=0f;
		thisRigidbody = rigidbody;
		thisTransform = transform;
		myParam2Point = new Param2Point();
		currentCheck = firstCheck;
		vGoal = currentCheck.transform.position;
	}
	void FixedUpdate () {
		if (Config.Step != RaceStep.Playing || isOut) return;
		
		if (stepAnim == 0) {
			// idle
		} else if (stepAnim == 1) {
			// anim attack
			countTime += Time.fixedDeltaTime;
			if (countTime >= 0.7f) {
				stepAnim = 0;
				myAnim.CrossFade(SheepOrWolfAnim("idle"));
			}
		} else if (stepAnim == 2) {
			// anim walk
			float distance = moveGo(vGoal);
			 if (distance < currentCheck.minDistanceOK) {
				if (currentCheck.nextId != null) {
					currentCheck = currentCheck.nextId;
					vGoal = currentCheck.transform.position;
					// Sheep stop at each check and wait for the next push; dogs walk the whole
					// chain.
					if (Config.currentMISSION.opt1 == 2f) {
						// remettre une anim random
						stepAnim = 0;
						myAnim.CrossFade(SheepOrWolfAnim("idle"));
						isAlmostOut = false;
					}
				} else {
					// on sort la mission est un succes
					isOut = true;
					myMission.OneMore();
					
					// anim random
					stepAnim = 0;
					// A null nextId means the end; a kinematic body then stays where it stopped.
					thisRigidbody.isKinematic = true;
					myAnim.CrossFade(SheepOrWolfAnim("idle"));
				}
			}
		}
	}

	public void GoNextCheck() {
		if (stepAnim == 2) return; // on ne bouge pas il avance deja !!
		check += 1;
		isAlmostOut = true;
		stepAnim = 2;
		myAnim.CrossFade(SheepOrWolfAnim("run"));
		
		currentSpeedMove = 0f;
		
		if (Config.currentMISSION.opt1 == 2f) {
			// on joue le son
			audio.Play();
		}
	}
	
	public void Attack() {
		if (stepAnim == 1 || stepAnim == 2) return; // on ne bouge pas il avance deja !!
		stepAnim = 1;
		countTime = 0f;
		myAnim.CrossFade(SheepOrWolfAnim("attack"));
		
		if (Config.currentMISSION.opt1 == 1f) {
			// on joue le son
			audio.Play();
		}
	}
	
	// avance vers le prochain point de passage
	private float moveGo(Vector3 goal) {
		myParam2Point.calculParam(thisTransform.position,vGoal,thisTransform.eulerAngles.y);
		
		// Example: 9 units away gives 0.2, clamped to 0.1 with the default MAXSPEED; a 20 degree
		// angle gives 0.44 degrees of turn per step.
		float speed = Mathf.Clamp(myParam2Point.distanceXZ / 45f, -MAXSPEED, MAXSPEED);
		float turn = Mathf.Clamp(myParam2Point.angleXZ / 45f,-MAXTURN,MAXTURN);
		// With a 0.02 s step, the speed closes 12% of the gap each step, starting from the 0 set
		// by GoNextCheck.
		currentSpeedMove = Mathf.Lerp(currentSpeedMove,speed,	Time.fixedDeltaTime * (6f));
		// on avance dans le sense ou on regarde
		thisRigidbody.MovePosition(thisTransform.position + thisTransform.TransformDirection(Vector3.forward * currentSpeedMove));
		
		Vector3 tmpVect = thisTransform.eulerAngles;
		tmpVect.y += turn;
		thisRigidbody.MoveRotation(Quaternion.Euler(tmpVect));
		
		return myParam2Point.distanceXZ;
	}
	
	
	private void Death() {
		isOut = true;
		myMission.OneMore();
		animation[SheepOrWolfAnim("death")].speed = 2f;
		myAnim.CrossFade(SheepOrWolfAnim("death"));
		// Only X and Z rotation are frozen, so the body stays upright while it can still move and
		// turn.
		thisRigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
	}
	
	// si l'heli touche un objet
	void OnCollisionEnter(Collision check) {
		if (Config.Step != RaceStep.Playing || isOut) return;
		
		if (check.gameObject.layer == 8)
		{
			// The hurt is counted before Death, because Death's OneMore may finish the mission,
			// and TouchObject ignores hits after that.
			myMission.TouchObject();
			Death();
		}
	}
	
	private string SheepOrWolfAnim(string anim) {
		if (anim == "idle") {
			if (Config.currentMISSION.opt1 == 1f) {
				return "idleLookAround";
			} else {
				return "idle1";
			}
		} else if (anim == "run") {
			if (Config.currentMISSION.opt1 == 1f) {
				return "run";
			} else {
				if (check == 1) {
					// Choosing the run clip also sets MAXSPEED for the walk that follows.
					MAXSPEED = 0.11f;
					return "run";
				}
				MAXSPEED = 0.05f;
				return "walk";
			}
		} else if (anim == "death") {
			if (Config.currentMISSION.opt1 == 1f) {
				return "death";
			} else {
				return "death";
			}
		} else if (anim == "attack") {
			if (Config.currentMISSION.opt1 == 1f) {
				return "standBite";
			} else {
				return "idle1";
			}
		} else {
			return string.Empty;
		}
	}
}
