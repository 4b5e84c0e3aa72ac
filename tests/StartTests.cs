/*
 * Checks game start-up: the mission catalogue, saved settings loaded into Config and the scene,
 * both intro kinds and the skip button, and the path with no intro. Tests advance frames through
 * Host and read the step from Config, which reads 7 during the intro and WaitPlayer once it hands
 * over.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void CatalogueHoldsTheMissionsInOrderWithTheirTypes()
	{
		// Called twice; the catalogue still holds exactly 24 entries, so repeated setup does not
		// duplicate them.
		InitMissions.setAllMissions();
		InitMissions.setAllMissions();

		int[] types = { 31, 5, 8, 8, 32, 24, 27, 32, 19, 5, 29, 25, 8, 25, 32, 5, 8, 22, 27, 31, 8, 5, 8, 22 };
		Assert.Equal(Enumerable.Range(1, 24), Config.AllMissions.Select(m => m.Id));
		Assert.Equal(types, Config.AllMissions.Select(m => m.Type));
		// Position lookup is zero-based, id 18 at index 17, and an unknown id gives -1.
		Assert.Equal(17, Utils.MissionGetPosFromId(18));
		Assert.Equal(-1, Utils.MissionGetPosFromId(25));
	}

	[Fact]
	public void GameStartsWithSavedSettingsAtTheNearestRespawn()
	{
		// Saved before Reset so StartGame reads them: pad 2 shows the steer pad, 7 stars, and
		// mission 8 with 2 stars lights Star2 but not Star3.
		PlayerPrefs.SetInt("pad", 2);
		PlayerPrefs.SetInt("quality", 1);
		PlayerPrefs.SetInt("stars", 7);
		PlayerPrefs.SetInt("mission_8", 2);
		PlayerPrefs.Save();
		GameScene.Reset();

		StartGame();

		Assert.Equal(24, Config.AllMissions.Count);
		Assert.Equal(2, Config.PadMode);
		Assert.Equal(1, Config.Quality);
		Assert.Equal(7, Config.STARS);
		Assert.Equal(scene.Starts[7].ReSpawn.position, scene.Player.transform.position);
		Assert.Equal("Mission 8", scene.Starts[7].Text.text);
		// Unity appends " (Instance)" to a material copied through its renderer, so it is stripped
		// before comparing.
		Assert.Equal("StarOn", scene.Starts[7].Star2.material.name.Replace(" (Instance)", ""));
		Assert.Equal("StarOff", scene.Starts[7].Star3.material.name.Replace(" (Instance)", ""));
		Assert.True(scene.SteerPad.activeSelf);
		Assert.False(scene.RightPad.activeSelf);
		Assert.True(scene.LeftPad.GetComponent<GUITexture>().pixelInset.width > 0);
		Assert.Equal(RaceStep.WaitPlayer, Config.Step);
		Assert.False(scene.Advert.activeSelf);
	}

	[Fact]
	public void IntroFliesTheWaypointsThenHandsOver()
	{
		StartGame(GameScene.IntroChain);
		Camera main = scene.MainCamera.GetComponent<Camera>();
		Assert.Equal(7, Config.Step);
		Assert.True(scene.SkipButton.activeSelf);
		Assert.False(main.enabled);

		Host.RunFor(5f);
		Assert.True(GameObject.Find("IntroObject1") != null);
		Vector3 flying = scene.Intro.transform.position;
		Assert.True(flying.z > 0f);

		// Bounded at 3000 frames of 0.05 seconds so the test ends even if the intro never hands
		// over.
		for (int i = 0; i < 3000 && Config.Step == 7; i++)
			Host.Frame(0.05f);

		Assert.Equal(RaceStep.WaitPlayer, Config.Step);
		Assert.True(main.enabled);
		Assert.False(scene.SkipButton.activeSelf);
		Assert.False(scene.Intro.activeSelf);
		// Both screens are logged even when the intro finishes on its own.
		Assert.Equal(new[] { "screen: intro", "screen: intro_skipped" }, GoogleAnalytics.Instance.Logged);
	}

	[Fact]
	public void SplineIntroEndsAtTheEndOfTheSpline()
	{
		StartGame(GameScene.IntroSpline);
		BezierSpline spline = GameObject.FindObjectOfType<BezierSpline>();
		Host.RunFor(1f);
		PointFollow3D follow = scene.Intro.GetComponent<PointFollow3D>();
		Assert.True(follow.currentTime > 0f);
		// The intro object sits on the spline at the follower's current time.
		Assert.Equal(spline.GetPoint(follow.currentTime), scene.Intro.transform.position);

		for (int i = 0; i < 5000 && Config.Step == 7; i++)
			Host.Frame(0.05f);
		Assert.Equal(RaceStep.WaitPlayer, Config.Step);
		Assert.True(follow.currentTime >= 1f);
	}

	[Fact]
	public void SkipButtonFinishesTheIntroAtOnce()
	{
		StartGame(GameScene.IntroChain);
		Host.RunFor(1f);

		scene.Manage.onClickedSkipIntro();
		Host.Frame();

		Assert.Equal(RaceStep.WaitPlayer, Config.Step);
		Assert.False(scene.SkipButton.activeSelf);
		Assert.True(scene.MainCamera.GetComponent<Camera>().enabled);
		// Skipping also clears showIntro.
		Assert.False(Config.showIntro);
	}

	[Fact]
	public void WithoutIntroTheMainCameraHasTheViewFromTheStart()
	{
		StartGame();

		Assert.Equal(RaceStep.WaitPlayer, Config.Step);
		Assert.True(scene.MainCamera.GetComponent<Camera>().enabled);
		Assert.False(scene.SkipButton.activeSelf);
		Assert.Equal("nointro", scene.Intro.name);
	}
}
