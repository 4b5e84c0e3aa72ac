using UnityEngine;

/// <summary>
/// Throttle pad: a touch above its centre drives forward, below it reverses (-1..1), release gives
/// 0. In tilt mode (PadMode 0) it also steers from the device tilt.
/// </summary>
public class GuiPadVertical : GuiTouch {

	public float tiltFactor = 2f;

	protected override void Hold (Touch t) {
		Rect r = myTexture.pixelInset;
		float f = (t.position.y - (r.y + r.height / 2f)) / (r.height / 2f);
		myMove.Forward(Mathf.Clamp(f, -1f, 1f));
	}

	protected override void Release () {
		myMove.Forward(0f);
	}

	protected override void Update () {
		base.Update();
		if (Config.PadMode == 0) {
			myMove.Turn(Mathf.Clamp(Input.acceleration.x * tiltFactor, -1f, 1f));
		}
	}
}
