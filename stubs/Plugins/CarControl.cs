// Stand-in for the vehicle physics package's CarControl: a small working car driven by its inputs.
using UnityEngine;

public class CarControl : MonoBehaviour {

	public float motorInput;   // -1..1 throttle (negative reverses)
	public float steerInput;   // -1..1, positive turns right
	public float brakeInput;   // 0..1
	public float maxSpeed = 30f;       // m/s along the car's forward
	public float acceleration = 8f;    // m/s² at full throttle
	public float brakeDeceleration = 20f; // m/s² at full brake
	public float turnRate = 3f;        // degrees per second per m/s at full steer

	void FixedUpdate () {
		Rigidbody body = rigidbody;
		if (body == null || body.isKinematic) return;
		float dt = Time.fixedDeltaTime;
		Vector3 velocity = body.velocity;
		float speed = Vector3.Dot(velocity, transform.forward);

		speed = Mathf.Clamp(speed + Mathf.Clamp(motorInput, -1f, 1f) * acceleration * dt, -maxSpeed, maxSpeed);
		float brake = Mathf.Clamp(brakeInput, 0f, 1f) * brakeDeceleration * dt;
		if (Mathf.Abs(speed) <= brake) speed = 0f;
		else speed -= Mathf.Sign(speed) * brake;

		transform.Rotate(new Vector3(0f, Mathf.Clamp(steerInput, -1f, 1f) * turnRate * speed * dt, 0f));

		// Full grip: the car moves along its new heading, keeping its vertical motion.
		Vector3 forward = transform.forward;
		body.velocity = new Vector3(forward.x * speed, velocity.y, forward.z * speed);
	}
}
