// Rooms.cs uses the room size and the tile type names bare.
global using static Room;
global using TileType = Tile.TileType;
using UnityEngine;

/// <summary>
/// A 12x12 room template, grid[x, y] with y down, placed by its pathway at (relativeX, relativeY)
/// rooms from the pathway's first room. It starts empty and marked used. Every setter clips
/// silently to the room. The coin codes -10 and -11 become an empty tile with a gold or blue coin;
/// any other type clears the coin. Directions are 0 up, 1 right, 2 bottom, 3 left. gameInfoFlags
/// starts with ROOM_ENABLE_SCORE, which the rooms that must not score clear.
/// </summary>
public class Room
{
	public const int tileMapWidth = 12;
	public const int tileMapHeight = 12;
	public const int COLOR_TEAL = 1;
	public const int COLOR_REDORANGE = 1;

	public Tile[,] grid = new Tile[tileMapWidth, tileMapHeight];
	public bool[,] useGivenArea = new bool[tileMapWidth, tileMapHeight];
	public int relativeX;
	public int relativeY;
	public RoomMapInfoFlags mapFlags = RoomMapInfoFlags.ROOM_USED;
	public RoomGameInfoFlags gameInfoFlags = RoomGameInfoFlags.ROOM_ENABLE_SCORE;

	public Room(int _relativeX, int _relativeY)
	{
		relativeX = _relativeX;
		relativeY = _relativeY;
		for (int x = 0; x < tileMapWidth; x++)
		{
			for (int y = 0; y < tileMapHeight; y++)
			{
				grid[x, y] = new Tile();
			}
		}
	}

	public void setRect(int x, int y, int w, int h)
	{
		setRect(x, y, w, h, Constants.ROOM_BG_NORMAL);
	}

	public void setRect(int x, int y, int w, int h, int type)
	{
		if (type == Constants.TILE_COIN || type == TileType.FINAL_BOSS_COIN)
		{
			setRect(x, y, w, h, Constants.TILE_NONE, type == Constants.TILE_COIN ? 1 : 2);
		}
		else
		{
			setRect(x, y, w, h, type, 0);
		}
	}

	public void setRect(int x, int y, int w, int h, int type, int coin)
	{
		fill(x, y, w, h, type, coin, 0, 0, 0);
	}

	public void setTile(int x, int y)
	{
		setRect(x, y, 1, 1);
	}

	public void setTile(int x, int y, int type)
	{
		setRect(x, y, 1, 1, type);
	}

	public void setTile(int x, int y, int type, int col, int row)
	{
		fill(x, y, 1, 1, type, 0, col, row, 0);
	}

	/// <summary>
	/// Solid one-tile edges on the sides that are neither entrance nor exit; those two sides are
	/// opened over cells 1..10, the corners staying solid.
	/// </summary>
	public void setWallsFromEntranceExit(int entrance, int exit)
	{
		setWalls(true, true, true, true);
		for (int side = 0; side < 4; side++)
		{
			if (side == entrance || side == exit)
			{
				setEdge(side, 1, tileMapWidth - 2, Constants.TILE_NONE);
			}
		}
	}

	/// <summary>
	/// A full solid edge on every side passed true; the others are left as they are.
	/// </summary>
	public void setWalls(bool up, bool right, bool down, bool left)
	{
		bool[] walls = { up, right, down, left };
		for (int side = 0; side < 4; side++)
		{
			if (walls[side])
			{
				setEdge(side, 0, tileMapWidth, Constants.ROOM_BG_NORMAL);
			}
		}
	}

	/// <summary>
	/// Turns the room a quarter clockwise (the top edge becomes the right one) with the directions
	/// of its conveyors and spikes; relativeX/Y are the caller's to move.
	/// </summary>
	public void rotateClockwise()
	{
		remap(true, false);
	}

	/// <summary>
	/// Mirrors left and right; conveyors and spikes facing right face left and the other way round.
	/// </summary>
	public void flipHorizontal()
	{
		remap(false, true);
	}

	/// <summary>
	/// Mirrors top and bottom; conveyors and spikes facing up face down and the other way round.
	/// </summary>
	public void flipVertical()
	{
		remap(false, false);
	}

	/// <summary>
	/// Conveyor belt; dir is the direction it carries the player.
	/// </summary>
	public void setConveyor(int x, int y, int w, int h, int dir)
	{
		fill(x, y, w, h, Constants.TILE_CONVEYERBELT, 0, dir, 0, 0);
	}

	/// <summary>
	/// Spikes; dir is the direction they point.
	/// </summary>
	public void setSpikes(int x, int y, int w, int h, int dir)
	{
		fill(x, y, w, h, Constants.TILE_SPIKE, 0, dir, 0, 0);
	}

	/// <summary>
	/// The 3 wide, 2 tall mine cart, standing on row y + 2.
	/// </summary>
	public void placeMineCart(int x, int y)
	{
		fill(x, y, 3, 2, 80, 0, 0, 0, 1);
	}

	/// <summary>
	/// A passable 6 wide, 2 tall piece of the elevator shaft background, over whatever is there:
	/// the first background (A, -32) or the second (B, -31).
	/// </summary>
	public void placeElevatorBackground(int x, int y, bool first)
	{
		fill(x, y, 6, 2, first ? -32 : -31, 0, 0, 0, 1);
	}

	/// <summary>
	/// A tutorial frame over the rectangle: piece 0, 1 or 2 for the left/top edge, the middle and
	/// the right/bottom edge, counted on the whole rectangle, so a frame may span two rooms.
	/// </summary>
	public void placeTutorialFrame(int x, int y, int w, int h)
	{
		for (int i = x; i < x + w; i++)
		{
			for (int j = y; j < y + h; j++)
			{
				setTile(i, j, -34, framePiece(i, x, w), framePiece(j, y, h));
			}
		}
	}

	/// <summary>
	/// A black hole (-3) that draws the player in and sends it to the area its largeTileCol holds.
	/// </summary>
	public void setWarpPoint(int x, int y, int area)
	{
		setTile(x, y, -3, area, 0);
	}

	static int framePiece(int i, int start, int size)
	{
		return i == start ? 0 : (i == start + size - 1 ? 2 : 1);
	}

	void setEdge(int side, int from, int length, int type)
	{
		if (side == 0)
		{
			setRect(from, 0, length, 1, type);
		}
		if (side == 1)
		{
			setRect(tileMapWidth - 1, from, 1, length, type);
		}
		if (side == 2)
		{
			setRect(from, tileMapHeight - 1, length, 1, type);
		}
		if (side == 3)
		{
			setRect(0, from, 1, length, type);
		}
	}

	/// <summary>
	/// Writes type, coin and piece to the cells of the rectangle inside the room. The piece is
	/// (col, row), plus the cell's offset in the rectangle times step.
	/// </summary>
	void fill(int x, int y, int w, int h, int type, int coin, int col, int row, int step)
	{
		for (int i = Mathf.Max(x, 0); i < Mathf.Min(x + w, tileMapWidth); i++)
		{
			for (int j = Mathf.Max(y, 0); j < Mathf.Min(y + h, tileMapHeight); j++)
			{
				grid[i, j].type = (sbyte)type;
				grid[i, j].hasCoin = (byte)coin;
				grid[i, j].largeTileCol = (byte)(col + step * (i - x));
				grid[i, j].largeTileRow = (byte)(row + step * (j - y));
			}
		}
	}

	/// <summary>
	/// Moves every cell (with its useGivenArea) by a quarter turn clockwise, or mirrors it in x or
	/// in y, and turns the conveyor and spike directions with it.
	/// </summary>
	void remap(bool rotate, bool mirrorX)
	{
		Tile[,] oldGrid = grid;
		bool[,] oldGiven = useGivenArea;
		grid = new Tile[tileMapWidth, tileMapHeight];
		useGivenArea = new bool[tileMapWidth, tileMapHeight];
		for (int x = 0; x < tileMapWidth; x++)
		{
			for (int y = 0; y < tileMapHeight; y++)
			{
				int nx = rotate ? tileMapHeight - 1 - y : (mirrorX ? tileMapWidth - 1 - x : x);
				int ny = rotate ? x : (mirrorX ? y : tileMapHeight - 1 - y);
				Tile tile = oldGrid[x, y];
				grid[nx, ny] = tile;
				useGivenArea[nx, ny] = oldGiven[x, y];
				if (tile.type == Constants.TILE_CONVEYERBELT || tile.type == Constants.TILE_SPIKE)
				{
					// A mirror in x swaps right (1) and left (3), one in y up (0) and down (2).
					if (rotate)
					{
						tile.largeTileCol = (byte)((tile.largeTileCol + 1) % 4);
					}
					else if (tile.largeTileCol % 2 == (mirrorX ? 1 : 0))
					{
						tile.largeTileCol = (byte)((tile.largeTileCol + 2) % 4);
					}
				}
			}
		}
	}
}
