using UnityEngine;

/// <summary>
/// Trial notice shown now and then after a run ends in trial mode (GameManager.killPlayer holds the
/// odds). While it is up, GameManager and EndScreen hold still. There is no store to buy from, so
/// confirm, cancel or its button only close it.
/// </summary>
public class TrialPopUp : MonoBehaviour
{
	public int roundsBeforeShowing;
	public int highScoreToAlwaysShow;
	public float chanceOfShowing;

	public InputHelper inputHelper;

	int shownFrame;

	public void reset()
	{
		gameObject.SetActive(true);
		shownFrame = Time.frameCount;
	}

	// Input is read after every Update, so the closing press does not reach the screens behind in
	// the same frame. A press in the frame it opened belongs to the screen that opened it.
	void LateUpdate()
	{
		inputHelper.update();

		if ((inputHelper.TappedConfirm || inputHelper.TappedCancel) && Time.frameCount != shownFrame)
		{
			closeButtonPressed();
		}
	}

	public void closeButtonPressed()
	{
		gameObject.SetActive(false);
	}
}
