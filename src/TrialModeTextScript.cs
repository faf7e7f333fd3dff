using UnityEngine;

/// <summary>
/// The trial label: shown while InfoHolder.InTrialMode, hidden otherwise. check runs again
/// whenever GameManager refreshes the trial state.
/// </summary>
public class TrialModeTextScript : MonoBehaviour
{
	InfoHolder infoHolder;

	public void settup(InfoHolder _infoHolder)
	{
		infoHolder = _infoHolder;
		check();
	}

	public void check()
	{
		gameObject.SetActive(infoHolder.InTrialMode);
	}
}
