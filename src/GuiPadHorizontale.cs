using UnityEngine;

/// <summary>
/// Button steering: a touch on the left half of the pad turns left (-1), on the right half right
/// (1); release gives 0.
/// </summary>
public class GuiPadHorizontale : MonoBehaviour {

	private GUITexture myTexture;
	private PlayerMove myMove;
	private int fingerId = -1;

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
			if (fingerId == -1 && myTexture.HitTest(t.position)) fingerId = t.fingerId;
			if (t.fingerId != fingerId) continue;
			held = true;
			Rect r = myTexture.pixelInset;
			myMove.Turn(t.position.x < r.x + r.width / 2f ? -1f : 1f);
		}
		if (!held && fingerId != -1) {
			fingerId = -1;
			myMove.Turn(0f);
		}
	}
}
