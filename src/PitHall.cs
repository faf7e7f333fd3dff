/// <summary>
/// Builds one left-to-right hall. A 4-row corridor (rows 4 to 7) runs across the middle, with rows
/// 3 and 8 set to 1. Two pit areas sit at rows 1 to 3 and 8 to 10, overlapping those border rows.
/// The pit value is 0, 54 or -51 after filtering by usingHologram, usingNaniteCloud and hasCoins.
/// Pit corners and diagonal steps are then adjusted, and the room is rotated at random.
/// </summary>
public class PitHall : Pathway {
	public PitHall() {
	}

	public override void typeSetup() {
		entranceDir = 3;
		exitDir = 1;
		Room room = new Room(0, 0);
		room.setRect(0, 0, 12, 12, 1);
		room.setRect(1, 1, 10, 10, 0);
		int corridorWidth = 4;
		int extraWidth = UnityEngine.Random.Range(0, 2);
		// pitX ranges from 2 to 5 - extraWidth, so the pit, 4 + extraWidth wide, always ends at or
		// before x 8. For example, extraWidth 1 and pitX 4 span x 4 to 8.
		int pitX = UnityEngine.Random.Range(2, 6 - extraWidth);
		room.setRect(0, 6 - corridorWidth / 2, 12, corridorWidth, 0);
		room.setRect(0, 6 - corridorWidth / 2 - 1, 12, 1, 1);
		room.setRect(0, 6 + corridorWidth / 2, 12, 1, 1);
		int pitTile = 0;
		if (UnityEngine.Random.value < 0.6f) {
			pitTile = ((UnityEngine.Random.value < 0.5f) ? 54 : (-51));
		}

		// 54 needs usingHologram and -51 needs usingNaniteCloud, or the pit drops to 0. With
		// coins, a 54 pit is dropped, while a -51 pit is kept and coins are switched off instead.
		if (pitTile == 54 && !usingHologram) {
			pitTile = 0;
		}

		if (pitTile == -51 && !usingNaniteCloud) {
			pitTile = 0;
		}

		if (hasCoins && pitTile == 54) {
			pitTile = 0;
		}

		if (hasCoins && pitTile == -51) {
			hasCoins = false;
		}

		int coinFlag = ((!hasCoins) ? 0 : 1);
		room.setRect(pitX, 1, 4 + extraWidth, 3, pitTile, coinFlag);
		room.setRect(pitX, 8, 4 + extraWidth, 3, pitTile, coinFlag);
		// The pits' outer corners, at rows 1 and 10 and at their first and last columns, are reset
		// to 0 and their coin is cleared.
		room.setTile(pitX, 1, 0);
		room.grid[pitX, 1].hasCoin = 0;
		room.setTile(pitX + extraWidth + 3, 1, 0);
		room.grid[pitX + extraWidth + 3, 1].hasCoin = 0;
		room.setTile(pitX, 10, 0);
		room.grid[pitX, 10].hasCoin = 0;
		room.setTile(pitX + extraWidth + 3, 10, 0);
		room.grid[pitX + extraWidth + 3, 10].hasCoin = 0;
		// Each pit end gets a two-tile diagonal of 1. The top pit gets (pitX, 2) and (pitX+1, 1),
		// the bottom pit gets (pitX, 9) and (pitX+1, 10), and the far end is mirrored.
		for (int i = 0; i < 2; i++) {
			room.setTile(pitX + i, 2 - i, 1);
			room.setTile(pitX + extraWidth + 3 - i, 2 - i, 1);
			room.setTile(pitX + i, 6 + corridorWidth / 2 + 1 + i, 1);
			room.setTile(pitX + extraWidth + 3 - i, 6 + corridorWidth / 2 + 1 + i, 1);
		}

		int turns = UnityEngine.Random.Range(0, 4);
		for (int j = 0; j < turns; j++) {
			room.rotateClockwise();
			entranceDir = (entranceDir + 1) % 4;
			exitDir = (exitDir + 1) % 4;
		}

		// A second random number of turns is applied only when the first set left the entrance on
		// side 2.
		if (entranceDir == 2) {
			turns = UnityEngine.Random.Range(0, 4);
			for (int k = 0; k < turns; k++) {
				room.rotateClockwise();
				entranceDir = (entranceDir + 1) % 4;
				exitDir = (exitDir + 1) % 4;
			}
		}

		rooms.Add(room);
	}
}
