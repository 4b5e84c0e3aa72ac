using UnityEngine;

/// <summary>
/// Remembers where its car started; restorePosition puts it back there at rest and sends
/// OnRestored so the car's scripts start over.
/// </summary>
public class DistanceObjectBase : MonoBehaviour {

	private Vector3 startPosition;
	private Quaternion startRotation;

	void Start () {
		startPosition = transform.position;
		startRotation = transform.rotation;
	}

	public void restorePosition () {
		transform.position = startPosition;
		transform.rotation = startRotation;
		if (rigidbody != null) {
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
		}
		gameObject.SendMessage("OnRestored");
	}
}
