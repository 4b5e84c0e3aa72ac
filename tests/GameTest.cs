using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Each test starts the game afresh: an empty engine, the game's static state as at launch and
/// PlayerPrefs saved to a file of its own.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected GameScene scene;

	protected GameTest()
	{
		GameScene.Reset();
		Host.PrefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
	}

	/// <summary>Loads the game scene and runs its first frame.</summary>
	protected GameScene StartGame(int intro = GameScene.IntroNone)
	{
		scene = GameScene.Build(intro);
		Host.Frame();
		return scene;
	}

	public void Dispose()
	{
		File.Delete(Host.PrefsFile);
	}
}
