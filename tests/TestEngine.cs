using System.IO;
using UnityEngine;

// The engine stand-in keeps one scene, one clock and one input state, so tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A new start for a test: no objects, time and input at zero, empty saved data, a fixed seed.</summary>
static class TestEngine
{
	public static void Reset(int seed = 1)
	{
		EngineHost.Reset();
		PlayerPrefs.Path = Path.Combine(Path.GetTempPath(), "tests-playerprefs-" + System.Environment.ProcessId + ".txt");
		PlayerPrefs.DeleteAll();
		UnityEngine.Random.seed = seed;
	}
}
