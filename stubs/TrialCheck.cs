// Stand-in for the platform store's licence query, which can't be had here: with no store to ask,
// the game always runs as a trial (unpaid). Only the tests' own call can make it answer paid.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]

/// <summary>Whether the game runs as a trial, as the platform's store would answer.</summary>
public static class TrialCheck
{
	static bool isTrial = true;

	public static bool GetIsTrial()
	{
		return isTrial;
	}

	/// <summary>For tests only (the Tests assembly): sets the store's answer, false for paid.</summary>
	internal static void SetAnswerForTests(bool trial)
	{
		isTrial = trial;
	}
}
