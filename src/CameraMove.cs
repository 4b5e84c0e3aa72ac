using UnityEngine;

/// <summary>
/// Follows "Player" from behind with an eased height and heading; AngleDefault is the view pitch
/// and setRotate turns the view around the car until setResetView(true) eases it back.
/// </summary>
public class CameraMove : MonoBehaviour {

	public float distance = 12f;
	public float height = 5f;
	public float heightDamping = 2f;
	public float rotationDamping = 3f;
	public float viewDamping = 4f;
	public float AngleDefault = 12f;
	public float currentHeight;

	private Transform target;
	private float currentAngle;
	private Vector3 wantedView;
	private Vector3 currentView;
	private bool isResetView = true;

	private void Awake () {
		target = GameObject.Find("Player").transform;
		currentHeight = target.position.y + height;
		currentAngle = target.eulerAngles.y;
	}

	public void SetAngle (float a) {
		AngleDefault = a;
	}

	public void setRotate (Vector3 euler) {
		wantedView = euler;
		isResetView = false;
	}

	public void setResetView (bool b) {
		isResetView = b;
	}

	private void LateUpdate () {
		if (isResetView) wantedView = Vector3.zero;
		currentView = Vector3.Lerp(currentView, wantedView, viewDamping * Time.deltaTime);
		currentAngle = Mathf.LerpAngle(currentAngle, target.eulerAngles.y, rotationDamping * Time.deltaTime);
		// Respawn sets currentHeight above the car, so the view comes down onto it.
		currentHeight = Mathf.Lerp(currentHeight, target.position.y + height, heightDamping * Time.deltaTime);

		float yaw = currentAngle + currentView.y;
		Vector3 pos = target.position - Quaternion.Euler(0f, yaw, 0f) * Vector3.forward * distance;
		pos.y = currentHeight;
		transform.position = pos;
		transform.rotation = Quaternion.Euler(AngleDefault + currentView.x, yaw, 0f);
	}
}
