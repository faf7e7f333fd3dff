using UnityEngine;

/// <summary>
/// Two to four rooms of rock in a row, crossed by a tunnel 3 tall whose floor is ice. It enters and
/// leaves with its floor on row 10; in between it may rise or drop a row every 3 columns, down to
/// a floor on row 7. Laid out for a left entrance and mirrored for a right one.
/// </summary>
public class TightSlide : Pathway
{
	public TightSlide()
	{
	}

	public override void typeSetup()
	{
		overlapNeeded = 3;
		entranceDir = (Random.value < 0.5f) ? 3 : 1;
		exitDir = (entranceDir + 2) % 4;
		int step = (entranceDir == 3) ? 1 : -1;

		int roomCount = Random.Range(2, 5);
		int top = 7;
		for (int i = 0; i < roomCount; i++)
		{
			Room room = new Room(i * step, 0);
			room.setRect(0, 0, 12, 12, Constants.ROOM_BG_NORMAL);
			for (int x = 0; x < 12; x++)
			{
				int lastTop = top;
				if (x % 3 == 2)
				{
					// The last room heads back down to the floor it started on.
					int change = (i == roomCount - 1) ? 1 : Random.Range(-1, 2);
					top = Mathf.Clamp(top + change, 4, 7);
				}
				// A column where the tunnel steps is carved over both heights, so the headroom
				// never drops below 3.
				int from = Mathf.Min(top, lastTop);
				room.setRect(x, from, 1, Mathf.Max(top, lastTop) + 3 - from, Constants.TILE_NONE);
				room.setTile(x, top + 3, Constants.TILE_ICE);
				if (hasCoins && x % 3 == 0)
				{
					room.setTile(x, top + 1, Constants.TILE_COIN);
				}
			}
			if (entranceDir == 1)
			{
				room.flipHorizontal();
			}
			rooms.Add(room);
		}
	}
}
