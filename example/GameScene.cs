// Host part of the example, in the engine's place: builds the game scene as Unity loads it from the
// scene file (the objects the scripts find by name, their components and inspector values).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameScene
{
	/// <summary>
	/// Intro modes for Build. Only IntroNone clears Config.showIntro; IntroSpline also slows the
	/// waypoints to speed 0.2 instead of 20 and lays a BezierSpline through them.
	/// </summary>
	public const int IntroNone = 0, IntroChain = 1, IntroSpline = 2;

	public GameObject Player, MainCamera, Missions, AllControls, Dialogs, MainStars, SkipButton, Intro, Advert;
	public GameObject LeftPad, RightPad, SteerPad, BreakButton, CenterPad, MapButton, PauseBox;
	public ManageMission Manage;
	public LoadingMissionGui Loading;
	public StartMission[] Starts = new StartMission[24];
	public StarsOne[] Stars = new StarsOne[10];

	// Config's values at launch, put back by Reset (the runtime does not run a static constructor twice).
	static readonly System.Reflection.FieldInfo[] configFields = typeof(Config).GetFields();
	/// <summary>
	/// Reading each field runs Config's static initializer first, so these are Config's values as
	/// they stood when GameScene was first used. The array keeps the order of configFields, which
	/// Reset relies on.
	/// </summary>
	static readonly object[] configDefaults = System.Array.ConvertAll(configFields, f => f.GetValue(null));

	/// <summary>Clears the engine and the game's static state, as a fresh launch of the game.</summary>
	public static void Reset()
	{
		Host.Reset();
		// Puts every public static Config field back to its captured value, so one session's
		// steps, scores and settings do not carry into the next build.
		for (int i = 0; i < configFields.Length; i++) configFields[i].SetValue(null, configDefaults[i]);
		// StarsOne's static allStars is emptied so a new build starts with it empty.
		StarsOne.allStars.Clear();
		GoogleAnalytics.Instance.Logged.Clear();
	}

	/// <summary>Where mission n (1 to 24) starts: a grid across the map.</summary>
	public static Vector3 StartPosition(int n)
	{
		// The grid has six columns and four rows, 400 units apart: x runs -1000 to 1000 and z runs
		// -600 to 600. Mission 8 gives (7 % 6) * 400 - 1000 = -600 and (7 / 6) * 400 - 600 = -200,
		// so (-600, 0, -200). n is not checked, so values outside 1 to 24 land off the grid.
		return new Vector3(((n - 1) % 6) * 400f - 1000f, 0f, ((n - 1) / 6) * 400f - 600f);
	}

	/// <summary>
	/// Builds the objects the game scripts find by name, with their components and field values,
	/// and returns their handles. It does not call Reset, so Program calls Reset before it.
	/// </summary>
	public static GameScene Build(int intro = IntroNone)
	{
		GameScene s = new GameScene();
		// Any value other than IntroNone, including an unknown one, turns the intro on.
		Config.showIntro = intro != IntroNone;

		GameObject init = new GameObject("InitGame");
		init.AddComponent<InitGame>().skin = new GUISkin();

		s.MainCamera = new GameObject("Main Camera");
		s.MainCamera.tag = "MainCamera";
		s.MainCamera.AddComponent<Camera>();
		s.MainCamera.AddComponent<AudioListener>();
		s.MainCamera.AddComponent<Write>();
		s.MainCamera.AddComponent<CameraMove>();
		ControlSettings control = s.MainCamera.AddComponent<ControlSettings>();
		control.TURN_CURVE_STICK = Linear();
		control.TURN_CURVE_WHEEL = Linear();
		control.TURN_CURVE_TILT = Linear();
		control.FORWARD_CURVE = Linear();

		s.Player = new GameObject("Player");
		s.Player.layer = 8;
		// The car starts 30 units along x and z from mission 8's start, at (-570, 0, -170).
		s.Player.transform.position = StartPosition(8) + new Vector3(30f, 0f, 30f);
		s.Player.AddComponent<Rigidbody>();
		s.Player.AddComponent<BoxCollider>();
		s.Player.AddComponent<CarControl>().maxSpeed = 40f;
		CarPhysics car = s.Player.AddComponent<CarPhysics>();
		car.bodyColor = new Material();
		car.heliSplash = Prefab("fx/splash").transform;
		GyroManage gyro = s.Player.AddComponent<GyroManage>();
		gyro.gyro1 = Lamp(s.Player, "Gyro1").AddComponent<Gyrophare>();
		gyro.gyro2 = Lamp(s.Player, "Gyro2").AddComponent<Gyrophare>();
		GameObject siren = Child(s.Player, "Siren");
		siren.AddComponent<AudioSource>();
		gyro.audioSiren = siren.AddComponent<Siren>();
		s.Player.AddComponent<PlayerMove>();

		// InitGame.Start finds ManageGUI through the name GuiControl.
		new GameObject("GuiControl").AddComponent<ManageGUI>();
		s.AllControls = new GameObject("AllControls");
		// Each pad is a GUITexture plus its GuiTouch control. GuiTouch.StartMe reads that
		// GUITexture, and the controls place touches by its pixelInset.
		s.LeftPad = Pad<GuiPadVertical>(s.AllControls, "LeftPad");
		s.RightPad = Pad<GuiPadHorizontale>(s.AllControls, "RightPad");
		s.SteerPad = Pad<GuiSteerWheel>(s.AllControls, "SteerPad");
		s.BreakButton = Pad<GuiButton>(s.AllControls, "BreakButton");
		s.CenterPad = Pad<GuiPad>(s.AllControls, "CenterPad");
		s.MapButton = Child(s.AllControls, "MapButton");
		// MapGui.StartMe looks up the GuiButtonRect on this same object and draws the small map in
		// its myRect.
		s.MapButton.AddComponent<GuiButtonRect>();
		s.MapButton.AddComponent<MapGui>();

		// Order matters here. BuildDialogs gives the win and lost boxes s.Advert and hands the
		// skip button to s.Manage, so both must exist before it runs.
		BuildMissions(s);
		s.Advert = new GameObject("IASAdvertWinLost");
		s.Advert.AddComponent<GUITexture>();
		BuildDialogs(s);

		s.MainStars = new GameObject("MainStars");
		s.MainStars.AddComponent<AudioSource>();
		s.MainStars.AddComponent<StarsMain>().balloonExplode = Prefab("fx/balloon").transform;
		for (int i = 0; i < s.Stars.Length; i++)
		{
			GameObject star = Child(s.MainStars, "Star" + (i + 1));
			// Star 1 sits at (-1000, 1, -600 + 120) = (-1000, 1, -480), which is 120 units along z
			// from mission 1's start.
			star.transform.position = StartPosition(i + 1) + new Vector3(0f, 1f, 120f);
			star.AddComponent<SphereCollider>().isTrigger = true;
			s.Stars[i] = star.AddComponent<StarsOne>();
			s.Stars[i].ID = i + 1;
		}

		GameObject fps = new GameObject("Fps");
		fps.AddComponent<Fps>();
		fps.AddComponent<ManageQuality>();
		new GameObject("Admob").AddComponent<AdmobController>();
		GameObject toast = new GameObject("Toast");
		toast.AddComponent<Toast>();
		Child(toast, "Text").AddComponent<Text>();

		// Three radars stand 200 units from the origin, on +x, -x and +z. They hang on s.Manage,
		// so this step must follow BuildMissions.
		s.Manage.Radar1 = Radar("Radar1", new Vector3(200f, 0f, 0f));
		s.Manage.Radar2 = Radar("Radar2", new Vector3(-200f, 0f, 0f));
		s.Manage.Radar3 = Radar("Radar3", new Vector3(0f, 0f, 200f));

		BuildIntro(s, intro);
		return s;
	}

	/// <summary>Mission prefab of a first-responder mission: the beacon lies ahead of its start.</summary>
	public static GameObject RescuePrefab(int id, Vector3 beaconOffset)
	{
		// Prefab registers the root under mission/M<id>-prefab. For id 1 this is the asset
		// mission/M1-prefab, and the object is named M1-prefab.
		GameObject root = Prefab("mission/M" + id + "-prefab");
		RescueMain rescue = Child(root, "Mission").AddComponent<RescueMain>();
		rescue.Beacon = Child(root, "Beacon").transform;
		// This sets a world position. For id 1 with offset (0, 0, 90), as Program passes,
		// StartPosition(1) = (-1000, 0, -600) plus (0, 0.5, 15) plus the offset gives (-1000, 0.5,
		// -495). The 15 matches each start's SpawnStart.
		rescue.Beacon.position = StartPosition(id) + new Vector3(0f, 0.5f, 15f) + beaconOffset;
		return root;
	}

	/// <summary>A finger held on a pad at a fraction of its rectangle (0..1 from its bottom left).</summary>
	public void Hold(GameObject pad, float fx, float fy)
	{
		Rect r = pad.GetComponent<GUITexture>().pixelInset;
		// The point is a fraction of the pad's pixelInset. With an inset of (10, 20, 100, 200), fx
		// 0.5 and fy 0.95 give (60, 210), which GuiPadVertical turns into (210 - 120) / 100 = 0.9
		// forward.
		Touch touch = new Touch { fingerId = 1, position = new Vector2(r.x + r.width * fx, r.y + r.height * fy), phase = TouchPhase.Began };
		Host.SetTouches(touch);
		// One frame runs in the Began phase, so controls that react only to Began, such as
		// GuiButton, see the press. After that the touch stays Stationary on every later frame
		// until Release.
		Host.Frame();
		touch.phase = TouchPhase.Stationary;
		Host.SetTouches(touch);
	}

	/// <summary>The held finger lifts.</summary>
	public void Release()
	{
		if (Input.touchCount > 0)
		{
			Touch touch = Input.GetTouch(0);
			// This frame runs in the Ended phase. GuiTouch skips ended touches, finds its finger
			// gone and calls Release. Only touch 0 gets this frame.
			touch.phase = TouchPhase.Ended;
			Host.SetTouches(touch);
			Host.Frame();
		}
		Host.SetTouches();
	}

	/// <summary>The car drives into mission n's start point and stays there.</summary>
	public void EnterStart(int n)
	{
		// n is 1-based; any value outside 1 to 24 throws IndexOutOfRangeException.
		Player.transform.position = Starts[n - 1].transform.position;
		Collider car = Player.GetComponent<Collider>();
		// Calls the start's OnTriggerEnter and then OnTriggerStay with the car's collider, the
		// order in which a physics contact delivers them.
		Starts[n - 1].gameObject.SendMessage("OnTriggerEnter", car);
		Starts[n - 1].gameObject.SendMessage("OnTriggerStay", car);
	}

	/// <summary>The texts of the briefing screen, one line.</summary>
	public string Briefing()
	{
		LoadingMissionGui l = Loading;
		return string.Join(" | ", l.NbMission.text, l.NameMission.text, l.Objective.text, l.Label1.text, l.Label2.text, l.Label3.text,
			l.goalScore3.text, l.goalScore2.text, l.goalScore1.text, l.Loading.text, "Go " + (l.BtGo.activeSelf ? "shown" : "hidden"));
	}

	static void BuildMissions(GameScene s)
	{
		s.Missions = new GameObject("Missions");
		s.Missions.AddComponent<AudioSource>();
		s.Manage = s.Missions.AddComponent<ManageMission>();
		s.Manage.StarOn = new Material { name = "StarOn" };
		s.Manage.StarOff = new Material { name = "StarOff" };
		for (int n = 1; n <= 24; n++)
		{
			GameObject start = Child(s.Missions, "StartMission" + n);
			start.transform.position = StartPosition(n);
			// The box is a trigger for the car to drive into; EnterStart sends the same trigger
			// messages directly.
			start.AddComponent<BoxCollider>().isTrigger = true;
			StartMission m = start.AddComponent<StartMission>();
			m.ID = n;
			m.emit1 = Child(start, "Emit1").AddComponent<ParticleSystem>();
			m.emit2 = Child(start, "Emit2").AddComponent<ParticleSystem>();
			m.Star1 = Child(start, "Star1").AddComponent<MeshRenderer>();
			m.Star2 = Child(start, "Star2").AddComponent<MeshRenderer>();
			m.Star3 = Child(start, "Star3").AddComponent<MeshRenderer>();
			m.Text = Child(start, "Text").AddComponent<TextMesh>();
			m.ReSpawn = Child(start, "ReSpawn").transform;
			// ReSpawn is 20 units behind the start and SpawnStart 15 units ahead, both half a unit
			// up and both relative to the start.
			m.ReSpawn.localPosition = new Vector3(0f, 0.5f, -20f);
			m.SpawnStart = Child(start, "SpawnStart").transform;
			m.SpawnStart.localPosition = new Vector3(0f, 0.5f, 15f);
			s.Starts[n - 1] = m;
		}
	}

	static void BuildDialogs(GameScene s)
	{
		s.Dialogs = new GameObject("Dialogs");
		ManageDialog dialog = s.Dialogs.AddComponent<ManageDialog>();
		dialog.Canvas = Child(s.Dialogs, "Canvas");
		dialog.PauseUI = Child(dialog.Canvas, "PauseUI");
		dialog.WinUI = Child(dialog.Canvas, "WinUI");
		dialog.LostUI = Child(dialog.Canvas, "LostUI");
		dialog.LoadingMission = Child(dialog.Canvas, "LoadingMission");

		GameObject box = Child(s.Dialogs, "LoadingMissionBox");
		// The LoadingMissionGui lives on LoadingMissionBox, but its widgets sit under the canvas's
		// LoadingMission panel, first in UILoadingMission and then in UIRefuel.
		LoadingMissionGui loading = s.Loading = box.AddComponent<LoadingMissionGui>();
		GameObject ui = loading.UILoadingMission = Child(dialog.LoadingMission, "UILoadingMission");
		loading.NbMission = Label(ui, "NbMission");
		loading.NameMission = Label(ui, "NameMission");
		loading.goalScore3 = Label(ui, "goalScore3");
		loading.goalScore2 = Label(ui, "goalScore2");
		loading.goalScore1 = Label(ui, "goalScore1");
		loading.Label1 = Label(ui, "Label1");
		loading.Label2 = Label(ui, "Label2");
		loading.Label3 = Label(ui, "Label3");
		loading.Objective = Label(ui, "Objective");
		loading.Loading = Label(ui, "Loading");
		loading.Star1 = Child(ui, "Star1").AddComponent<Image>();
		loading.Star2 = Child(ui, "Star2").AddComponent<Image>();
		loading.Star3 = Child(ui, "Star3").AddComponent<Image>();
		loading.StarOn = new Sprite { name = "StarOn" };
		loading.StarOff = new Sprite { name = "StarOff" };
		loading.BtGo = Child(ui, "BtGo");
		loading.BtLoading = Child(ui, "BtLoading");
		ui = loading.UIRefuel = Child(dialog.LoadingMission, "UIRefuel");
		loading.foregroundProgress = Child(ui, "Progress").AddComponent<Image>();
		loading.BtGoFUEL = Child(ui, "BtGoFUEL");
		loading.BtLoadingFUEL = Child(ui, "BtLoadingFUEL");
		loading.LoadingFUEL = Label(ui, "LoadingFUEL");
		loading.KMtext = Label(ui, "KMtext");
		loading.Speedtext = Label(ui, "Speedtext");
		loading.Startext = Label(ui, "Startext");

		box = Child(s.Dialogs, "WinBox");
		box.AddComponent<AudioSource>();
		WinGui win = box.AddComponent<WinGui>();
		win.myScore = Label(dialog.WinUI, "Score");
		win.Star1 = Child(dialog.WinUI, "Star1").AddComponent<Image>();
		win.Star2 = Child(dialog.WinUI, "Star2").AddComponent<Image>();
		win.Star3 = Child(dialog.WinUI, "Star3").AddComponent<Image>();
		// The win screen holds the very Sprite objects of the briefing, so both screens show the
		// same star sprites.
		win.StarOn = loading.StarOn;
		win.StarOff = loading.StarOff;
		win.IASi6 = s.Advert;

		box = Child(s.Dialogs, "LostBox");
		box.AddComponent<AudioSource>();
		LostGui lost = box.AddComponent<LostGui>();
		lost.myRetry = Label(dialog.LostUI, "Retry");
		lost.myBTAbortMission = Child(dialog.LostUI, "BtAbortMission");
		lost.IASi6 = s.Advert;

		s.PauseBox = Child(s.Dialogs, "PauseBox");
		PauseGui pause = s.PauseBox.AddComponent<PauseGui>();
		pause.textQuality = Label(dialog.PauseUI, "TextQuality");
		pause.textControl = Label(dialog.PauseUI, "TextControl");
		pause.textRespawn = Label(dialog.PauseUI, "TextRespawn");
		pause.imgCtrlButton = Child(dialog.PauseUI, "CtrlButton").AddComponent<Image>();
		pause.imgCtrlWheel = Child(dialog.PauseUI, "CtrlWheel").AddComponent<Image>();
		pause.imgCtrlGyro = Child(dialog.PauseUI, "CtrlGyro").AddComponent<Image>();
		pause.ctrlButton1 = new Sprite { name = "ctrlButton1" };
		pause.ctrlButton2 = new Sprite { name = "ctrlButton2" };
		pause.ctrlWheel1 = new Sprite { name = "ctrlWheel1" };
		pause.ctrlWheel2 = new Sprite { name = "ctrlWheel2" };
		pause.ctrlGyro1 = new Sprite { name = "ctrlGyro1" };
		pause.ctrlGyro2 = new Sprite { name = "ctrlGyro2" };
		pause.sliderQuality = Child(dialog.PauseUI, "SliderQuality").AddComponent<Slider>();

		s.SkipButton = Child(s.Dialogs, "SkipButton");
		s.Manage.skipButton = s.SkipButton;
		// The canvas is inactive after Build, which hides every dialog panel under it until a
		// script turns it on.
		dialog.Canvas.SetActive(false);
	}

	static void BuildIntro(GameScene s, int intro)
	{
		s.Intro = new GameObject("IntroCam");
		GameObject rig = Child(s.Intro, "IntroRig");
		// IntroPath is its own root at the world origin. Its waypoints' positions are therefore
		// world positions, and the spline's local points equal world points.
		GameObject scenery = new GameObject("IntroPath");
		PointFollow3D follow = s.Intro.AddComponent<PointFollow3D>();
		follow.targetObject = Child(scenery, "IntroTarget");
		follow.fade1 = new Material { name = "Fade1" };
		follow.triggerObject1 = Child(scenery, "IntroObject1");
		CamIntroPos last = null;
		CamIntroPos[] chain = new CamIntroPos[4];
		for (int i = 0; i < chain.Length; i++)
		{
			GameObject point = Child(scenery, "IntroPos" + (i + 1));
			// Four points at height 60, spaced 100 units apart along z, run from (0, 60, 0) to (0,
			// 60, 300).
			point.transform.position = new Vector3(0f, 60f, i * 100f);
			chain[i] = point.AddComponent<CamIntroPos>();
			chain[i].speed = intro == IntroSpline ? 0.2f : 20f;
			if (last != null) last.nextPos = chain[i];
			last = chain[i];
		}
		chain[1].triggerObject1 = true;
		chain[3].unTriggerObject1 = true;
		follow.firstIntroPosition = chain[0];
		if (intro == IntroSpline)
		{
			BezierSpline spline = Child(scenery, "IntroSpline").AddComponent<BezierSpline>();
			spline.camIntroPos = chain;
			// One anchor per waypoint plus two handles between each pair gives (4 - 1) * 3 + 1 =
			// 10 points.
			spline.points = new Vector3[(chain.Length - 1) * 3 + 1];
			for (int i = 0; i < spline.points.Length; i++)
			{
				Vector3 from = chain[i / 3].transform.position;
				// Every third index is the anchor chain[i / 3]. The others sit a third and two
				// thirds of the way to the next waypoint, so each curve is a straight segment. i =
				// 4 gives Lerp(chain[1], chain[2], 1/3) = (0, 60, 133.3). i = 9 is the anchor
				// chain[3] and never reads chain[4].
				spline.points[i] = i % 3 == 0 ? from : Vector3.Lerp(from, chain[i / 3 + 1].transform.position, (i % 3) / 3f);
			}
			follow.myFuckingSpline = spline;
		}
		IntroCamScript script = s.Intro.AddComponent<IntroCamScript>();
		script.mainCamera = s.MainCamera.GetComponent<Camera>();
		script.stuffToEnable = rig;
		script.stuffToDistableOnExit = s.Intro;
		rig.SetActive(false);
	}

	static GameObject Radar(string name, Vector3 position)
	{
		GameObject radar = new GameObject(name);
		radar.transform.position = position;
		radar.AddComponent<Light>();
		radar.AddComponent<AudioSource>();
		radar.AddComponent<RadarFlash>();
		return radar;
	}

	static GameObject Lamp(GameObject parent, string name)
	{
		GameObject lamp = Child(parent, name);
		lamp.AddComponent<Light>();
		return lamp;
	}

	static AnimationCurve Linear()
	{
		// Both keys have tangent 1, so the curve is the straight line from (0, 0) to (1, 1): an
		// input of 0.5 gives 0.5.
		return new AnimationCurve(new Keyframe(0f, 0f, 1f, 1f), new Keyframe(1f, 1f, 1f, 1f));
	}

	static GameObject Pad<T>(GameObject parent, string name) where T : Component
	{
		GameObject pad = Child(parent, name);
		pad.AddComponent<GUITexture>();
		pad.AddComponent<T>();
		return pad;
	}

	/// <summary>An asset outside the scene (a prefab that scripts instantiate).</summary>
	public static GameObject Prefab(string path)
	{
		// The name is the text after the last slash, so fx/splash gives splash. A path with no
		// slash keeps its whole text, since LastIndexOf returns -1.
		GameObject prefab = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
		Host.RegisterAsset(path, prefab);
		return prefab;
	}

	public static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		// Setting parent keeps the world position, so zeroing localPosition afterwards puts the
		// child on its parent's origin.
		child.transform.parent = parent.transform;
		child.transform.localPosition = Vector3.zero;
		return child;
	}

	static Text Label(GameObject parent, string name)
	{
		return Child(parent, name).AddComponent<Text>();
	}
}
