/*
 * Acts as a mission start marker. It labels itself with the mission's position plus one and, on
 * each enable, lights 0 to 3 stars from ManageMission.tabStar. It hands itself to
 * ManageMission.PreLaunchMission when a layer-8 collider stays inside while MissionStep is 0. Its
 * particles turn off at launch and back on when the last layer-8 collider leaves.
 */
using UnityEngine;

public class StartMission : MonoBehaviour {

	// id
	[Header("ID")]
	public int ID = 1;
	public string Desc = string.Empty;

	// Config
	[Header("Config")]
	public GameObject[] HideObject_M;
	public float Speed_M;
	public float CamAngleY  = 12;
	
	// priv
	[Header("Private")]
	public ParticleSystem emit1;
	[Header("Private")]
	public ParticleSystem emit2;
	public Renderer Star1;
	public Renderer Star2;
	public Renderer Star3;
	public TextMesh Text;
	private ManageMission manageMission;
	private int nbStar;
	private int nbEnter;
	public bool isGoingOn;
	
	public Transform ReSpawn;
	public Transform SpawnStart;
	public int nbMission;
	public bool finishMissionAtNextMission;
	void Awake()
	{
		manageMission = GetComponentInParent<ManageMission>();
		// The same position indexes tabStar in OnEnable; adding 1 gives the displayed mission
		// number.
		nbMission = Utils.MissionGetPosFromId(ID) + 1;
		Text.text = "Mission " + nbMission.ToString();
	}

	void OnTriggerEnter(Collider check)
	{
		if (check.gameObject.layer == 8)
		{
			nbEnter++;
		}
	}

	void OnTriggerStay(Collider check)
	{
		if (Config.Step != RaceStep.Playing && Config.Step != RaceStep.WaitPlayer)
			return;

		if (check.gameObject.layer == 8)
		{
			// isGoingOn stops a launch on every stay callback; it clears only in OnEnable or when
			// the last layer-8 collider exits.
			if (Config.MissionStep == 0 && isGoingOn == false)
			{
				emit1.enableEmission = false;
				emit2.enableEmission = false;
				
				manageMission.PreLaunchMission(this);
				isGoingOn = true;
			}
		}
	}

	void OnEnable()
	{
		nbEnter = 0;
		emit1.enableEmission = true;
		emit2.enableEmission = true;
		isGoingOn = false;
		
		// Any count other than 0, 1 or 2 lights all three stars.
		nbStar = manageMission.tabStar[Utils.MissionGetPosFromId(ID)];
		
		// Star Display
		if (nbStar == 0)
		{
			Star1.material = manageMission.StarOff;
			Star2.material = manageMission.StarOff;
			Star3.material = manageMission.StarOff;
		}
		else if (nbStar == 1)
		{
			Star1.material = manageMission.StarOn;
			Star2.material = manageMission.StarOff;
			Star3.material = manageMission.StarOff;
		}
		else if (nbStar == 2)
		{
			Star1.material = manageMission.StarOn;
			Star2.material = manageMission.StarOn;
			Star3.material = manageMission.StarOff;
		}
		else
		{
			Star1.material = manageMission.StarOn;
			Star2.material = manageMission.StarOn;
			Star3.material = manageMission.StarOn;
		}
	}
	
	void OnTriggerExit(Collider check)
	{
		if (check.gameObject.layer == 8)
		{
			nbEnter--;
			// nbEnter counts overlapping layer-8 colliders, so the marker resets only when all
			// have left. Clamping to 0 covers an exit with no counted entry, such as one after
			// OnEnable cleared the count.
			if (nbEnter <= 0)
			{
				nbEnter = 0;
				
				emit1.enableEmission = true;
				emit2.enableEmission = true;
				isGoingOn = false;
			}
		}
	}


	public void startDelayed()
	{
		Invoke("startDelayed_Invoke", 0.2f);
	}
	public void startDelayed_Invoke()
	{
		ManageMission manageMission = GetComponentInParent<ManageMission>();
		manageMission.PreLaunchMission(this);
		isGoingOn = true;
	}

}
