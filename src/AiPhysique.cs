/*
 * Simulates the AI helicopter's motion from four force inputs. setForce stores scaled forces,
 * FixedUpdateMe turns altitude, forward and strafe speeds into the rigidbody's velocity, and
 * UpdateMe handles yaw, a scripted half-turn and easing the visual model's tilt toward goals set
 * by setGoalRotZ and setGoalRotY. Each speed goes through the same steps: add force times time,
 * clamp to its maximum, then pull toward zero with attenuation. Start scales the public limits
 * once, so the inspector values differ from those used at run time.
 */
using UnityEngine;

public class AiPhysique : MonoBehaviour
{
	/// <summary>
	/// Yaw force; vitesseX is yaw speed in degrees per second, fed to Rotate.
	/// </summary>
	public float forceX;

	public float forceY;

	public float forceZ;

	/// <summary>
	/// Strafe force; the X, Y, Z and XZ names mean yaw, altitude, forward and strafe, not world
	/// axes.
	/// </summary>
	public float forceXZ;

	public float vitesseX;

	public float vitesseY;

	public float vitesseZ;

	public float vitesseXZ;

	public float ratioSpeed = 1f;

	public float MAXPSEED_ALTITUDE = 7.7f;

	public float MAXPSEED_ROTATION = 49f;

	public float MAXPSEED_TRANSLATION = 8.8f;

	public float MAXPSEED_STRAFE = 7.2f;

	public float ATTENUATION_TRANSLATION = 6.25f;

	public float ATTENUATION_ALTITUDE = 5.8f;

	public float ATTENUATION_ROTATION = 35f;

	public float ATTENUATION_ROTATION0 = 20f;

	public float ACCELERATION_TRANSLATION = 25f;

	public float ACCELERATION_ALTITUDE = 15f;

	public float ACCELERATION_ROTATION = 139f;

	public float MAX_ROTATION_Z = 14f;

	public float MAX_ROTATION_Y = 13f;

	public float MAX_ACCROTATION_HELIZ = 20f;

	public float MAX_ACCROTATION_HELIY = 15f;

	private Rigidbody thisRigidbody;

	private Transform thisTransform;

	private Vector3 moveVel;

	private Transform modelHeli;

	private float delatTime;

	private int makeDemiTour;

	private float rotHeliZ;

	private float rotHeliY;

	private float goalRotHeliZ;

	private float goalRotHeliY;

	private float demiTourCount;

	private int demiTourOnce;

	private float lastposition;

	private void Start()
	{
		thisRigidbody = rigidbody;
		thisTransform = transform;
		modelHeli = GameObject.Find("AIModele").transform;
		// Translation top speed is raised by 2% before ratioSpeed: 8.8 becomes 8.976 at ratioSpeed
		// 1; the accelerations are cut by 30%, 10% and 10%.
		MAXPSEED_TRANSLATION *= 1.02f;
		MAXPSEED_ALTITUDE *= ratioSpeed;
		MAXPSEED_ROTATION *= ratioSpeed;
		MAXPSEED_TRANSLATION *= ratioSpeed;
		MAXPSEED_STRAFE *= ratioSpeed;
		ACCELERATION_ALTITUDE = ACCELERATION_ALTITUDE * 0.7f;
		ACCELERATION_ROTATION = ACCELERATION_ROTATION * 0.9f;
		ACCELERATION_TRANSLATION = ACCELERATION_TRANSLATION * 0.9f;
	}

	public void FixedUpdateMe()
	{
		delatTime = Time.fixedDeltaTime;
		moveVel.x = 0;
		moveVel.y = 0;
		moveVel.z = 0;

		#region MVT VERTICAL

		vitesseY += forceY * delatTime;

		if (vitesseY > MAXPSEED_ALTITUDE)
		{
			vitesseY = MAXPSEED_ALTITUDE;
		}
		if (vitesseY < -MAXPSEED_ALTITUDE)
		{
			vitesseY = -MAXPSEED_ALTITUDE;
		}

		if (vitesseY != 0)
		{
			vitesseY = attenuation(vitesseY, ATTENUATION_ALTITUDE * delatTime);
		}

		moveVel.y = vitesseY;

		#endregion

		#region MVT AVANT/ARRIERE

		// At 50 Hz with Avancer(1), forceZ is 0.7 × 25 × 0.9 = 15.75, so each step adds 0.315 and
		// attenuation removes 0.125, a net 0.19 until the top speed.
		vitesseZ += forceZ * delatTime;

		if (vitesseZ > MAXPSEED_TRANSLATION)
			vitesseZ = MAXPSEED_TRANSLATION;

		if (vitesseZ < -MAXPSEED_TRANSLATION)
			vitesseZ = -MAXPSEED_TRANSLATION;

		if (vitesseZ != 0)
		{
			vitesseZ = attenuation(vitesseZ, ATTENUATION_TRANSLATION * delatTime);
		}

		// Forward motion follows the current yaw on X and Z.
		moveVel.x = vitesseZ * Mathf.Sin(thisTransform.eulerAngles.y * Mathf.Deg2Rad);
		moveVel.z = vitesseZ * Mathf.Cos(thisTransform.eulerAngles.y * Mathf.Deg2Rad);

		#endregion

		#region MVT GAUCHE/DROITE

		vitesseXZ += forceXZ * delatTime;

		if (vitesseXZ > MAXPSEED_STRAFE)
			vitesseXZ = MAXPSEED_STRAFE;

		if (vitesseXZ < -MAXPSEED_STRAFE)
			vitesseXZ = -MAXPSEED_STRAFE;

		if (vitesseXZ != 0)
		{
			vitesseXZ = attenuation(vitesseXZ, ATTENUATION_TRANSLATION * delatTime);
		}


		// Strafe is perpendicular to the yaw: at yaw 90° forward speed goes to +x and strafe speed
		// to -z.
		moveVel.x += vitesseXZ * Mathf.Cos(thisTransform.eulerAngles.y * Mathf.Deg2Rad);
		moveVel.z += -vitesseXZ * Mathf.Sin(thisTransform.eulerAngles.y * Mathf.Deg2Rad);

		#endregion

		#region SET PHYSIQUE

		// Kinematic bodies keep their velocity untouched.
		if (!thisRigidbody.isKinematic)
			thisRigidbody.velocity = moveVel;

		#endregion
	}

	public void UpdateMe()
	{
		#region Demi-tour ou normal

		// Yaw is stepped with the frame time, unlike the translation in FixedUpdateMe.
		if (makeDemiTour == 0)
		{
			// rotation par verin horizontaux
			vitesseX += forceX * Time.deltaTime;
			if (vitesseX > MAXPSEED_ROTATION) vitesseX = MAXPSEED_ROTATION;
			if (vitesseX < -MAXPSEED_ROTATION) vitesseX = -MAXPSEED_ROTATION;

			if (vitesseX != 0)
				vitesseX = attenuation(vitesseX, ATTENUATION_ROTATION * Time.deltaTime);

			thisTransform.Rotate(new Vector3(0, Time.deltaTime*vitesseX, 0));
		}
		else
		{
			// lastposition lets each frame rotate only by the change in R.
			if (demiTourOnce == 0)
			{
				demiTourOnce = 1;
				lastposition = 0;
			}

			demiTourCount += 114f*Time.deltaTime;

			// R equals 90 × (1 − cos(count°)) × sens: 0 at start, 90 at count 90 and about 177 at
			// count 165, so the turn eases in and out over about 1.45 s at 114 per second.
			float R = 90f*(Mathf.Cos(demiTourCount*Mathf.Deg2Rad - Mathf.PI) + 1)*makeDemiTour;

			// Ending the half-turn hands the rest of the motion to a yaw speed of 30 × sens, which
			// attenuation brings to zero.
			if(demiTourCount>=165)
			{

			
				forceX = 0;
				vitesseX = 30*makeDemiTour;
				makeDemiTour = 0;
			}
			else
			{
				// Past 100 the side tilt goal returns to zero, so the model levels out before the
				// turn ends.
				if (demiTourCount > 100)
				{
					goalRotHeliY = 0;
				}
			}

			thisTransform.Rotate(new Vector3(0, R-lastposition, 0));

			lastposition = R;
		}

		#endregion

		#region Rotation HELICO

		Vector3 rot = modelHeli.eulerAngles;
		rot.x = rotateHeliZ(Time.deltaTime);
		// Forward tilt drives the model's x angle, and side tilt drives its negated z angle.
		rot.z = -rotateHeliY(Time.deltaTime);

		modelHeli.eulerAngles = rot;

		#endregion
	}

	private float rotateHeliZ(float delatTime)
	{
		float diffAnglee = Mathf.Abs(goalRotHeliZ - rotHeliZ);
		float acc = MAX_ACCROTATION_HELIZ*delatTime;
		// Step is 1.5 × gap × time, capped at MAX_ACCROTATION_HELIZ × time: a 10° gap at 0.02 s
		// gives 0.3, under the 0.4 cap. The tilt only moves while still inside ±MAX_ROTATION_Z.
		float tmpAcc = (diffAnglee*delatTime*60f/40f);
		if (tmpAcc > acc) tmpAcc = acc;

		if (rotHeliZ < goalRotHeliZ && rotHeliZ < MAX_ROTATION_Z)
			rotHeliZ += tmpAcc;
		else if (rotHeliZ > goalRotHeliZ && rotHeliZ > -MAX_ROTATION_Z) rotHeliZ -= tmpAcc;
		return rotHeliZ;
	}

	private float rotateHeliY(float delatTime)
	{
		float diffAnglee = Mathf.Abs(goalRotHeliY - rotHeliY);
		float acc = MAX_ACCROTATION_HELIY * delatTime;
		float tmpAcc = (diffAnglee * delatTime * 60f / 40f);
		if (tmpAcc > acc) tmpAcc = acc;
	
		if (rotHeliY < goalRotHeliY && rotHeliY < MAX_ROTATION_Y)
			rotHeliY += tmpAcc;
		else if (rotHeliY > goalRotHeliY && rotHeliY > -MAX_ROTATION_Y) rotHeliY -= tmpAcc;
		return rotHeliY;
	}

	/// <summary>
	/// Moves a speed toward zero by the given amount without crossing zero; a speed of 0 stays 0.
	/// </summary>
	private float attenuation(float vitesse, float attenuation)
	{
		if (vitesse > 0)
		{
			float tmp = vitesse - attenuation;
			return (tmp <= 0) ? 0 : tmp;
		}

		float tmp1 = vitesse + attenuation;
		return (tmp1 >= 0) ? 0 : tmp1;
	}

	/// <summary>
	/// Any axis number other than 1 to 4 changes nothing.
	/// </summary>
	public void setForce(int xyz, float force)
	{
		if (xyz == 2) forceY = force*ACCELERATION_ALTITUDE;
		if (xyz == 1) forceX = force*ACCELERATION_ROTATION;
		if (xyz == 3) forceZ = force*ACCELERATION_TRANSLATION;
		if (xyz == 4) forceXZ = force*ACCELERATION_TRANSLATION;
	}

	public void setGoalRotZ(float tmproll)
	{
		// Avancer(1) passes 0.7, giving 17.5, clamped to 14.
		goalRotHeliZ = tmproll*25f;

		if (goalRotHeliZ > MAX_ROTATION_Z) goalRotHeliZ = MAX_ROTATION_Z;
		else if (goalRotHeliZ < -MAX_ROTATION_Z) goalRotHeliZ = -MAX_ROTATION_Z;
	}

	public void setGoalRotY(float pitch)
	{
		// During a half-turn the goal set by fctMakeDemiTour is kept, though the clamp below still
		// limits it to ±MAX_ROTATION_Y.
		if (makeDemiTour == 0)
		{
			goalRotHeliY = pitch*19f;
		}

		if (goalRotHeliY > MAX_ROTATION_Y) goalRotHeliY = MAX_ROTATION_Y;
		else if (goalRotHeliY < -MAX_ROTATION_Y) goalRotHeliY = -MAX_ROTATION_Y;
	}

	public void fctMakeDemiTour(int i)
	{
		// Ignored while a half-turn runs. The goal tilt is set to 30 × i without the clamp, but
		// rotateHeliY stops moving the tilt once it passes MAX_ROTATION_Y.
		if (makeDemiTour == 0)
		{
			makeDemiTour = i;
			goalRotHeliY = 30*makeDemiTour;
			demiTourCount = 0;
			demiTourOnce = 0;
		}
	}
}
