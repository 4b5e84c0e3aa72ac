using UnityEngine;

/// <summary>
/// A bird that idles until the player comes near, then flies to firstCHECK and on to verylastCHECK.
/// </summary>
public class BirdExtOne : MonoBehaviour {
	
	// pour savoir si le mouton est sorti
	public bool isOut;
	
	private int AnimStep;
	private float myCount;
	private int IdleStep;
	private Vector3 currentGoal;
	public int ID;
	
	private Param2Point myParam2Point;
	public float vitesseZ;
	private Vector3 tmpAngle;
	private Vector3 moveVel;
	
	private bool hauteurOK;
	public float HauteurY=7;
	public float RotateY=40;
	
	public float MinDistance = 7f;
	
	public AudioClip[] birdSound;
	public AudioClip flySound; 
	private BirdExt myMission;
	
	private float myCounter;
	
	private AudioSource thisAudio;
	
	public Transform firstCHECK;
	public Transform verylastCHECK;
	
	private float defaultPanLevel;
	
	// Use this for initialization
	void Start () {
		AnimStep = 0;
		// Offsetting counters by ID spreads calls and idle changes so birds do not act in sync.
		myCount = ID;
		myCounter = (ID+1)*2;
		hauteurOK = false;
		IdleStep = 0;
		thisAudio = audio;
		
		isOut = false;
		myMission = (BirdExt) GameObject.Find("Mission").GetComponent(typeof(BirdExt));
		
		thisTransform = transform;
		myAnim = animation;
		myHeli = GameObject.Find("Player").transform;
		myParam2Point = new Param2Point();
		
		// on met un etat random sur toutes les anims
		animation["idle1"].time = ID;
		myAnim.Play("idle1");
		
		defaultPanLevel = thisAudio.panLevel;
	}
		
	private Transform thisTransform;
	private Animation myAnim;
	private Transform myHeli;
	
	void FixedUpdate () {
		switch (AnimStep)
      	{
			// idle behaviour
			case 0:
				// on recupere le temps de l'animation idle
				myCounter += Time.fixedDeltaTime;
				myCount += Time.fixedDeltaTime;
				
				if (Config.Step == RaceStep.Playing || Config.Step == RaceStep.WaitPlayer) {
				// on gere l'audio birdSound
				if (myCounter > 6) {
					// Negative reset means the next call comes 8 s later.
					myCounter = -2;
					// on stop si déjà on joue
					if (thisAudio.isPlaying) thisAudio.Stop();
					thisAudio.panLevel = defaultPanLevel;
					thisAudio.clip = birdSound[Utils.nbRandom(birdSound.Length)];
					thisAudio.Play();
				}
				}
				// gestion des transitions des animations idle
				if (IdleStep == 0 && myCount > 6.1f) {
					IdleStep = 1;
					myCount = 0f;
					if (Utils.nbRandom(2) == 0) {
						myAnim.CrossFade("idle2");
					} else {
						myAnim.CrossFade("idle3");
					}
				} else if (IdleStep == 1 && myCount > 0.5f) {
					IdleStep = 0;
					myCount = 0f;
					myAnim.CrossFade("idle1");
				}
				// Gestion de l'alerte lorsqu'on arrive a coté du mouton
				float distHeli = Vector3.Distance(myHeli.position,thisTransform.position);
				// The first approach counts the bird out once; later approaches only make it fly
				// again to the last point.
				if (!isOut && distHeli < MinDistance) {
					currentGoal = firstCHECK.position;
					hauteurOK = false;
					myAnim.CrossFade("goToFly");
					AnimStep = 2;
					myCount = 0f;
					IdleStep = 0;
					myCounter = 0f;
					
					// on gere l'audio birdSound
					if (thisAudio.isPlaying) thisAudio.Stop();
					thisAudio.panLevel = 0.5f;
					thisAudio.clip = flySound;
					thisAudio.Play();
					
					// la mission est un succes option 1 ou 2
					isOut = true;
					myMission.OneMore();
				} else if (isOut && distHeli < MinDistance) {
					currentGoal = verylastCHECK.position;
					hauteurOK = false;
					myAnim.CrossFade("goToFly");
					AnimStep = 2;
					myCount = 0f;
					IdleStep = 0;
					myCounter = 0f;
					
					// on gere l'audio birdSound
					if (thisAudio.isPlaying) thisAudio.Stop();
					thisAudio.panLevel = 0.5f;
					thisAudio.clip = flySound;
					thisAudio.Play();
				}
				break;
		
		// Flight: take off, fly to the goal, then land.
		case 2:
			if (IdleStep == 0) { 
				// regulation de la vitesse pour eviter les accoups brutaux
				myCount += Time.fixedDeltaTime;
				// Speed ramps linearly to 35 over 0.6 s, e.g. 17.5 at 0.3 s.
				if (myCount > 0.6f) {
					IdleStep = 1;
					myAnim.CrossFade("fly");
					vitesseZ = 35;
				} else {
					vitesseZ = 35f * myCount / 0.6f;
				}
			} else if (IdleStep == 1 && myParam2Point.distanceXZ < 6f) {
				// on regarde si on ne doit pas attaquer !
				// on hurt deux attaque le second ou on hurt est la fin pour de bon
				// 1 find second objectif
				if (currentGoal == firstCHECK.position) {
					currentGoal = verylastCHECK.position;
					hauteurOK = false;
				} else {
					IdleStep = 2;
					myCount = 0f;
					myAnim.CrossFade("landing");
					vitesseZ = 35;
				}
			} else if (IdleStep == 2 && myParam2Point.distanceXZ < 1f) {
				// fin d'anim on remet l'inclinaison à 0
				tmpAngle = thisTransform.eulerAngles;
				tmpAngle.z = 0;
				thisTransform.eulerAngles = tmpAngle;
				AnimStep = 0;
				IdleStep = 0;
				myCount = 0f;
				myAnim.CrossFade("idle1");
				// Leaves the case so no movement happens on the landing frame.
				break;
			}
			
			// PARTIE MATHS de calculs de d'angle
			
			// on calcul l'angle autour de y
			myParam2Point.calculParam(thisTransform.position,currentGoal,thisTransform.eulerAngles.y);
			
			tmpAngle = thisTransform.eulerAngles;
			// Euler z reads back as 0..360, so a negative bank is brought back below zero.
			if (tmpAngle.z > 180f) tmpAngle.z -= 360f;
			if (myParam2Point.angleXZ < 0) {
				tmpAngle.y = thisTransform.eulerAngles.y - RotateY * Time.fixedDeltaTime;
				// The bank angle tilts by 70 degrees per second until it is within 10 degrees of
				// the target, then snaps to it, capped at 30 degrees.
				if (Mathf.Abs(tmpAngle.z + myParam2Point.angleXZ) > 10f) {
					tmpAngle.z += 70 * Time.fixedDeltaTime;
				} else {
					tmpAngle.z = Mathf.Clamp(-myParam2Point.angleXZ,0,30f);
				}
			} else {
				tmpAngle.y = thisTransform.eulerAngles.y + RotateY * Time.fixedDeltaTime;
				if (Mathf.Abs(tmpAngle.z + myParam2Point.angleXZ) > 10f) {
					tmpAngle.z -= 70 * Time.fixedDeltaTime;
				} else {
					tmpAngle.z = Mathf.Clamp(-myParam2Point.angleXZ,-30f,0);
				}
			}
			thisTransform.eulerAngles = tmpAngle;
			
			// calcul de la rotation selon X -> rotation droite gauche
			moveVel = thisTransform.position;
			// Moves forward along the current heading in the XZ plane.
			moveVel.x += vitesseZ * Time.fixedDeltaTime * Mathf.Sin(thisTransform.eulerAngles.y * Mathf.Deg2Rad);
			moveVel.z += vitesseZ * Time.fixedDeltaTime * Mathf.Cos(thisTransform.eulerAngles.y * Mathf.Deg2Rad);
			
			// reglage de la hauteur
			if (IdleStep == 0) { // avant de decoller on monte légerement !!
				// During take-off the bird only rises 3 units per second.
				moveVel.y += 3 * Time.fixedDeltaTime;
			} else if (!hauteurOK) {
				if (moveVel.y < currentGoal.y) {
					moveVel.y += HauteurY * Time.fixedDeltaTime;
					// Height clamps to the goal exactly so it never overshoots.
					if (moveVel.y > currentGoal.y) {
						hauteurOK = true;
						moveVel.y = currentGoal.y;
					}
				} else if (moveVel.y > currentGoal.y) {
					moveVel.y -= HauteurY * Time.fixedDeltaTime;
					if (moveVel.y < currentGoal.y) {
						hauteurOK = true;
						moveVel.y = currentGoal.y;
					}
				}
			}
			
			thisTransform.position = moveVel;
			break;
		}
	}

}
