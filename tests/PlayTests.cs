using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Pause, beating the game, controllers and the debug keys, through the host's scenes.</summary>
public class PlayTests
{
	static int count(string name)
	{
		return EngineHost.ActiveObjects().FindAll(go => go.name == name).Count;
	}

	static bool paused()
	{
		return Program.ScreenText().Contains("text pauseTitle: PAUSED");
	}

	/// <summary>P, the pad's pause button and Escape pause a run, which stands still until the pause
	/// screen resumes it; its mute toggles are saved when the run ends and loaded at the next start.
	/// P taken by the welcome picture leaves no pause behind.</summary>
	[Fact]
	public void PauseKeysAndThePauseScreenWhoseMutesAreSaved()
	{
		GameManager gm = TestEngine.StartGame(30);
		TestEngine.Do("run 30", "press P", "run 20");
		Assert.False(paused());
		TestEngine.Do("press P");
		Assert.True(paused());
		Vector2 at = gm.Player.Pos;
		TestEngine.Do("run 10");
		Assert.Equal(at, gm.Player.Pos);
		TestEngine.Do("press Return");
		Assert.False(paused());
		TestEngine.Do("press joystick button 7");
		Assert.True(paused());
		TestEngine.Do("click soundButton", "click musicButton", "click resumeButton", "press Escape");
		Assert.True(paused());

		TestEngine.Do("click resumeButton");
		gm.killPlayer("worm", false);
		gm = TestEngine.Restart();
		Assert.True(gm.SM.muteSoundEffects);
		Assert.True(gm.SM.muteMusic);
	}

	/// <summary>At the Warp World's end the pod takes the player in with confetti, lifts off, shows
	/// the Worm Hat and the ESCAPED caption with the final hint; the next start counts the game as
	/// beaten and its hints carry the final one. The Warp World and the pod's door are reached by
	/// debug means: a warp to area 5, its distance at the end, the player put at the pod; the pod's
	/// door and lift-off times are cut short.</summary>
	[Fact]
	public void EscapePodTakesThePlayerAwayAndTheGameCountsAsBeaten()
	{
		GameManager gm = TestEngine.StartGame(30);
		gm.escapePodPrefab.GetComponent<EscapePod>().doorCloseTime = 0.25f;
		gm.escapePodPrefab.GetComponent<EscapePod>().endTime = 0.5f;
		TestEngine.Do("run 2", "press Right", "run 2");
		gm.Player.warpToArea = 5;
		TestEngine.Do("run 2");
		typeof(GameManager).GetField("distanceThisArea", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(gm, 126);
		for (int i = 0; i < 20 && GameObject.Find("escapePod(Clone)") == null; i++)
		{
			TestEngine.Do("run 5");
		}
		Transform pod = GameObject.Find("escapePod(Clone)").transform;
		float podY = pod.position.y;
		gm.Player.Pos = new Vector2(pod.position.x + gm.TotalScrollPix.x, -pod.position.y + gm.TotalScrollPix.y);
		TestEngine.Do("run 2");
		Assert.True(gm.Player.IsParalyzed);
		Assert.True(count("confetti(Clone)") > 0);
		TestEngine.Do("run 20");
		Assert.True(pod.position.y > podY);

		TestEngine.Do("run 30");
		Assert.Contains("text unlockName: Worm Hat", Program.ScreenText());
		TestEngine.Do("click unlockContinueButton");
		Assert.Contains("caption: DEATH_TEXT_ESCAPED", Program.ScreenText());
		Assert.EndsWith("faster worm.", GameObject.Find("awardText").GetComponent<tk2dTextMesh>().text);
		Assert.Equal(1, PlayerPrefs.GetInt("HAS_BEATEN_GAME"));
		Assert.Equal(1, PlayerPrefs.GetInt("COSTUMES_0_PURCHASED"));

		gm = TestEngine.Restart();
		Assert.True(gm.MapManager.HasBeatenGame);
		gm.endGameAward.forceFinalMessage = true;
		gm.endGameAward.reset(3, 0, 10);
		Assert.EndsWith("faster worm.", gm.endGameAward.textObject.text);
	}

	/// <summary>Going from or to no pads shows the notification, the last one pulled out pauses the
	/// run; a second pad shows none, and the other pad's mapping pauses on its own button.</summary>
	[Fact]
	public void PluggingInAndPullingOutPads()
	{
		TestEngine.StartGame(30);
		TestEngine.Do("run 30", "press Right", "joysticks Xbox Controller", "run 10");
		Assert.Equal(1, count("controllerNotificationPopUp(Clone)"));
		TestEngine.Do("joysticks Xbox Controller,Sony PLAYSTATION(R)3 Controller", "run 10");
		Assert.Equal(1, count("controllerNotificationPopUp(Clone)"));
		Assert.False(paused());
		TestEngine.Do("joysticks", "run 10");
		Assert.Equal(2, count("controllerNotificationPopUp(Clone)"));
		Assert.True(paused());

		TestEngine.Do("click resumeButton", "joysticks Sony PLAYSTATION(R)3 Controller", "run 10", "press joystick button 7");
		Assert.False(paused());
		TestEngine.Do("press joystick button 3");
		Assert.True(paused());
	}

	/// <summary>With the debug option each key does its part: ; ' . / push up-left, up-right,
	/// down-left, down-right; T logs the tile pools; L stops the worm; K gives the backer costumes;
	/// C throws confetti; M brings the next missions; R starts over. (Space's full map takes
	/// seconds to build, so it is tried through the host only.)</summary>
	[Fact]
	public void DebugKeys()
	{
		List<string> log = new List<string>();
		GameManager gm = TestEngine.StartGame(30);
		gm.allowDebugCommands = true;
		EngineHost.Log = log.Add;
		TestEngine.Do("run 30", "press Right", "run 10");
		string[] keys = { "Semicolon", "Quote", "Period", "Slash" };
		for (int i = 0; i < 4; i++)
		{
			TestEngine.Do("press " + keys[i]);
			Assert.Equal(i % 2 == 0 ? -1 : 1, Math.Sign(gm.Player.Vel.x));
			Assert.Equal(i < 2 ? -1 : 1, Math.Sign(gm.Player.Vel.y));
		}

		TestEngine.Do("press T");
		Assert.Contains(log, line => line.StartsWith("total: "));
		TestEngine.Do("press L");
		Assert.False(gm.usingWorm);
		TestEngine.Do("press K");
		Assert.Equal(1, PlayerPrefs.GetInt("COSTUMES_1_PURCHASED") * PlayerPrefs.GetInt("COSTUMES_2_PURCHASED"));
		TestEngine.Do("press C");
		Assert.True(count("confetti(Clone)") > 0);
		gm.MM.CurMissions.ForEach(mission => mission.Complete = true);
		TestEngine.Do("press M");
		Assert.All(gm.MM.CurMissions, mission => Assert.Equal(2, mission.Level));

		TestEngine.Do("hold Right 30", "press R");
		Assert.Contains("text hudDistanceText: 0 m.", Program.ScreenText());
	}
}
