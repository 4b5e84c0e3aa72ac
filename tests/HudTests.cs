/*
 * Checks what the HUD draws each frame, read back through Host.Labels and Host.Drawn: mission
 * lines, the goal arrow, the fuel and wrong-way warnings, the toast and the failure text. Most
 * tests set Config fields or call the Write component directly rather than play up to that state.
 * They then run frames and compare the whole label list, so label order is part of what is
 * checked.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HudTests : GameTest
{
	const string WrongWay = "!! Wrong Way !!";

	[Fact]
	public void HudShowsGoalArrowMissionLinesAndTheFailure()
	{
		StartGame();
		GameScene.RescuePrefab(1, new Vector3(600f, 0f, 600f));
		scene.EnterStart(1);
		Host.RunFor(1.6f);
		scene.Manage.onClickLaunchMission();
		scene.Hold(scene.LeftPad, 0.5f, 0.95f);
		Host.RunFor(1f);

		Transform player = scene.Player.transform, beacon = GameObject.Find("Beacon").transform;
		// Param2Point recomputes what the HUD shows. The distance label is distanceXZ divided by
		// 1.8 and rounded, so 900 units reads 500 m.
		Param2Point toBeacon = new Param2Point();
		toBeacon.calculParam(player.position, beacon.position, player.eulerAngles.y);
		Assert.Contains("Drive to the accident\nGo fast !!", Host.Labels);
		Assert.Contains("Time Left : " + Config.winScore + " sec", Host.Labels);
		Assert.Contains("Car Accident : " + Mathf.RoundToInt(toBeacon.distanceXZ / 1.8f) + " m", Host.Labels);
		// The arrow's draw matrix turns the x axis by the beacon angle, and Atan2 of the turned
		// vector recovers it in degrees to one decimal place.
		Vector3 arrow = Host.Drawn.Single(d => d.texture.name == "fleche").matrix.MultiplyVector(Vector3.right);
		Assert.Equal(toBeacon.angleXZ, Mathf.Atan2(arrow.y, arrow.x) * Mathf.Rad2Deg, 1);
		Assert.InRange(toBeacon.angleXZ, 40f, 60f);
		// The max-speed record stays 0 while driving inside a mission.
		Assert.Equal(0f, Config.MaxSpeed);

		// Runs at most 1000 frames of 0.05 s (50 s) until step 6, the failed state. The frame
		// after that must show the failure text alone.
		for (int i = 0; i < 1000 && Config.Step != 6; i++)
			Host.Frame(0.05f);
		Host.Frame();
		Assert.Equal(new[] { "Mission  Failed\nIt is too late..." }, Host.Labels);
	}

	[Fact]
	public void LimitTextAndToast()
	{
		StartGame();
		// The fuel warning is the only label at first and is gone two seconds later.
		scene.Manage.LoadingRefuel();
		Host.Frame();
		Assert.Equal(new[] { "Need gas !" }, Host.Labels);
		Host.RunFor(2f);
		Assert.Empty(Host.Labels);

		// The toast is still up at 3.9 s and hidden by 4.1 s; a second call shows it again.
		GameObject toast = Config.myToast.gameObject;
		Assert.False(toast.activeSelf);
		Config.myToast.showToast("Saved");
		Assert.Equal("Saved", Config.myToast.GetComponentInChildren<Text>().text);
		Host.RunFor(3.9f);
		Assert.True(toast.activeSelf);
		Host.RunFor(0.2f);
		Assert.False(toast.activeSelf);
		Config.myToast.showToast("Again");
		Host.RunFor(1f);
		Assert.True(toast.activeSelf);
	}

	[Fact]
	public void WrongWayShowsOnlyInARaceAfterTwoSecondsFacingAway()
	{
		StartGame();
		Write write = scene.MainCamera.GetComponent<Write>();
		Transform player = scene.Player.transform;
		// The beacon lies 100 units along +z while the car is turned to face -z. Per the test's
		// name, AllMissions[5] is a race.
		new GameObject("Beacon").transform.position = player.position + new Vector3(0f, 0f, 100f);
		Config.currentMISSION = Config.AllMissions[5];
		Config.Step = RaceStep.Playing;
		write.ecrireTopLeft("Race", 0, true);
		player.eulerAngles = new Vector3(0f, 180f, 0f);

		// The warning needs 2 s facing away: it is absent at 1.9 s and present at 2.1 s, next to
		// the top-left label.
		Host.RunFor(1.9f);
		Assert.DoesNotContain(WrongWay, Host.Labels);
		Host.RunFor(0.2f);
		Assert.Contains(WrongWay, Host.Labels);
		Assert.Contains("Race", Host.Labels);
		// After the car turns back, the warning lingers past 1.3 s and is gone by 1.4 s.
		player.eulerAngles = Vector3.zero;
		Host.RunFor(1.3f);
		Assert.Contains(WrongWay, Host.Labels);
		Host.RunFor(0.1f);
		Assert.DoesNotContain(WrongWay, Host.Labels);

		// Neither the WaitPlayer step nor the mission at index 0 shows it, even after 3 s facing
		// away.
		player.eulerAngles = new Vector3(0f, 180f, 0f);
		Config.Step = RaceStep.WaitPlayer;
		Host.RunFor(3f);
		Assert.DoesNotContain(WrongWay, Host.Labels);
		Config.Step = RaceStep.Playing;
		Config.currentMISSION = Config.AllMissions[0];
		write.ecrireTopLeft("Rescue", 0, true);
		Host.RunFor(3f);
		Assert.DoesNotContain(WrongWay, Host.Labels);
	}

	[Fact]
	public void MissionTextHidesTheOthersAndCarriesTheReasonOnlyWhenSet()
	{
		StartGame();
		Write write = scene.MainCamera.GetComponent<Write>();
		Config.MissionStep = 2;
		Config.currentMISSION = Config.AllMissions[3];
		// A negative currentScore shows -- in both mission lines. Labels come in the order limit,
		// top-left, then the mission lines.
		Config.currentScore = -1f;
		write.ecrireTopLeft("Tail", 0, false);
		write.ecrireLimit(true, "Limit");
		Host.Frame();
		Assert.Equal(new[] { "Limit", "Tail", "Distance : -- m", "Max Distance : -- m" }, Host.Labels);

		// winScore is printed as given, while currentScore is rounded to one decimal: 7.26 becomes
		// 7.3. Skip(2) drops the limit and top-left labels.
		Config.currentScore = 7.26f;
		Config.winScore = "12.5";
		Host.Frame();
		Assert.Equal(new[] { "Distance : 12.5 m", "Max Distance : 7.3 m" }, Host.Labels.Skip(2));
		// changeTextFin drops the Distance line. With AllMissions[5] the line becomes a position,
		// where 2 gives 2nd.
		write.changeTextFin();
		Host.Frame();
		Assert.Equal(new[] { "Max Distance : 7.3 m" }, Host.Labels.Skip(2));
		Config.currentMISSION = Config.AllMissions[5];
		Config.currentScore2 = 2f;
		Host.Frame();
		Assert.Equal(new[] { "Position : 2nd" }, Host.Labels.Skip(2));

		// A mission result replaces every other label, and the reason follows on a new line while
		// hasFailedExplication is set.
		write.hasFailedExplication = true;
		write.failedExplication = "Left the track...";
		write.ecrireMission("Mission  Failed", 1);
		Host.Frame();
		Assert.Equal(new[] { "Mission  Failed\nLeft the track..." }, Host.Labels);
		write.Clear();
		write.ecrireMission("Mission  Complete", 0);
		Host.Frame();
		Assert.Equal(new[] { "Mission  Complete" }, Host.Labels);
		// With MissionStep 0 and the text cleared, nothing is drawn.
		write.Clear();
		Config.MissionStep = 0;
		Host.Frame();
		Assert.Empty(Host.Labels);

		write.ecrireTopLeft("Tail", 1, false);
		Host.Frame();
		// The 0.5 s intro is gone after 1 s, leaving only the top-left line. Font size scales with
		// WidthRatio: a ratio of 2 gives 38.
		write.ecrireIntro("Intro", 0.5f);
		Host.RunFor(1f);
		Assert.Equal(new[] { "Tail" }, Host.Labels);
		Assert.Equal(Mathf.RoundToInt(19f * Config.WidthRatio), Config.guiskin.GetStyle("GameLabelTopLeft").fontSize);
	}
}
