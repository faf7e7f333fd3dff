/*
 * Checks mission components and MissionManager against a GameManager made by newGame, whose
 * objects are set inactive so no frame runs their scripts. Component tests set counters such as
 * BombsEaten, NumRevivesThisRun, CoinsCollected and MapManager.CurArea by hand and call update
 * directly; mission tests go through addNewMission, checkForNewMissions and MM.update, and
 * end-screen and reset tests walk the resulting lists.
 */
using UnityEngine;
using Xunit;

public class MissionTests
{
	// A GameManager whose Start never runs (its object is inactive), with what setMissions and a
	// completion touch: the sprite manager's tile size, the notification prefab and the GUI camera.
	static GameManager newGame()
	{
		GameManager gm = new GameObject("gm").AddComponent<GameManager>();
		gm.gameObject.SetActive(false);
		gm.spriteManager = new GameObject("sprites").AddComponent<SpriteManager>();
		gm.spriteManager.gameObject.SetActive(false);
		gm.spriteManager.TileSize = 24;
		// Named box so that a copy made through Scene.clone is named box(Clone), the name the
		// completion test looks for.
		GameObject box = GameObject.CreatePrefab("box");
		MissionCompleteNotification notification = box.AddComponent<MissionCompleteNotification>();
		notification.nameText = box.AddComponent<tk2dTextMesh>();
		notification.iconSprite = box.AddComponent<tk2dSprite>();
		gm.missionNotificationBoxPrefab = box;
		new GameObject("cameraGUI");
		gm.MM = new MissionManager(gm, null, 0, null);
		return gm;
	}

	static Mission bomberMission(string name, int level)
	{
		Mission mission = new Mission(name, "Bomb the Worm.", MissionIcon.MISSION_ICON_MISC, level);
		// Minimum 1 with no maximum: the mission completes once one bomb has been eaten.
		mission.addComponent(new SingleValueMissionComponent(1, -1, SingleValueMissionComponent.Type.BOMBS_EATEN, false));
		return mission;
	}

	[Fact]
	public void MinMustBeReachedAndMaxNotPassedWhileMinusOneIsNoBound()
	{
		TestEngine.Reset();
		GameManager gm = newGame();
		// At 1 bomb the minimum of 2 fails and 1 revive is within the maximum of 1; at 2 and 2
		// both results flip.
		MissionComponent atLeastTwoBombs = new SingleValueMissionComponent(2, -1, SingleValueMissionComponent.Type.BOMBS_EATEN, false);
		MissionComponent atMostOneRevive = new ReviveMissionComponent(-1, 1);

		gm.BombsEaten = 1;
		gm.NumRevivesThisRun = 1;
		Assert.False(atLeastTwoBombs.update(gm));
		Assert.True(atMostOneRevive.update(gm));

		gm.BombsEaten = 2;
		gm.NumRevivesThisRun = 2;
		Assert.True(atLeastTwoBombs.update(gm));
		Assert.False(atMostOneRevive.update(gm));
	}

	[Fact]
	public void GrubiesCountOnlyGainsInTheirAreaAndStartOverEachRun()
	{
		TestEngine.Reset();
		GameManager gm = newGame();
		// No minimum, at most 10 grubies gained in area 2.
		MissionComponent underTenInCave = new GrubyMissionComponent(-1, 10, 2);

		gm.MapManager.CurArea = 1;
		gm.CoinsCollected = 30;
		Assert.True(underTenInCave.update(gm));

		gm.MapManager.CurArea = 2;
		// Coins counted while in area 1 are ignored: 41 - 30 = 11 gained in area 2 passes the
		// maximum.
		gm.CoinsCollected = 41;
		Assert.False(underTenInCave.update(gm));
		// Paying for a revive doesn't give collected grubies back.
		gm.CoinsCollected = 0;
		Assert.False(underTenInCave.update(gm));

		underTenInCave.reset();
		Assert.True(underTenInCave.update(gm));
	}

	[Fact]
	public void TimerCountsOnlyTimeInItsAreaAsADeadline()
	{
		TestEngine.Reset();
		GameManager gm = newGame();
		// No minimum, at most 1 second spent in area 2.
		MissionComponent secondInCave = new TimerMissionComponent(-1, 1, 2);

		gm.MapManager.CurArea = 1;
		for (int i = 0; i < 120; ++i)
		{
			EngineHost.RunFrame();
			Assert.True(secondInCave.update(gm));
		}
		gm.MapManager.CurArea = 2;
		// At the default FrameStep of 1/60 s, 120 frames in area 1 don't count, and 61 frames in
		// area 2 pass one second.
		for (int i = 0; i < 61; ++i)
		{
			EngineHost.RunFrame();
			secondInCave.update(gm);
		}
		Assert.False(secondInCave.update(gm));
	}

	[Fact]
	public void MissionCompletesOnlyWhenAllComponentsHoldInOneUpdate()
	{
		TestEngine.Reset();
		GameManager gm = newGame();
		Mission mission = new Mission("Cave Bomber", "Bomb the Worm in the Cave without reviving.", MissionIcon.MISSION_ICON_MISC, 1);
		mission.addComponent(new ReviveMissionComponent(-1, 0));
		mission.addComponent(new SingleValueMissionComponent(1, -1, SingleValueMissionComponent.Type.BOMBS_EATEN, false));
		// Last, so it is only reached if every component is updated even after one fails.
		mission.addComponent(new AreaMissionComponent(2, false));
		gm.MM.addNewMission(mission);
		gm.MM.checkForNewMissions();

		gm.MapManager.CurArea = 2;
		// First update: the area is reached but no bomb is eaten. Second: the bomb counts but the
		// revive breaks the maximum of 0.
		gm.MM.update();
		gm.MapManager.CurArea = 3;
		gm.BombsEaten = 1;
		gm.NumRevivesThisRun = 1;
		gm.MM.update();
		Assert.Empty(gm.MM.CompletedMissionsThisRound);

		// The Cave stays reached after leaving it.
		gm.NumRevivesThisRun = 0;
		gm.MM.update();
		Assert.Same(mission, Assert.Single(gm.MM.CompletedMissionsThisRound));
		Assert.NotNull(GameObject.Find("box(Clone)"));
		Assert.True(gm.MM.isMissionComplete("Cave Bomber"));
	}

	[Fact]
	public void CompletionIsSavedAndSetMissionsSkipsItAfterARestart()
	{
		TestEngine.Reset();
		GameManager gm = newGame();
		gm.MM.addNewMission(bomberMission("Worm Bomber 1", 1));
		gm.MM.checkForNewMissions();
		gm.BombsEaten = 1;
		gm.MM.update();

		// A restart: the save is read again from its file, and a new game sets its missions.
		PlayerPrefs.Path = PlayerPrefs.Path;
		gm = newGame();
		gm.setMissions();
		Assert.Contains(gm.MM.NewMissions, m => m.Name == "Get 50");
		Assert.DoesNotContain(gm.MM.NewMissions, m => m.Name == "Worm Bomber 1");
		// CompletedMissions holds the names read back from the save.
		Assert.Equal(new[] { "Worm Bomber 1" }, gm.MM.CompletedMissions);
	}

	[Fact]
	public void ResetAllMissionsStartsTheSetOver()
	{
		TestEngine.Reset();
		GameManager gm = newGame();
		gm.MM.addNewMission(bomberMission("Worm Bomber 1", 1));
		gm.MM.checkForNewMissions();
		gm.BombsEaten = 1;
		gm.MM.update();

		gm.MM.resetAllMissions();
		Assert.Empty(gm.MM.CurMissions);
		Assert.Empty(gm.MM.CompletedMissions);
		PlayerPrefs.Path = PlayerPrefs.Path;
		Assert.False(gm.MM.isMissionComplete("Worm Bomber 1"));
		gm.setMissions();
		Assert.Contains(gm.MM.NewMissions, m => m.Name == "Worm Bomber 1");
	}

	[Fact]
	public void EndScreenWalksTheFinishedListAndTheNextLevelComesWhenOneIsDone()
	{
		TestEngine.Reset();
		GameManager gm = newGame();
		Mission first = bomberMission("A", 1);
		Mission second = bomberMission("B", 1);
		Mission nextLevel = bomberMission("C", 2);
		gm.MM.addNewMission(first);
		gm.MM.addNewMission(second);
		gm.MM.addNewMission(nextLevel);
		gm.MM.checkForNewMissions();
		// Only the level 1 missions become current; C waits in NewMissions.
		Assert.Equal(new[] { first, second }, gm.MM.CurMissions);

		gm.BombsEaten = 1;
		gm.MM.update();
		// Both finish in the same update, kept in order, and each advanceEndScreen takes the first
		// off the list.
		Assert.Equal(new[] { first, second }, gm.MM.CompletedMissionsThisRound);
		gm.MM.advanceEndScreen();
		Assert.Same(second, Assert.Single(gm.MM.CompletedMissionsThisRound));
		gm.MM.advanceEndScreen();
		Assert.Empty(gm.MM.CompletedMissionsThisRound);

		// With level 1 all done, the next check makes C current and leaves NewMissions empty.
		gm.MM.checkForNewMissions();
		Assert.Same(nextLevel, Assert.Single(gm.MM.CurMissions));
		Assert.Empty(gm.MM.NewMissions);
	}
}
