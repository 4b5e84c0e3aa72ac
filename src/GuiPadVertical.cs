using UnityEngine;

/// <summary>
/// Throttle pad: a touch above its centre drives forward, below it reverses (-1..1), release gives
/// 0. In tilt mode (PadMode 0) it also steers from the device tilt.
/// </summary>
public class GuiPadVertical : MonoBehaviour {

	public float tiltFactor = 2f;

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
			float f = (t.position.y - (r.y + r.height / 2f)) / (r.height / 2f);
			myMove.Forward(Mathf.Clamp(f, -1f, 1f));
		}
		if (!held && fingerId != -1) {
			fingerId = -1;
			myMove.Forward(0f);
		}

		if (Config.PadMode == 0) {
			myMove.Turn(Mathf.Clamp(Input.acceleration.x * tiltFactor, -1f, 1f));
		}
	}
}
