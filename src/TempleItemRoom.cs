using UnityEngine;

/// <summary>
/// The Temple item room: one side-to-side room with the item on a stepped altar in the middle.
/// </summary>
public class TempleItemRoom : Pathway
{
	public TempleItemRoom()
	{
	}

	public override void typeSetup()
	{
		overlapNeeded = 3;
		entranceDir = (Random.value < 0.5f) ? 3 : 1;
		exitDir = (entranceDir + 2) % 4;

		Room room = new Room(0, 0);
		room.setWallsFromEntranceExit(entranceDir, exitDir);

		// Two tiers 2 high, 6 and 4 wide, on the floor; the item sits on the top tier.
		room.setRect(3, 9, 6, 2, Constants.ROOM_BG_NORMAL);
		room.setRect(4, 7, 4, 2, Constants.ROOM_BG_NORMAL);
		room.setTile(5, 6, Constants.ALERT_UPGRADE);

		if (hasCoins)
		{
			room.setTile(3, 8, Constants.TILE_COIN);
			room.setTile(8, 8, Constants.TILE_COIN);
		}

		rooms.Add(room);
	}
}
