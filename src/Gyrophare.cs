using UnityEngine;

/// <summary>
/// Beacon light: SetActive switches its Light, which turns about y while on.
/// </summary>
public class Gyrophare : MonoBehaviour {

	public float speedRotate = 540f;
	private Light myLight;
	private bool isOn;

	private void Awake () {
		myLight = GetComponent<Light>();
	}

	public void SetActive (bool on) {
		isOn = on;
		myLight.enabled = on;
	}

	private void Update () {
		if (isOn) transform.Rotate(0f, speedRotate * Time.deltaTime, 0f);
	}
}
