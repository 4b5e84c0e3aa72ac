/*
 * Plays missions and refuels through their whole life: the start trigger, briefing, launch, win or
 * loss, retry, abort and respawn, along with the saved stars and interstitial ads. Each step calls
 * a ManageDialog handler on scene.Manage as a button click would, then runs frames before
 * asserting. Mission ids are 1-based (mission_1, EnterStart(1)), while Config.AllMissions and
 * scene.Starts are 0-based. So mission 3 is AllMissions[2] and Starts[2].
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LifecycleTests : GameTest
{
	ManageDialog Dialog { get { return scene.Dialogs.GetComponent<ManageDialog>(); } }
	AdmobController Admob { get { return GameObject.Find("Admob").GetComponent<AdmobController>(); } }
	LostGui Lost { get { return GameObject.Find("LostBox").GetComponent<LostGui>(); } }
	WinGui Win { get { return GameObject.Find("WinBox").GetComponent<WinGui>(); } }

	/// <summary>
	/// Unity names a renderer.material instance with a " (Instance)" suffix; stripping it leaves
	/// the asset name, such as StarOn.
	/// </summary>
	static string Mat(Renderer r) { return r.material.name.Replace(" (Instance)", ""); }
	/// <summary>
	/// Joins the star sprite names with commas, e.g. StarOn,StarOn,StarOff for two saved stars.
	/// </summary>
	static string Stars(params Image[] i) { return string.Join(",", i.Select(s => s.sprite.name)); }
	/// <summary>
	/// A dialog counts as shown only if the canvas, the dialog and its parent are all active; any
	/// one inactive hides it.
	/// </summary>
	bool Shown(GameObject ui) { return Dialog.Canvas.activeSelf && ui.activeSelf && ui.transform.parent.gameObject.activeSelf; }

	/// <summary>
	/// The 1.6 s wait reaches the briefing, which the first test sees appear between 1.4 and 1.6 s
	/// after entering.
	/// </summary>
	void Brief(int id)
	{
		scene.EnterStart(id);
		Host.RunFor(1.6f);
	}

	void Launch(int id)
	{
		Brief(id);
		scene.Manage.onClickLaunchMission();
		Host.Frame();
	}

	/// <summary>
	/// Sets the star count and score string that the win screen and saved stars are then checked
	/// against.
	/// </summary>
	void WinWith(int stars)
	{
		Config.winNbStar = stars;
		Config.winScore = "12";
		scene.Manage.WinMission();
		Host.Frame();
	}

	[Fact]
	public void MissionFromTheTriggerToTheSavedStars()
	{
		StartGame();
		GameScene.RescuePrefab(1, Vector3.zero);
		StartMission start = scene.Starts[0];
		start.Speed_M = 25f;
		start.CamAngleY = 20f;
		GameObject hidden = new GameObject("Roadblock");
		start.HideObject_M = new[] { hidden };
		LoadingMissionGui l = scene.Loading;

		// Entering the trigger moves to step 8 at once, hiding the controls and cutting the
		// throttle before any dialog shows.
		scene.EnterStart(1);
		Assert.Equal(8, Config.Step);
		Assert.False(scene.AllControls.activeSelf);
		Assert.Equal(0f, scene.Player.GetComponent<CarControl>().motorInput);
		Host.RunFor(1.4f);
		Assert.False(Shown(Dialog.LoadingMission));
		Host.RunFor(0.2f);
		Assert.True(Shown(l.UILoadingMission));
		Assert.StartsWith("- Mission 1 -  | Traffic Incident. | Get to the car crash. | Day 1 : First Responder | - Get to the location quickly. | "
			+ "- Radio back to HQ. | : Timeleft > 10 sec | : Timeleft > 5 sec | : Achieve the Mission | ", scene.Briefing());
		Assert.Equal("StarOff,StarOff,StarOff", Stars(l.Star1, l.Star2, l.Star3));
		// The Go button appears between 5.2 and 5.5 s after entering the trigger (1.6 + 3.6, then
		// + 0.3) and replaces the loading button.
		Host.RunFor(3.6f);
		Assert.False(l.BtGo.activeSelf);
		Host.RunFor(0.3f);
		Assert.True(l.BtGo.activeSelf);
		Assert.False(l.BtLoading.activeSelf);

		// Launch applies the start's settings. The car goes to SpawnStart, the mission prefab
		// appears, Speed_M becomes maxSpeed and CamAngleY the camera angle, and the HideObject_M
		// objects, the start and its star are hidden.
		scene.Manage.onClickLaunchMission();
		Host.Frame();
		Assert.False(Shown(Dialog.LoadingMission));
		Assert.Equal(start.SpawnStart.position, scene.Player.transform.position);
		Assert.NotNull(GameObject.Find("M1-prefab"));
		Assert.False(start.gameObject.activeSelf);
		Assert.False(scene.Stars[0].gameObject.activeSelf);
		Assert.Equal(25f, scene.Player.GetComponent<CarControl>().maxSpeed);
		Assert.Equal(20f, scene.MainCamera.GetComponent<CameraMove>().AngleDefault);
		Assert.False(hidden.activeSelf);
		Assert.True(scene.Player.GetComponent<GyroManage>().gyro1.GetComponent<Light>().enabled);
		Assert.True(scene.AllControls.activeSelf);
		Assert.Equal(RaceStep.WaitPlayer, Config.Step);

		scene.Hold(scene.LeftPad, 0.5f, 0.95f);
		// Holds throttle for up to 100 frames of 0.05 s until step 9, the win.
		for (int i = 0; i < 100 && Config.Step != 9; i++) Host.Frame(0.05f);
		scene.Release();
		Assert.Equal(9, Config.Step);
		Assert.True(Shown(Dialog.WinUI));
		Assert.Equal("StarOn,StarOn,StarOn", Stars(Win.Star1, Win.Star2, Win.Star3));
		Assert.Equal("Timeleft : " + Config.winScore + " sec", Win.myScore.text);
		Assert.Contains("Mission  Complete", Host.Labels);
		// Three stars are saved both to mission_1 and to the stars total.
		Assert.Equal(3, PlayerPrefs.GetInt("mission_1", 0));
		Assert.Equal(3, PlayerPrefs.GetInt("stars", 0));

		// Ending the win reverses the launch: the prefab goes, the start and hidden objects
		// return, and maxSpeed 40 and angle 12 come back, the same values the abort test sees.
		scene.Manage.onClickWinEndMission();
		Host.Frame();
		Assert.Null(GameObject.Find("M1-prefab"));
		Assert.True(start.gameObject.activeSelf);
		Assert.Equal("StarOn", Mat(start.Star3));
		Assert.True(hidden.activeSelf);
		Assert.Equal(40f, scene.Player.GetComponent<CarControl>().maxSpeed);
		Assert.Equal(12f, scene.MainCamera.GetComponent<CameraMove>().AngleDefault);
	}

	[Fact]
	public void BriefingShowsTheGoalsOfTheTypeTheSavedStarsAndTheLoadingDots()
	{
		// Two saved stars for mission 2 show as StarOn,StarOn,StarOff in the briefing.
		PlayerPrefs.SetInt("mission_2", 2);
		StartGame();
		LoadingMissionGui l = scene.Loading;

		scene.EnterStart(2);
		Host.RunFor(1.5f);
		List<string> dots = new List<string>();
		// Records each change of the loading text over 70 frames. The last six show the dots
		// counting up to three and back down.
		for (int i = 0; i < 70; i++)
		{
			Host.Frame();
			if (dots.Count == 0 || dots[dots.Count - 1] != l.Loading.text) dots.Add(l.Loading.text);
		}
		Assert.Equal(new[] { "LOADING", "LOADING.", "LOADING..", "LOADING...", "LOADING..", "LOADING." }, dots.Skip(dots.Count - 6));
		Assert.Equal(": No Cones touched", l.goalScore3.text);
		Assert.Equal(": Time <= 45 sec", l.goalScore2.text);
		Assert.Equal("StarOn,StarOn,StarOff", Stars(l.Star1, l.Star2, l.Star3));
		scene.Manage.onClickAbortMission();

		Brief(10);
		Assert.Equal(": No Grass touched", l.goalScore3.text);
		Assert.Equal("StarOff,StarOff,StarOff", Stars(l.Star1, l.Star2, l.Star3));
		scene.Manage.onClickAbortMission();

		// With NOADS set, the Go button is already shown at 1.6 s; the first test sees it only
		// after 5.2 s.
		Config.NOADS = true;
		Brief(9);
		Assert.Equal(": Don't hurt the wolves", l.goalScore3.text);
		Assert.Equal(": Time <= 50 sec", l.goalScore2.text);
		Assert.True(l.BtGo.activeSelf);
	}

	[Fact]
	public void WinKeepsTheBestStarsRetriesToTheBriefingAndMovesToTheNextMission()
	{
		StartGame();
		GameScene.Prefab("mission/M3-prefab");
		OneMission m = Config.AllMissions[2];

		Launch(3);
		// A two-star win saves 2 and shows the advert. The score line is the mission's starmsg,
		// then the score, then starunite.
		WinWith(2);
		Assert.Equal("StarOn,StarOn,StarOff", Stars(Win.Star1, Win.Star2, Win.Star3));
		Assert.Equal(m.starmsg + " : 12 " + m.starunite, Win.myScore.text);
		Assert.True(scene.Advert.activeSelf);
		Assert.Equal(2, PlayerPrefs.GetInt("mission_3", 0));
		Assert.Equal(2, PlayerPrefs.GetInt("stars", 0));

		// Retry returns to the briefing (step 8) within 0.1 s, removes the prefab and the advert,
		// and shows the saved stars.
		scene.Manage.onClickRetryMission();
		Host.RunFor(0.1f);
		Assert.Equal(8, Config.Step);
		Assert.True(Shown(scene.Loading.UILoadingMission));
		Assert.False(scene.Advert.activeSelf);
		Assert.Null(GameObject.Find("M3-prefab"));
		Assert.Equal("StarOn,StarOn,StarOff", Stars(scene.Loading.Star1, scene.Loading.Star2, scene.Loading.Star3));

		scene.Manage.onClickLaunchMission();
		Host.Frame();
		// A worse win keeps the saved 2 and the total; a better one raises both to 3.
		WinWith(1);
		Assert.Equal(2, PlayerPrefs.GetInt("mission_3", 0));
		Assert.Equal(2, Config.STARS);
		scene.Manage.onClickRetryMission();
		Host.Frame();
		scene.Manage.onClickLaunchMission();
		Host.Frame();
		WinWith(3);
		Assert.Equal(3, PlayerPrefs.GetInt("mission_3", 0));
		Assert.Equal(3, PlayerPrefs.GetInt("stars", 0));

		// With finishMissionAtNextMission set, ending the win respawns the car at the next start,
		// Starts[3]. It also closes the dialog and sets MissionStep to 0.
		scene.Starts[2].finishMissionAtNextMission = true;
		scene.Manage.onClickWinEndMission();
		Host.Frame();
		Assert.Equal(scene.Starts[3].ReSpawn.position, scene.Player.transform.position);
		Assert.Equal("StarOn", Mat(scene.Starts[2].Star3));
		Assert.False(Dialog.Canvas.activeSelf);
		Assert.True(scene.AllControls.activeSelf);
		Assert.Equal(0, Config.MissionStep);
	}

	[Fact]
	public void LossInAMissionOffersRetryWithTheReasonThenAbortRespawns()
	{
		StartGame();
		GameScene.RescuePrefab(1, new Vector3(0f, 0f, 500f));
		// With opt1 at 0.5, the test expects mission 1 to fail with "It is too late..." within 40
		// frames of 0.05 s in each round.
		Config.AllMissions[0].opt1 = 0.5f;

		for (int round = 0; round < 2; round++)
		{
			// Round 0 launches from the trigger. Round 1 launches straight from the briefing that
			// round 0's retry opened.
			if (round == 0) Launch(1);
			else { scene.Manage.onClickLaunchMission(); Host.Frame(); }
			scene.Hold(scene.LeftPad, 0.5f, 0.95f);
			for (int i = 0; i < 40 && Config.Step != 6; i++) Host.Frame(0.05f);
			scene.Release();
			Assert.Equal(6, Config.Step);
			Assert.True(Shown(Dialog.LostUI));
			Assert.Equal("Retry Mission", Lost.myRetry.text);
			Assert.True(Lost.myBTAbortMission.activeSelf);
			Assert.True(scene.Advert.activeSelf);
			// The lost screen shows the 250-wide advert and hides the controls.
			Assert.Equal(250f, scene.Advert.GetComponent<GUITexture>().pixelInset.width);
			Assert.Contains("Mission  Failed\nIt is too late...", Host.Labels);
			Assert.False(scene.AllControls.activeSelf);
			if (round == 0)
			{
				scene.Manage.onClickLostEndRetry();
				Host.RunFor(0.1f);
				Assert.Equal(8, Config.Step);
				Assert.True(Shown(scene.Loading.UILoadingMission));
				Assert.Null(GameObject.Find("M1-prefab"));
			}
		}

		// Abort respawns the car at mission 1's ReSpawn and clears the prefab and dialog. Three
		// more frames must not reopen the dialog.
		scene.Manage.onClickLostEndAbort();
		Host.Frame();
		Assert.Equal(scene.Starts[0].ReSpawn.position, scene.Player.transform.position);
		Assert.Null(GameObject.Find("M1-prefab"));
		Assert.False(Dialog.Canvas.activeSelf);
		Assert.False(scene.Advert.activeSelf);
		Assert.True(scene.Starts[0].gameObject.activeSelf);
		Assert.True(scene.AllControls.activeSelf);
		Assert.Equal(RaceStep.WaitPlayer, Config.Step);
		Assert.Equal(0, Config.MissionStep);
		Host.Frames(3);
		Assert.False(Dialog.Canvas.activeSelf);
	}

	[Fact]
	public void LossOutsideAMissionRespawnsAndInterstitialsFollowPubHz()
	{
		StartGame();
		List<int> shownAt = new List<int>();
		// Each loss puts the car near start 5 and drops it in water. The lost screen then offers
		// only Respawn, which returns the car to Starts[4].ReSpawn at step 1.
		for (int loss = 1; loss <= 6; loss++)
		{
			scene.Player.transform.position = GameScene.StartPosition(5) + new Vector3(10f, 0f, 40f);
			scene.Player.GetComponent<CarPhysics>().FailedWater();
			Host.Frame();
			Assert.Equal("Respawn", Lost.myRetry.text);
			Assert.False(Lost.myBTAbortMission.activeSelf);
			Assert.Contains("Mission  Failed\nDon't fall in the water !", Host.Labels);
			int before = Admob.interstitialsShown;
			scene.Manage.onClickLostEndRetry();
			Host.Frame();
			if (Admob.interstitialsShown > before) shownAt.Add(loss);
			Assert.Equal(scene.Starts[4].ReSpawn.position, scene.Player.transform.position);
			Assert.Equal(1, Config.Step);
			Assert.True(scene.AllControls.activeSelf);
			Assert.False(Dialog.Canvas.activeSelf);
		}
		// Six losses give interstitials after the 2nd and 5th, one every three losses starting
		// with the second.
		Assert.Equal(new[] { 2, 5 }, shownAt);
	}

	[Fact]
	public void AbortCancelsThePendingBriefingAndRespawnsAtTheNearestPoint()
	{
		StartGame();
		scene.Player.transform.position = GameScene.StartPosition(3) + new Vector3(20f, 0f, 10f);
		// Abort outside a mission respawns the car at the nearest start's ReSpawn: a car beside
		// start 3 goes to Starts[2].
		scene.Manage.onClickAbortMission();
		Assert.Equal(scene.Starts[2].ReSpawn.position, scene.Player.transform.position);

		scene.Starts[1].Speed_M = 60f;
		scene.Starts[1].CamAngleY = 30f;
		scene.EnterStart(2);
		// Aborting 0.5 s after entering, before the briefing appears, cancels it. Two seconds
		// later no dialog has opened, and Speed_M 60 and CamAngleY 30 were never applied, so 40
		// and 12 remain.
		Host.RunFor(0.5f);
		scene.Manage.onClickAbortMission();
		Host.RunFor(2f);
		Assert.False(Dialog.Canvas.activeSelf);
		Assert.Equal(RaceStep.WaitPlayer, Config.Step);
		Assert.Equal(0, Config.MissionStep);
		Assert.True(scene.AllControls.activeSelf);
		Assert.Equal(scene.Starts[1].ReSpawn.position, scene.Player.transform.position);
		Assert.Equal(40f, scene.Player.GetComponent<CarControl>().maxSpeed);
		Assert.Equal(12f, scene.MainCamera.GetComponent<CameraMove>().AngleDefault);

		// The trigger still works after the abort.
		scene.EnterStart(3);
		Assert.Equal(8, Config.Step);
	}

	[Fact]
	public void RefuelScreenShowsTheDriveAndEveryOtherRefuelShowsAnInterstitial()
	{
		StartGame();
		// findstars 4 shows as 4 / 10 on the refuel screen.
		PlayerPrefs.SetInt("findstars", 4);
		scene.Hold(scene.LeftPad, 0.5f, 0.95f);
		// Four seconds of throttle in 0.05 s frames builds the distance and top speed that the
		// refuel screen reports.
		Host.RunFor(4f, 0.05f);
		scene.Release();
		Assert.True(Config.DistanceKM > 0.05f);
		Assert.True(Config.MaxSpeed > 10f);
		LoadingMissionGui l = scene.Loading;

		List<int> shownAt = new List<int>();
		// Each refuel enters step 10 with the controls hidden and shows Need gas !, then the
		// refuel screen by 1.8 s.
		for (int refuel = 1; refuel <= 4; refuel++)
		{
			scene.Manage.LoadingRefuel();
			Host.Frame();
			Assert.Equal(10, Config.Step);
			Assert.False(scene.AllControls.activeSelf);
			Assert.Contains("Need gas !", Host.Labels);
			Host.RunFor(1.8f, 0.05f);
			Assert.True(Shown(l.UIRefuel));
			Assert.False(l.UILoadingMission.activeSelf);
			if (refuel == 1)
			{
				Assert.Equal("Total Distance : " + Config.DistanceKM.ToString("F1") + " km", l.KMtext.text);
				// MaxSpeed is multiplied by 3.6 to give km/h, so 12.5 shows as 45.
				Assert.Equal("Max Speed : " + (Config.MaxSpeed * 3.6f).ToString("F0") + " km/h", l.Speedtext.text);
				Assert.Equal("Bonus stars found : 4 / 10", l.Startext.text);
				Assert.False(l.BtGoFUEL.activeSelf);
				// The refuel Go button appears within 3.9 s more, with the progress bar full.
				Host.RunFor(3.9f, 0.05f);
				Assert.True(l.BtGoFUEL.activeSelf);
				Assert.Equal(1f, l.foregroundProgress.fillAmount, 1);
			}
			// The interstitial is counted right after the click, before any frame. Refuels 2 and 4
			// show one, so every second refuel does.
			int before = Admob.interstitialsShown;
			scene.Manage.onClickLoadingRefuelEnd();
			if (Admob.interstitialsShown > before) shownAt.Add(refuel);
			Host.Frame();
			Assert.Equal(RaceStep.WaitPlayer, Config.Step);
			Assert.True(scene.AllControls.activeSelf);
			Assert.False(Dialog.Canvas.activeSelf);
		}
		Assert.Equal(new[] { 2, 4 }, shownAt);
	}
}
