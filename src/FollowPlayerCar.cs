/*
 * Copies the position and rotation of the object named Player every frame, once Start has found
 * it.
 */
using UnityEngine;

public class FollowPlayerCar : MonoBehaviour {

	private GameObject playerCar;

	void Start() {
		playerCar = GameObject.Find("Player");
	}

	void Update() {
	  if (playerCar != null){
         transform.position = playerCar.transform.position;
		 transform.rotation = playerCar.transform.rotation;
	  }
	}
}
