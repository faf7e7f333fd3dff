using UnityEngine;

/// <summary>
/// Shows one unlock at a time for UnlockManager. Confirm, or the continue button, moves on to the
/// next one.
/// </summary>
public class UnlockDisplayScript : MonoBehaviour
{
	public tk2dTextMesh nameText;
	public tk2dTextMesh updateTypeText;
	public tk2dTextMesh introText;
	public tk2dTextMesh infoText;
	public tk2dSprite unlockSprite;

	public InputHelper inputHelper;

	UnlockManager unlockManager;
	int shownFrame;

	public void setUnlock(UnlockInfo unlock, UnlockManager _unlockManager)
	{
		unlockManager = _unlockManager;
		shownFrame = Time.frameCount;

		nameText.text = unlock.name;
		nameText.Commit();
		updateTypeText.text = unlock.updateType;
		updateTypeText.Commit();
		introText.text = unlock.intro;
		introText.Commit();
		infoText.text = unlock.info;
		infoText.Commit();
		unlockSprite.spriteId = unlockSprite.GetSpriteIdByName(unlock.spriteName);
	}

	// Input is read after every Update, so the press that moves on is not read again this frame
	// by the screen behind. A press in the frame the unlock was shown belongs to the screen
	// before it.
	void LateUpdate()
	{
		inputHelper.update();

		if (inputHelper.TappedConfirm && Time.frameCount != shownFrame)
		{
			continueButtonPressed();
		}
	}

	public void continueButtonPressed()
	{
		unlockManager.advanceUnlock();
	}
}
