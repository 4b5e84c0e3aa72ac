/*
 * Drives the in-game pause flow through clicks on the pause button and direct PauseGui calls. It
 * checks that pausing stops time, audio and the player while showing the pause dialog, and that
 * each menu action restores a running game. Every test starts from the shared GameTest base and
 * reads state from the scene, the static Config, the host's labels and the prefs file. Settings
 * changes are checked both in the menu text and in what is written to storage.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class PauseTests : GameTest
{
	/// <summary>
	/// Looked up on every access, so it always returns the component currently on the scene's pause
	/// box.
	/// </summary>
	PauseGui Pause { get { return scene.PauseBox.GetComponent<PauseGui>(); } }

	void ClickPause()
	{
		// Clicks the centre of the rectangle ManageGUI exposes, then runs one frame so the GUI
		// handles the click; a rect at (10, 20) sized 40 by 30 is clicked at (30, 35).
		Rect r = GameObject.Find("GuiControl").GetComponent<ManageGUI>().rectPause;
		Host.Click(new Vector2(r.x + r.width / 2f, r.y + r.height / 2f));
		Host.Frame();
	}

	[Fact]
	public void PauseButtonFreezesTheGameAndResumesIt()
	{
		StartGame();
		ManageDialog dialog = scene.Dialogs.GetComponent<ManageDialog>();
		// Holding the left pad near its top for a second gets the car moving, so an unchanged
		// position after pausing means something.
		scene.Hold(scene.LeftPad, 0.5f, 0.95f);
		Host.RunFor(1f);

		ClickPause();
		// Captured at pause; a further second of frames must leave it equal, since the time scale
		// is zero.
		Vector3 at = scene.Player.transform.position;
		Assert.Equal(3, Config.Step);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(AudioListener.pause);
		Assert.False(scene.AllControls.activeSelf);
		Assert.True(dialog.Canvas.activeSelf && dialog.PauseUI.activeSelf);
		Host.RunFor(1f);
		Assert.Equal(at, scene.Player.transform.position);
		Assert.Contains("Pause", Host.Labels);

		// The same button toggles back, so a second click must undo every pause effect checked
		// above.
		ClickPause();
		Assert.Equal(RaceStep.Playing, Config.Step);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(AudioListener.pause);
		Assert.True(scene.AllControls.activeSelf);
		Assert.False(dialog.Canvas.activeSelf || dialog.PauseUI.activeSelf);
		Host.RunFor(0.5f);
		Assert.DoesNotContain("Pause", Host.Labels);
		// After half a second the car must have moved more than 3 units, showing it resumed with
		// its speed.
		Assert.True(Vector3.Distance(at, scene.Player.transform.position) > 3f);

		ClickPause();
		// Resume from the dialog must give the same playing step as toggling with the button.
		Pause.onClick_Resume();
		Assert.Equal(RaceStep.Playing, Config.Step);
	}

	[Fact]
	public void ControlModesAndQualityAreAppliedAndSaved()
	{
		StartGame();
		PauseGui pause = Pause;
		// Opening the menu fills the widgets from the current settings: buttons control, and
		// normal quality with the slider at 0.5.
		pause.askForPause();
		Assert.Equal("Control : Buttons", pause.textControl.text);
		Assert.Equal("Quality : Normal", pause.textQuality.text);
		Assert.Equal(0.5f, pause.sliderQuality.value);
		Assert.Equal("Respawn", pause.textRespawn.text);

		// Each control mode swaps the visible pad, highlights its own sprite and writes a
		// tab-separated pad entry: wheel 2, gyro 0, buttons 1.
		pause.onClick_ControlWheel();
		Assert.True(scene.SteerPad.activeSelf);
		Assert.False(scene.RightPad.activeSelf);
		Assert.Equal(new[] { pause.ctrlButton2, pause.ctrlWheel1, pause.ctrlGyro2 }, new[] { pause.imgCtrlButton.sprite, pause.imgCtrlWheel.sprite, pause.imgCtrlGyro.sprite });
		Assert.Equal("Control : Wheel", pause.textControl.text);
		Assert.Contains("pad\t2", File.ReadAllLines(Host.PrefsFile));
		pause.onClick_ControlGyro();
		Assert.False(scene.SteerPad.activeSelf || scene.RightPad.activeSelf);
		Assert.Equal(pause.ctrlGyro1, pause.imgCtrlGyro.sprite);
		Assert.Contains("pad\t0", File.ReadAllLines(Host.PrefsFile));
		pause.onClick_ControlButton();
		Assert.True(scene.RightPad.activeSelf);
		Assert.False(scene.SteerPad.activeSelf);
		// The default of -5 tells a missing key apart from a saved value.
		Assert.Equal(1, PlayerPrefs.GetInt("pad", -5));

		// Parallel tables: slider value i must yield quality i, object distance i and label i; the
		// pairs sit on either side of the cuts between 0.33 and 0.34 and between 0.66 and 0.67.
		float[] slider = { 0f, 0.33f, 0.34f, 0.66f, 0.67f, 1f };
		int[] quality = { -1, -1, 0, 0, 1, 1 };
		float[] distance = { 100f, 100f, 150f, 150f, 250f, 250f };
		string[] text = { "Low", "Low", "Normal", "Normal", "High", "High" };
		for (int i = 0; i < slider.Length; i++)
		{
			pause.sliderQuality.value = slider[i];
			pause.onClick_Quality();
			Assert.Equal(quality[i], Config.Quality);
			Assert.Equal(distance[i], Config.ObjectDistance);
			Assert.Equal("Quality : " + text[i], pause.textQuality.text);
			Assert.Contains("quality\t" + quality[i], File.ReadAllLines(Host.PrefsFile));
		}
		// 0.2 maps to low quality, and reopening the menu shows the slider at 0 rather than 0.2.
		pause.sliderQuality.value = 0.2f;
		pause.onClick_Quality();
		pause.onClick_Resume();
		pause.askForPause();
		Assert.Equal(0f, pause.sliderQuality.value);
		Assert.Equal("Control : Buttons", pause.textControl.text);
	}

	[Fact]
	public void RetryAbortsTheMissionAndHomeOrGarageAskForTheirLevel()
	{
		StartGame();
		// Places the mission 1 prefab far ahead and enters start 1, so the mission can be launched
		// after the 1.6 second wait.
		GameScene.RescuePrefab(1, new Vector3(0f, 0f, 900f));
		scene.EnterStart(1);
		Host.RunFor(1.6f);
		scene.Manage.onClickLaunchMission();
		scene.Hold(scene.LeftPad, 0.5f, 0.95f);
		Host.RunFor(1f);

		ClickPause();
		// During a mission the respawn button reads Abort Mission and the pause label names the
		// mission.
		Assert.Equal("Abort Mission", Pause.textRespawn.text);
		Assert.Contains("Pause : Mission 1", Host.Labels);
		// Retry ends the mission: mission step 0, prefab removed, player at start 0's respawn,
		// controls and the start 1 marker shown, time running.
		Pause.onClick_Retry();
		Host.Frame();
		Assert.Equal(0, Config.MissionStep);
		Assert.Null(GameObject.Find("M1-prefab"));
		Assert.Equal(scene.Starts[0].ReSpawn.position, scene.Player.transform.position);
		Assert.True(scene.AllControls.activeSelf && scene.Starts[1].gameObject.activeSelf);
		Assert.Equal(1f, Time.timeScale);

		// Outside a mission retry still moves a displaced player back to start 0's respawn.
		scene.Player.transform.position += new Vector3(50f, 0f, 0f);
		ClickPause();
		Pause.onClick_Retry();
		Assert.Equal(scene.Starts[0].ReSpawn.position, scene.Player.transform.position);

		ClickPause();
		// Garage and Home load their levels with the time scale already restored to 1.
		Pause.onClick_Garage();
		Assert.Equal("Garage", Host.LoadedLevel);
		Assert.Equal(1f, Time.timeScale);
		ClickPause();
		Pause.onClick_Home();
		Assert.Equal("Menu", Host.LoadedLevel);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void PauseFollowsTheStepRules()
	{
		// During the intro, askForPause switches the step between 3 and 7 and hides or shows the
		// skip button, leaving the time scale at 1.
		StartGame(GameScene.IntroChain);
		Host.RunFor(1f);
		Pause.askForPause();
		Assert.Equal(3, Config.Step);
		Assert.False(scene.SkipButton.activeSelf);
		Pause.askForPause();
		Assert.Equal(7, Config.Step);
		Assert.True(scene.SkipButton.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		scene.Manage.onClickedSkipIntro();
		Host.Frame();
		scene.Hold(scene.LeftPad, 0.5f, 0.95f);
		Assert.Equal(RaceStep.Playing, Config.Step);
		scene.Release();

		// With muteAll set, a pause and unpause leave the listener paused; it is cleared by hand
		// so the loops below start unpaused.
		Config.muteAll = true;
		Pause.askForPause();
		Pause.askForPause();
		Assert.True(AudioListener.pause);
		Assert.Equal(1f, Time.timeScale);
		AudioListener.pause = false;

		// At steps 8, 9 and 10 the request changes nothing.
		foreach (int step in new[] { 8, 9, 10 })
		{
			Config.Step = step;
			Pause.askForPause();
			Assert.Equal(step, Config.Step);
			Assert.False(AudioListener.pause);
			Assert.Equal(1f, Time.timeScale);
		}
		// At steps 2 and 6 only audio pauses; step, time scale and controls stay as they were.
		foreach (int step in new[] { 2, 6 })
		{
			Config.Step = step;
			Pause.askForPause();
			Assert.Equal(step, Config.Step);
			Assert.True(AudioListener.pause);
			Assert.Equal(1f, Time.timeScale);
			Assert.True(scene.AllControls.activeSelf);
		}
	}
}
