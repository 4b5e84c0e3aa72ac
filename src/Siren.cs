/*
 * Plays and stops the AudioSource found on this same GameObject.
 */
using UnityEngine;

public class Siren : MonoBehaviour {

	public void Play () {
		audio.Play();
	}

	public void Stop () {
		audio.Stop();
	}
}
