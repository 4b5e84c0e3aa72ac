/*
 * Spins the object about its local Z axis at rotationSpeed degrees per second; setSpeed(1) gives
 * 400 + 150 = 550 with the defaults.
 */
using UnityEngine;

public class HeliRotateZ : MonoBehaviour {
	
	private Transform thisTransform;
	public float rotationSpeedInit = 400f;
	public float rotationSpeed = 400f;
	
	void Start() {
		thisTransform = transform;
		setSpeed(0f);
	}

	void Update () {
		thisTransform.Rotate(new Vector3(0,0,rotationSpeed * Time.deltaTime));
	}
	
	public void setSpeed(float one) {
		rotationSpeed = rotationSpeedInit + (one * 150f);
	}
	public float getSpeed() {
		return rotationSpeed; 
	}
	public void setSpeedAbs(float one) {
		rotationSpeed = one;
	}
}
