/*
 * Draws the in-race HUD text with Unity's immediate-mode GUI. Public methods only store messages,
 * colours and flags. Update counts down the intro timer and runs the wrong-way alert. OnGUI draws,
 * by priority, the pause label, a timed intro or a mission message, then the banner, the top-right
 * status label with its direction arrow and, at MissionStep 2, one or two mission-specific score
 * lines. Several labels share the GameLabelTopLeft style and each rewrites its size and colour, so
 * each keeps an init flag that makes its rectangle be measured again after another label changed
 * the style.
 */
using UnityEngine;

public class Write : MonoBehaviour {

	private int sizeTitre;
	private string msgTopLeft;
	private string msgIntro;
	private string msgMission;
	private Color colorTopLeft;
	private bool isPause = false;
	
	private Rect labelRectTopLeft, labelRectIntro, labelRectMission, labelRectPause, radarRectTopLeft;
	public Rect labelRectLeft;
	public string failedExplication = string.Empty;
	public bool hasFailedExplication;
	
	private bool labelTopLeft=false, initLabelTopLeft=false, initLabelLeft=false, initPause=false;
	private bool labelIntro=false, initLabelIntro=false;
	private bool labelMission=false, initLabelMission=false;
	private Color colorMission;
	
	private Color colorRouge;
	private Color colorVert;
	
	private Texture RadarTexture;
	private bool hasRadar = false;
	private Vector2 radarCenter;
	private Transform radarTarget;
	private Transform radarFrom;
	private Param2Point myParam2Point;
	
	void Awake () {
		colorRouge = new Color(0.88f,0f,0f);
		colorVert = new Color(0f,0.88f,0f);
		hasFailedExplication = false;
		
		RadarTexture = (Texture2D)Resources.Load("img/fleche");
		
		// Rect
		labelRectTopLeft = new Rect(0f, 0f, 0f, 0f);
		labelRectIntro = new Rect(0f, 0f, 0f, 0f);
		labelRectMission = new Rect(0f, 0f, 0f, 0f);
		labelRectPause = new Rect(0f, 0f, 0f, 0f);
		labelRectLeft = new Rect(0f, 0f, 0f, 0f);
		
		// The arrow is a square 54 units wide scaled by WidthRatio; radarCenter is its middle and
		// serves as the rotation pivot in OnGUI.
		float RadarSize = 54f*Config.WidthRatio;
		
		radarRectTopLeft = new Rect(0f, 2 * Config.WidthRatio, RadarSize, RadarSize);
		radarCenter = new Vector2(RadarSize / 2f, RadarSize / 2f);
		radarFrom = GameObject.Find("Player").transform;
		
		myParam2Point = new Param2Point();
		
		isFin = false;
		colorTopLeft = Color.white;
		isPause = false;
	}
	
	private bool isFin = false;
	public void changeTextFin()
	{
		isFin=true;
	}
	public void changeTextNotFin()
	{
		isFin=false;
	}
	
	public void changeBeacon(Transform t)
	{
		radarTarget = t;
	}
	
	/// <summary>
	/// Pause rewrote the shared style, so the mission and status labels are measured again on their
	/// next draw.
	/// </summary>
	public void clearPause()
	{
		isPause = false;
		initLabelMission = false;
		initLabelTopLeft = false;
	}
	
	public void ecrirePause()
	{
		isPause = true;
		initPause = false;
	}
	
	/// <summary>
	/// Color 1 gives red and 2 gives green; any value other than 0, 1 or 2 keeps the previous
	/// colour. The wrong-way alert is armed only for street races, and a scene object named Beacon,
	/// when found, becomes the arrow target.
	/// </summary>
	public void ecrireTopLeft(string msg, int color, bool radar) // 0: blanc
	{
		hasRadar = radar;
		radarAlert = false;
		
		if (Config.currentMISSION.Type == OneMission.STREET_RACE)
		{
			radarAlert = true;
		}
		
		if (GameObject.Find("Beacon"))
		{
			radarTarget = GameObject.Find("Beacon").transform;
		}
		
		msgTopLeft = msg;
		if (color == 0){
			colorTopLeft = Color.white;
		}else if (color == 1){
			colorTopLeft = colorRouge;
		}else if (color == 2){
			colorTopLeft = colorVert;
		}
		labelTopLeft=true;
		initLabelTopLeft=false;
	}

	/// <summary>
	/// Resets the messages and the wrong-way alert; the pause flag is left as it is.
	/// </summary>
	public void Clear()
	{
		labelTopLeft = false;
		labelIntro = false;
		labelMission = false;
		labelLimit = false;
		deltaIntro = 0;
		ecrireLimit(false, string.Empty);
		radarAlert = false;
		activeAlert = false;
		beginCountAlert = 0f;
		hasFailedExplication = false;
	}
	
	private float deltaIntro=0;
	private bool labelLimit= false;
	private bool radarAlert = false;
	private float beginCountAlert = 0f;
	private bool activeAlert = false;
	void Update () {
		
		// The intro shows only while this timer is positive; it is set to exactly 0 so later
		// checks see it as ended.
		if (deltaIntro > 0)
		{
			deltaIntro -= Time.deltaTime;
			if (deltaIntro <= 0)
			{
				deltaIntro = 0;
			}
		}
		
		// alert wrong way !
		if (hasRadar && radarTarget != null)
		{
			// calcul distance avec trigger
			myParam2Point.calculParam(radarFrom.position, radarTarget.position, radarFrom.eulerAngles.y);
			
			// The alert turns on after more than 2 seconds spent with the target over 90 degrees
			// to either side, and once on it stops counting. Facing back drains the counter 1.5
			// times faster, so from just over 2 seconds it clears after about 1.35 seconds. At
			// exactly 90 degrees neither branch runs.
			if (radarAlert && Config.Step == RaceStep.Playing)
			{
				if (Mathf.Abs(myParam2Point.angleXZ) > 90f && activeAlert == false)
				{
					beginCountAlert += Time.deltaTime;
					if (beginCountAlert > 2f)
						activeAlert = true;
				}
				else if (Mathf.Abs(myParam2Point.angleXZ) < 90f && beginCountAlert > 0f)
				{
					beginCountAlert -= Time.deltaTime * 1.5f;
					if (beginCountAlert <= 0f)
						activeAlert = false;
				}
				
				// While armed during play, this rewrites the banner every frame, so any other
				// banner text is replaced by the alert or hidden.
				ecrireLimit(activeAlert, "!! Wrong Way !!");
			}
		}
	}
	
	public void ecrireIntro(string msg, float time)
	{
		deltaIntro=time;
		labelIntro=true;
		initLabelIntro=false;
		// The intro sets the shared style's size and colour, so the status label is measured again.
		initLabelTopLeft=false;
		msgIntro = msg;
	}
	
	public void ecrireLimit(bool write, string msg)
	{
		msgLimit = msg;
		labelLimit = write;
	}

	public void ecrireMission(string msg, int color)
	{
		if (color == 0)
			colorMission = Color.white;
		else
			colorMission=colorRouge;
		
		labelMission=true;
		initLabelMission=false;
		msgMission= msg;
		
		// The failure explanation is added as a second line only when hasFailedExplication is set
		// at the time of the call.
		if (hasFailedExplication)
		{
			msgMission = msgMission + "\n" + failedExplication;
		}
	}
	
	private string msgLimit;
	void OnGUI(){
		GUI.skin=Config.guiskin;
		GUI.depth = 1;

		// Pause hides every other label.
		if (isPause){
			
			string textPause = "Pause";
			if (Config.MissionStep != 0)
			{
				textPause = "Pause : Mission " + Config.nbMission.ToString();
			}
			
			// The pause rectangle is measured once per ecrirePause call, and the label is
			// right-aligned to the screen edge with a 10-unit scaled margin.
			if (initPause==false){
				initPause=true;
				GUI.skin.GetStyle("GameLabelTopLeft").fontSize = Mathf.RoundToInt(22f*Config.WidthRatio);
				GUI.skin.GetStyle("GameLabelTopLeft").padding.right = Mathf.RoundToInt(10f*Config.WidthRatio);
				GUI.skin.GetStyle("GameLabelTopLeft").normal.textColor = Color.white;
				Vector2 cd = GUI.skin.GetStyle("GameLabelTopLeft").CalcSize(new GUIContent(textPause));
				// Width is the text size plus 10 scaled units and height is plus 4; the intro,
				// mission and status labels use the same sizing.
				float SizeX = cd.x+Mathf.RoundToInt(10f*Config.WidthRatio);
				float SizeY = cd.y+(4f*Config.WidthRatio);
				labelRectPause.x = Screen.width-SizeX;
				labelRectPause.y = 12f*Config.HeightRatio;
				labelRectPause.width = SizeX;
				labelRectPause.height = SizeY;
			}
			GUI.Label(labelRectPause, textPause, "GameLabelTopLeft");
		}else{
		
			// show text under instruction
			if (labelIntro && deltaIntro > 0){
				if (initLabelIntro==false){
					initLabelIntro=true;
					GUI.skin.GetStyle("GameLabelTopLeft").fontSize = Mathf.RoundToInt(22f*Config.WidthRatio);
					GUI.skin.GetStyle("GameLabelTopLeft").padding.right = Mathf.RoundToInt(10f*Config.WidthRatio);
					GUI.skin.GetStyle("GameLabelTopLeft").normal.textColor = Color.white;
					Vector2 cd = GUI.skin.GetStyle("GameLabelTopLeft").CalcSize(new GUIContent(msgIntro));
					float SizeX = cd.x+Mathf.RoundToInt(10f*Config.WidthRatio);
					float SizeY = cd.y+(4f*Config.WidthRatio);
					labelRectIntro.x = Screen.width-SizeX;
					labelRectIntro.y = 12f*Config.HeightRatio;
					labelRectIntro.width = SizeX;
					labelRectIntro.height = SizeY;
				}
				GUI.Label(labelRectIntro, msgIntro, "GameLabelTopLeft");
				return;
				
			}else if (labelMission){
				if (initLabelMission==false){
					initLabelMission=true;
					GUI.skin.GetStyle("GameLabelTopLeft").fontSize = Mathf.RoundToInt(30f*Config.WidthRatio);
					GUI.skin.GetStyle("GameLabelTopLeft").padding.right = Mathf.RoundToInt(10f*Config.WidthRatio);
					GUI.skin.GetStyle("GameLabelTopLeft").normal.textColor = colorMission;
					Vector2 cd = GUI.skin.GetStyle("GameLabelTopLeft").CalcSize(new GUIContent(msgMission));
					float SizeX = cd.x+Mathf.RoundToInt(10f*Config.WidthRatio);
					float SizeY = cd.y+(4f*Config.WidthRatio);
					labelRectMission.x = Screen.width-SizeX;
					labelRectMission.y = 12f*Config.HeightRatio;
					labelRectMission.width = SizeX;
					labelRectMission.height = SizeY;
				}
				GUI.Label(labelRectMission, msgMission, "GameLabelTopLeft");
				return;
			}
			
			
			else if (labelLimit)
			{
				GUI.skin.GetStyle("GameLabelLimit").fontSize = Mathf.RoundToInt(32f*Config.WidthRatio);
				GUI.Label(new Rect(0f,Screen.height*0.15f,Screen.width,50*Config.WidthRatio), msgLimit, "GameLabelLimit");
			}
			
			// I hide the 2 label 'flash' behind gui
			if (Config.showGUI)
			{
				// I show the label under the 2 gui
				if (labelTopLeft)
				{
					// This is measured again whenever a new message, an intro or clearPause clears
					// initLabelTopLeft, since those may have changed the shared style.
					if (initLabelTopLeft==false)
					{
						initLabelTopLeft=true;
						
						// Label bord droit
						GUI.skin.GetStyle("GameLabelTopLeft").fontSize = Mathf.RoundToInt(19f*Config.WidthRatio);
						GUI.skin.GetStyle("GameLabelTopLeft").padding.right = Mathf.RoundToInt(10f*Config.WidthRatio);
						GUI.skin.GetStyle("GameLabelTopLeft").normal.textColor = colorTopLeft;
						Vector2 cd = GUI.skin.GetStyle("GameLabelTopLeft").CalcSize(new GUIContent(msgTopLeft));
						float SizeX = cd.x+Mathf.RoundToInt(10f*Config.WidthRatio);
						float SizeY = cd.y+(4f*Config.WidthRatio);
						labelRectTopLeft.x = Screen.width-SizeX;
						labelRectTopLeft.y = 12f*Config.HeightRatio;
						labelRectTopLeft.width = SizeX;
						labelRectTopLeft.height = SizeY;
						
						// Places the arrow left of the label, overlapping it by a tenth of the
						// arrow's width.
						if (hasRadar)
							radarRectTopLeft.x = labelRectTopLeft.x - (radarRectTopLeft.width*0.9f);
					}
					
					GUI.Label(labelRectTopLeft, msgTopLeft, "GameLabelTopLeft");
					
					
					if (hasRadar && radarTarget != null)
					{
						// The GUI matrix is rotated around the arrow's centre by the angle
						// computed in Update, then restored so later labels are not rotated.
						Matrix4x4 oldGUImatrix=GUI.matrix;
						GUIUtility.RotateAroundPivot(myParam2Point.angleXZ, new Vector2(radarRectTopLeft.x + radarCenter.x, radarRectTopLeft.y + radarCenter.y));
						GUI.DrawTexture(radarRectTopLeft, RadarTexture);
						GUI.matrix=oldGUImatrix;
					}
				}
				
					
				
				// Score lines appear only at MissionStep 2, placed under the status label's last
				// measured rectangle.
				if (Config.MissionStep == 2)
				{
					// The two left styles are sized once for the component's life.
					if (initLabelLeft==false)
					{
						initLabelLeft=true;
						
						// Label bord gauche
						GUI.skin.GetStyle("GameLabelLeft").fontSize = Mathf.RoundToInt(15f*Config.WidthRatio);
						GUI.skin.GetStyle("GameLabelLeft").padding.right = Mathf.RoundToInt(10f*Config.WidthRatio);
						GUI.skin.GetStyle("GameLabelLeft").normal.textColor = Color.white;
						
						GUI.skin.GetStyle("GameLabelLeft2").fontSize = Mathf.RoundToInt(13f*Config.WidthRatio);
						GUI.skin.GetStyle("GameLabelLeft2").padding.right = Mathf.RoundToInt(10f*Config.WidthRatio);
						GUI.skin.GetStyle("GameLabelLeft2").normal.textColor = Color.white;
					}
					
					string writeLeft = string.Empty;
					string writeLeft2 = string.Empty;
					Color writeColorLeft = Color.white;
					Color writeColorLeft2 = Color.white;
					
					switch (Config.currentMISSION.Type)
					{
					
					// For SPRINT1, opt1 picks what counts as a touch (0 cone, 1 grass, 2 border),
					// and any non-zero currentScore marks it YES in red.
					case OneMission.SPRINT1: 
					
						writeLeft = "Time : " + Config.winScore + " sec";
						
						if (Config.currentMISSION.opt1 == 0)
						{
							if (Config.currentScore != 0)
							{
								writeColorLeft2 = colorRouge;
								writeLeft2 = "Touched Cone : YES";
							}
							else
								writeLeft2 = "Touched Cone : NO";
						}
						
						if (Config.currentMISSION.opt1 == 1)
						{
							if (Config.currentScore != 0)
							{
								writeColorLeft2 = colorRouge;
								writeLeft2 = "Touched Grass : YES";
							}
							else
								writeLeft2 = "Touched Grass : NO";
						}
						
						if (Config.currentMISSION.opt1 == 2)
						{
							if (Config.currentScore != 0)
							{
								writeColorLeft2 = colorRouge;
								writeLeft2 = "Touched Border : YES";
							}
							else
								writeLeft2 = "Touched Border : NO";
						}
					break;
					
					
					case 2 : 
					
						writeLeft = "Stars collected: " + Config.currentScore + " / 2";
					break;
					
					case OneMission.STICHING_OPERATION:
						writeLeft = "Stars collected: " + Config.currentScore + " / 2";
						writeLeft2 = "Arrest progression : " + Config.currentScore2 + "%";
					break;
					
					case OneMission.OBSTACLE_COURSE1:
						writeLeft = "Stars collected: " + Config.currentScore + " / 2";
					break;
					
					case OneMission.TAIL2 : 
					
						writeLeft = "Gangsters Crashed: " + Config.currentScore.ToString() + " / 3";
					break;
					
					case OneMission.STREET_RACE : 
					
						// currentScore2 holds the race position; it is floored, then formatted by
						// Utils.NbToPos.
						writeLeft = "Position : " + Utils.NbToPos(Mathf.FloorToInt(Config.currentScore2));
					break;
					
					case OneMission.DODGE_THE_RACERS : 
					
						writeLeft = "Collision Cars : " + Config.currentScore.ToString() + string.Empty;
					break;
					
					// wolf
					case OneMission.GUARD_DOG : 
						
						// The distance line appears only for a positive currentScore2, and opt1 of
						// 1 labels the count as wolves instead of sheep.
						if (Config.currentScore2 > 0)
						{
							writeLeft2 = "Distance : " + Config.currentScore2.ToString("F1");
						}
						
						if (Config.currentMISSION.opt1 == 1)
						{
							writeLeft = "Wolf hurt : " + Config.currentScore.ToString();
						}
						else
						{
							writeLeft = "Sheep hurt : " + Config.currentScore.ToString();
						}
						
					break;
					
					case 30 : 
					
						writeLeft = "Exploded things : " + Config.currentScore.ToString() + " / 9";
					break;
					
					case OneMission.FALL_OR_NOT1 : 
						
						writeLeft = "Time Left : " + Config.winScore + " sec";
						writeLeft2 = "Animals down : " + Config.currentScore;
						
					break;
					
					case OneMission.INITIAL_RESPONDER : 
						writeLeft = "Time Left : " + Config.winScore + " sec";
						writeLeft2 = "Car Accident : " + Config.currentScore.ToString() + " m";
					break;
					
					
					case OneMission.FOLLOW1 : 
						
						// A currentScore of -1 means no distance yet and shows dashes; after
						// changeTextFin only the maximum is shown, in white.
						if (isFin == false && Config.currentScore != -1f)
						{
							// winScore is a string here and is parsed as the current distance: at
							// or above opt2 it turns red, at or above opt1 orange, otherwise
							// white. With opt1 20 and opt2 40, 25 shows orange and 40 shows red.
							float curDist = float.Parse(Config.winScore);
							
							if (curDist >= Config.currentMISSION.opt2)
								writeColorLeft = new Color(0.9f, 0.18f, 0.18f);
							else if (curDist >= Config.currentMISSION.opt1)
								writeColorLeft = new Color(0.9f, 0.46f, 0.17f);
							
							writeLeft = "Distance : " + Config.winScore + " m";
							writeLeft2 = "Max Distance : " + Config.currentScore.ToString("F1") + " m";
						}
						else if (isFin == true)
						{
							writeColorLeft = new Color(1f, 1f, 1f);
							writeLeft = "Max Distance : " + Config.currentScore.ToString("F1") + " m";
						}
						else
						{
							writeLeft = "Distance : -- m";
							writeLeft2 = "Max Distance : -- m";	
						}
						
					break;
					}
					
					// Nothing is drawn when the mission type set no first line.
					if (writeLeft.Length > 0)
					{
						Vector2 ok = Vector2.zero;
						if (writeLeft2.Length > 0)
						{
							Vector2 oki = GUI.skin.GetStyle("GameLabelLeft").CalcSize(new GUIContent(writeLeft));
							Vector2 oki2 = GUI.skin.GetStyle("GameLabelLeft2").CalcSize(new GUIContent(writeLeft2));
							
							if (oki.x < oki2.x)
								ok = oki2;
							else
								ok = oki;
						}
						else
							ok = GUI.skin.GetStyle("GameLabelLeft").CalcSize(new GUIContent(writeLeft));
						
							
						float SizeX = ok.x + Mathf.RoundToInt(10f*Config.WidthRatio);
						float SizeY = ok.y + (6f*Config.WidthRatio);
						labelRectLeft.x = Screen.width-SizeX;
						// The box is stacked 6 scaled units below the status label's rectangle.
						labelRectLeft.y = 6f*Config.HeightRatio + labelRectTopLeft.y + labelRectTopLeft.height;
						labelRectLeft.width = SizeX;
						labelRectLeft.height = SizeY;
						
						// Write 1 line
						GUI.color = writeColorLeft;
						GUI.Label(labelRectLeft, writeLeft, "GameLabelLeft");
						
						// 2nd
						if (writeLeft2.Length > 0)
						{
							// The second line goes one box height plus 1 scaled unit lower,
							// reusing the same rectangle.
							labelRectLeft.y += labelRectLeft.height + 1f*Config.WidthRatio;
							GUI.color = writeColorLeft2;
							GUI.Label(labelRectLeft, writeLeft2, "GameLabelLeft2");
						}
					}
				}
			}
		}
	}
}
