/// <summary>
/// Builds a horizontal run of 2 to 4 rooms at x 0 upwards, each walled by two-row bands of 1 at the
/// top and bottom. With hasCoins a room gets -10 on every second tile of row 9. A room also gets
/// either a conveyor on row 10 moving toward exitDir, or, with 20% chance, a mine cart on row 8.
/// </summary>
public class SimpleHall : Pathway {
	public SimpleHall() {
	}

	public override void typeSetup() {
		overlapNeeded = 3;
		entranceDir = ((!(UnityEngine.Random.value < 0.5f)) ? 1 : 3);
		exitDir = (entranceDir + 2) % 4;
		int roomCount = UnityEngine.Random.Range(2, 5);
		bool useConveyor = UnityEngine.Random.value < 0.35f;
		int roomIndex = 0;
		while (roomIndex < roomCount) {
			Room room = new Room(roomIndex, 0);
			room.setWallsFromEntranceExit(entranceDir, exitDir);
			room.setRect(0, 0, 12, 2, 1);
			room.setRect(0, 10, 12, 2, 1);
			if (hasCoins) {
				int coinCount = UnityEngine.Random.Range(1, 9);
				int coinStart = 6 - coinCount / 2;
				// Coins are centred on tile 6. For example, coinCount 5 starts at x 4 and places
				// tiles at 4, 6 and 8.
				for (int i = coinStart; i < coinStart + coinCount; i += 2) {
					room.setTile(i, 9, -10);
				}
			}

			if (useConveyor) {
				room.setConveyor(0, 10, 12, 1, exitDir);
			}
			else if (UnityEngine.Random.value < 0.2f) {
				int cartX = UnityEngine.Random.Range(4, 9);
				int y = 8;
				room.placeMineCart(cartX, y);
			}

			rooms.Add(room);
			roomIndex++;
		}
	}
}
