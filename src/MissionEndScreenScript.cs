using UnityEngine;

/// <summary>
/// After a run, shows one mission done in it; GameManager calls setMission for each in turn.
/// Confirm, or the continue button, moves on through GameManager.advanceMissionEndScreen.
/// </summary>
public class MissionEndScreenScript : MonoBehaviour
{
	public GameManager gm;
	public InputHelper inputHelper;
	public tk2dTextMesh nameText;
	public tk2dTextMesh descriptionText;
	public tk2dSprite iconSprite;

	public void setMission(Mission mission)
	{
		nameText.text = mission.Name;
		nameText.Commit();
		descriptionText.text = mission.Description;
		descriptionText.Commit();
		iconSprite.spriteId = iconSprite.GetSpriteIdByName(mission.Icon.ToString());
	}

	public void cleanUp()
	{
		nameText.text = "";
		nameText.Commit();
		descriptionText.text = "";
		descriptionText.Commit();
	}

	void Update()
	{
		inputHelper.update();

		if (inputHelper.TappedConfirm)
		{
			continueButtonPressed();
		}
	}

	public void continueButtonPressed()
	{
		gm.advanceMissionEndScreen();
	}
}
