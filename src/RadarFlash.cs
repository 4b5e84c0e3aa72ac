using UnityEngine;

/// <summary>
/// Speed camera: activeFlash lights its Light for flashTime seconds and plays its sound.
/// </summary>
public class RadarFlash : MonoBehaviour {

	public float flashTime = 0.15f;
	private Light myLight;

	private void Awake () {
		myLight = GetComponent<Light>();
		myLight.enabled = false;
	}

	public void activeFlash () {
		myLight.enabled = true;
		audio.Play();
		Invoke("StopFlash", flashTime);
	}

	private void StopFlash () {
		myLight.enabled = false;
	}
}
