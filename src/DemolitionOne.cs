/*
 * Marks an object as struck the first time a layer-8 collider enters its trigger, then scores it,
 * plays its sound and spawns an optional explosion.
 */
using UnityEngine;

public class DemolitionOne : MonoBehaviour {

	public Transform balloonExplode ;
	private DemolitionCount myDemoCount  ;
	
	public bool isDead ;

	void Start () {
		myDemoCount = GameObject.Find ("Mission").GetComponent (typeof(DemolitionCount)) as DemolitionCount ;
		isDead = false ;
	}

	void OnTriggerEnter(Collider check)
	{
		// isDead makes sure each object adds to the count only once, even if it is entered again.
		if ( check.gameObject.layer == 8 && !isDead ) 
		{
			isDead = true ;
			myDemoCount.touchObject();

			audio.Play();
			if ( balloonExplode != null )
				Instantiate (balloonExplode , transform.position + (Vector3.up * 1.0f ) , transform.rotation );
		}
	}
	
}
