using UnityEngine;

/// <summary>
/// Centre zone: dragging turns the view around the car (a screen width is 180 degrees of yaw, a
/// screen height 90 of pitch); release brings the view back behind the car.
/// </summary>
public class GuiPad : MonoBehaviour {

	private GUITexture myTexture;
	private PlayerMove myMove;
	private int fingerId = -1;
	private Vector2 startPos;

	public void StartMe () {
		myTexture = (GUITexture)GetComponent(typeof(GUITexture));
		myMove = (PlayerMove)GameObject.Find("Player").GetComponent(typeof(PlayerMove));
		fingerId = -1;
	}

	private void Update () {
		bool held = false;
		for (int i = 0; i < Input.touchCount; i++) {
			Touch t = Input.GetTouch(i);
			if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) continue;
			if (fingerId == -1 && myTexture.HitTest(t.position)) {
				fingerId = t.fingerId;
				startPos = t.position;
			}
			if (t.fingerId != fingerId) continue;
			held = true;
			Vector2 d = t.position - startPos;
			myMove.RotateView(-d.y * 90f / Screen.height, d.x * 180f / Screen.width);
		}
		if (!held && fingerId != -1) {
			fingerId = -1;
			myMove.ResetView(true);
		}
	}
}
