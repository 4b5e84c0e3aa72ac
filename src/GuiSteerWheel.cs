using UnityEngine;

/// <summary>
/// Steering wheel: turning a touch around the wheel's centre steers, maxAngle degrees from where
/// the touch started giving full lock (clockwise is right); release gives 0.
/// </summary>
public class GuiSteerWheel : GuiTouch {

	public float maxAngle = 90f;

	private float startAngle;

	protected override void Press (Touch t) {
		startAngle = AngleOf(t.position);
	}

	protected override void Hold (Touch t) {
		float a = Mathf.DeltaAngle(startAngle, AngleOf(t.position));
		myMove.Turn(Mathf.Clamp(-a / maxAngle, -1f, 1f));
	}

	protected override void Release () {
		myMove.Turn(0f);
	}

	private float AngleOf (Vector2 p) {
		Rect r = myTexture.pixelInset;
		return Mathf.Atan2(p.y - (r.y + r.height / 2f), p.x - (r.x + r.width / 2f)) * Mathf.Rad2Deg;
	}
}
