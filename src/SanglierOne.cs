/*
 * Drives one animated piece that wakes when the player comes near. Each fixed step it shows or
 * hides its skinned mesh by distance and, once per life, starts a walk or run forward with an
 * optional circling or zigzag turn, stopping after a set distance. A collision with a layer-8
 * object during play reports to the shared SanglierMain and plays the death clip, after which
 * further collisions are ignored.
 */
using UnityEngine;

public class SanglierOne : MonoBehaviour {

	public int ID;                     // ID Unique for each piece
	public float ActiveDist = 100;     // Dist From Player to Active Mover

	private Animation myAnim;
	private Rigidbody thisRigidbody;
	private Transform thisTransform;
	
	public float distMove = 20;
	public float maxSpeed = 1;
	public float accMove = 1;
	public bool typeMoveSlow;
	public bool typeMoveFast;
	public bool typeTurnCircle;
	public bool typeTurnZigZag;

	public float accRot = 0.1f;
	public float aRot = 0.1f;
	
	private bool isActivate;
	private bool isOnceActivate;
	private Transform player;
	private float vitesseXZ;
	private float distTotal;
	private float distActiveMesh = 240;
	private bool isDead;
	private SanglierMain myMission;

	private bool meshActive;
	private SkinnedMeshRenderer myRenderer;

	void Awake()
	{
		myMission = (SanglierMain)GameObject.Find("Mission").GetComponent(typeof(SanglierMain));
		
		player = GameObject.Find("Player").transform;
		myAnim = animation;
		// Starts the idle clip ID seconds in, so pieces with different IDs play out of step.
		animation["idle1"].time = ID;
		myAnim.Play("idle1");
		
		isActivate = false;
		isOnceActivate = false;
		
		thisRigidbody = rigidbody;
		thisTransform = transform;
		distTotal = 0f;
		
		myRenderer = GetComponentInChildren<SkinnedMeshRenderer>();
		myRenderer.enabled = false;
		meshActive = false;
	}

	void FixedUpdate()
	{
		float distPlayer = Utils.DistanceFast(thisTransform.position, player.position);
		
		// The renderer is switched only when visibility changes; at exactly distActiveMesh neither
		// branch runs and the current state is kept.
		if (distPlayer < distActiveMesh && meshActive == false)
		{
			meshActive = true;
			myRenderer.enabled = true;
		}
		else if (distPlayer > distActiveMesh && meshActive == true)
		{
			meshActive = false;
			myRenderer.enabled = false;
		}
		
		if (Config.Step != RaceStep.Playing)
			return;

		// isOnceActivate makes activation happen once: after the piece stops, coming near again
		// does not restart it.
		if (distPlayer < ActiveDist && isOnceActivate == false)
		{
			isActivate = true;
			isOnceActivate = true;

			if (typeMoveSlow)
				myAnim.CrossFade("walk");
			else if (typeMoveFast)
				myAnim.CrossFade("run");
		}

		if (isActivate)
		{
			// Move
			if (typeMoveSlow || typeMoveFast)
			{
				// Speed grows by accMove each step up to maxSpeed, and distance is the sum of
				// speeds. With accMove 1 and maxSpeed 1, the piece moves 1 unit per step and stops
				// on the 21st step, when distTotal reaches 21 > 20.
				vitesseXZ += accMove;
				vitesseXZ = Mathf.Clamp(vitesseXZ, -maxSpeed, maxSpeed);
				thisRigidbody.MovePosition(thisTransform.position + thisTransform.TransformDirection(new Vector3(0, 0, vitesseXZ)));
				distTotal += vitesseXZ;
				
				if (distTotal > distMove)
				{
					isActivate = false;
					myAnim.CrossFade("idle1");
				}
			}
			
			// Rot
			if (typeTurnCircle)
			{
				Vector3 tmpAngle = thisTransform.eulerAngles;
				tmpAngle.y += accRot;
				thisRigidbody.MoveRotation(Quaternion.Euler(tmpAngle));
			}
			else if (typeTurnZigZag)
			{
				Vector3 tmpAngle = thisTransform.eulerAngles;
				// Adds a sine of time to the yaw each step, so the turn direction alternates, with
				// rate set by accRot and size by aRot.
				tmpAngle.y += Mathf.Sin(Time.time * accRot) * aRot;
				thisRigidbody.MoveRotation(Quaternion.Euler(tmpAngle));
			}
		}
	}

	void Death()
	{
		isDead = true;
		isActivate = false;
		animation["death"].speed = 2;
		myAnim.CrossFade("death");
	}

	void OnCollisionEnter(Collision check)
	{
		if (Config.Step != RaceStep.Playing || isDead)
			return;

		if (check.gameObject.layer == 8)
		{
			myMission.TouchObject();
			Death();
		}
	}
}
