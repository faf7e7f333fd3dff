/// <summary>
/// Makes one straight room crossed left to right or right to left. It has a ceiling band of 1,
/// V-shaped slopes of 1 in the lower half that join solid side columns, and a block of 1 hanging
/// from the top centre. The room is then rotated zero to three times, and both directions advance
/// each turn.
/// </summary>
public class PlungerRoom : Pathway {
	public PlungerRoom() {
	}

	public override void typeSetup() {
		entranceDir = ((!(UnityEngine.Random.value < 0.5f)) ? 1 : 3);
		exitDir = (entranceDir + 2) % 4;
		int plungerLength = UnityEngine.Random.Range(2, 9);
		int plungerWidth = UnityEngine.Random.Range(1, 3) * 2;
		int ceilingHeight = UnityEngine.Random.Range(1, 4);
		int slopeOffset = ((UnityEngine.Random.value < 0.5f) ? 1 : 0);
		// A plunger of the maximum length 8 is kept 2 wide.
		if (plungerLength >= 8) {
			plungerWidth = 2;
		}

		Room room = new Room(0, 0);
		room.setWallsFromEntranceExit(entranceDir, exitDir);
		room.setRect(0, 0, 12, ceilingHeight, 1);
		int slopeStart = ((UnityEngine.Random.value < 0.5f) ? 1 : 0);
		for (int i = slopeStart; i < 5; i++) {
			// The left slope runs from (i, 6+i+slopeOffset), mirrored at x 11-i. For example,
			// offset 1 places tiles at (0, 7) through (4, 11).
			room.setTile(i, 6 + i + slopeOffset, 1);
			room.setTile(12 - i - 1, 6 + i + slopeOffset, 1);
		}

		room.setRect(0, 6 + slopeOffset + 1, 1, 6, 1);
		room.setRect(11, 6 + slopeOffset + 1, 1, 6, 1);
		room.setRect(6 - plungerWidth / 2, 0, plungerWidth, plungerLength, 1);
		if (UnityEngine.Random.value < 0.15f) {
			// The -11 row sits directly under the plunger's tip, at y plungerLength.
			room.setRect(6 - plungerWidth / 2, plungerLength, plungerWidth, 1, -11);
		}

		for (int turns = UnityEngine.Random.Range(0, 4), k = 0; k < turns; k++) {
			room.rotateClockwise();
			entranceDir = (entranceDir + 1) % 4;
			exitDir = (exitDir + 1) % 4;
		}

		rooms.Add(room);
	}
}
