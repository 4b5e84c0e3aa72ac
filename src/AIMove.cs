/*
 * Gives the helicopter AI per-axis commands on top of AiPhysique. Each command scales its input by
 * coefForce and passes it to a numbered axis of setForce (1 turn, 2 altitude, 3 forward, 4
 * strafe), and some also set the model's goal tilt. Update and FixedUpdate step AiPhysique only
 * while updatePhysique is true.
 */
using UnityEngine;

public class AiMove : MonoBehaviour
{
	public bool updatePhysique = true;
	private AiPhysique aiPhysique;
	private AudioSource thisAudio;
	private HeliRotateY rotatePale1;
	private HeliRotateX rotatePale2;
	private float rotYPadValue;
	private float rotYAccValue;
	private float coefForce = 0.7f;

	private void Start()
	{
		thisAudio = audio;
		aiPhysique = (AiPhysique) gameObject.GetComponent(typeof(AiPhysique));
		rotatePale1 = (HeliRotateY) GameObject.Find("ai_pale1").GetComponent(typeof(HeliRotateY));
		rotatePale2 = (HeliRotateX) GameObject.Find("ai_pale2").GetComponent(typeof(HeliRotateX));
	}

	private void Update()
	{
		if (updatePhysique)
			aiPhysique.UpdateMe();
	}

	private void FixedUpdate()
	{
		if (updatePhysique)
			aiPhysique.FixedUpdateMe();
	}

	public void Altitude(float force)
	{
		aiPhysique.setForce(2, force * coefForce);
		// Rotor sound follows the altitude input: 1 gives pitch 1.5, 0 gives 1, -1 gives 0.5.
		thisAudio.pitch = force / 2f + 1f;
		rotatePale1.setSpeed(force);
		rotatePale2.setSpeed(force);
	}

	public void Strafe(float force)
	{
		aiPhysique.setForce(4, force * coefForce);

		// Strafe and Tourner share the side tilt: strafe sets it only while the turn input is
		// below 0.4, and turning takes it when strafe is below 0.4 or the turn input exceeds 0.6.
		if (Mathf.Abs(rotYPadValue) < 0.4f)
			aiPhysique.setGoalRotY(force * coefForce);

		rotYAccValue = force;
	}

	public void Avancer(float force)
	{
		aiPhysique.setForce(3, force * coefForce);

		aiPhysique.setGoalRotZ(force * coefForce);
	}

	public void Tourner(float force)
	{
		aiPhysique.setForce(1, force * coefForce);
		rotYPadValue = force;
		if ((Mathf.Abs(rotYAccValue) < 0.4f) || (Mathf.Abs(rotYPadValue) > 0.6f))
			aiPhysique.setGoalRotY(force * coefForce);
	}

	public void Uturn(int sens)
	{
		aiPhysique.fctMakeDemiTour(sens);
	}

	public void AllStop()
	{
		// Clearing updatePhysique stops AiPhysique from being stepped, so the zeroed forces and
		// goals only act if it is switched back on.
		updatePhysique = false;
		aiPhysique.setForce(1, 0f);
		aiPhysique.setForce(2, 0f);
		aiPhysique.setForce(3, 0f);
		aiPhysique.setForce(4, 0f);
		aiPhysique.setGoalRotY(0);
		aiPhysique.setGoalRotZ(0f);
	}
}
