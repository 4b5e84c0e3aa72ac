/*
 * Turns a goal point into throttle, steering and brake inputs on the CarControl at each call,
 * using Param2Point for the XZ distance and angle to the goal.
 */
using UnityEngine;

public class AIMoveToPoint : MonoBehaviour
{
	public float FORCE_BREAK = 0.5f;
	public float FORCE_TURN = 1f;
	private Param2Point myParam2Point;
	private Transform aiGame;
	private CarControl m_CarControl;

	
	void Start ()
	{
		m_CarControl = GetComponent(typeof(CarControl)) as CarControl;
		myParam2Point = new Param2Point();
		aiGame = gameObject.transform;
	}
	
	public float go(Vector3 vGoal, float addSteering = 0)
	{
		myParam2Point.calculParam(aiGame.position, vGoal, aiGame.eulerAngles.y);

		float accele = 1; // motorInput

		// Throttle is only set beyond 10 units; closer in, motorInput keeps its last value.
		if (myParam2Point.distanceXZ > 10)
			m_CarControl.motorInput = accele;

		// A goal 30° off gives 0.67; 90° off gives 2, clamped to 1, and brakes with FORCE_BREAK
		// since it is past 45°. addSteering is added after the clamp.
		float side = Mathf.Clamp(myParam2Point.angleXZ / 45, -FORCE_TURN, FORCE_TURN); // input

		m_CarControl.steerInput = side + addSteering;

		// brake
		float frein = 0;
		
		if (Mathf.Abs(myParam2Point.angleXZ) > 45)
		{
			frein = FORCE_BREAK;
		}

		m_CarControl.brakeInput = frein;

		return myParam2Point.distanceXZ;
	}

	public void Stop()
	{
		m_CarControl.motorInput = 0f;
		// Utils.nbRandomSens picks the side of the stopping swerve.
		m_CarControl.steerInput = Utils.nbRandomSens() * 0.6f;
		m_CarControl.brakeInput = 0.6f;
	}
}
