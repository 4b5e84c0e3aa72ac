using UnityEngine;

/// <summary>
/// Sets the object view distance from the quality, and turns Config.refreshObjectQualityTime into
/// a one-frame Config.refreshObjectQuality pulse every refreshDelay seconds (at once after a
/// teleport, which sets the time to 999).
/// </summary>
public class ManageQuality : MonoBehaviour {

	public float distanceLow = 100f;
	public float distanceNormal = 150f;
	public float distanceHigh = 250f;
	public float refreshDelay = 1f;

	private void Start () {
		if (Config.Quality == -1) SetQuality(0f);
		else if (Config.Quality == 1) SetQuality(1f);
		else SetQuality(0.5f);
	}

	public void SetQuality (float q) {
		if (q < 0.25f) Config.ObjectDistance = distanceLow;
		else if (q > 0.75f) Config.ObjectDistance = distanceHigh;
		else Config.ObjectDistance = distanceNormal;
		Config.refreshObjectQualityTime = 999f;
	}

	private void Update () {
		Config.refreshObjectQuality = false;
		Config.refreshObjectQualityTime += Time.deltaTime;
		if (Config.refreshObjectQualityTime >= refreshDelay) {
			Config.refreshObjectQualityTime = 0f;
			Config.refreshObjectQuality = true;
		}
	}
}
