/*
 * Shows or hides every renderer under the object; while a warning is on, it flips them once per
 * interval. setWarning restarts the timer with the renderers shown, or hides them when the warning
 * is turned off.
 */
using UnityEngine;

/// <summary>
/// Finish zone: hidden until setWarning(true), then its renderers blink every interval seconds.
/// </summary>
public class Clignote : MonoBehaviour {

	public float interval = 0.3f;
	public bool isWarning;

	private Renderer[] myRenderers;
	private float count;
	private bool isVisible;

	private void Awake () {
		myRenderers = GetComponentsInChildren<Renderer>();
	}

	private void Start () {
		setWarning(isWarning);
	}

	public void setWarning (bool on) {
		isWarning = on;
		count = 0f;
		Show(on);
	}

	private void Update () {
		if (!isWarning) return;
		count += Time.deltaTime;
		// With interval at 0 or below, the renderers flip on every frame.
		if (count >= interval) {
			count = 0f;
			Show(!isVisible);
		}
	}

	private void Show (bool yes) {
		isVisible = yes;
		foreach (Renderer r in myRenderers) r.enabled = yes;
	}
}
