using UnityEngine;

/// <summary>
/// Brake button: a touch beginning on it toggles the lights and siren, once per touch.
/// </summary>
public class GuiButton : MonoBehaviour {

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
			if (fingerId == -1 && t.phase == TouchPhase.Began && myTexture.HitTest(t.position)) {
				fingerId = t.fingerId;
				myMove.Breaks();
			}
			if (t.fingerId == fingerId) held = true;
		}
		if (!held) fingerId = -1;
	}
}
