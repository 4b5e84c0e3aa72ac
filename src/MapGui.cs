using UnityEngine;

/// <summary>
/// Draws the map in the map button's rect, or over the whole screen height while shown, with an
/// arrow at the player's place. The map covers worldSize units centred on the world origin, as
/// GenerateMap projects it.
/// </summary>
public class MapGui : MonoBehaviour {

	public Texture mapTexture;
	public Texture playerTexture;
	public float worldSize = 3000f;
	public float playerSize = 20f;
	public bool isActive = true;

	private GuiButtonRect myButton;
	private Transform player;
	private bool isWholeMap;

	public void StartMe () {
		myButton = GetComponent<GuiButtonRect>();
		player = GameObject.Find("Player").transform;
		if (playerTexture == null) playerTexture = (Texture)Resources.Load("img/fleche");
	}

	public void wholemapShow () {
		isWholeMap = true;
	}

	public void wholemapHide () {
		isWholeMap = false;
	}

	private void OnGUI () {
		if (!isActive || !Config.showGUI) return;

		Rect r;
		if (isWholeMap) {
			r = new Rect((Screen.width - Screen.height) / 2f, 0f, Screen.height, Screen.height);
		} else {
			// myRect is in screen coordinates (y up, as touches are); GUI counts y down.
			Rect b = myButton.myRect;
			r = new Rect(b.x, Screen.height - b.y - b.height, b.width, b.height);
		}
		if (mapTexture) GUI.DrawTexture(r, mapTexture);

		float px = r.x + (player.position.x / worldSize + 0.5f) * r.width;
		float py = r.y + (0.5f - player.position.z / worldSize) * r.height;
		float s = playerSize * Config.WidthRatio;
		Rect rp = new Rect(px - s / 2f, py - s / 2f, s, s);
		if (playerTexture) {
			Matrix4x4 oldGUImatrix = GUI.matrix;
			GUIUtility.RotateAroundPivot(player.eulerAngles.y, new Vector2(px, py));
			GUI.DrawTexture(rp, playerTexture);
			GUI.matrix = oldGUImatrix;
		} else {
			GUI.Label(rp, "+");
		}
	}
}
