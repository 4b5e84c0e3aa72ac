/*
 * Builds mission prefabs through instance helpers that place everything relative to the start S
 * under root, then launches and plays them. Mission<T> must come first: it sets S and root, loads
 * the prefab and adds the Mission object and an EndMission trigger 150 ahead, which the later Obj,
 * Trigger, Car, Route and Animal calls rely on. Contacts are delivered with SendMessage through
 * Touch and Hit, and Won and Lost read the outcome from Config.Step, the star count, PlayerPrefs
 * and the HUD. Fresh clears the scene, so one test can play several missions in turn.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The mission prefabs are built here the way their scripts find their objects and
// played through the lifecycle in the example's scene, with the contacts a player would cause.
public class MissionTests2 : GameTest
{
	/// <summary>
	/// Set by Mission&lt;T&gt;; Obj parents under it when no parent is given.
	/// </summary>
	GameObject root;
	Vector3 S;

	GameObject Obj(string name, Vector3 offset, GameObject parent = null)
	{
		GameObject g = GameScene.Child(parent ?? root, name);
		g.transform.position = S + offset;
		return g;
	}

	GameObject Mission<T>(int id) where T : Component
	{
		// S and root are replaced on each call, so objects built afterwards belong to this
		// mission.
		S = GameScene.StartPosition(id);
		root = GameScene.Prefab("mission/M" + id + "-prefab");
		GameObject m = Obj("Mission", Vector3.zero);
		m.AddComponent<AudioSource>();
		m.AddComponent<T>();
		// Every mission gets this finish trigger, which Finish touches.
		Trigger<EndMission>("EndMission", new Vector3(0f, 0f, 150f));
		return m;
	}

	/// <summary>
	/// Collider and AudioSource are added before T, so T finds them.
	/// </summary>
	GameObject Trigger<T>(string name, Vector3 offset, GameObject parent = null) where T : Component
	{
		GameObject g = Obj(name, offset, parent);
		g.AddComponent<BoxCollider>().isTrigger = true;
		g.AddComponent<AudioSource>();
		g.AddComponent<T>();
		return g;
	}

	// The player drives into the start point, launches from the briefing and touches the throttle.
	void Launch(int id)
	{
		if (scene == null) StartGame();
		scene.EnterStart(id);
		Host.RunFor(1.6f);
		// Throttle pressed and released at once; the step must already read Playing, which every
		// later helper assumes.
		scene.Manage.onClickLaunchMission();
		scene.Hold(scene.LeftPad, 0.5f, 0.95f);
		scene.Release();
		Assert.Equal(RaceStep.Playing, Config.Step);
	}

	/// <summary>
	/// Contact is the player's collider; GameObject.Find sees only active objects.
	/// </summary>
	void Touch(string name) { GameObject.Find(name).SendMessage("OnTriggerEnter", scene.Player.GetComponent<Collider>()); }
	/// <summary>
	/// by defaults to the player; speed sets the z velocity, so slow hits can be tested.
	/// </summary>
	void Hit(string name, GameObject by = null, float speed = 5f) { GameObject.Find(name).SendMessage("OnCollisionEnter", new Collision(by ?? scene.Player, new Vector3(0f, 0f, speed))); }
	/// <summary>
	/// One second after the contact lets the result settle.
	/// </summary>
	void Finish() { Touch("EndMission"); Host.RunFor(1f); }
	void Place(Vector3 offset) { scene.Player.transform.position = S + offset; }
	static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
	/// <summary>
	/// First skinned mesh renderer under the object, used to check visibility.
	/// </summary>
	static Renderer Body(string name) { return GameObject.Find(name).transform.GetComponentInChildren<SkinnedMeshRenderer>(); }
	/// <summary>
	/// Labels joined by newlines, so a Lost reason starting with "\n" matches the line after
	/// "Mission  Failed".
	/// </summary>
	static string Hud() { return string.Join("\n", Host.Labels); }
	/// <summary>
	/// First of these clip names the Animation reports playing; First throws when none is, failing
	/// the test.
	/// </summary>
	static string Anim(string name) { Animation a = Get<Animation>(name); return new[] { "idle1", "idle2", "idle3", "idleLookAround", "walk", "run", "standBite", "death", "goToFly", "fly", "landing" }.First(a.IsPlaying); }

	void Won(int id, int stars)
	{
		Assert.Equal(9, Config.Step);
		Assert.Equal(stars, Config.winNbStar);
		// The saved value is the star count under "mission_" plus the id.
		Assert.Equal(stars, PlayerPrefs.GetInt("mission_" + id, 0));
	}

	void Lost(string reason)
	{
		Assert.Equal(6, Config.Step);
		Assert.Contains("Mission  Failed" + reason, Hud());
	}

	/// <summary>
	/// Check objects linked through nextId in the order given; none returns null.
	/// </summary>
	AIChecks Route(params Vector3[] offsets)
	{
		AIChecks first = null, last = null;
		foreach (Vector3 o in offsets)
		{
			AIChecks c = Obj("Check", o).AddComponent<AIChecks>();
			if (last == null) first = c; else last.nextId = c;
			last = c;
		}
		return first;
	}

	GameObject Car(string name, Vector3 offset, AIChecks first)
	{
		GameObject g = Obj(name, offset);
		g.AddComponent<Rigidbody>();
		g.AddComponent<BoxCollider>();
		g.AddComponent<CarControl>().maxSpeed = 15f;
		g.AddComponent<AIMoveToPoint>();
		AIMain ai = g.AddComponent<AIMain>();
		ai.firstCheck = first;
		// The root carries its own BoxCollider, with maxSpeed 15 and canExplose set.
		ai.canExplose = true;
		return g;
	}

	/// <summary>
	/// A loose object outside root; layer 4 is Unity's built-in Water layer, and the wall uses 11.
	/// </summary>
	GameObject Layer(string name, int layer)
	{
		GameObject g = new GameObject(name) { layer = layer };
		g.AddComponent<BoxCollider>().isTrigger = true;
		return g;
	}

	/// <summary>
	/// Speed and turn flags are set as opposite pairs, so exactly one of each is on.
	/// </summary>
	void Boar(string name, Vector3 offset, int id, bool fast, bool circle)
	{
		GameObject g = Obj(name, offset);
		g.AddComponent<Rigidbody>();
		g.AddComponent<Animation>();
		GameScene.Child(g, "Body").AddComponent<SkinnedMeshRenderer>();
		SanglierOne b = g.AddComponent<SanglierOne>();
		b.ID = id;
		b.typeMoveFast = fast;
		b.typeMoveSlow = !fast;
		b.typeTurnCircle = circle;
		b.typeTurnZigZag = !circle;
	}

	GameObject Herd(int id)
	{
		GameObject m = Mission<BirdExt>(id);
		BirdExt herd = m.GetComponent<BirdExt>();
		herd.audioHurt = GameScene.Child(m, "Hurt").AddComponent<AudioSource>();
		herd.audioOk = GameScene.Child(m, "Ok").AddComponent<AudioSource>();
		// All four clips are one empty clip.
		herd.clip1 = herd.clip2 = herd.clip3 = herd.succes = new AudioClip();
		return m;
	}

	void Animal(GameObject mission, string name, Vector3 offset, params Vector3[] checks)
	{
		GameObject g = Obj(name, offset, mission);
		g.AddComponent<Rigidbody>();
		g.AddComponent<Animation>();
		g.AddComponent<AudioSource>();
		WolfCheck last = null;
		// Built from the last point back, so each nextId points forward and firstCheck ends on
		// checks[0]; no points leaves it null.
		for (int i = checks.Length - 1; i >= 0; i--)
		{
			WolfCheck c = Obj(name + "Check" + i, checks[i]).AddComponent<WolfCheck>();
			c.nextId = last;
			last = c;
		}
		g.AddComponent<WolfOne>().firstCheck = last;
	}

	static void RunUntil(Func<bool> done, float seconds)
	{
		// At most seconds/0.05 frames.
		for (int i = 0; i < seconds / 0.05f && !done(); i++) Host.Frame(0.05f);
	}

	[Fact]
	public void DodgeTheRacersCountsEachCarHitOnceAndWinsByHits()
	{
		// The explosion prefab spawned on hits.
		Mission<DodgeMain>(11).GetComponent<DodgeMain>().balloonExplode = GameScene.Prefab("fx/boom").transform;
		AIChecks route = Route(new Vector3(0f, 0f, 60f), new Vector3(0f, 0f, 300f));
		Car("Racer1", new Vector3(-5f, 0f, 40f), route);
		Car("Racer2", new Vector3(5f, 0f, 40f), route);
		Launch(11);
		Host.RunFor(0.5f);
		// After 0.5 s Racer1 has moved past 41.
		Assert.True(GameObject.Find("Racer1").transform.position.z > S.z + 41f);

		// Racer1 hit twice counts once: two cars give a score of 2, and an explosion clone
		// appears.
		Hit("Racer1");
		Hit("Racer1");
		Hit("Racer2");
		Host.Frame();
		Assert.Equal(2f, Config.currentScore);
		Assert.Contains("Collision Cars : 2", Hud());
		Assert.True(GameObject.Find("boom (Clone)") != null);

		Finish();
		// Two hits give 2 stars, matching the Dodge thresholds below.
		Won(11, 2);
		Assert.Equal("2", Config.winScore);
	}

	[Fact]
	public void SmashTheRacersCountsCrashesAndEndsWhenOneReachesItsEnd()
	{
		Mission<NoescapeMain>(12);
		for (int i = 1; i <= 3; i++)
			Car("Racer" + i, new Vector3(i * 6f, 0f, 30f), Route(new Vector3(i * 6f, 0f, 60f), new Vector3(i * 6f, 0f, 90f)));
		Launch(12);

		// A water contact counts Racer1 as crashed.
		GameObject.Find("Racer1").SendMessage("OnTriggerEnter", Layer("Water", 4).GetComponent<Collider>());
		GameObject wall = Layer("Wall", 11);
		Hit("Racer2", wall, 1f);
		// A wall hit at speed 1 is not counted, so only the water crash scores.
		Assert.Equal(1f, Config.currentScore);
		// Two wall hits at 5 count Racer2 once, giving 2.
		Hit("Racer2", wall);
		Hit("Racer2", wall);
		Host.Frame();
		Assert.Equal(2f, Config.currentScore);
		Assert.Contains("Gangsters Crashed: 2 / 3", Hud());

		// The mission ends when a racer reaches its route end; Racer3 is past 80 and the crashed
		// Racer1 stays before 40.
		RunUntil(() => Config.Step == 9, 10f);
		Won(12, 2);
		Assert.True(GameObject.Find("Racer3").transform.position.z > S.z + 80f);
		Assert.True(GameObject.Find("Racer1").transform.position.z < S.z + 40f);
	}

	[Fact]
	public void AvoidTheAnimalsShowsNearBoarsAndCountsEachHitOnce()
	{
		Mission<SanglierMain>(7);
		Boar("Boar1", new Vector3(0f, 0f, 60f), 1, false, true);
		Boar("Boar2", new Vector3(30f, 0f, 60f), 2, true, false);
		// Boar1 slow and circling, Boar2 fast and zigzagging, Boar3 far away at 400.
		Boar("Boar3", new Vector3(0f, 0f, 400f), 3, false, true);
		Launch(7);
		Host.RunFor(0.1f);
		Assert.Equal("walk", Anim("Boar1"));
		Assert.Equal("run", Anim("Boar2"));

		// After a second Boar1 has moved past 75 and turned, and is idle.
		Host.RunFor(1f);
		Transform boar = GameObject.Find("Boar1").transform;
		Assert.True(boar.position.z > S.z + 75f);
		Assert.True(boar.eulerAngles.y > 1f);
		Assert.Equal("idle1", Anim("Boar1"));
		Assert.True(Body("Boar1").enabled);
		// The distant Boar3 is hidden, unmoved and idle.
		Assert.False(Body("Boar3").enabled);
		Assert.Equal(S.z + 400f, GameObject.Find("Boar3").transform.position.z);
		Assert.Equal("idle1", Anim("Boar3"));

		// Two hits count once and play the death clip.
		Hit("Boar1");
		Hit("Boar1");
		Host.Frame();
		Assert.Equal(1f, Config.currentScore);
		Assert.Equal("death", Anim("Boar1"));
		Assert.Contains("Animals down : 1", Hud());

		Finish();
		// One animal down gives 2 stars.
		Won(7, 2);
	}

	[Fact]
	public void GuardDogsFleeOrAttackAndTheLastOneOutWins()
	{
		GameObject m = Herd(9);
		Animal(m, "DogA", new Vector3(-20f, 0f, 35f), new Vector3(-20f, 0f, 50f), new Vector3(-20f, 0f, 65f));
		Animal(m, "DogB", new Vector3(25f, 0f, 45f), new Vector3(25f, 0f, 80f));
		Launch(9);
		Host.RunFor(0.2f);
		// Angle from the player to DogA relative to the player's heading.
		Param2Point p = new Param2Point();
		p.calculParam(scene.Player.transform.position, GameObject.Find("DogA").transform.position, scene.Player.transform.eulerAngles.y);
		// The last arrow drawn is rotated by its matrix; its x axis gives the angle compared
		// below.
		Vector3 arrow = Host.Drawn.Last(d => d.texture.name == "fleche").matrix.MultiplyVector(Vector3.right);
		Assert.Equal(p.angleXZ, Mathf.Atan2(arrow.y, arrow.x) * Mathf.Rad2Deg, 1);
		Assert.Contains("Chase away 5 dogs : 0 / 5", Hud());

		// Near DogA it runs; with the player away it goes out past 55 and counts 1 / 5.
		Place(new Vector3(-20f, 0.5f, 30f));
		Host.RunFor(0.2f);
		Assert.Equal("run", Anim("DogA"));
		Place(new Vector3(-100f, 0.5f, 0f));
		RunUntil(() => GameObject.Find("DogA").GetComponent<WolfOne>().isOut, 10f);
		Assert.True(GameObject.Find("DogA").transform.position.z > S.z + 55f);
		Assert.Contains("Chase away 5 dogs : 1 / 5", Hud());

		// Near DogB it bites; two hits count once and play death while the mission keeps running.
		Place(new Vector3(25f, 0.5f, 25f));
		Host.RunFor(0.2f);
		Assert.Equal("standBite", Anim("DogB"));
		Hit("DogB");
		Hit("DogB");
		Host.Frame();
		Assert.Equal(1f, Config.currentScore);
		Assert.Equal("death", Anim("DogB"));
		Assert.Equal(RaceStep.Playing, Config.Step);
		// The win comes only after a further 3.6 s.
		Host.RunFor(3.6f);
		Won(9, 2);
	}

	[Fact]
	public void ObstacleCourseCountsStarsOnceAndWinsByCount()
	{
		GameObject m = Mission<ParcoursMain>(18);
		// Inactive in the prefab; finding it after launch shows the mission activated it.
		GameObject ramp = Obj("Ramp", new Vector3(0f, 0f, 40f));
		ramp.SetActive(false);
		m.GetComponent<ParcoursMain>().ActiveThisone = ramp;
		Trigger<ParcoursStar>("Gem1", new Vector3(0f, 1f, 50f), m);
		Trigger<ParcoursStar>("Gem2", new Vector3(0f, 1f, 80f), m);
		Launch(18);
		Assert.True(GameObject.Find("Ramp") != null);

		GameObject gem = GameObject.Find("Gem1");
		// Touched twice, counted once, and hidden.
		Touch("Gem1");
		gem.SendMessage("OnTriggerEnter", scene.Player.GetComponent<Collider>());
		Host.Frame();
		Assert.Equal(1f, Config.currentScore);
		Assert.False(gem.activeSelf);
		Assert.Contains("Stars collected: 1 / 2", Hud());

		Finish();
		Won(18, 2);
	}

	[Fact]
	public void ParkingStarsAndDemolishedObjectsCountOnceAndSetTheStars()
	{
		StartGame();
		// Index 2 is mission 3 with its own thresholds, 2 for 3 stars and 1 for 2; index 3 is a
		// demolition needing 9 and 2.
		Config.AllMissions[2] = new OneMission { Id = 3, Type = 2, star3 = 2f, star2 = 1f, starmsg = "Stars" };
		Config.AllMissions[3] = new OneMission { Id = 4, Type = 30, star3 = 9f, star2 = 2f, starmsg = "Exploded" };
		GameObject m = Mission<ParkingMain>(3);
		Trigger<ParkingStar>("Gem1", new Vector3(0f, 1f, 50f), m);
		Trigger<ParkingStar>("Gem2", new Vector3(0f, 1f, 80f), m);
		Launch(3);
		GameObject gem = GameObject.Find("Gem1");
		Touch("Gem1");
		gem.SendMessage("OnTriggerEnter", scene.Player.GetComponent<Collider>());
		Touch("Gem2");
		Host.Frame();
		Assert.Contains("Stars collected: 2 / 2", Hud());
		Finish();
		// Both stars collected reach 2, worth 3 stars.
		Won(3, 3);
		// Leaves the win screen before the next mission.
		scene.Manage.onClickWinEndMission();

		Mission<DemolitionCount>(4);
		// Only Crate1 carries the explosion prefab.
		Trigger<DemolitionOne>("Crate1", new Vector3(0f, 0f, 50f)).GetComponent<DemolitionOne>().balloonExplode = GameScene.Prefab("fx/boom").transform;
		Trigger<DemolitionOne>("Crate2", new Vector3(3f, 0f, 50f));
		Launch(4);
		Touch("Crate1");
		Touch("Crate1");
		Touch("Crate2");
		Host.Frame();
		// Two distinct crates count 2 / 9, which meets star2 for 2 stars.
		Assert.Contains("Exploded things : 2 / 9", Hud());
		Finish();
		Won(4, 2);
	}

	/// <summary>
	/// With scene null, the next Launch starts a new game.
	/// </summary>
	void Fresh() { GameScene.Reset(); scene = null; }

	[Fact]
	public void FallOrTimeOutLosesWithItsReasonAndTheFinishThenNoLongerWins()
	{
		Mission<DodgeMain>(11);
		Trigger<FallBridge>("Fall", new Vector3(20f, -5f, 40f));
		Launch(11);
		Touch("Fall");
		Host.Frame();
		// After a fall the finish no longer wins and no stars are saved.
		Lost("\nDon't fall from the bridge !");
		Finish();
		Assert.Equal(6, Config.Step);
		Assert.Equal(0, PlayerPrefs.GetInt("mission_11", 0));

		Fresh();
		Mission<ParcoursMain>(24);
		Trigger<FallBridge>("Fall", new Vector3(20f, -5f, 40f));
		Launch(24);
		// Finish and fall contacts in the same frame end in a loss with an empty reason.
		Touch("EndMission");
		Touch("Fall");
		Host.RunFor(1f);
		Lost("");

		Fresh();
		Mission<SanglierMain>(19);
		Launch(19);
		// 30 s in 0.5 s frames leave 5.0, and 5.5 s more end in time up.
		Host.RunFor(30f, 0.5f);
		Assert.Contains("Time Left : 5.0 sec", Hud());
		Host.RunFor(5.5f, 0.5f);
		Lost("\nTime is up...");

		Fresh();
		Animal(Herd(9), "Dog", new Vector3(0f, 0f, 80f), new Vector3(0f, 0f, 120f));
		Trigger<FallBridge>("Fall", new Vector3(20f, -5f, 40f));
		Launch(9);
		Touch("Fall");
		Host.Frame();
		// A fall in the herd mission reads as leaving the area.
		Lost("\nLeft the area");
	}

	[Fact]
	public void RacersAllCrashedFinishOnceAndTrafficCarsAreRestoredInstead()
	{
		Mission<NoescapeMain>(14);
		for (int i = 1; i <= 3; i++)
			Car("Racer" + i, new Vector3(i * 6f, 0f, 30f), Route(new Vector3(i * 6f, 0f, 100f), new Vector3(i * 6f, 0f, 200f)));
		// Traffic car, marked with DistanceObjectBase.
		Car("Traffic", new Vector3(-6f, 0f, 30f), Route(new Vector3(-6f, 0f, 100f), new Vector3(-6f, 0f, 200f))).AddComponent<DistanceObjectBase>();
		Launch(14);
		Host.RunFor(1f);

		GameObject traffic = GameObject.Find("Traffic");
		Assert.True(traffic.transform.position.z > S.z + 32f);
		// A water contact puts it back at its spawn with zero velocity and no score, and it drives
		// on afterwards.
		traffic.SendMessage("OnTriggerEnter", Layer("Water", 4).GetComponent<Collider>());
		Assert.Equal(S + new Vector3(-6f, 0f, 30f), traffic.transform.position);
		Assert.Equal(Vector3.zero, traffic.GetComponent<Rigidbody>().velocity);
		Assert.Equal(0f, Config.currentScore);
		Host.RunFor(0.5f);
		Assert.True(traffic.transform.position.z > S.z + 31f);

		GameObject wall = Layer("Wall", 11);
		// All three racers crashed end the mission at once with 3 stars and a score of 3.
		for (int i = 1; i <= 3; i++) Hit("Racer" + i, wall);
		Assert.Equal(9, Config.Step);
		Assert.Equal(3, Config.winNbStar);
		Assert.Equal("3", Config.winScore);
		Host.RunFor(1f);
		// After another second, exactly one completion event has been logged.
		Assert.Single(GoogleAnalytics.Instance.Logged, l => l.StartsWith("event: Mission Complete"));
	}

	/// <summary>
	/// Sets the current mission, adds the judge object, runs one frame, then sets currentScore and
	/// calls finish, so the value graded is the one passed here. Returns the stars awarded.
	/// </summary>
	int Stars<T>(OneMission mission, float score, Action<T> finish) where T : Component
	{
		Config.currentMISSION = mission;
		GameObject g = new GameObject("Judge");
		g.AddComponent<AudioSource>();
		T t = g.AddComponent<T>();
		Host.Frame();
		Config.currentScore = score;
		finish(t);
		return Config.winNbStar;
	}

	[Fact]
	public void StarThresholdsFollowEachMissionsRule()
	{
		StartGame();
		OneMission parking = new OneMission { Id = 3, Type = 2, star3 = 2f, star2 = 1f };
		OneMission demolition = new OneMission { Id = 4, Type = 30, star3 = 9f, star2 = 6f };
		// Dodge and animal missions grade fewer hits better, the others more; demolition with 9
		// and 6 gives 9 as 3 stars, 6 as 2, and 5 as 1.
		Assert.Equal(new[] { 3, 2, 1 }, new[] { 0f, 2f, 3f }.Select(n => Stars<DodgeMain>(Config.AllMissions[10], n, m => m.MissionOK())));
		Assert.Equal(new[] { 3, 2, 1 }, new[] { 3f, 2f, 1f }.Select(n => Stars<NoescapeMain>(Config.AllMissions[11], n, m => m.finishOK())));
		Assert.Equal(new[] { 3, 2, 1 }, new[] { 0f, 3f, 4f }.Select(n => Stars<SanglierMain>(Config.AllMissions[6], n, m => m.MissionOK())));
		Assert.Equal(new[] { 3, 2, 1 }, new[] { 2f, 1f, 0f }.Select(n => Stars<ParcoursMain>(Config.AllMissions[17], n, m => m.MissionOK())));
		Assert.Equal(new[] { 3, 2, 1 }, new[] { 2f, 1f, 0f }.Select(n => Stars<ParkingMain>(parking, n, m => m.MissionOK())));
		Assert.Equal(new[] { 3, 2, 1 }, new[] { 9f, 6f, 5f }.Select(n => Stars<DemolitionCount>(demolition, n, m => m.MissionOK())));
	}

	[Fact]
	public void SheepStopAtEachPointBirdsFlyOffAndHurtSheepSetTheStars()
	{
		StartGame();
		// Mission 9 is replaced: no hurt sheep gives 3 stars, one gives 2.
		Config.AllMissions[8] = new OneMission { Id = 9, Type = 19, opt1 = 2f, star3 = 0f, star2 = 1f, starmsg = "Sheep hurt" };
		GameObject m = Herd(9);
		Animal(m, "Sheep1", new Vector3(0f, 0f, 40f), new Vector3(0f, 0f, 55f), new Vector3(0f, 0f, 62f));
		Animal(m, "Sheep2", new Vector3(40f, 0f, 40f), new Vector3(40f, 0f, 80f));
		GameObject b = Obj("Bird", new Vector3(-40f, 0f, 40f));
		b.AddComponent<AudioSource>();
		b.AddComponent<Animation>();
		BirdExtOne bird = b.AddComponent<BirdExtOne>();
		bird.birdSound = new[] { new AudioClip() };
		bird.firstCHECK = Obj("BirdCheck1", new Vector3(-25f, 10f, 100f)).transform;
		bird.verylastCHECK = Obj("BirdCheck2", new Vector3(-40f, 0f, 160f)).transform;
		Launch(9);
		Transform sheep = GameObject.Find("Sheep1").transform;

		// Near the sheep it runs; left alone it stops idle at a point past 44 without counting as
		// out.
		Place(new Vector3(0f, 0.5f, 33f));
		Host.RunFor(0.1f);
		Assert.Equal("run", Anim("Sheep1"));
		Place(new Vector3(-100f, 0.5f, -50f));
		RunUntil(() => Anim("Sheep1") == "idle1", 5f);
		Assert.True(sheep.position.z > S.z + 44f);
		Assert.False(sheep.GetComponent<WolfOne>().isOut);
		Host.RunFor(1f);
		float stopped = sheep.position.z;
		// Approached 5 behind where it stopped, it walks on further.
		Place(new Vector3(0f, 0.5f, stopped - S.z - 5f));
		Host.RunFor(0.1f);
		Assert.Equal("walk", Anim("Sheep1"));
		Assert.True(sheep.position.z > stopped);
		Place(new Vector3(-100f, 0.5f, -50f));
		// Driven to its last point, it is out and counts 1 / 5.
		RunUntil(() => sheep.GetComponent<WolfOne>().isOut, 10f);
		Assert.Contains("Find and bring back the 5 sheep : 1 / 5", Hud());

		b = GameObject.Find("Bird");
		// Near the bird it takes off; the highest point and the bank there are recorded until it
		// idles again.
		Place(new Vector3(-40f, 0.5f, 35f));
		Host.RunFor(0.1f);
		Assert.Equal("goToFly", Anim("Bird"));
		Place(new Vector3(-100f, 0.5f, -50f));
		float top = 0f, bank = 0f;
		RunUntil(() =>
		{
			if (b.transform.position.y > top) { top = b.transform.position.y; bank = Mathf.DeltaAngle(0f, b.transform.eulerAngles.z); }
			return Anim("Bird") == "idle1";
		}, 20f);
		// Peak height is the first bird check's 10, banked within 5 degrees, and it lands within 2
		// of the last check.
		Assert.Equal(S.y + 10f, top, 1);
		Assert.InRange(bank, -5f, 5f);
		Assert.True(Vector3.Distance(b.transform.position, S + new Vector3(-40f, 0f, 160f)) < 2f);

		// One hurt sheep shows on the HUD, and after 3.6 s the win gives 2 stars.
		Hit("Sheep2");
		Host.Frame();
		Assert.Contains("Sheep hurt : 1", Hud());
		Host.RunFor(3.6f);
		Won(9, 2);
	}
}
