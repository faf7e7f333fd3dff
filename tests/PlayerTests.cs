/*
 * Tests the Player's movement and tile effects with no scene around it. The constructor builds a
 * 24x24 tile grid with a solid border, a 2x2 grid of rooms, a muted SoundManager and the head,
 * body and drill sprites, then calls setup and reset. Each test changes tiles, input keys, flags
 * or the position, steps update at a fixed 1/60 s through run, and checks speed, position, sprite
 * state and counters. Positions are pixels with y growing downward, so falling makes Vel.y
 * positive and the floor lies at a larger y than the ceiling.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PlayerTests
{
	const int TS = 24;
	// The test world: 24x24 tiles (2x2 rooms), empty inside a one-tile solid border.
	const int SIZE = 24;
	// Where the body's centre rests on the floor (the border's top at row 23).
	const float FLOOR_Y = 23 * TS - 0.85f * TS;
	/// <summary>
	/// FLOOR_Y works out to 552 - 20.4 = 531.6 px. run advances in DT steps while the summed time
	/// stays below the span, so float rounding can add one step.
	/// </summary>
	const float DT = 1f / 60f;

	Deque<Deque<Tile>> grid = new Deque<Deque<Tile>>();
	Deque<Deque<RoomTile>> rooms = new Deque<Deque<RoomTile>>();
	Player player = new Player();

	public PlayerTests()
	{
		TestEngine.Reset();
		for (int x = 0; x < SIZE; x++)
		{
			grid.AddToTail(new Deque<Tile>());
			for (int y = 0; y < SIZE; y++)
			{
				Tile t = new Tile();
				// Type 1 on the border is the wall every test lands on or runs into; the inside is
				// 0.
				t.type = (sbyte)(x == 0 || y == 0 || x == SIZE - 1 || y == SIZE - 1 ? 1 : 0);
				grid[x].AddToTail(t);
			}
		}
		for (int x = 0; x < 2; x++)
		{
			rooms.AddToTail(new Deque<RoomTile>());
			rooms[x].AddToTail(new RoomTile());
			rooms[x].AddToTail(new RoomTile());
		}
		new GameObject("playerSprites");
		SoundManager sm = new GameObject("audioPlayer").AddComponent<SoundManager>();
		sm.muteSoundEffects = true;
		player.TileSize = TS;
		player.setup(new tilePos(0, 0), sm, new List<DustCloud>(), null);
		// One head and one body per saved position, each with a tk2dSprite, plus the drill, are
		// handed to SpriteControl before reset.
		GameObject[] heads = new GameObject[Player.NUM_POS_SAVED];
		GameObject[] bodies = new GameObject[Player.NUM_POS_SAVED];
		for (int i = 0; i < Player.NUM_POS_SAVED; i++)
		{
			heads[i] = new GameObject("head");
			heads[i].AddComponent<tk2dSprite>();
			bodies[i] = new GameObject("body");
			bodies[i].AddComponent<tk2dSprite>();
		}
		player.SpriteControl.setSprites(heads, bodies);
		GameObject drill = new GameObject("drill");
		drill.AddComponent<tk2dSprite>();
		player.SpriteControl.setDrillSprite(drill);
		player.reset();
	}

	void run(float seconds)
	{
		for (float t = 0; t < seconds; t += DT)
		{
			player.update(grid, rooms, DT, new Vector2());
		}
	}

	void standAt(float tileX)
	{
		player.Pos = new Vector2(tileX * TS, FLOOR_Y);
		player.Vel = new Vector2();
		run(0.1f);
	}

	[Fact]
	public void FallsAtMostAtTerminalSpeedAndLandsOnTheFloor()
	{
		player.Pos = new Vector2(12 * TS, 2 * TS);
		float fastest = 0;
		for (int i = 0; i < 30; i++)
		{
			run(DT);
			fastest = Mathf.Max(fastest, player.Vel.y);
		}
		Assert.True(player.AirTime > 0.4f);
		// Thirty steps are half a second in the air; the fastest fall is 30 tiles/s, 720 px/s.
		Assert.Equal(30f * TS, fastest, 1);

		run(1f);
		Assert.Equal(FLOOR_Y, player.Pos.y, 1);
		Assert.Equal(0f, player.Vel.y);
		Assert.Equal(0f, player.AirTime);
		Assert.Equal(new tilePos(12, 22), player.CurTile);
	}

	[Fact]
	public void RunsAtRunSpeedStopsFlushAtAWallAndStopsOnADownSwipe()
	{
		standAt(5);
		// In these tests accelerate(2) runs right, 6 runs left, 4 stops like a down swipe and 0
		// jumps.
		player.accelerate(2);
		run(0.3f);
		Assert.Equal(20f * TS, player.Vel.x, 1);

		run(1f);
		// The wall at column 23 stops the centre 0.4 tiles short: 552 - 9.6 = 542.4 px.
		Assert.Equal(23 * TS - 0.4f * TS, player.Pos.x, 1);
		Assert.Equal(0f, player.Vel.x);

		player.accelerate(6);
		run(0.2f);
		player.accelerate(4);
		run(0.3f);
		Assert.Equal(0f, player.Vel.x);
		Assert.True(player.StandingStillTime > 0.05f);
	}

	[Fact]
	public void JumpReachAndBoostsThatSpendFuel()
	{
		standAt(12);
		Input.SetKey("UpArrow", true);
		float top = player.Pos.y;
		for (int i = 0; i < 40; i++)
		{
			run(DT);
			top = Mathf.Min(top, player.Pos.y);
		}
		Input.SetKey("UpArrow", false);
		// Up is a smaller y, so the peak is the minimum; holding Up for 40 steps must rise 6 to 7
		// tiles.
		float rise = (FLOOR_Y - top) / TS;
		Assert.InRange(rise, 6f, 7f);
		Assert.True(player.UsingGamepadOrKeyboard);

		GameManager.useGamePad = true;
		for (int i = 1; i <= 4; i++)
		{
			Input.SetKey("joystick button 0", true);
			run(DT);
			Assert.True(player.Vel.y < -25f * TS);
			// Each gamepad boost lifts faster than 25 tiles/s and spends a quarter of the fuel:
			// 0.75, 0.5, 0.25, then 0.
			Assert.Equal(1f - 0.25f * i, player.MovePowerPercent, 3);
			Input.SetKey("joystick button 0", false);
			run(0.1f);
		}
		Vector2 vel = player.Vel;
		player.accelerate(0);
		// With no fuel left a jump leaves the velocity as it was.
		Assert.Equal(vel, player.Vel);
		run(DT);
		Assert.Equal(PlayerSpriteControl.State.JET_EMPTY, player.SpriteControl.PrevFrameState);

		run(2f);
		player.HasSpringShoes = true;
		player.accelerate(0);
		top = player.Pos.y;
		for (int i = 0; i < 50; i++)
		{
			run(DT);
			top = Mathf.Min(top, player.Pos.y);
		}
		// After two seconds to land, spring shoes lift the same jump above 9 tiles.
		Assert.True((FLOOR_Y - top) / TS > 9f);
	}

	[Fact]
	public void TouchingAWallRefillsFuelSlidesSlowlyAndJumpsAway()
	{
		player.Pos = new Vector2(20 * TS, 10 * TS);
		player.MovePowerPercent = 0f;
		Input.SetKey("RightArrow", true);
		// Pressing Right from column 20 in mid-air reaches the wall, which refills fuel and holds
		// the slide to 5 tiles/s (120 px/s).
		run(0.5f);
		Assert.Equal(1f, player.MovePowerPercent);
		Assert.Equal(5f * TS, player.Vel.y, 1);
		Assert.Equal(PlayerSpriteControl.State.HANG, player.SpriteControl.PrevFrameState);

		Input.SetKey("RightArrow", false);
		player.accelerate(0);
		Assert.True(player.Vel.x < 0f && player.Vel.y < 0f);
	}

	[Fact]
	public void LavaAndSpikesKillUnlessInvincibleAndTheDeathPlaysOut()
	{
		grid[12][22].type = 50;
		// Tile (12, 22) rests on the floor row; dropping from row 15 for 0.6 s reaches it.
		player.Pos = new Vector2(12.5f * TS, 15 * TS);
		run(0.6f);
		Assert.True(player.KillFromLava);
		player.InvincibleTimer = 1f;
		run(DT);
		Assert.False(player.KillFromLava);

		grid[12][22].type = -50;
		player.InvincibleTimer = 0f;
		player.Pos = new Vector2(12.5f * TS, 15 * TS);
		run(0.6f);
		Assert.True(player.KillFromSpikes);
		player.HasSpringShoesAdvanced = true;
		run(DT);
		// Advanced spring shoes clear the kill and turn the spike tile to empty.
		Assert.False(player.KillFromSpikes);
		Assert.Equal(0, grid[12][22].type);

		player.startDeath("lava");
		run(DT);
		Assert.False(player.IsDoneDying);
		run(1f);
		Assert.True(player.IsDoneDying);
		Assert.Equal(PlayerSpriteControl.State.LAVA_DEATH, player.SpriteControl.PrevFrameState);
	}

	[Fact]
	public void CoinsUnderTheBodyAreTakenAndTheNearestBlackHoleDrawsThePlayerToItsWarp()
	{
		grid[12][21].hasCoin = 2;
		player.Pos = new Vector2(12.5f * TS, 15 * TS);
		run(0.6f);
		// A coin of value 2 is counted at index 1 of the per-update tally.
		Assert.Equal(1, player.CoinsCollectedThisUpdate[1]);
		Assert.Equal(0, player.CoinsCollectedThisUpdate[0]);
		Assert.Equal(0, grid[12][21].hasCoin);
		Assert.True(grid[12][21].checkSprite);
		Assert.Equal(-1, player.WarpToArea);

		// A warp hole up and to the left pulls harder than gravity; a farther one to the right
		// and one out of reach don't pull, and reaching the warp hole warps.
		Vector2 hole = new Vector2(8.5f * TS, 12.5f * TS);
		// At most 120 steps, two seconds, stopping as soon as a warp area is set.
		for (int i = 0; i < 120 && player.WarpToArea < 0; i++)
		{
			player.applyBlackHoleForce(hole.x, hole.y, 3);
			player.applyBlackHoleForce(20.5f * TS, 14.5f * TS, -1);
			player.applyBlackHoleForce(40f * TS, 12.5f * TS, 4);
			run(DT);
		}
		Assert.Equal(3, player.WarpToArea);
		Assert.True(Vector2.Distance(player.Pos, hole) < TS * 2);
	}

	[Fact]
	public void IceKeepsTheSlideAndConveyorsCarry()
	{
		for (int x = 1; x < SIZE - 1; x++)
		{
			grid[x][23].type = 51;
		}
		standAt(3);
		player.accelerate(2);
		run(1f);
		player.accelerate(4);
		float speed = player.Vel.x;
		run(0.2f);
		Assert.True(speed > 0f);
		Assert.Equal(speed, player.Vel.x);

		for (int x = 1; x < SIZE - 1; x++)
		{
			grid[x][23].type = 56;
			grid[x][23].largeTileCol = 1;
		}
		standAt(5);
		float startX = player.Pos.x;
		run(0.5f);
		// Carried at about 8 tiles/s for 0.5 s: the bounds are 86.4 to 105.6 px.
		Assert.InRange(player.Pos.x - startX, 8f * TS * 0.45f, 8f * TS * 0.55f);

		player.accelerate(6);
		run(0.5f);
		Assert.True(player.OpposeConveyorTime > 0.3f);
	}

	[Fact]
	public void BouncersHologramsAndFrozenBlocksAreCounted()
	{
		grid[12][22].type = 52;
		player.Pos = new Vector2(12.5f * TS, 15 * TS);
		run(0.5f);
		// The bouncer tile turns into 53 once used and throws the player up faster than 20
		// tiles/s.
		Assert.Equal(53, grid[12][22].type);
		Assert.True(player.JustBounced);
		Assert.Equal(1, player.NumBounces);
		Assert.True(player.Vel.y < -20f * TS);

		grid[5][22].type = 54;
		player.HasIceTouch = true;
		standAt(3.5f);
		player.accelerate(2);
		run(0.8f);
		Assert.Equal(55, grid[5][22].type);
		Assert.Equal(1, player.NumHologramsDestroyed);
		// HasIceTouch turns the floor under the run into ice, 51, and counts each frozen block.
		Assert.Equal(51, grid[3][23].type);
		Assert.True(player.NumBlocksFrozen >= 2);
	}

	[Fact]
	public void FlippedGravityFallsUpUnlessSlowSpiceAdvanced()
	{
		// Room (1, 0) covers tile columns 12 to 23 and rows 0 to 11, so the player at tile (16, 6)
		// starts in it.
		rooms[1][0].gameInfo = RoomGameInfoFlags.ROOM_FLIP_GRAV;
		player.Pos = new Vector2(16 * TS, 6 * TS);
		run(1f);
		Assert.True(player.GravityFlip);
		// Falling up rests 0.85 tiles under the top border: 24 + 20.4 = 44.4 px.
		Assert.Equal(TS + 0.85f * TS, player.Pos.y, 1);

		player.accelerate(4);
		run(0.2f);
		Assert.True(player.Pos.y > 3 * TS);

		player.HasSlowSpiceAdvanced = true;
		run(1f);
		Assert.False(player.GravityFlip);
		Assert.Equal(FLOOR_Y, player.Pos.y, 1);
	}
}
