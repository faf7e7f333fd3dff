using UnityEngine;

/// <summary>
/// The pause screen: the current missions with the run's progress, resume and the two mute
/// toggles. After a run's mission end screens it is also the new-missions screen, which lists the
/// current missions and offers only continue (GameManager.finishMissionEndScreen).
/// gamepadSelection is 0 for none (touch), 1 resume, 2 sound effects, 3 music; on the
/// new-missions screen confirm always continues.
/// </summary>
public class pauseScreenScript : MonoBehaviour
{
	public GameManager gm;
	public InputHelper inputHelper;
	public tk2dTextMesh titleText;
	public tk2dTextMesh missionText;
	// resume, sound effects, music
	public tk2dSlicedSprite[] pauseButtons;
	public GameObject continueButton;

	private bool newMissionScreen;
	private int gamepadSelection;

	/// <summary>
	/// showMissions lists the current missions; _newMissionScreen sets up the new-missions screen
	/// instead of the pause screen.
	/// </summary>
	public void reset(MissionManager mm, bool showMissions, bool _newMissionScreen)
	{
		newMissionScreen = _newMissionScreen;

		titleText.text = newMissionScreen ? "MISSIONS" : "PAUSED";
		titleText.Commit();

		string list = "";
		if (showMissions)
		{
			list = "Missions done: " + mm.CompletedMissions.Count + "/" + mm.TotalNumMissions;
			foreach (Mission mission in mm.CurMissions)
			{
				list += "\n" + mission.Description;
				if (mission.Complete)
				{
					list += " Done!";
				}
				else if (mission.ShowHintText && !newMissionScreen)
				{
					list += " " + mission.HintText;
				}
			}
		}
		missionText.text = list;
		missionText.Commit();

		foreach (tk2dSlicedSprite button in pauseButtons)
		{
			button.gameObject.SetActive(!newMissionScreen);
		}
		continueButton.SetActive(newMissionScreen);

		setGamepadSelection(0);
	}

	public void setAsNewMissionScreen(MissionManager mm)
	{
		reset(mm, true, true);
	}

	public void setUsingGamePad(bool usingGamePad)
	{
		setGamepadSelection(usingGamePad ? 1 : 0);
	}

	public void cleanUp()
	{
		missionText.text = "";
		missionText.Commit();
		setGamepadSelection(0);
	}

	void Update()
	{
		inputHelper.update();

		if (newMissionScreen)
		{
			if (inputHelper.TappedConfirm)
			{
				continueButtonPressed();
			}
			return;
		}

		if (inputHelper.TappedUp)
		{
			setGamepadSelection(gamepadSelection <= 1 ? 3 : gamepadSelection - 1);
		}
		if (inputHelper.TappedDown)
		{
			setGamepadSelection(gamepadSelection % 3 + 1);
		}

		// Confirm does nothing while nothing is selected.
		if (inputHelper.TappedConfirm)
		{
			if (gamepadSelection == 1)
			{
				resumeButtonPressed();
			}
			else if (gamepadSelection == 2)
			{
				soundButtonPressed();
			}
			else if (gamepadSelection == 3)
			{
				musicButtonPressed();
			}
		}
	}

	public void resumeButtonPressed()
	{
		gm.unpauseGame(true);
	}

	public void soundButtonPressed()
	{
		gm.SM.toggleSoundEffectMute();
	}

	public void musicButtonPressed()
	{
		gm.SM.toggleMusicMute();
	}

	public void continueButtonPressed()
	{
		gm.finishMissionEndScreen();
	}

	private void setGamepadSelection(int newVal)
	{
		gamepadSelection = newVal;
		for (int i = 0; i < pauseButtons.Length; ++i)
		{
			pauseButtons[i].spriteId = pauseButtons[i].GetSpriteIdByName(newVal == i + 1 ? "BUTTON_HEAVY_SELECTED_UP" : "BUTTON_HEAVY_UP");
		}

		// Clicks only when something is selected, so the touch reset makes no sound.
		if (newVal != 0)
		{
			gm.SM.playClick(2);
		}
	}
}
