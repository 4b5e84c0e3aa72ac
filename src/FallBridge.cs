/*
 * A trigger for falling off a bridge or course. When a layer-8 collider enters during play, it
 * calls the failure method of each mission script found on the Mission object.
 */
using UnityEngine;

public class FallBridge : MonoBehaviour {

	
	private DodgeMain myDodgeMain ;	
	private SanglierMain mySanglierMain ;	
	private BirdExt myBirdExt ;	
	private ParcoursMain myParcoursMain ;	
	
	void Awake () {
		
		// Each lookup yields null when the Mission object lacks that component, and the null
		// checks below rely on this.
		myDodgeMain = GameObject.Find ("Mission" ).GetComponent (typeof(DodgeMain)) as DodgeMain ;
		mySanglierMain = GameObject.Find ("Mission" ).GetComponent (typeof(SanglierMain)) as SanglierMain ;
		myBirdExt = GameObject.Find ("Mission" ).GetComponent (typeof(BirdExt)) as BirdExt ;


		myParcoursMain = GameObject.Find ("Mission" ).GetComponent (typeof(ParcoursMain)) as ParcoursMain ;
	}

	void OnTriggerEnter(Collider check) 
	{
		
		//hock end mission
		if ( Config.Step != RaceStep.Playing ) return ;

		// Every handler found is notified, not just the first one.
		if ( check.gameObject.layer == 8 )
		{
			if ( myDodgeMain != null )
				myDodgeMain.MissionFailed () ;

			if ( mySanglierMain != null )
				mySanglierMain.missionFAILED (true) ;

			if ( myBirdExt != null )
				myBirdExt.missionFAILED ( ) ;

			if ( myParcoursMain != null )
				myParcoursMain.MissionFailed ();


		}
	}
}
