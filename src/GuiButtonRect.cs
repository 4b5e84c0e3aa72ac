using UnityEngine;

/// <summary>
/// Map button: holding a touch in myRect (screen coordinates, y up) shows the whole map, release
/// hides it.
/// </summary>
public class GuiButtonRect : MonoBehaviour {

	public Rect myRect;

	private PlayerMove myMove;
	private int fingerId = -1;

	public void StartMe () {
		myMove = (PlayerMove)GameObject.Find("Player").GetComponent(typeof(PlayerMove));
		fingerId = -1;
	}

	private void Update () {
		bool held = false;
		for (int i = 0; i < Input.touchCount; i++) {
			Touch t = Input.GetTouch(i);
			if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) continue;
			if (fingerId == -1 && myRect.Contains(t.position)) {
				fingerId = t.fingerId;
				myMove.ShowMap(true);
			}
			if (t.fingerId == fingerId) held = true;
		}
		if (!held && fingerId != -1) {
			fingerId = -1;
			myMove.ShowMap(false);
		}
	}
}
