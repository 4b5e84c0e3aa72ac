using UnityEngine;

/// <summary>
/// Base of the on-screen controls: follows the one finger that landed on the control until it
/// lifts; Press, Hold and Release say what the control does with it.
/// </summary>
public abstract class GuiTouch : MonoBehaviour {

	protected GUITexture myTexture;
	protected PlayerMove myMove;
	private int fingerId = -1;

	public void StartMe () {
		myTexture = (GUITexture)GetComponent(typeof(GUITexture));
		myMove = (PlayerMove)GameObject.Find("Player").GetComponent(typeof(PlayerMove));
		fingerId = -1;
	}

	protected virtual bool HitTest (Touch t) { return myTexture.HitTest(t.position); }
	protected virtual void Press (Touch t) {}
	protected virtual void Hold (Touch t) {}
	protected virtual void Release () {}

	protected virtual void Update () {
		bool held = false;
		for (int i = 0; i < Input.touchCount; i++) {
			Touch t = Input.GetTouch(i);
			if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) continue;
			if (fingerId == -1 && HitTest(t)) {
				fingerId = t.fingerId;
				Press(t);
			}
			if (t.fingerId != fingerId) continue;
			held = true;
			Hold(t);
		}
		if (!held && fingerId != -1) {
			fingerId = -1;
			Release();
		}
	}
}
