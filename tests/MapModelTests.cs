/*
 * Exercises the map model the level generator builds on: Room editing (rectangles, single tiles,
 * walls, rotation and flips), Tile copy and clear, the Deque container, BasicInfo.map, a
 * background piece's fit check, and Pathway pieces built by setup and placed into a grid. Rooms
 * are 12 by 12 tiles indexed grid[x, y], and the placement test uses 12-tile room cells, so a 24
 * by 24 room grid needs a 288 by 288 tile grid. Most tests call TestEngine.Reset first. The piece
 * tests loop over UnityEngine.Random.seed values so that random layouts are checked case by case
 * through the shared helpers build, openOnSide and coinColumns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The map model the generator rests on: rooms, tiles, the deque grid and a pathway placed in it.
/// </summary>
public class MapModelTests
{
	[Fact]
	public void RoomRectanglesClipAndTurnCoinCodesIntoCoins()
	{
		TestEngine.Reset();
		Room room = new Room(0, 0);
		Assert.Equal(RoomMapInfoFlags.ROOM_USED, room.mapFlags);
		Assert.Equal(0, room.grid[0, 0].type);

		// A 5 by 5 rectangle at (-2, 10) would span x -2..2 and y 10..14; only x 0..2 and y 10..11
		// lie in the room, so (2, 11) becomes 1 while (3, 11) and (0, 9) stay 0.
		room.setRect(-2, 10, 5, 5);
		Assert.Equal(1, room.grid[2, 11].type);
		Assert.Equal(0, room.grid[3, 11].type);
		Assert.Equal(0, room.grid[0, 9].type);

		// Spans x 8..17 on row 0, clipped to 8..11; the coin code is expected to leave an empty
		// tile (type 0) with hasCoin 1, as (11, 0) shows.
		room.setRect(8, 0, 10, 1, Constants.TILE_COIN);
		room.setTile(9, 0, -11);
		// Overwriting (10, 0) with a background type is expected to drop the coin the earlier
		// rectangle put there.
		room.setTile(10, 0, Constants.ROOM_BG_NORMAL);
		room.setRect(4, 4, 1, 1, 0, 1);
		Assert.Equal((0, 1), (room.grid[11, 0].type, room.grid[11, 0].hasCoin));
		Assert.Equal((0, 2), (room.grid[9, 0].type, room.grid[9, 0].hasCoin));
		Assert.Equal((1, 0), (room.grid[10, 0].type, room.grid[10, 0].hasCoin));
		Assert.Equal((0, 1), (room.grid[4, 4].type, room.grid[4, 4].hasCoin));

		// A frame hanging off the left edge counts its pieces from the unclipped rectangle.
		room.placeTutorialFrame(-1, 6, 4, 3);
		// With the frame's first column at x -1, outside the room, x 0 is expected to hold inner
		// column 1, and x 2, the last column of the 4-wide frame, column 2; y 8, the bottom of the
		// 3-high frame, is row 2.
		Assert.Equal((-34, 1, 0), (room.grid[0, 6].type, room.grid[0, 6].largeTileCol, room.grid[0, 6].largeTileRow));
		Assert.Equal((2, 2), (room.grid[2, 8].largeTileCol, room.grid[2, 8].largeTileRow));

		room.placeMineCart(10, 2);
		// (11, 3) is one tile right of and one below the cart's corner (10, 2), so it carries
		// column 1, row 1.
		Assert.Equal((80, 1, 1), (room.grid[11, 3].type, room.grid[11, 3].largeTileCol, room.grid[11, 3].largeTileRow));
	}

	[Fact]
	public void TileCopyCarriesRoomContentAndClearMakesRock()
	{
		TestEngine.Reset();
		Room room = new Room(0, 0);
		room.setWarpPoint(3, 4, (int)Area.EMERALD);
		room.setConveyor(0, 0, 1, 1, 3);
		room.grid[0, 0].checkSprite = true;
		Tile world = new Tile();
		world.hasSprite = true;
		world.area = 2;

		// copy takes type and largeTileCol from the room tile; checkSprite comes across from the
		// room tile too, while the world tile's own hasSprite is kept.
		world.copy(room.grid[3, 4]);
		Assert.Equal((-3, 4), (world.type, world.largeTileCol));
		world.copy(room.grid[0, 0]);
		Assert.Equal((56, 3), (world.type, world.largeTileCol));
		Assert.True(world.checkSprite && world.hasSprite);

		world.clear();
		// clear turns the tile to rock (type 1, column 0) and drops both sprite flags, but keeps
		// the area byte set at 674.
		Assert.Equal((1, 0, 2), (world.type, world.largeTileCol, world.area));
		Assert.False(world.checkSprite || world.hasSprite);

		world.activateBlock2Coin(true);
		Assert.Equal((-20, 1), (world.type, world.hasCoin));
		Assert.True(world.checkSprite);
	}

	[Fact]
	public void RotationAndFlipsTurnConveyorsAndSpikes()
	{
		TestEngine.Reset();
		Room room = new Room(0, 0);
		room.setConveyor(0, 0, 1, 1, 1);
		room.setSpikes(2, 5, 1, 1, 0);
		room.setTile(4, 7, -34, 1, 2);
		room.useGivenArea[0, 0] = true;

		// A clockwise turn moves (x, y) to (11 - y, x): the conveyor goes (0, 0) to (11, 0), the
		// spikes (2, 5) to (6, 2), the -34 tile (4, 7) to (4, 4). The conveyor's and spikes'
		// largeTileCol each go up by one; the -34 tile keeps its 1.
		room.rotateClockwise();
		Assert.Equal((56, 2), (room.grid[11, 0].type, room.grid[11, 0].largeTileCol));
		Assert.Equal((-50, 1), (room.grid[6, 2].type, room.grid[6, 2].largeTileCol));
		Assert.Equal((-34, 1), (room.grid[4, 4].type, room.grid[4, 4].largeTileCol));
		Assert.True(room.useGivenArea[11, 0]);
		Assert.Equal(0, room.grid[0, 0].type);

		// The horizontal flip moves x to 11 - x; the spikes' column goes from 1 to 3 while the
		// conveyor's 2 stays.
		room.flipHorizontal();
		Assert.Equal((56, 2), (room.grid[0, 0].type, room.grid[0, 0].largeTileCol));
		Assert.Equal((-50, 3), (room.grid[5, 2].type, room.grid[5, 2].largeTileCol));

		// The vertical flip moves y to 11 - y; now the conveyor's 2 becomes 0 and the spikes keep
		// 3. useGivenArea follows every move: (0, 0), (11, 0), (0, 0), then (0, 11).
		room.flipVertical();
		Assert.Equal((56, 0), (room.grid[0, 11].type, room.grid[0, 11].largeTileCol));
		Assert.Equal((-50, 3), (room.grid[5, 9].type, room.grid[5, 9].largeTileCol));
		Assert.True(room.useGivenArea[0, 11]);
	}

	[Fact]
	public void WallsFromEntranceAndExit()
	{
		TestEngine.Reset();
		Room room = new Room(0, 0);
		// Sides are numbered as in openOnSide: 0 top row, 1 right column, 2 bottom row, 3 left
		// column. Entering by 3 and leaving by 0 walls sides 1 and 2 fully and leaves 3 and 0 open
		// except at the corners.
		room.setWallsFromEntranceExit(3, 0);
		for (int i = 0; i < 12; i++)
		{
			Assert.Equal(1, room.grid[11, i].type);
			Assert.Equal(1, room.grid[i, 11].type);
			Assert.Equal(i == 0 || i == 11 ? 1 : 0, room.grid[0, i].type);
			Assert.Equal(i == 0 || i == 11 ? 1 : 0, room.grid[i, 0].type);
		}

		// Walling again closes the old openings and opens the new one.
		room.setWallsFromEntranceExit(1, 1);
		Assert.Equal((1, 1, 0), (room.grid[0, 5].type, room.grid[5, 0].type, room.grid[11, 5].type));

		room.setRect(0, 0, 12, 12, 0);
		// The first flag walls the top row only: both ends of row 0 become 1, row 1 stays 0.
		room.setWalls(true, false, false, false);
		Assert.Equal((1, 1, 0, 0), (room.grid[0, 0].type, room.grid[11, 0].type, room.grid[0, 1].type, room.grid[11, 1].type));
	}

	[Fact]
	public void PathwayPlacedIntoRockGridWritesItsRoomsFlagsAndExit()
	{
		TestEngine.Reset(3);
		Deque<Deque<Tile>> grid = new Deque<Deque<Tile>>();
		Deque<Deque<RoomTile>> roomGrid = new Deque<Deque<RoomTile>>();
		// 24 room cells of 12 tiles each make 288 tiles per side; every tile is cleared to rock.
		for (int x = 0; x < 288; x++)
		{
			grid.AddToTail(new Deque<Tile>());
			for (int y = 0; y < 288; y++)
			{
				grid[x].AddToTail(new Tile());
				grid[x][y].clear();
			}
		}
		for (int x = 0; x < 24; x++)
		{
			roomGrid.AddToTail(new Deque<RoomTile>());
			for (int y = 0; y < 24; y++)
			{
				roomGrid[x].AddToTail(new RoomTile());
			}
		}
		Pathway pathway = new TempleHurdles();
		pathway.setup(true, true, true, true, true, true, 4, false, 24);
		Assert.True(pathway.rooms.Count >= 2);

		// Nothing is open to enter from yet; then the room before the entrance is dug out.
		Assert.False(pathway.checkCanFit(grid, roomGrid, 12, 12));
		// The pathway is placed at room cell (12, 12); the cell it is entered from is column 11
		// when entranceDir is 3, else column 13, and its tiles start at row 12 * 12 = 144.
		int before = (pathway.entranceDir == 3) ? 11 : 13;
		for (int x = 0; x < 12; x++)
		{
			for (int y = 0; y < 12; y++)
			{
				grid[before * 12 + x][144 + y].type = 0;
			}
		}
		Assert.True(pathway.checkCanFit(grid, roomGrid, 12, 12));

		tilePos exit = pathway.addToGrid(grid, roomGrid, 12, 12, true);
		RoomMapInfoFlags exitFlag = (pathway.exitDir == 1) ? RoomMapInfoFlags.ROOM_EXIT_RIGHT : RoomMapInfoFlags.ROOM_EXIT_LEFT;
		foreach (Room room in pathway.rooms)
		{
			// Each room is expected in room row 12 at column 12 + relativeX, with tiles equal to
			// the room's own and area 4, the number passed to setup.
			int rx = 12 + room.relativeX;
			Assert.True(roomGrid[rx][12].checkHasFlag(RoomMapInfoFlags.ROOM_USED | RoomMapInfoFlags.ROOM_EXPLORED | exitFlag));
			for (int x = 0; x < 12; x++)
			{
				for (int y = 0; y < 12; y++)
				{
					Tile tile = grid[rx * 12 + x][144 + y];
					Assert.Equal((room.grid[x, y].type, room.grid[x, y].hasCoin, (byte)4), (tile.type, tile.hasCoin, tile.area));
				}
			}
		}
		Room last = pathway.rooms[pathway.rooms.Count - 1];
		// The exit is the room cell just past the last room on the exit side, returned with
		// entranceDir as its dir; that cell gets no flags and its tiles stay rock.
		Assert.Equal(new tilePos(12 + last.relativeX + (pathway.exitDir == 1 ? 1 : -1), 12), exit);
		Assert.Equal(pathway.entranceDir, exit.dir);
		Assert.Equal(RoomMapInfoFlags.NONE, roomGrid[exit.x][exit.y].mapInfo);
		Assert.Equal(1, grid[exit.x * 12 + 5][144 + 5].type);
	}

	[Fact]
	public void DequeWrapsAndGrowsInOrder()
	{
		Deque<int> deque = new Deque<int>();
		// 100 goes to the tail, then 0..19 to the head, so the order is 19, 18, ..., 0, 100, then
		// 101 at the tail: 22 items, 0 at index 19 and 100 at 20.
		deque.AddToTail(100);
		for (int i = 0; i < 20; i++)
		{
			deque.AddToHead(i);
		}
		deque.Add(101);
		Assert.Equal((22, 19, 0, 100, 101), (deque.Count, deque[0], deque[19], deque[20], deque[21]));
		// After removing 19 and 101, 20 items remain from 18 to 100, and index 20 is past the end.
		Assert.Equal((19, 101), (deque.RemoveFromHead(), deque.RemoveFromTail()));
		Assert.Equal((20, 18, 100), (deque.Count, deque[0], deque[19]));
		Assert.Throws<ArgumentOutOfRangeException>(() => deque[20]);
	}

	[Fact]
	public void MapWorksOnReversedRangesAndClampsEitherWay()
	{
		// 0.75 on the reversed range 1 to 0 is a quarter of the way, so it maps to 0.5 on 0 to 2.
		Assert.Equal(0.5f, BasicInfo.map(0.75f, 1f, 0f, 0f, 2f, false));
		// Unclamped, -0.5 lies half a span below 0, giving -1.
		Assert.Equal(-1f, BasicInfo.map(-0.5f, 0f, 1f, 0f, 2f, false));
		// 2 would map to 0.7 + 2 * (0.3 - 0.7) = -0.1; clamping to the reversed range 0.7 to 0.3
		// gives 0.3.
		Assert.Equal(0.3f, BasicInfo.map(2f, 0f, 1f, 0.7f, 0.3f, true));
		// The difference is (3, 4), so 9 + 16 = 25.
		Assert.Equal(25f, BasicInfo.distSquared(new Vector2(1, 2), new Vector2(4, 6)));
	}

	[Fact]
	public void BackgroundPicturesOnlyGoOnEmptyCellsWithoutCoins()
	{
		TestEngine.Reset();
		// Empty in the top-left quarter only: coins to the right, rock below.
		Deque<Deque<Tile>> grid = new Deque<Deque<Tile>>();
		for (int x = 0; x < 100; x++)
		{
			grid.AddToTail(new Deque<Tile>());
			for (int y = 0; y < 100; y++)
			{
				grid[x].AddToTail(new Tile());
				grid[x][y].hasCoin = (byte)(x >= 50 ? 1 : 0);
				grid[x][y].type = (sbyte)(x < 50 && y >= 50 ? 1 : 0);
			}
		}
		LadderBackground ladder = new LadderBackground();
		int placed = 0;
		// checkCanFit writes its pieces into the grid when it fits, so the scan below checks where
		// they landed.
		for (int x = 0; x < 96; x++)
		{
			for (int y = 0; y < 96; y++)
			{
				placed += ladder.checkCanFit(grid, x, y) ? 1 : 0;
			}
		}
		Assert.True(placed > 0);
		for (int x = 0; x < 100; x++)
		{
			for (int y = 0; y < 100; y++)
			{
				if (grid[x][y].type == -30)
				{
					Assert.True(x < 50 && y < 50);
					int top = y - grid[x][y].largeTileRow;
					// Every -30 tile must sit in the empty, coin-free quarter and belong to a
					// column whose rows 0 and 2 are both -30.
					Assert.Equal((-30, -30, 0, 2), (grid[x][top].type, grid[x][top + 2].type, grid[x][top].largeTileRow, grid[x][top + 2].largeTileRow));
				}
			}
		}
	}

	/// <summary>
	/// Builds each piece with one fixed set of setup arguments, so the piece tests differ only in
	/// the seed.
	/// </summary>
	static Pathway build(Pathway pathway)
	{
		pathway.setup(false, false, false, false, true, false, 1, false, 24);
		return pathway;
	}

	/// <summary>
	/// Counts the tiles along one side with type 0 or below: side 0 is row y 0, 1 is column x 11, 2
	/// is row y 11, 3 is column x 0.
	/// </summary>
	static int openOnSide(Room room, int side)
	{
		int open = 0;
		for (int i = 0; i < 12; i++)
		{
			Tile t = (side == 0) ? room.grid[i, 0] : (side == 1) ? room.grid[11, i] : (side == 2) ? room.grid[i, 11] : room.grid[0, i];
			open += (t.type <= 0) ? 1 : 0;
		}
		return open;
	}

	[Fact]
	public void PiecesBuildTheirRoomsAndOpenTheSidesTheyAreEnteredAndLeftBy()
	{
		TestEngine.Reset();
		Assert.Equal(4, build(new BlackHoleRoom()).rooms.Count);

		bool[] rupeeAxes = new bool[2];
		bool shaftFromBelow = false;
		for (int seed = 1; seed <= 300; seed++)
		{
			UnityEngine.Random.seed = seed;
			Pathway rupee = build(new Rupee());
			// entranceDir % 2 is 0 for top and bottom and 1 for left and right; over 300 seeds
			// both axes must come up, and at least one shaft must be entered from below.
			rupeeAxes[rupee.entranceDir % 2] = true;
			Assert.True(openOnSide(rupee.rooms[0], rupee.entranceDir) >= 2);
			Assert.True(openOnSide(rupee.rooms[rupee.rooms.Count - 1], rupee.exitDir) >= 2);

			Pathway shaft = build(new ConveyorShaft());
			if (shaft.entranceDir == 2)
			{
				shaftFromBelow = true;
				Assert.True(openOnSide(shaft.rooms[0], 2) >= shaft.overlapNeeded);
			}
		}
		Assert.True(rupeeAxes[0] && rupeeAxes[1] && shaftFromBelow);

		// With these seeds the walk boxes itself in; it still leaves by the side its last room
		// opens, into a free cell.
		foreach (int seed in new[] { 1884, 2842, 3598 })
		{
			UnityEngine.Random.seed = seed;
			Pathway walk = build(new BlocksInTheWay());
			Room last = walk.rooms[walk.rooms.Count - 1];
			// The cell past the last room: exit 1 adds one to x, 3 takes one away, 2 adds one to y
			// and 0 takes one away.
			int x = last.relativeX + (walk.exitDir == 1 ? 1 : walk.exitDir == 3 ? -1 : 0);
			int y = last.relativeY + (walk.exitDir == 2 ? 1 : walk.exitDir == 0 ? -1 : 0);
			Assert.True(openOnSide(last, walk.exitDir) >= 2);
			Assert.DoesNotContain(walk.rooms, r => r.relativeX == x && r.relativeY == y);
		}
	}

	/// <summary>The columns holding coins in the pathway's rooms at relativeX 0.</summary>
	static int[] coinColumns(Pathway pathway)
	{
		var columns = new SortedSet<int>();
		foreach (Room room in pathway.rooms)
		{
			for (int x = 0; x < 12; x++)
			{
				for (int y = 0; y < 12; y++)
				{
					if (room.relativeX == 0 && room.grid[x, y].hasCoin > 0)
					{
						columns.Add(x);
					}
				}
			}
		}
		// Sorted ascending and then reversed, so the rightmost column comes first.
		return columns.Reverse().ToArray();
	}

	[Fact]
	public void CoinsLieInTheMiddleOfEachStepAndAlongTheWholeSCurve()
	{
		TestEngine.Reset();
		int stairs = 0;
		int curves = 0;
		for (int seed = 1; seed <= 200; seed++)
		{
			UnityEngine.Random.seed = seed;
			// Stairs built leftward from x = 11: one coin column in the middle of every step.
			foreach (Pathway stair in new Pathway[] { build(new StairCase()), build(new MineStair()) })
			{
				int[] columns = coinColumns(stair);
				if (stair.entranceDir == 1 && stair.hasCoins && columns.Length > 1)
				{
					stairs++;
					// The gap between the two rightmost coin columns is the step width w.
					int stepWidth = columns[0] - columns[1];
					// The first column sits mid-step from x 11: with w 4 it is 11 - 2 = 9.
					Assert.Equal(11 - stepWidth / 2, columns[0]);
					// Steps cover the 12 columns with the last one possibly cut short: w 4 gives
					// (12 + 3) / 4 = 3 columns, w 5 gives 16 / 5 = 3.
					Assert.Equal((12 + stepWidth - 1) / stepWidth, columns.Length);
				}
			}

			Pathway curve = build(new SCurve());
			if (curve.hasCoins)
			{
				curves++;
				int coins = 0;
				foreach (Tile t in curve.rooms[0].grid)
				{
					coins += (t.hasCoin > 0) ? 1 : 0;
				}
				// The top row to the bend, the drop, and the bottom row to the exit.
				Assert.Equal(19, coins);
			}
		}
		// Each check must have held in more than 10 seeds, so the loops can't pass by skipping
		// every case.
		Assert.True(stairs > 10 && curves > 10);
	}
}
