using UnityEngine;

/// <summary>
/// Button steering: a touch on the left half of the pad turns left (-1), on the right half right
/// (1); release gives 0.
/// </summary>
public class GuiPadHorizontale : GuiTouch {

	protected override void Hold (Touch t) {
		Rect r = myTexture.pixelInset;
		myMove.Turn(t.position.x < r.x + r.width / 2f ? -1f : 1f);
	}

	protected override void Release () {
		myMove.Turn(0f);
	}
}
