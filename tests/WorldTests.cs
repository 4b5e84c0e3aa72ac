/*
 * Covers world behaviour: bonus stars and their distance culling, AI traffic waking, following
 * routes, dodging, removal and spawning, the frame-rate watch, the debug tools including the
 * minimap image they write, direct mission launch, and several small components. Some tests start
 * from a bare scene built by GameScene.Build and add components by hand; Route and Car assemble a
 * linked chain of checkpoints and a car carrying the parts AIMain drives. Static state such as
 * Config, PlayerPrefs and the spawn counters is set or read directly, and time advances only
 * through Host frames.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests : GameTest
{
	/// <summary>
	/// Half a unit above and 20 behind start 8; the traffic routes are laid along +z from it.
	/// </summary>
	static readonly Vector3 Respawn8 = GameScene.StartPosition(8) + new Vector3(0f, 0.5f, -20f);

	static AIChecks[] Route(params Vector3[] points)
	{
		// Each check is a new object named Check plus its index; each is linked to the next, and
		// the last has no successor.
		AIChecks[] route = points.Select((p, i) => { GameObject c = new GameObject("Check" + i); c.transform.position = p; return c.AddComponent<AIChecks>(); }).ToArray();
		for (int i = 0; i + 1 < route.Length; i++) route[i].nextId = route[i + 1];
		return route;
	}

	/// <summary>
	/// Gives the object a rigidbody, a collider, a CarControl with the given top speed,
	/// AIMoveToPoint and an AIMain in general traffic mode starting at first; wake sets the
	/// distance within which it wakes.
	/// </summary>
	static AIMain Car(GameObject go, Vector3 at, AIChecks first, float wake = 0f, float maxSpeed = 30f)
	{
		go.transform.position = at;
		go.AddComponent<Rigidbody>();
		go.AddComponent<BoxCollider>();
		go.AddComponent<CarControl>().maxSpeed = maxSpeed;
		go.AddComponent<AIMoveToPoint>();
		AIMain ai = go.AddComponent<AIMain>();
		ai.generalTraffic = true;
		ai.firstCheck = first;
		ai.waitBeginDist = wake;
		return ai;
	}

	void Play()
	{
		// Forward input starts play, asserted so later checks run with traffic active.
		scene.Player.GetComponent<PlayerMove>().Forward(1f);
		Assert.Equal(RaceStep.Playing, Config.Step);
	}

	[Fact]
	public void BonusStarIsPickedUpOnceSavedAndHiddenInMissions()
	{
		StartGame();
		Host.Frames(3);
		// After three frames the star at index 7 is shown and the one at index 0 is hidden.
		StarsOne near = scene.Stars[7], far = scene.Stars[0];
		Assert.True(near.gameObject.activeSelf);
		Assert.False(far.gameObject.activeSelf);

		// A collider that is not the player leaves the star available; only the player's collider
		// collects it.
		near.gameObject.SendMessage("OnTriggerEnter", new GameObject("Traffic").AddComponent<BoxCollider>());
		Assert.True(near.Available);
		near.gameObject.SendMessage("OnTriggerEnter", scene.Player.GetComponent<Collider>());
		Host.Frame();
		// Collection writes star-8 and findstars as 1 and leaves both the saved and in-memory
		// totals at 3; the message shows and a balloon spawns.
		Assert.Equal(new[] { 1, 1, 3, 3 }, new[] { PlayerPrefs.GetInt("star-8", 0), PlayerPrefs.GetInt("findstars", 0), PlayerPrefs.GetInt("stars", 0), Config.STARS });
		Assert.Contains("You found 3 Bonus Stars ! (1 / 10)", Host.Labels);
		Assert.NotNull(GameObject.Find("balloon (Clone)"));
		Host.RunFor(4f);
		Assert.DoesNotContain("You found 3 Bonus Stars ! (1 / 10)", Host.Labels);
		Assert.False(near.gameObject.activeSelf);

		// During mission 8 every star stays hidden even with the player at the far one.
		GameScene.Prefab("mission/M8-prefab");
		scene.EnterStart(8);
		Host.RunFor(1.6f);
		scene.Manage.onClickLaunchMission();
		scene.Player.transform.position = far.transform.position;
		Host.RunFor(1.5f);
		Assert.All(scene.Stars, s => Assert.False(s.gameObject.activeSelf));

		// Aborting shows the far star again at once, and the distance pass three frames later
		// hides it.
		scene.Manage.onClickAbortMission();
		Assert.True(far.gameObject.activeSelf);
		Assert.False(near.gameObject.activeSelf);
		Host.Frames(3);
		Assert.False(far.gameObject.activeSelf);

		// After a reset and a fresh start the collected star stays unavailable and hidden, and the
		// total stays 3.
		GameScene.Reset();
		StartGame();
		Host.Frames(3);
		Assert.False(scene.Stars[7].Available);
		Assert.False(scene.Stars[7].gameObject.activeSelf);
		Assert.Equal(3, Config.STARS);
	}

	[Fact]
	public void StarCullingFollowsTheQualityDistanceAndThePulse()
	{
		StartGame();
		ManageQuality quality = Object.FindObjectOfType<ManageQuality>();
		// Quality 0 sets the distance to 100 and hides star 7; quality 1 sets 250 and shows it,
		// while star 1 stays hidden.
		quality.SetQuality(0f);
		Host.Frames(2);
		Assert.Equal(100f, Config.ObjectDistance);
		Assert.False(scene.Stars[7].gameObject.activeSelf);
		quality.SetQuality(1f);
		Host.Frames(2);
		Assert.Equal(250f, Config.ObjectDistance);
		Assert.True(scene.Stars[7].gameObject.activeSelf);
		Assert.False(scene.Stars[1].gameObject.activeSelf);

		// With the player 200 from star 1, inside 250, the star is shown after 1.1 seconds.
		scene.Player.transform.position = scene.Stars[1].transform.position + new Vector3(0f, 0f, 200f);
		Host.RunFor(1.1f);
		Assert.True(scene.Stars[1].gameObject.activeSelf);
	}

	[Fact]
	public void TrafficWakesNearFollowsItsRouteAndIsRemovedBehind()
	{
		scene = GameScene.Build();
		Vector3 z = Vector3.forward;
		// Car A starts 60 ahead on a three-check route; car B starts 250 ahead on a far route;
		// both wake within 40.
		AIChecks[] route = Route(Respawn8 + z * 80f, Respawn8 + z * 120f, Respawn8 + z * 160f);
		AIChecks[] far = Route(Respawn8 + z * 300f, Respawn8 + z * 500f);
		AIMain car = Car(new GameObject("CarA"), Respawn8 + z * 60f, route[0], 40f);
		AIMain passed = Car(new GameObject("CarB"), Respawn8 + z * 250f, far[0], 40f);
		new GameObject("Traffic").AddComponent<ControlAI>().allAI = new[] { car, passed };
		Host.Frame();
		// At the scene's own start A is asleep; at z 30 it is 30 away and wakes, while B, 220
		// away, stays asleep.
		Assert.False(car.gameObject.activeSelf);

		scene.Player.transform.position = Respawn8 + z * 30f;
		Host.Frame();
		Assert.True(car.gameObject.activeSelf);
		Assert.False(passed.gameObject.activeSelf);
		Play();
		// Bounded loop until A stops processing; it must end at its last check, finished, within
		// 15 units of it and still active.
		for (int i = 0; i < 400 && car.isProcessing; i++) Host.Frame(0.05f);
		Assert.Same(route[2], car.currentCheck);
		Assert.True(car.aiMainFinished);
		Assert.True(Vector3.Distance(car.transform.position, route[2].transform.position) < 15f);
		Assert.True(car.gameObject.activeSelf);

		// At 220 B is 30 away and wakes; with the player 60 past it, B lasts 4.5 seconds and is
		// destroyed by 5.5.
		scene.Player.transform.position = Respawn8 + z * 220f;
		Host.Frames(5);
		Assert.True(passed.gameObject.activeSelf);
		scene.Player.transform.position = passed.transform.position + z * 60f;
		Host.RunFor(4.5f);
		Assert.True(passed != null);
		Host.RunFor(1f);
		Assert.True(passed == null);
		Host.Frame();
	}

	[Fact]
	public void TrafficDodgesThePlayerEndsWhenStuckAndSpawnsEveryTenthCall()
	{
		scene = GameScene.Build();
		// Three cars on one route at x offsets 0, 30 and 60; the last two have top speed 0.5, and
		// only Restored carries DistanceObjectBase.
		Vector3 at = Respawn8 + new Vector3(50f, 0f, 0f);
		AIChecks[] route = Route(at + Vector3.forward * 100f, at + Vector3.forward * 200f);
		AIMain dodger = Car(new GameObject("Dodger"), at, route[0]);
		AIMain stuck = Car(new GameObject("Stuck"), at + new Vector3(30f, 0f, 0f), route[0], 0f, 0.5f);
		AIMain restored = Car(new GameObject("Restored"), at + new Vector3(60f, 0f, 0f), route[0], 0f, 0.5f);
		restored.gameObject.AddComponent<DistanceObjectBase>();
		GameObject[] sources = { GameScene.Prefab("ai/CarX"), GameScene.Prefab("ai/CarY"), GameScene.Prefab("ai/CarZ") };
		// The prefab sources get car parts but no first check before they go to the spawner.
		foreach (GameObject s in sources) Car(s, Vector3.zero, null);
		new GameObject("Spawner").AddComponent<CarSpawnManager>().sourceVehicles.AddRange(sources);
		Host.Frame();
		Play();

		CarControl steer = dodger.GetComponent<CarControl>();
		// A player 3 units to the right pushes steering below -5, 3 units to the left above 5.
		scene.Player.transform.position = dodger.transform.position + new Vector3(3f, 0f, 0f);
		Host.Frame();
		Assert.True(steer.steerInput < -5f);
		scene.Player.transform.position = dodger.transform.position + new Vector3(-3f, 0f, 0f);
		Host.Frame();
		Assert.True(steer.steerInput > 5f);
		scene.Player.transform.position = Respawn8;

		// The slow car is flagged out between 3.8 and 4.2 seconds, finished and no longer
		// processing; Restored is not flagged, keeps processing and stays within 0.2 of where it
		// was placed.
		Host.RunFor(3.8f);
		Assert.False(stuck.inOUT);
		Host.RunFor(0.4f);
		Assert.True(stuck.inOUT && stuck.aiMainFinished && !stuck.isProcessing);
		Assert.False(restored.inOUT);
		Assert.True(restored.isProcessing);
		Assert.True(Vector3.Distance(restored.transform.position, at + new Vector3(60f, 0f, 0f)) < 0.2f);

		AIChecks check = route[0];
		// With the check turned 90 degrees, index 1 returns the check itself and index 3 a point 6
		// units along world -z; index 0 with the second point gives 3 units along -z.
		check.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
		Assert.Equal(check.transform.position, check.getGoal(1, at));
		Assert.True(Vector3.Distance(check.transform.position + new Vector3(0f, 0f, -6f), check.getGoal(3, at)) < 0.001f);
		Assert.True(Vector3.Distance(check.transform.position + new Vector3(0f, 0f, -3f), check.getGoal(0, check.transform.position + new Vector3(5f, 0f, -10f))) < 0.001f);

		// Counters reset so the sequence is known; 30 calls leave one clone of each source and no
		// second CarX clone.
		CarSpawnManager.spawnCounter = 0;
		CarSpawnManager.lastVehicleType = 0;
		for (int i = 0; i < 30; i++) CarSpawnManager.spawnRandomCar(route[0]);
		AIMain[] spawned = new[] { "CarY (Clone)", "CarZ (Clone)", "CarX (Clone)" }.Select(n => GameObject.Find(n).GetComponent<AIMain>()).ToArray();
		Assert.Null(GameObject.Find("CarX (Clone) (Clone)"));
		// Each clone sits 0.1 above the check and, three frames later, heads for the check after
		// it.
		Assert.All(spawned, a => Assert.Equal(route[0].transform.position + Vector3.up * 0.1f, a.transform.position));
		Host.Frames(3);
		Assert.All(spawned, a => Assert.Same(route[1], a.currentCheck));
	}

	[Fact]
	public void FrameRateWatchFlagsLowRatesAndShowsInDebug()
	{
		StartGame();
		Config.DEBUG = true;
		// At 10 frames a second neither flag is set after 3.5 seconds, both by 5; the debug label
		// then starts with True - 9.
		Host.RunFor(3.5f, 0.1f);
		Assert.False(Config.LOW_FPS);
		Host.RunFor(1.5f, 0.1f);
		Assert.True(Config.LOW_FPS && Config.VERY_LOW_FPS);
		Assert.Contains(Host.Labels, l => l.StartsWith("LowFps : True - 9"));
		// Five seconds at 60 frames a second clear LOW_FPS but leave VERY_LOW_FPS set; turning
		// debug off removes the label next frame.
		Host.RunFor(5f, 1f / 60f);
		Assert.False(Config.LOW_FPS);
		Assert.True(Config.VERY_LOW_FPS);
		Config.DEBUG = false;
		Host.Frame();
		Assert.DoesNotContain(Host.Labels, l => l.StartsWith("LowFps"));
	}

	[Fact]
	public void FrameRateWatchRules()
	{
		StartGame();
		// At 15 frames a second only LOW_FPS is set; forceLOWFPS keeps it set at 60.
		Host.RunFor(5f, 1f / 15f);
		Assert.True(Config.LOW_FPS);
		Assert.False(Config.VERY_LOW_FPS);
		Config.forceLOWFPS = true;
		Host.RunFor(5f, 1f / 60f);
		Assert.True(Config.LOW_FPS);
	}

	[Fact]
	public void DebugToolsTeleportResetLaunchAndDrawTheMap()
	{
		scene = GameScene.Build();
		new GameObject("DebugMission").AddComponent<DebugMission>();
		new GameObject("GenerateMap").AddComponent<GenerateMap>();
		new GameObject("DebugCar").AddComponent<DebugCar>();
		// The first frame selects mission 1 with nbMission 1.
		Host.Frame();
		Assert.Equal(1, Config.currentMISSION.Id);
		Assert.Equal(1, Config.nbMission);

		// Debug buttons are clicked 5 pixels in, at offsets from screen centre in steps of 5
		// percent of width; the sequence 1.1, 1.1, 1.1, 0, 3.0 leaves the player at start 2's
		// respawn with 3 shown, and 4.2 clears the saved stars.
		float w = Screen.width * 0.05f, mid = Screen.width / 2f;
		foreach (float x in new[] { 1.1f, 1.1f, 1.1f, 0f, 3.0f })
		{
			Host.Click(new Vector2(mid + w * x + 5f, 5f));
			Host.Frame();
		}
		Assert.Equal(scene.Starts[2].ReSpawn.position, scene.Player.transform.position);
		Assert.Contains("3", Host.Labels);
		PlayerPrefs.SetInt("stars", 5);
		Host.Click(new Vector2(mid + w * 4.2f + 5f, 5f));
		Host.Frame();
		Assert.Equal(0, PlayerPrefs.GetInt("stars", 0));

		string png = Path.Combine(Application.dataPath, "..", "Minimap.png");
		// Deleted first, so the read below sees a freshly written file.
		File.Delete(png);
		Host.Click(new Vector2(80f, 25f));
		Host.Frame();
		byte[] data = File.ReadAllBytes(png);
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, data.Take(4));
		// Width and height are big-endian integers at offsets 16 and 20, inside the header chunk.
		int width = Int(data, 16), height = Int(data, 20);
		Assert.Equal(512, width);
		Assert.Equal(512, height);
		MemoryStream idat = new MemoryStream();
		// Chunks start at offset 8, each a 4-byte length, 4-byte type, data and 4-byte checksum,
		// hence length plus 12; IDAT data is joined and inflated.
		for (int o = 8; o < data.Length; o += Int(data, o) + 12)
			if (System.Text.Encoding.ASCII.GetString(data, o + 4, 4) == "IDAT") idat.Write(data, o + 8, Int(data, o));
		idat.Position = 0;
		MemoryStream raw = new MemoryStream();
		new ZLibStream(idat, CompressionMode.Decompress).CopyTo(raw);
		byte[] px = raw.ToArray();
		// Each row is one filter byte then four bytes per pixel; rows are read as 511 - y so y
		// counts up from the bottom, and the bytes pack into one uint, so 0xFF0000FF is opaque
		// red.
		uint Pixel(int x, int y) { int o = (511 - y) * (width * 4 + 1) + 1 + x * 4; return (uint)(px[o] << 24 | px[o + 1] << 16 | px[o + 2] << 8 | px[o + 3]); }
		for (int n = 1; n <= 24; n++)
		{
			Vector3 p = GameScene.StartPosition(n);
			// 3000 world units span 512 pixels centred at 256: x 750 gives 750 * 512 / 3000 + 256
			// = 384; each start is a five-pixel red plus with its diagonal left empty.
			int x = Mathf.RoundToInt(p.x * 512f / 3000f + 256f), y = Mathf.RoundToInt(p.z * 512f / 3000f + 256f);
			Assert.All(new[] { Pixel(x, y), Pixel(x - 1, y), Pixel(x + 1, y), Pixel(x, y - 1), Pixel(x, y + 1) }, c => Assert.Equal(0xFF0000FFu, c));
			Assert.Equal(0u, Pixel(x + 1, y + 1));
		}
	}

	/// <summary>
	/// Reads a big-endian 32-bit integer at offset o.
	/// </summary>
	static int Int(byte[] b, int o) { return b[o] << 24 | b[o + 1] << 16 | b[o + 2] << 8 | b[o + 3]; }

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void DirectLaunchPlaysTheTestMissionThenWinsOrLoses(bool lose)
	{
		scene = GameScene.Build();
		// Direct launch of start 4 with its own speed and camera angle; the first frame sets top
		// speed 22, mission 5 at mission step 2 and hides the start 0 marker.
		scene.Manage.DirectLaunch = true;
		scene.Manage.TestMission = scene.Starts[4];
		scene.Manage.DirectWin = !lose;
		scene.Manage.DirectLost = lose;
		scene.Starts[4].Speed_M = 22f;
		scene.Starts[4].CamAngleY = 16f;
		Host.Frame();
		Assert.Equal(22f, scene.Player.GetComponent<CarControl>().maxSpeed);
		Assert.Equal(5, Config.currentMISSION.Id);
		Assert.Equal(2, Config.MissionStep);
		Assert.False(scene.Starts[0].gameObject.activeSelf);
		// Step 5 by 4.8 seconds, then 9 on a win or 6 on a loss by 5.1; ending through the
		// matching button restores top speed 40 and camera angle 12.
		Host.RunFor(4.8f);
		Assert.Equal(5, Config.Step);
		Host.RunFor(0.3f);
		Assert.Equal(lose ? 6 : 9, Config.Step);
		if (lose) scene.Manage.onClickLostEndAbort(); else scene.Manage.onClickWinEndMission();
		Assert.Equal(40f, scene.Player.GetComponent<CarControl>().maxSpeed);
		Assert.Equal(12f, scene.MainCamera.GetComponent<CameraMove>().AngleDefault);
	}

	[Fact]
	public void SmallBehavioursDoWhatTheySay()
	{
		scene = GameScene.Build();
		GameObject a = new GameObject("Detail1"), b = new GameObject("Detail2");
		DetailShow detail = new GameObject("Detail").AddComponent<DetailShow>();
		detail.allGameObject = new[] { a, b };
		RotateYMenu menu = new GameObject("Menu").AddComponent<RotateYMenu>();
		menu.Car1 = new GameObject("Car1").transform;
		menu.Car2 = new GameObject("Car2").transform;
		menu.SetCarActive(1);
		GameObject doomed = new GameObject("Doomed");
		doomed.AddComponent<KillInSeconds>().aliveTime = 0.5f;
		GameObject follower = new GameObject("Follower");
		follower.AddComponent<FollowPlayerCar>();
		HeliRotateX rx = new GameObject("RX").AddComponent<HeliRotateX>();
		HeliRotateY ry = new GameObject("RY").AddComponent<HeliRotateY>();
		HeliRotateZ rz = new GameObject("RZ").AddComponent<HeliRotateZ>();
		Host.Frame();

		// The first frame destroys the listed detail objects and sets pixel lights to 0; low and
		// high quality switch the camera's rendering path.
		Assert.True(a == null && b == null);
		Assert.Equal(0, QualitySettings.pixelLightCount);
		detail.setLowQuality();
		Assert.Equal(RenderingPath.VertexLit, Camera.main.renderingPath);
		detail.setHighQuality();
		Assert.Equal(RenderingPath.Forward, Camera.main.renderingPath);

		// Setting speed 1 reads back 600, 600 and 550.
		Assert.Equal(new[] { 600f, 600f, 550f }, new[] { Speed(rx.setSpeed, rx.getSpeed), Speed(ry.setSpeed, ry.getSpeed), Speed(rz.setSpeed, rz.getSpeed) });
		// At 90 a second from identity each rotor turns 90 degrees about its own axis in one
		// second; meanwhile the 0.5 second object survives 0.4 seconds, gone by 1, and only Car2
		// spins, at 30 degrees a second.
		rx.setSpeedAbs(90f); ry.setSpeedAbs(90f); rz.setSpeedAbs(90f);
		rx.transform.rotation = ry.transform.rotation = rz.transform.rotation = Quaternion.identity;
		Host.RunFor(0.4f);
		Assert.True(doomed != null);
		Host.RunFor(0.6f);
		Assert.True(doomed == null);
		Assert.Equal(30f * Time.time, menu.Car2.eulerAngles.y, 2);
		Assert.Equal(0f, menu.Car1.eulerAngles.y);
		Near(Quaternion.Euler(90f, 0f, 0f), rx.transform.rotation);
		Near(Quaternion.Euler(0f, 90f, 0f), ry.transform.rotation);
		Near(Quaternion.Euler(0f, 0f, 90f), rz.transform.rotation);

		scene.Player.transform.position = new Vector3(5f, 1f, 7f);
		scene.Player.transform.rotation = Quaternion.Euler(0f, 40f, 0f);
		// FollowPlayerCar copies the player's position and rotation each frame.
		Host.Frame();
		Assert.Equal(scene.Player.transform.position, follower.transform.position);
		Assert.Equal(scene.Player.transform.rotation, follower.transform.rotation);

		GyroManage gyro = scene.Player.GetComponent<GyroManage>();
		AudioSource siren = gyro.audioSiren.GetComponent<AudioSource>();
		// SetGyro toggles lights and siren and returns the new state; SetForceGyro(true) turns
		// them on.
		Assert.True(gyro.SetGyro());
		Assert.True(gyro.gyro1.GetComponent<Light>().enabled && gyro.gyro2.GetComponent<Light>().enabled && siren.isPlaying);
		Assert.False(gyro.SetGyro());
		Assert.False(gyro.gyro1.GetComponent<Light>().enabled || siren.isPlaying);
		gyro.SetForceGyro(true);
		Assert.True(gyro.isActive && gyro.gyro2.GetComponent<Light>().enabled && siren.isPlaying);

		// Falling in water sets step 6 and the message, splashes at the player's position and sets
		// the body spinning.
		scene.Player.GetComponent<CarPhysics>().FailedWater();
		Host.Frame();
		Assert.Equal(6, Config.Step);
		Assert.Equal("Don't fall in the water !", scene.MainCamera.GetComponent<Write>().failedExplication);
		Assert.Equal(new Vector3(5f, 1f, 7f), GameObject.Find("splash (Clone)").transform.position);
		Assert.NotEqual(Vector3.zero, scene.Player.GetComponent<Rigidbody>().angularVelocity);
	}

	/// <summary>
	/// Sets 1 through set, then reads back through get.
	/// </summary>
	static float Speed(System.Action<float> set, System.Func<float> get) { set(1f); return get(); }

	/// <summary>
	/// Compares where each rotation sends forward and up within 0.05, so q and -q count as equal.
	/// </summary>
	static void Near(Quaternion expected, Quaternion actual)
	{
		Assert.True(Vector3.Distance(expected * Vector3.forward, actual * Vector3.forward) < 0.05f && Vector3.Distance(expected * Vector3.up, actual * Vector3.up) < 0.05f);
	}
}
