/// <summary>
/// Makes one room crossed left to right or right to left. A randomly chosen value (1, 54, 51 or
/// -51) is scattered over fixed, point-symmetric spots, and -101 is put at tile (5, 5). Half the
/// time the room is rotated a quarter turn clockwise, and both directions are advanced by one so
/// they match the turned layout.
/// </summary>
public class CyberItemRoom : Pathway {
	public CyberItemRoom() {
	}

	public override void typeSetup() {
		entranceDir = ((!(UnityEngine.Random.value < 0.5f)) ? 1 : 3);
		exitDir = (entranceDir + 2) % 4;
		Room room = new Room(0, 0);
		room.setWallsFromEntranceExit(entranceDir, exitDir);
		int decorTile = 1;
		int choice = UnityEngine.Random.Range(0, 4);
		if (choice == 0) {
			decorTile = 1;
		}

		if (choice == 1) {
			decorTile = 54;
		}

		if (choice == 2) {
			decorTile = 51;
		}

		if (choice == 3) {
			decorTile = -51;
		}

		room.setTile(4, 4, decorTile);
		room.setTile(7, 7, decorTile);
		room.setTile(0, 1, decorTile);
		room.setTile(11, 1, decorTile);
		room.setTile(0, 11, decorTile);
		room.setTile(11, 11, decorTile);
		room.setRect(5, 1, 2, 1, decorTile);
		room.setRect(5, 10, 2, 1, decorTile);
		room.setTile(5, 5, -101);
		if (UnityEngine.Random.value < 0.5f) {
			room.rotateClockwise();
			entranceDir = (entranceDir + 1) % 4;
			exitDir = (exitDir + 1) % 4;
		}

		rooms.Add(room);
	}
}
