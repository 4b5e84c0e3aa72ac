/*
 * Builds each mission prefab in code, with the child names and components its scripts look up,
 * then plays it through launch, play and result on the simulated host. A prefab builder
 * (SprintPrefab, RacePrefab, TailPrefab, CopterPrefab, RadarPrefab or the rescue builder) must run
 * before Launch, because Launch enters the start point and that is what brings the mission in.
 * Launch also stores the player's collider in car, which Enter passes as the trigger contact, so
 * Enter and Trail work only after a launch. Results are read from Config, PlayerPrefs and the
 * host's label list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Each mission prefab is built the way its scripts find their objects, then played
// from its start point through the lifecycle, with the car moved and the contacts delivered.
public class MissionTests : GameTest
{
	/// <summary>
	/// Player collider captured by Launch; it stays null until a mission has been launched, and
	/// Enter sends it as the contact.
	/// </summary>
	Collider car;

	/// <summary>
	/// Starts a game only when no scene exists, so a test that calls StartGame and then builds its
	/// prefab keeps that scene. The 1.6 s wait lets the briefing come up before the launch click;
	/// throttle false leaves the car idle, which the timer tests use to show that the clock waits
	/// for the throttle.
	/// </summary>
	void Launch(int id, bool throttle = true)
	{
		if (scene == null) StartGame();
		car = scene.Player.GetComponent<Collider>();
		scene.EnterStart(id);
		Host.RunFor(1.6f);
		Go(throttle);
	}

	void Go(bool throttle = true)
	{
		// Also used after retry clicks: one frame after the launch click lets the mission start
		// before the left pad is held.
		scene.Manage.onClickLaunchMission();
		Host.Frame();
		if (throttle) scene.Hold(scene.LeftPad, 0.5f, 0.95f);
	}

	void Enter(Component zone)
	{
		// The car is moved onto the zone before the message, so scripts that also look at
		// positions see it there.
		scene.Player.transform.position = zone.transform.position;
		zone.gameObject.SendMessage("OnTriggerEnter", car);
	}

	/// <summary>
	/// The collision comes from the player with a relative velocity of 5 along z; passing
	/// "OnCollisionStay" instead simulates pushing.
	/// </summary>
	void Hit(Component target, string message = "OnCollisionEnter") { target.gameObject.SendMessage(message, new Collision(scene.Player, Vector3.forward * 5f)); }

	void RunUntil(Func<bool> done, float seconds, float dt = 0.05f)
	{
		// Checks done before each frame and stops after seconds/dt frames, e.g. 2 s at 0.05 gives
		// at most 40 frames; a condition already true runs no frame.
		for (int i = 0; i < seconds / dt && !done(); i++) Host.Frame(dt);
	}

	/// <summary>Frames with the car held still gap units behind the target (on the ground).</summary>
	void Trail(Transform target, float gap, float seconds, Func<bool> done = null)
	{
		// The car is reset every frame, so it keeps the same gap while the target moves, and its
		// velocity is zeroed so physics cannot carry it off between resets. The loop ends early
		// once Config.Step leaves 1, the value the tests assert while a mission is still running,
		// or when done returns true.
		RunUntil(() =>
		{
			scene.Player.transform.position = new Vector3(target.position.x, 0.5f, target.position.z - gap);
			scene.Player.GetComponent<Rigidbody>().velocity = Vector3.zero;
			return Config.Step != 1 || (done != null && done());
		}, seconds);
	}

	void Lost(string reason)
	{
		// One frame lets the failure screen draw; the expected label is "Mission  Failed" (two
		// spaces), a newline, then the reason.
		Host.Frame();
		Assert.Equal(6, Config.Step);
		Assert.Contains("Mission  Failed\n" + reason, Host.Labels);
	}

	static GameObject Root(int id, out Vector3 o)
	{
		// o lies 15 units ahead of the start at height 0.5, and every builder places its objects
		// relative to it.
		o = GameScene.StartPosition(id) + new Vector3(0f, 0.5f, 15f);
		return GameScene.Prefab("mission/M" + id + "-prefab");
	}

	static T Mission<T>(GameObject root) where T : Component
	{
		GameObject mission = GameScene.Child(root, "Mission");
		// The AudioSource is added before the mission script, so the script finds it already
		// present.
		mission.AddComponent<AudioSource>();
		return mission.AddComponent<T>();
	}

	static CheckWarn Check(GameObject parent, Vector3 pos, CheckWarn previous)
	{
		// Links the new checkpoint after previous in both directions, so a chain is built by
		// nesting calls, with the innermost call giving the earlier checkpoint.
		GameObject g = GameScene.Child(parent, "Check");
		g.transform.position = pos;
		g.AddComponent<MeshRenderer>();
		g.AddComponent<BoxCollider>().isTrigger = true;
		CheckWarn c = g.AddComponent<CheckWarn>();
		c.previousCheck = previous;
		if (previous != null) previous.nextCheck = c;
		return c;
	}

	static CheckWarn[] Chain(CheckWarn first)
	{
		List<CheckWarn> list = new List<CheckWarn>();
		// Follows nextCheck until null, giving the checkpoints in race order; the tests index this
		// array.
		for (CheckWarn c = first; c != null; c = c.nextCheck) list.Add(c);
		return list.ToArray();
	}

	static void Finish(GameObject root, Vector3 pos, bool blink)
	{
		GameObject end = GameScene.Child(root, "EndMission");
		end.transform.position = pos;
		end.AddComponent<BoxCollider>().isTrigger = true;
		// blink adds the flashing component for the sprint's finish; the flag is a child renderer
		// found later with GetComponentInChildren.
		if (blink) end.AddComponent<Clignote>();
		end.AddComponent<EndMission>();
		GameScene.Child(end, "Flag").AddComponent<MeshRenderer>();
	}

	static AIMain Car(GameObject root, string name, Vector3 pos, AIChecks route)
	{
		GameObject g = GameScene.Child(root, name);
		g.transform.position = pos;
		g.AddComponent<Rigidbody>();
		g.AddComponent<CarControl>().maxSpeed = 12f;
		g.AddComponent<AIMoveToPoint>();
		AIMain ai = g.AddComponent<AIMain>();
		ai.firstCheck = route;
		// The body's Hit child is set to layer 12 with its own collider; Pass sends the first
		// collider found under the car as its contact.
		GameObject hit = GameScene.Child(GameScene.Child(g, "Body"), "Hit");
		hit.layer = 12;
		hit.AddComponent<BoxCollider>();
		return ai;
	}

	static AIChecks Route(GameObject root, Vector3 o, params float[] z)
	{
		AIChecks first = null, last = null;
		// Each value is a distance ahead of o, and points are linked through nextId in the order
		// given; no values returns null.
		foreach (float d in z)
		{
			AIChecks c = GameScene.Child(root, "Route").AddComponent<AIChecks>();
			c.transform.position = o + new Vector3(0f, 0f, d);
			if (last == null) first = c; else last.nextId = c;
			last = c;
		}
		return first;
	}

	static void SprintPrefab(int id)
	{
		GameObject root = Root(id, out Vector3 o);
		CheckMain main = Mission<CheckMain>(root);
		main.firstCheck = Check(root, o + new Vector3(0f, 0f, 60f), null);
		// The inner call adds the checkpoint at 120 after the first one at 60, the outer one adds
		// (30, 160) after that, so the chain ends with a turn before the finish at 200.
		Check(root, o + new Vector3(30f, 0f, 160f), Check(root, o + new Vector3(0f, 0f, 120f), main.firstCheck));
		GameScene.Child(root, "Cone").AddComponent<ConeTouched>();
		GameScene.Child(root, "Grass").AddComponent<GrassTouched>();
		Finish(root, o + new Vector3(30f, 0f, 200f), true);
	}

	[Fact]
	public void SprintLightsCheckpointsInTurnAndGivesStarsByTime()
	{
		StartGame();
		SprintPrefab(2);
		Launch(2, false);
		// Idle for a second, the score stays "0": the clock has not started without throttle.
		Host.RunFor(1f);
		Assert.Equal("0", Config.winScore);
		CheckWarn[] checks = Chain(GameObject.FindObjectOfType<CheckMain>().firstCheck);
		// Only the first checkpoint is shown at the start.
		Assert.Equal(new[] { true, false, false }, checks.Select(c => c.gameObject.activeSelf));
		EndMission end = GameObject.FindObjectOfType<EndMission>();
		Renderer flag = end.GetComponentInChildren<Renderer>();
		Assert.False(flag.enabled);

		scene.Hold(scene.LeftPad, 0.5f, 0.95f);
		Host.RunFor(2f);
		// Two seconds of throttle read as about 2, checked to one decimal.
		Assert.Equal(2f, float.Parse(Config.winScore), 1);
		// Contacts out of order, the second checkpoint and the finish before the first, change
		// nothing, as the next assertion shows.
		Enter(checks[1]);
		Enter(end);
		Enter(checks[0]);
		Assert.Equal(new[] { false, true, false }, checks.Select(c => c.gameObject.activeSelf));
		Hit(GameObject.FindObjectOfType<ConeTouched>());
		Host.Frame();
		Assert.Contains("Touched Cone : YES", Host.Labels);
		Enter(checks[1]);
		Enter(checks[2]);
		bool seenOff = false, seenOn = false;
		// Twenty samples 0.05 s apart see the flag both on and off, so it blinks once the last
		// checkpoint is passed.
		for (int i = 0; i < 20; i++) { Host.Frame(0.05f); seenOff |= !flag.enabled; seenOn |= flag.enabled; }
		Assert.True(seenOn && seenOff);
		string time = Config.winScore;
		Enter(end);
		RunUntil(() => Config.Step == 9, 2f);

		Assert.Equal(9, Config.Step);
		// The time is frozen at the finish contact.
		Assert.Equal(time, Config.winScore);
		Assert.Equal(2, Config.winNbStar);
		// The star count is saved under "mission_" plus the id.
		Assert.Equal(2, PlayerPrefs.GetInt("mission_2", 0));
	}

	[Fact]
	public void SprintCountsOnlyWhilePlayingAndGivesThreeStarsOnlyUntouchedWithinTime()
	{
		StartGame();
		// Index 9 is mission 10 here; setting star2 to 3 gives the 3-second limit the briefing
		// shows.
		Config.AllMissions[9].star2 = 3f;
		SprintPrefab(10);
		Launch(10, false);
		Assert.Contains(": No Grass touched | : Time <= 3 sec", scene.Briefing());
		// Grass touched before the throttle: the first run still earns 3 stars, so this contact is
		// not counted.
		Enter(GameObject.FindObjectOfType<GrassTouched>());
		// Three runs: 3 s untouched gives 3 stars, 1 s with a grass contact gives 2, and 3.2 s
		// over the limit gives 1.
		foreach (float wait in new[] { 3f, 1f, 3.2f })
		{
			// Later runs are restarted through the retry click, then launched again with the
			// throttle.
			if (wait != 3f) { scene.Manage.onClickRetryMission(); Host.Frame(); Go(); }
			else scene.Hold(scene.LeftPad, 0.5f, 0.95f);
			if (wait == 1f) Enter(GameObject.FindObjectOfType<GrassTouched>());
			Host.RunFor(wait);
			// Passing every checkpoint in order ends the run, and winScore equals the wait at one
			// decimal, so only throttled time is counted.
			foreach (CheckWarn c in Chain(GameObject.FindObjectOfType<CheckMain>().firstCheck)) Enter(c);
			Assert.Equal(wait.ToString("F1"), Config.winScore);
			Assert.Equal(wait == 3f ? 3 : wait == 1f ? 2 : 1, Config.winNbStar);
		}
	}

	static RaceCheckpoint RacePrefab()
	{
		GameObject root = Root(6, out Vector3 o);
		RaceCheckpoint race = Mission<RaceCheckpoint>(root);
		// Checkpoints are children of the mission object; in chain order they sit 100 and 200
		// ahead, then on the start line at o.
		race.firstCheck = Check(race.gameObject, o + new Vector3(0f, 0f, 100f), null);
		Check(race.gameObject, o, Check(race.gameObject, o + new Vector3(0f, 0f, 200f), race.firstCheck));
		// StayActive is set on each checkpoint in the chain.
		foreach (CheckWarn c in Chain(race.firstCheck)) c.StayActive = true;
		AIChecks route = Route(root, o, 100f, 200f, 300f);
		// Three AI cars 10 and 15 units behind the start share one route.
		race.AIcars = new[] { Car(root, "AI1", o + new Vector3(-4f, 0f, -10f), route), Car(root, "AI2", o + new Vector3(4f, 0f, -10f), route), Car(root, "AI3", o + new Vector3(0f, 0f, -15f), route) };
		return race;
	}

	static void Pass(AIMain ai, params CheckWarn[] checks)
	{
		foreach (CheckWarn c in checks)
		{
			// The AI is moved onto each checkpoint before its first collider is delivered as the
			// contact, in the order given.
			ai.transform.position = c.transform.position;
			c.gameObject.SendMessage("OnTriggerEnter", ai.GetComponentsInChildren<Collider>()[0]);
		}
	}

	void Place(params (Transform who, CheckWarn check, float before)[] places)
	{
		// Each tuple puts a transform the given distance short of a checkpoint along z; one frame
		// lets positions be recomputed.
		foreach (var p in places) p.who.position = p.check.transform.position - new Vector3(0f, 0f, p.before);
		Host.Frame();
	}

	[Fact]
	public void StreetRaceTracksThePositionAndGivesStarsByTheCarsAhead()
	{
		StartGame();
		RacePrefab();
		Launch(6);
		RaceCheckpoint race = GameObject.FindObjectOfType<RaceCheckpoint>();
		CheckWarn[] checks = Chain(race.firstCheck);
		AIMain[] ais = race.AIcars;
		// Each AI first passes the last checkpoint, the one on the start line.
		foreach (AIMain ai in ais) Pass(ai, checks[2]);
		Vector3 from = ais[0].transform.position;
		Host.RunFor(2f);
		// More than 5 units of movement in 2 s shows the AI driving.
		Assert.True(ais[0].transform.position.z > from.z + 5f);

		// Player 50 short of the first checkpoint, ais[0] 20 short (ahead), the other two 90 short
		// (behind), so the player is 2nd.
		Place((scene.Player.transform, checks[0], 50f), (ais[0].transform, checks[0], 20f), (ais[1].transform, checks[0], 90f), (ais[2].transform, checks[0], 90f));
		Assert.Equal(2f, Config.currentScore2);
		Assert.Contains("Position : 2nd", Host.Labels);
		// ais[0] finishes before the player, whose finish then gives 2 stars and a winScore of
		// "2", the position.
		Pass(ais[0], checks[0], checks[1], checks[2]);
		Assert.True(ais[0].isGoal);
		Enter(checks[0]);
		Enter(checks[1]);
		Enter(checks[2]);

		Assert.Equal(9, Config.Step);
		Assert.Equal(2, Config.winNbStar);
		Assert.Equal("2", Config.winScore);
	}

	[Fact]
	public void RaceCountsLapsAndPositionsAndTheLastPlaceLoses()
	{
		StartGame();
		// Index 5 is mission 6; opt1 set to 2 is the lap count here.
		Config.AllMissions[5].opt1 = 2;
		RacePrefab();
		Launch(6);
		RaceCheckpoint race = GameObject.FindObjectOfType<RaceCheckpoint>();
		CheckWarn[] checks = Chain(race.firstCheck);
		AIMain[] ais = race.AIcars;
		foreach (AIMain ai in ais) Pass(ai, checks[2]);
		Enter(checks[0]);
		Pass(ais[0], checks[0]);
		// ais[1] is closer to checks[1] than the player but has not passed checks[0], so it counts
		// as behind; only ais[0] is ahead, giving 2nd.
		Place((scene.Player.transform, checks[1], 50f), (ais[0].transform, checks[1], 40f), (ais[1].transform, checks[1], 10f), (ais[2].transform, checks[0], 60f));
		Assert.Equal(2f, Config.currentScore2);
		Pass(ais[0], checks[1], checks[2]);
		Enter(checks[1]);
		Enter(checks[2]);
		// currentScore counts completed laps; after one lap checks[0] is active again and ais[0]
		// is not yet done.
		Assert.Equal(1f, Config.currentScore);
		Assert.True(checks[0].isActive);
		Assert.False(ais[0].isGoal);
		Place((scene.Player.transform, checks[0], 50f));
		Assert.Equal(1f, Config.currentScore2);

		// Two laps are the chain twice, six contacts; ais[0] skips the three it already made.
		foreach (AIMain ai in ais) Pass(ai, checks.Concat(checks).Skip(ai == ais[0] ? 3 : 0).ToArray());
		Assert.True(ais.All(a => a.isGoal));
		Host.Frame();
		// With every AI finished first, the player is last and the mission is lost.
		Lost("Your are the last");
	}

	[Fact]
	public void FirstResponderCountsDownAndWinsByTimeLeft()
	{
		StartGame();
		GameScene.RescuePrefab(20, new Vector3(0f, 0f, 90f));
		Launch(20);
		Host.Frame();
		// Rescue target placed 90 along z.
		Assert.Contains("Car Accident : 50 m", Host.Labels);
		Host.RunFor(1f);
		// Either rounding is accepted because the elapsed time may land one frame on either side.
		Assert.Contains(Host.Labels, l => l == "Time Left : 94.9 sec" || l == "Time Left : 95.0 sec");
		RunUntil(() => Config.Step == 9, 10f);

		Assert.Equal(9, Config.Step);
		// The remaining time is the score; this range earns 3 stars.
		Assert.InRange(float.Parse(Config.winScore), 88f, 94f);
		Assert.Equal(3, Config.winNbStar);
		Assert.Equal(3, PlayerPrefs.GetInt("mission_20", 0));
	}

	[Fact]
	public void FirstResponderClockRunsOnlyWhilePlayingAndTimeOutFails()
	{
		StartGame();
		GameScene.RescuePrefab(1, new Vector3(0f, 0f, 5000f));
		Launch(1, false);
		Host.RunFor(2f);
		// Two idle seconds leave the clock at 40.0.
		Assert.Equal("40.0", Config.winScore);
		scene.Hold(scene.LeftPad, 0.5f, 0.95f);
		// Stepping in 0.25 s frames, the mission is still running at 39.5 s and fails once the
		// clock reads 0.0.
		Host.RunFor(39.5f, 0.25f);
		Assert.Equal(1, Config.Step);
		Host.RunFor(1f, 0.25f);
		Assert.Equal("0.0", Config.winScore);
		Lost("It is too late...");
	}

	static void TailPrefab(int id)
	{
		GameObject root = Root(id, out Vector3 o);
		FollowCar follow = Mission<FollowCar>(root);
		// The tail fails past 40; the target starts 20 ahead on a route to 120 and 220 and has
		// DontHit set.
		follow.DistanceFailed = 40f;
		AIMain target = Car(root, "Target", o + new Vector3(0f, 0f, 20f), Route(root, o, 120f, 220f));
		target.DontHit = true;
		follow.aiCar = target.transform;
	}

	[Fact]
	public void TailingTracksTheDistanceAndWinsWhenTheTargetArrives()
	{
		StartGame();
		TailPrefab(4);
		Launch(4);
		Transform target = GameObject.Find("Target").transform;
		foreach (float gap in new[] { 30.2f, 45.2f, 55.2f })
		{
			Trail(target, gap, 1f);
			// The shown distance is Floor(gap)/1.5 at one decimal: 30.2 gives 30/1.5 = "20.0 m".
			string shown = "Distance : " + (Mathf.Floor(gap) / 1.5f).ToString("F1") + " m";
			// The label's green channel is 1 below a gap of 40, 0.46 below 50, and 0.18 beyond.
			Assert.Equal(gap < 40f ? 1f : gap < 50f ? 0.46f : 0.18f, Host.LabelColors[Host.Labels.IndexOf(shown)].g);
		}
		Assert.Contains("Tail the target vehicle! Don't hit it!", Host.Labels);
		Trail(target, 30.2f, 1f);
		// The largest distance shown so far is kept: 55/1.5 = 36.67 gives "36.7", even after
		// returning to 30.2.
		Assert.Contains("Max Distance : 36.7 m", Host.Labels);
		// Trailing up to 30 s lets the target reach its route end; the win gives 1 star and the
		// max distance as score.
		Trail(target, 30.2f, 30f);

		Assert.True(target.GetComponent<AIMain>().aiMainFinished);
		Assert.Equal(9, Config.Step);
		Assert.Equal(1, Config.winNbStar);
		Assert.Equal("36.7", Config.winScore);
	}

	[Fact]
	public void TailingFailsOnHittingTheTargetOrFallingTooFarBehind()
	{
		StartGame();
		TailPrefab(17);
		Launch(17);
		Trail(GameObject.Find("Target").transform, 30.2f, 1f);
		// Hitting the target stops its AI and fails the mission.
		Hit(GameObject.Find("Target").transform);
		Assert.True(GameObject.Find("Target").GetComponent<AIMain>().aiMainFinished);
		Lost("You have hit the target...");

		// Retry from the failure screen, then a new launch.
		scene.Manage.onClickLostEndRetry();
		Host.Frame();
		Go();
		// 59.2 gives 59/1.5 = 39.3, still under 40 and still running; 61.2 gives 40.7 and fails.
		Trail(GameObject.Find("Target").transform, 59.2f, 1f);
		Assert.Equal(1, Config.Step);
		Trail(GameObject.Find("Target").transform, 61.2f, 1f);
		Lost("You have been outrun...");
	}

	static void CopterPrefab(int id)
	{
		GameObject root = Root(id, out Vector3 o);
		GameObject ai = GameScene.Child(root, "AI");
		// The helicopter starts 15 up; its points fork after the first into a left and a right
		// branch that rejoin at the fourth.
		ai.transform.position = o + new Vector3(0f, 15f, 10f);
		ai.AddComponent<Rigidbody>();
		ai.AddComponent<AudioSource>();
		ai.AddComponent<AiPhysique>();
		ai.AddComponent<AiMove>();
		ai.AddComponent<AiPointToPointMove>();
		ai.AddComponent<FollowMeCopter>().DistanceFailed = 30f;
		ai.AddComponent<HeliScratch>().myAudio = ai.AddComponent<AudioSource>();
		GameObject model = GameScene.Child(ai, "AIModele");
		GameScene.Child(model, "ai_pale1").AddComponent<HeliRotateY>();
		GameScene.Child(model, "ai_pale2").AddComponent<HeliRotateX>();
		GameScene.Child(model, "ai_pale3").AddComponent<HeliRotateZ>();
		Vector3[] at = { new Vector3(0f, 15f, 40f), new Vector3(-15f, 15f, 80f), new Vector3(15f, 15f, 80f), new Vector3(0f, 15f, 120f), new Vector3(0f, 15f, 150f), new Vector3(0f, 0f, 170f) };
		GameObject[] pos = new GameObject[at.Length];
		for (int i = 0; i < pos.Length; i++)
		{
			pos[i] = GameScene.Child(root, "ParcoursPos" + (i + 1));
			pos[i].transform.position = o + at[i];
			// Each point starts with an empty successor list, so the last one has none.
			pos[i].AddComponent<ParcoursInit>().nextId = new GameObject[0];
		}
		ParcoursInit[] p = pos.Select(g => g.GetComponent<ParcoursInit>()).ToArray();
		p[0].nextId = new[] { pos[1], pos[2] };
		p[1].nextId = p[2].nextId = new[] { pos[3] };
		p[3].nextId = new[] { pos[4] };
		// The fourth point is marked as the last scoring one; the sixth is on the ground and the
		// finish lies 20 beyond it.
		p[3].isLastScoring = true;
		p[4].nextId = new[] { pos[5] };
		Finish(root, o + at[5] + new Vector3(0f, 0f, 20f), false);
	}

	[Fact]
	public void ChopperFliesItsRouteLandsAndTheFinishZoneWins()
	{
		StartGame();
		CopterPrefab(3);
		Launch(3);
		Transform ai = GameObject.Find("AI").transform;
		FollowMeCopter heli = ai.GetComponent<FollowMeCopter>();
		Vector3 o = ai.position;
		float aside = 0f;
		// Records the widest sideways offset seen, to show a branch was flown, and ends trailing
		// once the helicopter stops scoring.
		Func<bool> scored = () => { aside = Mathf.Max(aside, Mathf.Abs(ai.position.x - o.x)); return !heli.stilLScoring; };
		Trail(ai, 45.2f, 4f, scored);
		Trail(ai, 20f, 40f, scored);
		Assert.True(aside > 8f);
		Assert.True(ai.position.z > o.z + 100f);
		Assert.Equal(3, Config.winNbStar);
		string rated = Config.currentScore.ToString("F1");
		// The rating read as the score is 30.0, worth 3 stars.
		Assert.Equal("30.0", rated);
		Host.Frame();
		Assert.Contains("Nobody can outrun you !", Host.Labels);
		// Trailing 150 behind until it stops flying; the mission still runs, since scoring is
		// over.
		Trail(ai, 150f, 30f, () => !heli.stillFlying);
		Assert.Equal(1, Config.Step);
		Assert.True(ai.GetComponent<Rigidbody>().isKinematic);
		// About 15 below its start: landed on the ground point, with the body made kinematic.
		Assert.InRange(ai.position.y - o.y, -16f, -12f);
		Enter(GameObject.FindObjectOfType<EndMission>());
		RunUntil(() => Config.Step == 9, 2f);

		Assert.Equal(9, Config.Step);
		Assert.Equal(3, PlayerPrefs.GetInt("mission_3", 0));
		// The win box shows the same rated distance.
		Assert.Equal("Max Distance : " + rated + " m", GameObject.Find("WinBox").GetComponent<WinGui>().myScore.text);
		Host.RunFor(4f, 0.05f);
		Assert.InRange(GameObject.Find("ai_pale1").GetComponent<HeliRotateY>().getSpeed(), 20f, 60f);
	}

	[Fact]
	public void ChopperGivesAGracePeriodThenFailsWhenTooFar()
	{
		StartGame();
		CopterPrefab(23);
		Launch(23);
		Transform ai = GameObject.Find("AI").transform;
		// 100 behind, still running after 2.8 s and lost by 3.3 s.
		Trail(ai, 100f, 2.8f);
		Assert.Equal(1, Config.Step);
		Trail(ai, 100f, 0.5f);
		Lost("You have been outrun...");
	}

	static RadarMain RadarPrefab(int id, float routeLength)
	{
		GameObject root = Root(id, out Vector3 o);
		RadarMain radar = Mission<RadarMain>(root);
		// Two star triggers sit 5 and 10 across, 30 ahead; the target drives to half and then all
		// of routeLength.
		for (int i = 1; i <= 2; i++)
		{
			GameObject star = GameScene.Child(radar.gameObject, "Star" + i);
			star.transform.position = o + new Vector3(5f * i, 0f, 30f);
			star.AddComponent<SphereCollider>().isTrigger = true;
			star.AddComponent<RadarStar>();
		}
		radar.myAICar = Car(root, "Target", o + new Vector3(0f, 0f, 20f), Route(root, o, routeLength / 2f, routeLength));
		// The collision component on the target is given the mission.
		radar.myAICar.gameObject.AddComponent<RadarCollide>().myMission = radar;
		return radar;
	}

	/// <summary>
	/// Signed yaw from player to camera in degrees, between -180 and 180.
	/// </summary>
	float ViewTurn() { return Mathf.DeltaAngle(scene.Player.transform.eulerAngles.y, scene.MainCamera.transform.eulerAngles.y); }

	[Fact]
	public void StingFlashesTurnsTheViewAndArrestsTheTargetByPushing()
	{
		StartGame();
		RadarPrefab(5, 600f);
		Launch(5);
		Light flash = scene.Manage.Radar1.GetComponent<Light>();
		GyroManage lights = scene.Player.GetComponent<GyroManage>();
		// By 1.9 s the view is turned 70 to 90 degrees and gyro steering is off.
		Host.RunFor(1.9f, 0.05f);
		Assert.InRange(ViewTurn(), 70f, 90f);
		Assert.False(lights.isActive);
		bool flashed = false;
		// Over 3 s the flash lights at some point and goes out, steering returns and the view
		// comes back near 0.
		for (int i = 0; i < 60; i++) { Host.Frame(0.05f); flashed |= flash.enabled; }
		Assert.True(flashed && !flash.enabled && lights.isActive);
		Assert.InRange(ViewTurn(), -3f, 3f);

		RadarStar[] stars = GameObject.FindObjectOfType<RadarMain>().GetComponentsInChildren<RadarStar>();
		Enter(stars[0]);
		// The same star entered twice is hidden and counted once, shown as 1 / 2.
		Enter(stars[0]);
		Assert.False(stars[0].gameObject.activeSelf);
		AIMain target = GameObject.Find("Target").GetComponent<AIMain>();
		// Held 4 behind with a stay contact every frame; 2.5 s of pushing reach 50%, the next 4 s
		// complete the arrest.
		Trail(target.transform, 4f, 2.5f, () => { Hit(target, "OnCollisionStay"); return false; });
		Assert.Contains("Stars collected: 1 / 2", Host.Labels);
		Assert.Contains("Arrest progression : 50%", Host.Labels);
		Trail(target.transform, 4f, 4f, () => { Hit(target, "OnCollisionStay"); return false; });

		Assert.Equal(9, Config.Step);
		Assert.Equal(2, Config.winNbStar);
		Assert.Equal("1", Config.winScore);
		Assert.True(target.inOUT);
	}

	[Fact]
	public void StingAtATrafficLightBringsTheViewBackAndTheEscapeFails()
	{
		StartGame();
		// Short 150 route in traffic light mode.
		RadarPrefab(15, 150f).isTraficLight = true;
		Launch(15);
		Host.RunFor(4f, 0.05f);
		Assert.InRange(ViewTurn(), -3f, 3f);
		Assert.True(scene.Player.GetComponent<GyroManage>().isActive);
		Assert.False(scene.Manage.Radar3.GetComponent<Light>().enabled);
		// With no pushing, the target runs until the mission ends as an escape.
		RunUntil(() => Config.Step != 1, 30f);
		Lost("The target escaped!");
	}
}
