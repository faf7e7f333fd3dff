using UnityEngine;

/// <summary>
/// A winding stair in one or two stacked rooms of rock: corridors 3 tall, one above the other,
/// joined by a 2 wide hole at alternate ends, with a step under each hole so the climb is 3 rows.
/// Entered by the bottom corridor from the side and left through the top, or the other way round.
/// </summary>
public class TightSpiral : Pathway
{
	public TightSpiral()
	{
	}

	public override void typeSetup()
	{
		overlapNeeded = 3;
		int side = (Random.value < 0.5f) ? 3 : 1;
		entranceDir = side;
		exitDir = 0;

		int roomsTall = Random.Range(1, 3);
		int height = roomsTall * 12;
		for (int i = 0; i < roomsTall; i++)
		{
			Room room = new Room(0, -i);
			room.setRect(0, 0, 12, 12, Constants.ROOM_BG_NORMAL);
			// Rows are counted over the whole stack; room i, i rooms up, sees them shifted.
			int shift = 12 * (roomsTall - 1 - i);
			for (int floor = height - 1; floor > 0; floor -= 4)
			{
				bool holeRight = ((height - 1 - floor) / 4) % 2 == 0;
				room.setRect(1, floor - 3 - shift, 10, 3, Constants.TILE_NONE);
				room.setRect(holeRight ? 9 : 1, floor - 4 - shift, 2, 1, Constants.TILE_NONE);
				room.setTile(holeRight ? 10 : 1, floor - 1 - shift, Constants.ROOM_BG_NORMAL);
				if (hasCoins)
				{
					room.setRect(4, floor - 2 - shift, 4, 1, Constants.TILE_COIN);
				}
			}
			if (i == 0)
			{
				room.setRect(0, 8, 1, 3, Constants.TILE_NONE);
			}
			if (side == 1)
			{
				room.flipHorizontal();
			}
			rooms.Add(room);
		}

		if (Random.value < 0.5f)
		{
			// Taken from the top down: the top room comes first and sits at 0.
			rooms.Reverse();
			for (int i = 0; i < rooms.Count; i++)
			{
				rooms[i].relativeY += roomsTall - 1;
			}
			entranceDir = 0;
			exitDir = side;
		}
	}
}
