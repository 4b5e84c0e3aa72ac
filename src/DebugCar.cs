/*
 * On awake, makes the first mission in Config.AllMissions whose Id is 1 the current mission, and
 * stores its one-based position in Config.nbMission.
 */
using UnityEngine;

public class DebugCar : MonoBehaviour {


	void Awake () {
		for ( int i = 0 ; i < Config.AllMissions.Count ; i++ )
		{
			if ( Config.AllMissions[i].Id == 1 )
			{
				Config.currentMISSION = Config.AllMissions[i];
				Config.nbMission = i + 1 ;
				break ;
			}
		}
	}
	
	void Update () {
	
	}
}
