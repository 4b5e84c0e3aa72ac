using UnityEngine;

/// <summary>
/// Steering wheel: turning a touch around the wheel's centre steers, maxAngle degrees from where
/// the touch started giving full lock (clockwise is right); release gives 0.
/// </summary>
public class GuiSteerWheel : MonoBehaviour {

	public float maxAngle = 90f;

	private GUITexture myTexture;
	private PlayerMove myMove;
	private int fingerId = -1;
	private float startAngle;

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
				startAngle = AngleOf(t.position);
			}
			if (t.fingerId != fingerId) continue;
			held = true;
			float a = Mathf.DeltaAngle(startAngle, AngleOf(t.position));
			myMove.Turn(Mathf.Clamp(-a / maxAngle, -1f, 1f));
		}
		if (!held && fingerId != -1) {
			fingerId = -1;
			myMove.Turn(0f);
		}
	}

	private float AngleOf (Vector2 p) {
		Rect r = myTexture.pixelInset;
		return Mathf.Atan2(p.y - (r.y + r.height / 2f), p.x - (r.x + r.width / 2f)) * Mathf.Rad2Deg;
	}
}
