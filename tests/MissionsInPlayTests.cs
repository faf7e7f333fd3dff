/*
 * Drives the whole game through TestEngine to check missions and unlocks across runs and restarts.
 * startWith resets the host, saves a total distance, a best distance and a count of temple deaths,
 * then start reloads the scene on those prefs and clears the welcome picture; burn ends a run in
 * lava. The tests set counters on the GameManager, end the run, then read the screen text, the
 * award text, grid tiles or a fresh start to see what was shown and what was kept.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MissionsInPlayTests
{
	/// <summary>Opens the game scene on the saved data as it stands (a new start) and clears the
	/// welcome picture.</summary>
	static GameManager start()
	{
		GameManager gm = TestEngine.Restart();
		TestEngine.Do("press Return", "run 1");
		return gm;
	}

	static GameManager startWith(int totalDistance, int templeDeaths = 0)
	{
		// The prefs are saved before start() so the scene it loads reads them.
		TestEngine.Reset();
		PlayerPrefs.SetInt("TOTAL_DIST", totalDistance);
		PlayerPrefs.SetInt("BEST_DISTANCE_0", 30);
		// With 2 saved here, the spikes test needs only one more temple death to reach three.
		PlayerPrefs.SetInt("DEATHS_IN_AREA_4", templeDeaths);
		PlayerPrefs.Save();
		return start();
	}

	/// <summary>The player burns in lava; with too few grubies to revive, the run ends.</summary>
	static void burn(GameManager gm)
	{
		gm.Player.startDeath("lava");
		TestEngine.Do("run 25");
		Assert.Equal("gameOver", gm.GameState);
	}

	[Fact]
	public void AMissionDoneInARunIsNotifiedWalkedThroughAfterTheRunAndStaysDoneAfterANewStart()
	{
		GameManager gm = startWith(30);
		// The worm eats a bomb.
		gm.BombsEaten = 1;
		// One step is enough for the bomb count to complete Worm Bomber 1 and show its notice.
		TestEngine.Do("run 1");
		Assert.Contains("text missionDoneText: Worm Bomber 1", Program.ScreenText());

		burn(gm);
		string screen = Program.ScreenText();
		Assert.Contains("text missionName: Worm Bomber 1", screen);
		Assert.Contains("text missionDescription: Bomb the Worm.", screen);
		// The mission screen comes before the end screen, so no distance is shown yet.
		Assert.DoesNotContain("endDistanceText", screen);
		TestEngine.Do("press Return", "run 1");
		Assert.Contains("text pauseMissions: Missions done: 1/118 / Collect 50 grubies. / Have a close call", Program.ScreenText());
		TestEngine.Do("click missionsContinueButton");
		Assert.Contains("text endDistanceText: 0m", Program.ScreenText());
		// The award tells of this run, not of one before it.
		Assert.Equal("MOST GRUBIES EVER\nCOLLECTED", gm.endGameAward.textObject.text);

		// A new start reloads from saved prefs; the finished mission stays done and is gone from
		// the pause list.
		start();
		TestEngine.Do("press Escape", "run 1");
		screen = Program.ScreenText();
		Assert.Contains("text pauseMissions: Missions done: 1/118 / Collect 50 grubies. 0/50", screen);
		Assert.DoesNotContain("Bomb the Worm.", screen);
	}

	[Fact]
	public void AMissionDoneLeavesTheOtherMissionsOfLikeNamesWaiting()
	{
		startWith(30);
		PlayerPrefs.SetInt("MISSION_CAVE_DASH", 1);
		PlayerPrefs.SetInt("MISSION_TIME_DASH_4", 1);
		PlayerPrefs.Save();
		GameManager gm = start();
		string[] waiting = gm.MM.CurMissions.Concat(gm.MM.NewMissions).Select(m => m.Description).ToArray();
		Assert.DoesNotContain("Collect 50 grubies in 30 seconds in the Cave.", waiting);
		Assert.Contains("Complete the Cave in uner 90 seconds.", waiting);
		Assert.DoesNotContain("Collect 150 grubies in 50 seconds", waiting);
		Assert.Contains("Collect 180 grubies in 60 seconds.", waiting);
	}

	[Fact]
	public void FinishingEveryMissionShowsItsScreenAndContinueStartsTheSetOverBeforeAWaitingUnlock()
	{
		GameManager gm = startWith(30);
		// All but one mission done.
		gm.MM.NewMissions.Clear();
		// Only Worm Bomber 1 is left, so the bomb completes the whole set; TotalDistance 545 makes
		// this run also end in the CONVEYOR BELTS unlock checked below.
		gm.MM.CurMissions.RemoveAll(m => m.Name != "Worm Bomber 1");
		gm.BombsEaten = 1;
		gm.TotalDistance = 545;
		burn(gm);
		TestEngine.Do("press Return", "run 1");
		Assert.Contains("buttons: continueButton", Program.ScreenText());

		TestEngine.Do("press Return", "run 1");
		Assert.Contains("text unlockName: CONVEYOR BELTS", Program.ScreenText());
		// Continuing starts the set over before the unlock shows: six current missions, none
		// completed, and a new start agrees.
		Assert.Equal(6, gm.MM.CurMissions.Count);
		Assert.Empty(gm.MM.CompletedMissions);
		TestEngine.Do("press Return", "run 1");
		Assert.Contains("text endDistanceText: 0m", Program.ScreenText());
		Assert.False(start().MM.isMissionComplete("Worm Bomber 1"));
	}

	[Fact]
	public void AnUnlockIsShownAfterTheRunToldByTheAwardAndPlacedInTheNextStartRoom()
	{
		GameManager gm = startWith(1829);
		// Raising the saved 1829 to 1831 during the run makes its end show the BOUNCE-SHROOMS
		// unlock.
		gm.TotalDistance = 1831;
		burn(gm);
		Assert.Contains("text unlockName: BOUNCE-SHROOMS", Program.ScreenText());

		TestEngine.Do("press Return", "run 1");
		Assert.Contains("text endDistanceText: 0m", Program.ScreenText());
		Assert.Equal("Bounce-shrooms\nwill send you\ninto the air if\nyou touch them.", gm.endGameAward.textObject.text);

		TestEngine.Do("click playButton");
		tilePos room = gm.Player.CurRoom;
		// Rooms are 12 tiles wide, so this reads a fixed tile offset from the start room's corner,
		// e.g. room (0, 1) gives grid[32][21]; type 52 there is the showcase.
		Assert.Equal(52, gm.Grid[room.x * 12 + 32][room.y * 12 + 9].type);
		// Only once.
		burn(gm);
		TestEngine.Do("click playButton");
		Assert.NotEqual(52, gm.Grid[room.x * 12 + 32][room.y * 12 + 9].type);
	}

	[Fact]
	public void TheThirdFinalDeathInTheTempleUnlocksSpikesWhileUnlocksFromEarlierSessionsAreJustOn()
	{
		GameManager gm = startWith(600, 2);
		Assert.True(gm.UnlockManager.Unlocks[0].unlocked);
		Assert.False(gm.UnlockManager.Unlocks[1].unlocked);
		Assert.False(gm.UnlockManager.SpikesUnlock.unlocked);
		// No conveyor showcase for an unlock of an earlier session.
		tilePos room = gm.Player.CurRoom;
		// Unlocks already on at load get no showcase tile at this offset.
		Assert.NotEqual(56, gm.Grid[room.x * 12 + 5][room.y * 12 + 10].type);

		// Area 4 makes this death count in DEATHS_IN_AREA_4, the third one.
		gm.MapManager.CurArea = 4;
		burn(gm);
		Assert.Contains("text unlockName: SPIKES", Program.ScreenText());
		TestEngine.Do("press Return", "run 1");
		Assert.Equal("Don't touch\nspikes.", gm.endGameAward.textObject.text);

		Assert.True(startWith(600, 3).UnlockManager.SpikesUnlock.unlocked);
	}
}
