/*
 * A checkpoint marker that joins a doubly linked chain through nextCheck and previousCheck. While
 * active it shows itself with a tinted, translucent material. When the player enters its trigger,
 * it forwards the pass to the mission controller that matches the mission type. It also records
 * which AI cars passed it, in one RacePosition bucket per lap, which RaceCheckpoint reads to rank
 * the player. Awake must run before any controller calls startClignote or stopClignote, because
 * both use thisMaterial.
 */
using UnityEngine;

public class CheckWarn : MonoBehaviour {
	
	private Material thisMaterial;
	private Color color2;
	public CheckWarn nextCheck;
	public CheckWarn previousCheck;
	public Color color1;
	public bool StayActive;
	public bool isActive;
	public int TilingX =1;
	public int TilingY =1;
	/// <summary>
	/// When the next check has this set to false, an AI car reaching this check is treated as
	/// having reached its goal.
	/// </summary>
	public bool defaultNoMissionEnd=true; //check not end map but not for check in middle of map for example 
	
	/// <summary>
	/// One bucket per lap, indexed by the AI car's lap number and sized from opt1 in Start.
	/// </summary>
	public RacePosition[] AIPassCheckByTour;
		
	private Color colorPerso;
	
	[Header ("Debug (Readonly)")]
	// for this to work you must have already the map and the mission script.
	public CheckMain myCheckmain;
	public RaceCheckpoint myRace; 
	
	private void Awake () {
		colorPerso=new Color(0, 0.29803923f, 1, 0.5686275f);
		// In Unity, renderer.material gives this object its own material instance, so tinting it
		// does not recolour other markers.
		thisMaterial = renderer.material;		
		DelayedSetup();
		color2 = new Color (0, 0, 0, 0);
		thisMaterial.color=color2;
		// When both tilings are set, both are used. When only X is set, Y is forced to 2. When
		// only Y is set, the scale is left unchanged.
		if(TilingX!=1 && TilingY!=1){
			thisMaterial.SetTextureScale ("_MainTex", new Vector2 (TilingX, TilingY));
		}else if (TilingX !=1 ){
			thisMaterial.SetTextureScale ("_MainTex", new Vector2 (TilingX, 2));
		}
		// Markers without StayActive start deactivated until a controller lights them.
		stopClignote();
	}

	void Start () {	
		AIPassCheckByTour=new RacePosition[(int) Config.currentMISSION.opt1];
		for(int i=0;i<Config.currentMISSION.opt1;i++){
			AIPassCheckByTour[i]=new RacePosition();
		}
	}
	
	public void DelayedSetup () {	
		if(Config.currentMISSION.Type==OneMission.SPRINT1)myCheckmain=GameObject.Find("Mission").GetComponent<CheckMain>();
		else if(Config.currentMISSION.Type==OneMission.STREET_RACE)myRace=transform.parent.GetComponent(typeof(RaceCheckpoint)) as RaceCheckpoint;
	}

	public void stopClignote () {
		isActive=false;
		// StayActive markers stay enabled but fully transparent, while other markers are
		// deactivated.
		if(StayActive)thisMaterial.color=color2;
		else {
			gameObject.SetActive(false);
		}
	}

	public void startClignote () {
		isActive=true;
		gameObject.SetActive(true);
		thisMaterial.color=colorPerso;
	}
	
    private void OnTriggerEnter (Collider check) {
		// Only the lit marker counts a pass by the player.
		if(isActive && check.gameObject.layer==8){ 
			if(Config.currentMISSION.Type==OneMission.SPRINT1)myCheckmain.validCheckPoint();
			else if(Config.currentMISSION.Type==OneMission.STREET_RACE)myRace.validCheckPoint();
		}
		else if (check.gameObject.layer==12 ){ //IA Car
				AIMain ai=check.transform.parent.parent.GetComponent<AIMain> ();
				// Negative lap numbers are not recorded.
				if(ai.nbTour>=0){
					AIPassCheckByTour[ai.nbTour].listAiCar.Add(ai);
				}
				// Also taken when nextCheck is null, that is, at the end of the chain.
				if(nextCheck==null || !nextCheck.defaultNoMissionEnd){ //or checkpoint for this map Radar Or sanglier, 
					ai.passGoal();
				}
			}
	}
}
