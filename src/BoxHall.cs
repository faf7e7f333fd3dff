/// <summary>
/// Builds a straight horizontal run of one to five rooms. Each room gets a square box of value 1
/// centred on tile 6, and the box's inner square is either left at 1 or cleared to 0. Some rooms
/// get extra overlays. Rooms are placed in order away from the entrance side.
/// </summary>
public class BoxHall : Pathway {
	public BoxHall() {
	}

	public override void typeSetup() {
		entranceDir = ((!(UnityEngine.Random.value < 0.5f)) ? 1 : 3);
		exitDir = (entranceDir + 2) % 4;
		int roomCount = UnityEngine.Random.Range(1, 6);
		// With the entrance on side 1 the rooms go to negative x (0, -1, -2...). With the entrance
		// on side 3 they go to positive x. Either way index 0 is at the entrance.
		int step = ((entranceDir != 3) ? (-1) : 1);
		for (int i = 0; i < roomCount; i++) {
			Room room = new Room(i * step, 0);
			room.setWallsFromEntranceExit(entranceDir, exitDir);
			// boxSize is 2, 4 or 6. For example, 6 draws the outer square over tiles 3 to 8 and
			// the inner 4x4 over tiles 4 to 7. With size 2 the inner rect has zero size.
			int boxSize = UnityEngine.Random.Range(1, 4) * 2;
			int outerTile = 1;
			int innerTile = ((UnityEngine.Random.value < 0.5f) ? 1 : 0);
			room.setRect(6 - boxSize / 2, 6 - boxSize / 2, boxSize, boxSize, outerTile);
			room.setRect(6 - (boxSize - 2) / 2, 6 - (boxSize - 2) / 2, boxSize - 2, boxSize - 2, innerTile);
			if (UnityEngine.Random.value < 0.3f) {
				if (UnityEngine.Random.value < 0.8f) {
					room.setRect(1, 1, 10, 1, -10);
					room.setRect(6 - (boxSize - 2) / 2, 6 - (boxSize - 2) / 2, boxSize - 2, boxSize - 2, 0, 1);
				}
				else {
					room.setRect(6 - boxSize / 2, 6 - boxSize / 2, boxSize, boxSize, 0);
					if (UnityEngine.Random.value < 0.66f) {
						boxSize = UnityEngine.Random.Range(2, 4) * 2;
						room.setRect(6 - boxSize / 2, 6 - boxSize / 2, boxSize, boxSize, -51);
					}

					room.setTile(5, 5, -2);
				}
			}

			rooms.Add(room);
		}
	}
}
