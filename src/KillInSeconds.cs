/*
 * Destroys its own game object once accumulated fixed-step time reaches aliveTime, three seconds
 * by default.
 */
using UnityEngine;

public class KillInSeconds : MonoBehaviour {

	public float countedTime;
	public float aliveTime = 3f;

	void FixedUpdate(){
		
		countedTime += Time.fixedDeltaTime;
		
		if (countedTime >= aliveTime){
			
			DestroyImmediate(this.gameObject);
			
		}
		
	}
	
}
