/*
 * Spins the object about its local X axis at rotationSpeed degrees per second; setSpeed(1) gives
 * 400 + 200 = 600 with the defaults.
 */
using UnityEngine;

public class HeliRotateX : MonoBehaviour {
	
	private Transform thisTransform;
	public float rotationSpeedInit = 400f;
	public float rotationSpeed = 400f;
	
	void Start() {
		thisTransform = transform;
		setSpeed(0f);
	}

	void Update () {
		thisTransform.Rotate(new Vector3(rotationSpeed * Time.deltaTime,0,0));
	}
	
	public void setSpeed(float one) {
		rotationSpeed = rotationSpeedInit + (one * 200f);
	}
	public float getSpeed() {
		return rotationSpeed; 
	}
	public void setSpeedAbs(float one) {
		rotationSpeed = one;
	}
}
