/// <summary>
/// Carves one S-shaped passage 3 tiles wide. It starts at a gap on the left edge (rows 1 to 3),
/// drops down a channel beside column bendX, and ends at a gap on the right edge (rows 8 to 10).
/// Walls of 1 outline the bend. Half the time the unused areas are filled solid. The room may then
/// be flipped vertically and rotated, with both directions advancing each turn.
/// </summary>
public class SCurve : Pathway {
	public SCurve() {
	}

	public override void typeSetup() {
		entranceDir = 3;
		exitDir = 1;
		Room room = new Room(0, 0);
		room.setRect(0, 0, 12, 12, 1);
		room.setRect(1, 1, 10, 10, 0);
		int pathWidth = 3;
		// bendX is 2 to 7, which keeps the far channel wall at bendX + 4 at or before x 11.
		int bendX = UnityEngine.Random.Range(2, 11 - pathWidth);
		room.setRect(0, 1, 1, pathWidth, 0);
		room.setRect(11, 11 - pathWidth, 1, pathWidth, 0);
		room.setRect(0, pathWidth + 1, bendX, 1, 1);
		room.setRect(bendX, pathWidth + 1, 1, 12 - pathWidth - 1, 1);
		room.setRect(bendX + pathWidth + 1, 11 - pathWidth - 1, 12 - pathWidth, 1, 1);
		room.setRect(bendX + pathWidth + 1, 0, 1, 11 - pathWidth - 1, 1);
		if (hasCoins) {
			// Coin lines run along row 1 from x 1 to bendX, down column bendX+1 over rows 1 to 9,
			// and along row 10 to x 10.
			room.setRect(1, pathWidth / 2, bendX + pathWidth / 2 - 1, 1, -10);
			room.setRect(bendX + pathWidth / 2, pathWidth / 2, 1, 12 - pathWidth, -10);
			room.setRect(bendX + pathWidth / 2, 11 - pathWidth / 2, 11 - bendX - pathWidth / 2, 1, -10);
		}

		if (UnityEngine.Random.value < 0.5f) {
			room.setRect(0, pathWidth + 1, bendX, 12 - pathWidth - 1, 1);
			room.setRect(bendX + pathWidth + 1, 0, 12 - pathWidth, 11 - pathWidth - 1, 1);
		}

		if (UnityEngine.Random.value < 0.5f) {
			room.flipVertical();
		}

		for (int turns = UnityEngine.Random.Range(0, 4), j = 0; j < turns; j++) {
			room.rotateClockwise();
			entranceDir = (entranceDir + 1) % 4;
			exitDir = (exitDir + 1) % 4;
		}

		rooms.Add(room);
	}
}
