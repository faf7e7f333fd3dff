using UnityEngine;

/// <summary>
/// A background picture of w x h pieces (type idNum, largeTileCol/Row the piece) that may be
/// placed, with the given chance, over empty cells without coins. The subclasses set the shape.
/// </summary>
public class LargeBackgroundTile
{
	protected int w;
	protected int h;
	protected float chance;
	protected int idNum;

	/// <summary>
	/// Places the picture with its top-left at (startX, startY) if the roll passes chance and every
	/// covered cell is empty; returns whether it was placed.
	/// </summary>
	public bool checkCanFit(Deque<Deque<Tile>> grid, int startX, int startY)
	{
		if (Random.value > chance)
		{
			return false;
		}

		if (startX + w >= Constants.GRIDSIZE || startY + h >= Constants.GRIDSIZE)
		{
			return false;
		}
		for (int x = startX; x < startX + w; x++)
		{
			for (int y = startY; y < startY + h; y++)
			{
				if (grid[x][y].type != Constants.TILE_NONE || grid[x][y].hasCoin > 0)
				{
					return false;
				}
			}
		}

		for (int x = startX; x < startX + w; x++)
		{
			for (int y = startY; y < startY + h; y++)
			{
				grid[x][y].type = (sbyte)idNum;
				grid[x][y].largeTileCol = (byte)(x - startX);
				grid[x][y].largeTileRow = (byte)(y - startY);
			}
		}
		return true;
	}
}

/// <summary>
/// A ladder, 1 wide and 3 tall.
/// </summary>
public class LadderBackground : LargeBackgroundTile
{
	public LadderBackground()
	{
		w = 1;
		h = 3;
		chance = 0.003f;
		idNum = -30;
	}
}

/// <summary>
/// A string of lights, 4 wide and 1 tall.
/// </summary>
public class StringOfLights : LargeBackgroundTile
{
	public StringOfLights()
	{
		w = 4;
		h = 1;
		chance = 0.002f;
		idNum = -33;
	}
}
