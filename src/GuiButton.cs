using UnityEngine;

/// <summary>
/// Brake button: a touch beginning on it toggles the lights and siren, once per touch.
/// </summary>
public class GuiButton : GuiTouch {

	protected override bool HitTest (Touch t) {
		return t.phase == TouchPhase.Began && base.HitTest(t);
	}

	protected override void Press (Touch t) {
		myMove.Breaks();
	}
}
