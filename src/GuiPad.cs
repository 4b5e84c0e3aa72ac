using UnityEngine;

/// <summary>
/// Centre zone: dragging turns the view around the car (a screen width is 180 degrees of yaw, a
/// screen height 90 of pitch); release brings the view back behind the car.
/// </summary>
public class GuiPad : GuiTouch {

	private Vector2 startPos;

	protected override void Press (Touch t) {
		startPos = t.position;
	}

	protected override void Hold (Touch t) {
		Vector2 d = t.position - startPos;
		myMove.RotateView(-d.y * 90f / Screen.height, d.x * 180f / Screen.width);
	}

	protected override void Release () {
		myMove.ResetView(true);
	}
}
