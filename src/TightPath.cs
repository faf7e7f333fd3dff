using UnityEngine;

/// <summary>
/// A walk of three to six rooms of rock, each crossed by a tunnel 3 wide from the side it is
/// entered by, through its centre, to the side it is left by. Each step goes left, right or
/// straight on, never into a room of the walk, the exit included.
/// </summary>
public class TightPath : Pathway
{
	public TightPath()
	{
	}

	public override void typeSetup()
	{
		overlapNeeded = 3;
		entranceDir = Random.Range(0, 4);
		int roomCount = Random.Range(3, 7);
		int fromDir = entranceDir;
		tilePos pos = new tilePos(0, 0);

		// A walk this short can never box itself in, so a free side is always found.
		for (int i = 0; i < roomCount; i++)
		{
			Room room = new Room(pos.x, pos.y);
			rooms.Add(room);

			System.Collections.Generic.List<int> freeDirs = new System.Collections.Generic.List<int>();
			for (int turn = 1; turn < 4; turn++)
			{
				int dir = (fromDir + turn) % 4;
				if (!isTaken(next(pos, dir)))
				{
					freeDirs.Add(dir);
				}
			}
			exitDir = freeDirs[Random.Range(0, freeDirs.Count)];

			room.setRect(0, 0, 12, 12, Constants.ROOM_BG_NORMAL);
			setArm(room, fromDir, 3, Constants.TILE_NONE);
			setArm(room, exitDir, 3, Constants.TILE_NONE);
			if (hasCoins)
			{
				setArm(room, fromDir, 1, Constants.TILE_COIN);
				setArm(room, exitDir, 1, Constants.TILE_COIN);
			}

			pos = next(pos, exitDir);
			fromDir = (exitDir + 2) % 4;
		}
	}

	static tilePos next(tilePos pos, int dir)
	{
		if (dir == 0)
		{
			pos.y--;
		}
		if (dir == 1)
		{
			pos.x++;
		}
		if (dir == 2)
		{
			pos.y++;
		}
		if (dir == 3)
		{
			pos.x--;
		}
		return pos;
	}

	bool isTaken(tilePos pos)
	{
		for (int i = 0; i < rooms.Count; i++)
		{
			if (rooms[i].relativeX == pos.x && rooms[i].relativeY == pos.y)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Sets a strip width wide, centred on column or row 6, from the room's centre to the side.
	/// </summary>
	static void setArm(Room room, int side, int width, int type)
	{
		int start = 6 - width / 2;
		if (side == 0)
		{
			room.setRect(start, 0, width, start + width, type);
		}
		if (side == 1)
		{
			room.setRect(start, start, 12 - start, width, type);
		}
		if (side == 2)
		{
			room.setRect(start, start, width, 12 - start, type);
		}
		if (side == 3)
		{
			room.setRect(0, start, start + width, width, type);
		}
	}
}
