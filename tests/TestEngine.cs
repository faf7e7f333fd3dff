using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in keeps one scene, one clock and one input state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A new start for a test: no objects, time and input at zero, empty saved data, a fixed
/// seed, and the game's and the host's static switches and the log as a new process has them.</summary>
static class TestEngine
{
	public static void Reset(int seed = 1)
	{
		EngineHost.Reset();
		PlayerPrefs.Path = Path.Combine(Path.GetTempPath(), "tests-playerprefs-" + System.Environment.ProcessId + ".txt");
		PlayerPrefs.DeleteAll();
		UnityEngine.Random.seed = seed;
		GameManager.useGamePad = false;
		GameManager.useXboxMapping = true;
		EngineHost.Log = System.Console.WriteLine;
	}

	/// <summary>A new start of the game scene through the host's scene data. A saved best distance
	/// of 20 or more skips the tutorial, so the game opens behind the welcome picture.</summary>
	public static GameManager StartGame(int bestDistance = 0)
	{
		Reset();
		if (bestDistance > 0)
		{
			PlayerPrefs.SetInt("TOTAL_DIST", bestDistance);
			PlayerPrefs.SetInt("BEST_DISTANCE_0", bestDistance);
		}
		return loadGame();
	}

	/// <summary>A new start of the program on the saved data as the game wrote it: the game scene
	/// loaded again and its first frame run.</summary>
	public static GameManager Restart()
	{
		EngineHost.Reset();
		PlayerPrefs.Path = PlayerPrefs.Path;
		GameManager gm = loadGame();
		EngineHost.RunFrame();
		return gm;
	}

	static GameManager loadGame()
	{
		Scenes.Register();
		EngineHost.LoadScene("scene");
		return GameObject.Find("gameManager").GetComponent<GameManager>();
	}

	/// <summary>Runs host commands (run, press, hold, swipe, click, ...), as a user types them.</summary>
	public static void Do(params string[] commands)
	{
		foreach (string command in commands)
		{
			Assert.True(Program.Do(command), command);
		}
	}
}
