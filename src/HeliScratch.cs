using UnityEngine;

/// <summary>
/// Plays a scrape sound when the helicopter hits a layer 8 object while the mission runs.
/// </summary>
public class HeliScratch : MonoBehaviour {
	public AudioSource myAudio;
	private float timeBTW2Plop;
	
	void Start () {
		timeBTW2Plop = 0f;
	}
	
	void Update () {
		// Counter stops near 0.95 s; a hit plays only once it is reached, and resets it.
		if (timeBTW2Plop < 0.95f) {
			timeBTW2Plop += Time.deltaTime;
		}
	}

	// si l'heli touche un objet
	void OnCollisionEnter(Collision check) {
		if (Config.Step != RaceStep.Playing) return;
		
		if (check.gameObject.layer == 8 && timeBTW2Plop >= 0.95f)
		{
			myAudio.Play();
			timeBTW2Plop = 0f;
		}
	}

}
