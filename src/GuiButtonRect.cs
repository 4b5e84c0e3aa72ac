using UnityEngine;

/// <summary>
/// Map button: holding a touch in myRect (screen coordinates, y up) shows the whole map, release
/// hides it.
/// </summary>
public class GuiButtonRect : GuiTouch {

	public Rect myRect;

	protected override bool HitTest (Touch t) {
		return myRect.Contains(t.position);
	}

	protected override void Press (Touch t) {
		myMove.ShowMap(true);
	}

	protected override void Release () {
		myMove.ShowMap(false);
	}
}
