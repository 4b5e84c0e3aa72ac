/// <summary>
/// One entry of the mission catalogue (see InitMissions): its type, star thresholds, texts and
/// per-type options.
/// </summary>
public class OneMission {

	public const int SPRINT1 = 5;
	public const int FOLLOW1 = 8;
	public const int GUARD_DOG = 19;
	public const int OBSTACLE_COURSE1 = 22;
	public const int STREET_RACE = 24;
	public const int TAIL2 = 25;
	public const int FALL_OR_NOT1 = 27;
	public const int DODGE_THE_RACERS = 29;
	public const int INITIAL_RESPONDER = 31;
	public const int STICHING_OPERATION = 32;

	/// <summary>
	/// WinGui saves the best star count under "mission_" plus Id, and MissionGetPosFromId finds the
	/// entry by it.
	/// </summary>
	public int Id;
	public int Type;
	public bool HasSB;
	public int TypeSB;

	/// <summary>
	/// NoescapeMain treats these as minimum scores: with star3 5 and star2 3, a score of 4 earns 2
	/// stars.
	/// </summary>
	public float star3;
	public float star2;
	public string starsigne3 = "<=";
	public string starsigne2 = "<=";
	/// <summary>
	/// WinGui shows these around the score, as "starmsg : score starunite".
	/// </summary>
	public string starmsg = "";
	public string starunite = "";

	public string line1 = "";
	public string line2 = "";
	public string introCam1 = "";
	public string introCam2 = "";
	public string introCam3 = "";

	public float opt1;
	/// <summary>
	/// In NoescapeMain, the mission ends once opt2 racers have crashed.
	/// </summary>
	public float opt2;
	public float opt3;
	public bool isGyrophare;
}
