using UnityEngine;

/// <summary>
/// Two to five rooms in a row, each with a stepped pyramid on the floor and, sometimes, an upside
/// down one hanging from the ceiling, at least four rows clear between them.
/// </summary>
public class TempleHurdles : Pathway
{
	public TempleHurdles()
	{
	}

	public override void typeSetup()
	{
		overlapNeeded = 3;
		entranceDir = (Random.value < 0.5f) ? 3 : 1;
		exitDir = (entranceDir + 2) % 4;
		int step = (entranceDir == 3) ? 1 : -1;

		int roomCount = Random.Range(2, 6);
		for (int i = 0; i < roomCount; i++)
		{
			Room room = new Room(i * step, 0);
			room.setWallsFromEntranceExit(entranceDir, exitDir);

			// Tiers 1 high and one tile narrower on each side than the one below: 8 wide at the
			// floor, so the top of a 4 tier pyramid is 2 wide.
			int height = Random.Range(2, 5);
			int hang = Random.Range(0, 7 - height);
			for (int k = 0; k < height; k++)
			{
				room.setRect(2 + k, 10 - k, 8 - 2 * k, 1, Constants.ROOM_BG_NORMAL);
			}
			for (int k = 0; k < hang; k++)
			{
				room.setRect(2 + k, 1 + k, 8 - 2 * k, 1, Constants.ROOM_BG_NORMAL);
			}

			if (hasCoins)
			{
				room.setRect(1 + height, 10 - height, 10 - 2 * height, 1, Constants.TILE_COIN);
			}

			rooms.Add(room);
		}
	}
}
