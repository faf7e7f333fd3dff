using UnityEngine;
using Xunit;

/// <summary>
/// A run through the host's scenes: the welcome picture, the tutorial, a run, a revive,
/// the end of a run and what is saved, then play again and a new start of the program.
/// </summary>
public class RunTests
{
	/// <summary>Puts something on the tile dx, dy tiles from the player's: a tile type and a coin.</summary>
	static void place(GameManager gm, int dx, int dy, int type, int coin = 0)
	{
		Tile t = gm.Grid[gm.Player.CurTile.x + dx][gm.Player.CurTile.y + dy];
		t.type = (sbyte)type;
		t.hasCoin = (byte)coin;
		t.checkSprite = true;
	}

	/// <summary>Lava under the feet, or spikes at them, and the death played out.</summary>
	static void die(GameManager gm, bool lava)
	{
		place(gm, 0, lava ? 1 : 0, lava ? 50 : -50);
		TestEngine.Do("run 30");
	}

	static int confetti()
	{
		int n = 0;
		foreach (GameObject go in EngineHost.ActiveObjects())
		{
			n += go.GetComponent<Confetti>() != null ? 1 : 0;
		}
		return n;
	}

	[Fact]
	public void WelcomePictureHoldsTheWorldAfterASecondTogglesTheStoreButtonAndClears()
	{
		GameManager gm = TestEngine.StartGame(30);
		TestEngine.Do("run 10");
		Vector2 worm = gm.Worm.Pos;
		TestEngine.Do("run 40");
		Assert.NotEqual(worm, gm.Worm.Pos);
		TestEngine.Do("run 20");
		worm = gm.Worm.Pos;
		TestEngine.Do("run 20");
		Assert.Equal(worm, gm.Worm.Pos);
		string screen = Program.ScreenText();
		Assert.Contains("pictures: welcomePicWindows", screen);
		Assert.Contains("text introText(Clone): Best Distance:", screen);
		Assert.Contains("text introText(Clone): 30m", screen);
		Assert.Contains("buttons: introStoreButton (BUTTON_HEAVY_UP)", screen);

		TestEngine.Do("press Left");
		Assert.Contains("introStoreButton (BUTTON_HEAVY_SELECTED_UP)", Program.ScreenText());
		TestEngine.Do("press Down");
		Assert.Contains("introStoreButton (BUTTON_HEAVY_UP)", Program.ScreenText());
		Assert.False(gm.SM.musicSource.isPlaying);

		TestEngine.Do("press Right", "run 1");
		screen = Program.ScreenText();
		Assert.DoesNotContain("pictures:", screen);
		Assert.DoesNotContain("introStoreButton", screen);
		Assert.Contains("text hudGrubyText: x 0", screen);
		Assert.Contains("text hudDistanceText: 0 m.", screen);
		Assert.True(gm.SM.musicSource.isPlaying);
	}

	/// <summary>A tap clears the picture only once it has been up 1.4 s; a swipe at any time.</summary>
	[Fact]
	public void ATapClearsTheWelcomePictureOnlyAfterItsFirstSecondsASwipeAtOnce()
	{
		GameManager gm = TestEngine.StartGame(30);
		TestEngine.Do("run 60", "tap");
		Assert.True(gm.InfoHolder.ShowingWelcomePic);
		TestEngine.Do("run 30", "tap");
		Assert.False(gm.InfoHolder.ShowingWelcomePic);

		gm = TestEngine.StartGame(30);
		TestEngine.Do("run 5", "swipe right");
		Assert.False(gm.InfoHolder.ShowingWelcomePic);
		Assert.Contains("text hudDistanceText: 0 m.", Program.ScreenText());
	}

	[Fact]
	public void FirstPlaysGoThroughTheTutorialAndTheWormComesAtItsEnd()
	{
		GameManager gm = TestEngine.StartGame();
		TestEngine.Do("run 5");
		string screen = Program.ScreenText();
		Assert.DoesNotContain("pictures:", screen);
		Assert.Contains("text introText(Clone): Hi Zeke.", screen);
		Assert.Contains("text introText(Clone): Arrows or Swipe", screen);
		Assert.Contains("text introText(Clone): To move.", screen);
		Assert.Contains("text hudGrubyText: x 0", screen);
		Assert.False(gm.usingWorm);

		// In place of the walk through it (a thousand frames), room by room along row 12, where
		// its last hall runs, to the room that ends the intro.
		for (int i = 0; i < 24 && !gm.MapManager.IntroDone; i++)
		{
			gm.Player.Pos += new Vector2(12 * 24, 0);
			TestEngine.Do("run 1");
		}
		Assert.True(gm.MapManager.IntroDone);
		Assert.True(gm.usingWorm);
		// Three rooms behind.
		Assert.Equal(gm.Player.CurRoom.x - 3, (int)(gm.Worm.Pos.x / (12 * 24)));
		screen = Program.ScreenText();
		Assert.Contains("text introText(Clone): And watch out", screen);
		Assert.Contains("text introText(Clone): for the worm.", screen);
	}

	[Fact]
	public void ARunCountsCoinsBlueCoinsAndAGiantCoinAndAnItemTakesEffectWithItsIcon()
	{
		GameManager gm = TestEngine.StartGame(30);
		TestEngine.Do("run 30");
		place(gm, 3, 0, 0, 1);
		place(gm, 5, 0, 0, 2);
		place(gm, 8, -1, Tile.TileType.ITEM_GAS);
		place(gm, 12, -1, Tile.TileType.GIANT_COIN);
		TestEngine.Do("hold Right 40");
		Assert.Equal(6, gm.CoinsCollected);
		Assert.IsType<GasTank>(gm.CurItem);
		Assert.True(gm.Player.HasGasTank);
		Assert.Single(GameObject.FindGameObjectsWithTag("itemIcon"));
		TestEngine.Do("run 100");
		Assert.Equal(36, gm.CoinsCollected);
		Assert.Contains("text hudGrubyText: x 36", Program.ScreenText());
	}

	/// <summary>A revive costs 75 coins, the next one 150; end run goes on to the end screen.</summary>
	[Fact]
	public void DeathWithEnoughCoinsOffersARevivePaidFromTheRunsCoinsAndTheWormIsStunned()
	{
		GameManager gm = TestEngine.StartGame(30);
		TestEngine.Do("press Right", "press Down", "run 20");
		gm.CoinsCollected = 300;
		die(gm, true);
		string screen = Program.ScreenText();
		Assert.Contains("text reviveText: Spend 75 to revive?", screen);
		Assert.Contains("text reviveGrubyText: x 300", screen);
		Assert.Contains("buttons: endRunButton (BUTTON_HEAVY_UP), reviveButton (BUTTON_HEAVY_SELECTED_UP)", screen);

		place(gm, 0, 1, 1);
		TestEngine.Do("press Return", "run 1");
		Assert.Equal("game", gm.GameState);
		Assert.Equal(225, gm.CoinsCollected);
		Assert.True(gm.Worm.StunnedTimer > 4);
		screen = Program.ScreenText();
		Assert.Contains("text hudGrubyText: x 225", screen);

		TestEngine.Do("run 130");
		die(gm, false);
		Assert.Contains("text reviveText: Spend 150 to revive?", Program.ScreenText());
		TestEngine.Do("press Left", "press Return", "run 1");
		Assert.False(gm.reviveScreenObject.activeSelf);
		Assert.Equal(225, gm.InfoHolder.TotalCoins);
	}

	[Fact]
	public void ACrumblePointOfTheWormsHeadOnThePlayersTilePushesThePlayerAway()
	{
		GameManager gm = TestEngine.StartGame(30);
		TestEngine.Do("press Right", "press Down", "run 20");
		Worm worm = gm.Worm;
		worm.StunnedTimer = 10;
		worm.Angle = -2.166f;
		worm.Segments[0].angle = worm.Angle;
		// The first crumble point is 115 px from the head, 1.19 rad off its heading: here the head
		// is down and to the left of the player, whose tile that point falls on.
		float cut = worm.Angle + 1.1938052f;
		worm.Pos = gm.Player.Pos - new Vector2(Mathf.Cos(cut), Mathf.Sin(cut)) * 115;
		float velX = gm.Player.Vel.x;
		TestEngine.Do("run 1");
		Assert.True(gm.Player.Vel.x - velX > 100);
	}

	[Fact]
	public void FinalDeathShowsTheCaptionTheScoresAndTheAwardAndSavesTheRun()
	{
		GameManager gm = TestEngine.StartGame(30);
		TestEngine.Do("run 30");
		place(gm, 3, 0, 0, 1);
		place(gm, 4, 0, 0, 2);
		TestEngine.Do("press Right", "run 20", "press Down", "run 20");
		die(gm, true);
		string screen = Program.ScreenText();
		Assert.Contains("text endDistanceText: " + gm.Distance + "m", screen);
		Assert.Contains("text endGrubyText: and 6", screen);
		// The award box slides in from the right.
		Assert.Equal("MOST GRUBIES EVER\nCOLLECTED", gm.endGameAward.textObject.text);
		Assert.Contains("caption: DEATH_TEXT_BURNED", screen);
		Assert.Contains("buttons: spendButton (BUTTON_HEAVY_UP), playButton (BUTTON_HEAVY_SELECTED_UP)", screen);

		PlayerPrefs.Path = PlayerPrefs.Path;
		Assert.Equal(30, PlayerPrefs.GetInt("BEST_DISTANCE_0"));
		Assert.Equal(gm.Distance, PlayerPrefs.GetInt("BEST_DISTANCE_1"));
		Assert.Equal(30 + gm.Distance, PlayerPrefs.GetInt("TOTAL_DIST"));
		Assert.Equal(6, PlayerPrefs.GetInt("TOTAL_COINS"));
		Assert.Equal(6, PlayerPrefs.GetInt("BEST_COINS"));
		Assert.Equal(1, PlayerPrefs.GetInt("DEATHS_IN_AREA_1"));
	}

	[Fact]
	public void PlayAgainStartsANewRunAndANewStartShowsTheSavedBestOnTheSign()
	{
		GameManager gm = TestEngine.StartGame(30);
		TestEngine.Do("press Right", "press Down", "run 20");
		gm.Distance = 31;
		die(gm, false);
		Assert.Contains("caption: DEATH_TEXT_IMPALED", Program.ScreenText());
		TestEngine.Do("press Return", "run 1");
		string screen = Program.ScreenText();
		Assert.Equal("game", gm.GameState);
		Assert.Contains("text hudDistanceText: 0 m.", screen);
		Assert.Contains("text introText(Clone): 31m", screen);
		Assert.DoesNotContain("caption:", screen);
		Assert.DoesNotContain("endDistanceText", screen);

		PlayerPrefs.Path = PlayerPrefs.Path;
		EngineHost.Reset();
		Scenes.Register();
		EngineHost.LoadScene("scene");
		TestEngine.Do("run 30");
		screen = Program.ScreenText();
		Assert.Contains("pictures: welcomePicWindows", screen);
		Assert.Contains("text introText(Clone): Best Distance:", screen);
		Assert.Contains("text introText(Clone): 31m", screen);
	}

	/// <summary>Passing a best of 10 or more throws confetti (and stuns the worm) once a run; a
	/// smaller best gives none.</summary>
	[Fact]
	public void BeatingTheBestThrowsConfettiOnceAndOnlyForABestOfTenOrMore()
	{
		GameManager gm = null;
		int thrown = 0;
		foreach (int best in new[] { 9, 10 })
		{
			gm = TestEngine.StartGame(best);
			gm.skipTutorial = true;
			TestEngine.Do("run 20", "press Right");
			gm.Distance = best;
			// Past the start's checkpoint room, which doesn't score, into the next.
			TestEngine.Do("run 60");
			Assert.Equal(best + 1, gm.Distance);
			thrown = confetti();
			Assert.Equal(best >= 10, thrown > 0);
			Assert.Equal(best >= 10, gm.Worm.StunnedTimer > 0);
		}
		TestEngine.Do("run 70");
		Assert.Equal(12, gm.Distance);
		Assert.True(confetti() <= thrown);
	}

	/// <summary>Missions finished in the run are shown first; the award after them still tells
	/// of this run.</summary>
	[Fact]
	public void TheAwardAfterTheMissionScreensIsThisRunsOwn()
	{
		GameManager gm = TestEngine.StartGame(30);
		TestEngine.Do("run 30");
		for (int i = 2; i < 14; i++)
		{
			place(gm, i, 0, 0, 2);
		}
		TestEngine.Do("press Right", "run 40", "press Down", "run 20");
		Assert.Equal(60, gm.CoinsCollected);
		die(gm, true);
		TestEngine.Do("click missionEndContinueButton", "click missionEndContinueButton", "click missionsContinueButton");
		Assert.True(gm.endScreenObject.activeSelf);
		Assert.Equal("MOST GRUBIES EVER\nCOLLECTED", gm.endGameAward.textObject.text);
	}
}
