// The example: plays the engine's part for a short session of the game. It loads the game scene,
// flies the intro, drives the car with the pads, plays mission 1 and prints the log and the HUD.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		GameScene.Reset();
		Host.PrefsFile = Path.Combine(Environment.CurrentDirectory, "playerprefs.txt");
		GameScene scene = GameScene.Build(GameScene.IntroChain);
		GameScene.RescuePrefab(1, new Vector3(0f, 0f, 90f));

		Host.RunFor(2f);
		Show("intro flying, step " + Config.Step + ", skip button shown: " + scene.SkipButton.activeSelf);
		scene.Manage.onClickedSkipIntro();
		Host.Frame();
		Show("intro skipped, step " + Config.Step + ", car at " + scene.Player.transform.position);

		scene.Hold(scene.LeftPad, 0.5f, 0.95f);
		Host.RunFor(3f);
		scene.Release();
		Host.Frame();
		Show("drove with the left pad, speed " + scene.Player.GetComponent<CarPhysics>().Speed.ToString("F1") + ", step " + Config.Step);

		scene.EnterStart(1);
		Host.RunFor(2f);
		Show("briefing: " + scene.Briefing());
		Host.RunFor(4f);
		scene.Manage.onClickLaunchMission();
		scene.Hold(scene.LeftPad, 0.5f, 0.95f);
		Host.RunFor(1f);
		Show("mission 1 launched, step " + Config.Step);
		for (int i = 0; i < 1000 && Config.Step != 9; i++)
			Host.Frame();
		scene.Release();
		Host.Frame();
		Show("mission 1 ended, stars " + Config.winNbStar + ", saved " + PlayerPrefs.GetInt("mission_1", 0) + ", total " + Config.STARS);
		scene.Manage.onClickWinEndMission();
		Host.Frame();
		Show("back to driving, step " + Config.Step);
	}

	static void Show(string what)
	{
		Console.WriteLine("== " + what);
		foreach (string label in Host.Labels)
			Console.WriteLine("   HUD: " + label.Replace("\n", " / "));
	}
}
