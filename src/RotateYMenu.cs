using UnityEngine;

/// <summary>
/// Spins the selected menu car around Y at rotationSpeedInit degrees per second.
/// </summary>
public class RotateYMenu : MonoBehaviour {

	public float rotationSpeedInit = 30;
	public Transform Car1;
	public Transform Car2;
	public Transform Car3;
	private Transform thisTransform;
	private Vector3 rotation;

	// Use this for initialization
	void Start () {	
		rotation = new Vector3(0, rotationSpeedInit, 0);
	}
	
	// Update is called once per frame
	void Update () {
		thisTransform.Rotate(rotation * Time.deltaTime); //follow the speed
	}
	
	/// <summary>
	/// Must be called before Update runs; indices other than 0 to 2 keep the previous car.
	/// </summary>
	public void SetCarActive (int i) {
		if(i==0)thisTransform=Car1;
		else if(i==1)thisTransform=Car2;
		else if(i==2)thisTransform=Car3;
	}

}
