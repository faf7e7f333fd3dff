/*
 * Checks which store entries trial mode disables and how the paid answer restores them, the
 * run-end unlock display and its confirm presses, the trial pop-up's closing rules, and when that
 * pop-up appears at a run's end. Scenes are loaded through EngineHost and advanced one RunFrame at
 * a time. Any test that switches TrialCheck to the paid answer sets it back to true in a finally
 * block, so later tests start in trial.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TrialAndUnlockTests
{
	/// <summary>Opens the game scene, whose GameManager asks the store for the trial answer, then
	/// each store section: the names of the entries left out in trial. The item section stays open.</summary>
	static string trialDisabledNames(out GameManager gm)
	{
		EngineHost.LoadScene("scene");
		// A frame is run after loading so the scene's objects have started before GameManager is
		// looked up.
		EngineHost.RunFrame();
		gm = GameObject.Find("gameManager").GetComponent<GameManager>();
		EngineHost.LoadScene("store");
		EngineHost.RunFrame();
		Store store = GameObject.Find("store").GetComponent<Store>();
		List<string> names = new List<string>();
		// Warps and costumes come first and items last, which leaves the item section open for the
		// caller's entry lookups.
		foreach (System.Action open in new System.Action[] { store.goToWarpStore, store.goToCostumeStore, store.goToItemStore })
		{
			// From the second section on, the open section is left for the hub before the next one
			// opens.
			if (names.Count > 0)
			{
				store.backButtonPressed(true);
			}
			open();
			EngineHost.RunFrame();
			// A section with no disabled entries adds an empty string, which is why the paid
			// answer gives " |  | ".
			names.Add(string.Join(",", EngineHost.ActiveObjects().Select(o => o.GetComponent<StoreItem>()).Where(i => i != null && i.IsTrialDisabled).Select(i => i.itemNameText.text)));
		}
		return string.Join(" | ", names);
	}

	static StoreItem entry(string name)
	{
		StoreItem item = EngineHost.ActiveObjects().Select(o => o.GetComponent<StoreItem>()).First(i => i != null && i.itemNameText.text == name);
		// CanBuy is refreshed on the entry and on its first upgrade, so the callers read current
		// values after changing coins or the trial answer.
		item.checkCanBuy();
		item.subItems[0].checkCanBuy();
		return item;
	}

	[Fact]
	public void TrialModeTakesStoreEntriesAwayAndThePaidAnswerGivesThemBack()
	{
		TestEngine.Reset();
		Scenes.Register();
		try
		{
			Assert.Equal("Warp Tunnel: Cave,Warp Tunnel: Spaceship,Warp Tunnel: Temple"
				+ " | Ancient Helmet,Ancient Suit,Shrouded Mask,Skin-Tight Suit,10 Gallon Hat,Wild West Get-Up"
				+ " | Gas Tank,Coffee,Skunk Juice,Slow Spice,Block-2-Gruby", trialDisabledNames(out GameManager gm));
			Assert.True(gm.trialText.gameObject.activeSelf);
			// With this many coins, price cannot be the reason a purchase is refused.
			GameObject.Find("infoHolder").GetComponent<InfoHolder>().TotalCoins = 99999;
			Assert.False(entry("Coffee").CanBuy);
			// Power Drill stays buyable in trial, while Coffee, which is in the disabled list,
			// does not.
			Assert.True(entry("Power Drill").CanBuy);
			// Upgrades are all off in trial, even for an owned item.
			Assert.False(entry("Bomb").subItems[0].CanBuy);
			Assert.Equal("UPGRADES NOT AVAILABLE IN TRIAL VERSION", entry("Bomb").subItems[0].itemDescriptionText.text);

			TrialCheck.SetAnswerForTests(false);
			Assert.Equal(" |  | ", trialDisabledNames(out gm));
			// The paid answer also hides the game scene's trial notice.
			Assert.False(gm.trialText.gameObject.activeSelf);
			Assert.True(entry("Coffee").CanBuy);
			Assert.True(entry("Bomb").subItems[0].CanBuy);
			Assert.Equal("Cluster bombs!", entry("Bomb").subItems[0].itemDescriptionText.text);
		}
		finally
		{
			TrialCheck.SetAnswerForTests(true);
		}
	}

	/// <summary>Runs an action in the Update of a frame, as a screen's own Update would.</summary>
	class DuringUpdate : MonoBehaviour
	{
		/// <summary>
		/// Set by a test; Update runs it in the next frame and clears it, so it fires only once.
		/// </summary>
		public System.Action act;

		void Update()
		{
			act?.Invoke();
			act = null;
		}
	}

	static void pressConfirm()
	{
		// Return is held for exactly one frame, which counts as a single press.
		Input.SetKey("Return", true);
		EngineHost.RunFrame();
		Input.SetKey("Return", false);
	}

	[Fact]
	public void ARunsEndShowsEachNewUnlockAndConfirmMovesOnToTheEndScreen()
	{
		TestEngine.Reset();
		Scenes.Register();
		EngineHost.LoadScene("scene");
		EngineHost.RunFrame();
		GameManager gm = GameObject.Find("gameManager").GetComponent<GameManager>();
		UnlockDisplayScript display = gm.unlockDisplayObject.GetComponent<UnlockDisplayScript>();
		// Past the first two thresholds, 545 and 1831.
		gm.TotalDistance = 1900;
		gm.killPlayer("lava", false);
		// One frame lets the end-of-run handling bring up the first of the two unlocks.
		EngineHost.RunFrame();
		Assert.True(display.gameObject.activeSelf);
		Assert.Equal("CONVEYOR BELTS", display.nameText.text);
		Assert.Equal("new material!", display.updateTypeText.text);
		Assert.Equal("we invented something for you!", display.introText.text);
		Assert.Equal("They should help you get moving.", display.infoText.text);
		Assert.Equal("UNLOCK_CONVEYOR", display.unlockSprite.SpriteName);

		// Confirm moves on to the second unlock instead of closing the display.
		pressConfirm();
		Assert.Equal("BOUNCE-SHROOMS", display.nameText.text);
		// Shown again from inside a frame whose confirm press belongs to the screen before.
		new GameObject("opener").AddComponent<DuringUpdate>().act = gm.UnlockManager.setDisplay;
		pressConfirm();
		Assert.True(display.gameObject.activeSelf);
		// The second unlock is still shown rather than skipped, so that confirm press did not move
		// it on.
		Assert.Equal("BOUNCE-SHROOMS", display.nameText.text);

		pressConfirm();
		// Confirm on the last unlock closes the display and brings up the end screen.
		Assert.False(display.gameObject.activeSelf);
		Assert.True(gm.endScreenObject.activeSelf);
	}

	[Fact]
	public void TheTrialPopUpClosesOnConfirmCancelOrItsButtonButNotOnThePressThatOpenedIt()
	{
		TestEngine.Reset();
		TrialPopUp popUp = new GameObject("trialPopUp").AddComponent<TrialPopUp>();
		popUp.inputHelper = popUp.gameObject.AddComponent<InputHelper>();
		// reset() puts the pop-up up, and the asserts below check that it closes.
		popUp.reset();
		Input.SetKey("Escape", true);
		EngineHost.RunFrame();
		Input.SetKey("Escape", false);
		// A single frame of Escape closes it.
		Assert.False(popUp.gameObject.activeSelf);

		popUp.reset();
		EngineHost.RunFrame();
		popUp.closeButtonPressed();
		Assert.False(popUp.gameObject.activeSelf);

		DuringUpdate screenBehind = new GameObject("screenBehind").AddComponent<DuringUpdate>();
		screenBehind.act = popUp.reset;
		pressConfirm();
		// The press that caused reset() during its own frame does not also close the pop-up.
		Assert.True(popUp.gameObject.activeSelf);
		// The press that closes it finds it still up in the Updates of that frame.
		bool heldStill = false;
		screenBehind.act = () => heldStill = popUp.gameObject.active;
		pressConfirm();
		Assert.False(popUp.gameObject.activeSelf);
		Assert.True(heldStill);
	}

	[Fact]
	public void InTrialARunsEndShowsThePopUpAfterEnoughRoundsOrAHighScoreAtItsOdds()
	{
		TestEngine.Reset();
		PlayerPrefs.SetInt("TOTAL_DIST", 30);
		PlayerPrefs.SetInt("BEST_DISTANCE_0", 30);
		Scenes.Register();
		EngineHost.LoadScene("scene");
		EngineHost.RunFrame();
		GameManager gm = GameObject.Find("gameManager").GetComponent<GameManager>();
		TrialPopUp popUp = gm.trialPopUp;
		// Sets the pop-up's three rules, ends a run, records whether the pop-up came up, then
		// closes it and runs a frame so the next call starts with it down.
		bool shownAtRunsEnd(int roundsBeforeShowing, int highScoreToAlwaysShow, float chanceOfShowing)
		{
			popUp.roundsBeforeShowing = roundsBeforeShowing;
			popUp.highScoreToAlwaysShow = highScoreToAlwaysShow;
			popUp.chanceOfShowing = chanceOfShowing;
			gm.killPlayer("lava", false);
			bool shown = popUp.gameObject.activeSelf;
			popUp.closeButtonPressed();
			EngineHost.RunFrame();
			return shown;
		}
		// The round thresholds below are set relative to this count.
		int played = gm.InfoHolder.NumRoundsPlayedThisTime;
		try
		{
			// The best distance is 30.
			Assert.False(shownAtRunsEnd(played + 1, 31, 1));
			Assert.True(shownAtRunsEnd(played, 31, 1));
			// A high-score setting equal to the best of 30 shows it even when rounds are short.
			Assert.True(shownAtRunsEnd(played + 1, 30, 1));
			// A chance of 0 keeps it hidden even though both the rounds and the score would
			// qualify.
			Assert.False(shownAtRunsEnd(played, 30, 0));
			// GameManager asks the store again while no run is on.
			TrialCheck.SetAnswerForTests(false);
			EngineHost.RunFrame();
			// With the paid answer the pop-up no longer shows, even at the settings that showed it
			// before.
			Assert.False(shownAtRunsEnd(played, 30, 1));
		}
		finally
		{
			TrialCheck.SetAnswerForTests(true);
		}
	}
}
