/// <summary>
/// Builds one corner room joining its left side to its top. It opens a 4x4 gap at each of those
/// edges and a 7x7 block from (4, 4), adds 2x2 corner fillers, and draws a short diagonal line. The
/// room is then optionally mirrored and rotated. The mirror moves the entrance to side 1 while the
/// exit stays at 0, and each quarter turn advances both directions together.
/// </summary>
public class LongCorner : Pathway {
	public LongCorner() {
	}

	public override void typeSetup() {
		entranceDir = 3;
		exitDir = 0;
		int corridorWidth = 4;
		int diagonalLength = UnityEngine.Random.Range(1, 5);
		Room room = new Room(0, 0);
		room.setRect(0, 0, 12, 12, 1);
		room.setRect(6 - corridorWidth / 2, 0, corridorWidth, corridorWidth, 0);
		room.setRect(0, 6 - corridorWidth / 2, corridorWidth, corridorWidth, 0);
		room.setRect(corridorWidth, corridorWidth, 11 - corridorWidth, 11 - corridorWidth, 0);
		int cornerTile = 0;
		// Choices 3 and 4 leave cornerTile at 0.
		int choice = UnityEngine.Random.Range(0, 5);
		if (choice == 0) {
			cornerTile = 54;
		}

		if (choice == 1) {
			cornerTile = 51;
		}

		if (choice == 2) {
			cornerTile = -51;
		}

		room.setRect(1, 1, corridorWidth - 2, corridorWidth - 2, cornerTile);
		// The three fillers sit at (1, 1), (9, 1) and (1, 9), the corners next to the two edge
		// gaps.
		room.setRect(6 + corridorWidth / 2 + 1, 1, corridorWidth - 2, corridorWidth - 2, cornerTile);
		room.setRect(1, 6 + corridorWidth / 2 + 1, corridorWidth - 2, corridorWidth - 2, cornerTile);
		int diagonalTile = 1;
		if (UnityEngine.Random.value < 0.5f) {
			diagonalTile = ((!(UnityEngine.Random.value < 0.5f)) ? (-51) : 54);
		}

		// The diagonal starts at (4, 4) and runs 1 to 4 tiles down-right. With hasCoins, -10 goes
		// two tiles right of and two tiles below each step. A 3x3 block of -10 follows the end,
		// for example from (8, 8) to (10, 10) when the length is 4.
		for (int i = 0; i < diagonalLength; i++) {
			room.setTile(corridorWidth + i, corridorWidth + i, diagonalTile);
			if (hasCoins) {
				room.setTile(corridorWidth + i + 2, corridorWidth + i, -10);
				room.setTile(corridorWidth + i, corridorWidth + i + 2, -10);
			}
		}

		if (hasCoins) {
			room.setRect(corridorWidth + diagonalLength, corridorWidth + diagonalLength, 3, 3, -10);
		}

		if (UnityEngine.Random.value < 0.5f) {
			room.flipHorizontal();
			entranceDir = 1;
		}

		for (int turns = UnityEngine.Random.Range(0, 4), k = 0; k < turns; k++) {
			room.rotateClockwise();
			entranceDir = (entranceDir + 1) % 4;
			exitDir = (exitDir + 1) % 4;
		}

		rooms.Add(room);
	}
}
