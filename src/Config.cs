/*
 * Holds the state every script shares as public static fields: missions, race step, scores,
 * display ratios, control and quality settings, frame-rate flags and ad counters. GameScene.Reset
 * writes every public field back to the value it held when GameScene was first used.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shared game state read and written by the scripts.
/// </summary>
public static class Config {

	public static List<OneMission> AllMissions;
	public static OneMission currentMISSION;
	public static int nbMission = 0;

	/// <summary>
	/// Both steps start at RaceStep.WaitPlayer. Program runs frames until Step reaches 9 or 1000
	/// frames pass.
	/// </summary>
	public static int Step = RaceStep.WaitPlayer;
	public static int LastStep = RaceStep.WaitPlayer;
	public static int MissionStep = 0;

	public static float currentScore = 0f;
	public static float currentScore2 = 0f;
	public static string winScore = "0";
	public static int winNbStar = 0;

	public static bool showGUI = true;
	public static bool showIntro = true;
	public static int PadMode = 1;
	public static int Quality = 0;
	public static int STARS = 0;

	/// <summary>
	/// InitGame sets these to the screen size over 1024 by 768; at 1, GUI sizes stay as designed.
	/// </summary>
	public static float WidthRatio = 1f;
	public static float HeightRatio = 1f;
	public static float screenDPI = 160f;
	public static bool Tablette = false;
	public static bool MiniTablette = false;
	public static bool Mini = false;
	public static bool leftHand = false;
	public static GUISkin guiskin;

	public static bool DEBUG = false;
	public static bool LOW_FPS = false;
	public static bool VERY_LOW_FPS = false;
	public static bool forceLOWFPS = false;
	public static int constLowFps1 = 20;
	public static int constLowFps2 = 12;

	public static float MaxSpeed = 0f;
	public static float SpeedAdjust = 3.6f;
	public static float DistanceKM = 0f;

	public static bool NOADS = false;
	public static int PubHz = 3;
	public static int nbMissionFail = 0;
	public static int nbMissionRefuel = 0;

	public static bool refreshObjectQuality = false;
	public static float refreshObjectQualityTime = 0f;
	public static float ObjectDistance = 150f;

	public static Color COLORCAR = Color.white;
	public static bool muteAll = false;
	public static Toast myToast;
}
