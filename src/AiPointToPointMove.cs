/*
 * Flies the AI helicopter toward a point by switching AiMove's turn, altitude and forward commands
 * on and off. For each axis it compares the remaining gap with the distance the current speed
 * would cover while attenuation brakes it. It pushes while the gap is larger and cuts the force
 * once inside that distance. Commands are only re-sent when the force must change.
 */
using UnityEngine;


public class AiPointToPointMove : MonoBehaviour
{
	private const float minDistance = 2f;
	private const float minAngle = 2f;
	private float distanceRotationForDcc;
	private float distanceTransForDcc;
	private float distanceAltitudeForDcc;
	private AiMove aiMove;
	private AiPhysique physiqueAi;

	private Transform aiHeli;
	private Param2Point myParam2Point;
	private float tmpSign;

	// Use this for initialization
	private void Start()
	{
		// Position and heading come from the object named "AI", not from this object's own
		// transform.
		aiHeli = GameObject.Find("AI").transform;
		aiMove = (AiMove) gameObject.GetComponent(typeof (AiMove));
		physiqueAi = (AiPhysique) gameObject.GetComponent(typeof (AiPhysique));
		myParam2Point = new Param2Point();
	}

	public float go(Vector3 vGoal)
	{
		myParam2Point.calculParam(aiHeli.position, vGoal, aiHeli.eulerAngles.y);

		// Braking distance is A × (v/A)² / 2 = v²/(2A): a forward speed of 8 with attenuation 6.25
		// coasts to a stop in 5.12 units.
		float tmpSenseVitesse = physiqueAi.vitesseX/physiqueAi.ATTENUATION_ROTATION;
		distanceRotationForDcc = physiqueAi.ATTENUATION_ROTATION*tmpSenseVitesse*tmpSenseVitesse/2f;

		tmpSenseVitesse = physiqueAi.vitesseZ/physiqueAi.ATTENUATION_TRANSLATION;
		distanceTransForDcc = physiqueAi.ATTENUATION_TRANSLATION*tmpSenseVitesse*tmpSenseVitesse/2f;

		tmpSenseVitesse = physiqueAi.vitesseY/physiqueAi.ATTENUATION_ALTITUDE;
		distanceAltitudeForDcc = physiqueAi.ATTENUATION_ALTITUDE*tmpSenseVitesse*tmpSenseVitesse/2f;

		// Rotation
		if ((Mathf.Abs(myParam2Point.angleXZ) > distanceRotationForDcc) && Mathf.Abs(myParam2Point.angleXZ) >= minAngle)
		{
			tmpSign = Mathf.Sign(myParam2Point.angleXZ);
			// Only re-issued when there is no force or it points the wrong way.
			if (physiqueAi.forceX == 0 || Mathf.Sign(physiqueAi.forceX) != tmpSign)
				aiMove.Tourner(tmpSign);
		}
		else if ((Mathf.Abs(myParam2Point.angleXZ) <= distanceRotationForDcc) && physiqueAi.forceX != 0)
		{
			aiMove.Tourner(0f);
		}

		// Altitude
		if ((Mathf.Abs(myParam2Point.distanceY) > distanceAltitudeForDcc) && Mathf.Abs(myParam2Point.distanceY) >= minDistance)
		{
			tmpSign = Mathf.Sign(myParam2Point.distanceY);
			if (physiqueAi.forceY == 0 || Mathf.Sign(physiqueAi.forceY) != tmpSign)
				aiMove.Altitude(tmpSign);
		}
		else
		{
			if ((Mathf.Abs(myParam2Point.distanceY) <= distanceAltitudeForDcc) && physiqueAi.forceY != 0)
			{
				aiMove.Altitude(0f);
			}
		}

		// Avancer
		if (Mathf.Abs(myParam2Point.angleXZ) < 70f)
		{
			if (myParam2Point.distanceXZ > distanceTransForDcc)
			{
				if (physiqueAi.forceZ == 0)
					aiMove.Avancer(1f);
			}
			else
			{
				if (physiqueAi.forceZ != 0)
					aiMove.Avancer(0f);
			}
		}

		return myParam2Point.maxDistance();
	}
}
