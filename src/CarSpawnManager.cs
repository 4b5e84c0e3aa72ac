/*
 * Spawns AI vehicles at a checkpoint, rotating through the prefab list. Awake stores the instance
 * in the static self, so it must run before spawnRandomCar is called.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarSpawnManager : MonoBehaviour {

	public List<GameObject> sourceVehicles = new List<GameObject>();

	public static CarSpawnManager self = null;

	public void Awake(){
		self = this;
	}

	public static int spawnCounter;

	public static int lastVehicleType;

	public static void spawnRandomCar(AIChecks sourceCheck, bool forceOverride = false){
		
		spawnCounter++;
		
		// Without override, only every tenth call spawns: calls 10, 20 and 30 pass.
		bool canSpawn = forceOverride || spawnCounter % 10 == 0;
		
		if (!canSpawn){
			return;
		}
		
		// Types rotate: with three prefabs, successive spawns use indices 1, 2, 0.
		lastVehicleType++;
		
		GameObject vehicle  = (GameObject) GameObject.Instantiate(self.sourceVehicles[lastVehicleType % self.sourceVehicles.Count]);
		
		vehicle.transform.position = sourceCheck.transform.position + Vector3.up * 0.1f;
		
		vehicle.transform.eulerAngles = sourceCheck.transform.eulerAngles;
		
		AIMain aiMain = vehicle.GetComponent<AIMain>();
		
		aiMain.firstCheck = sourceCheck;
		

	}
	

}
