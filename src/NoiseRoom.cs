/// <summary>
/// Makes one room whose entrance and exit are on different sides, with the exit never on side 0.
/// Every interior tile from 1 to 10 gets a random roll. Closed sides may get an inner wall line.
/// The whole room is then made solid unless both usingHologram and usingNaniteCloud are set.
/// </summary>
public class NoiseRoom : Pathway {
	public NoiseRoom() {
	}

	public override void typeSetup() {
		entranceDir = UnityEngine.Random.Range(0, 4);
		// Adding 1 to 3 mod 4 never lands on the entrance side. The loop re-rolls until the exit
		// is not side 0.
		exitDir = (entranceDir + UnityEngine.Random.Range(1, 4)) % 4;
		while (exitDir == 0) {
			exitDir = (entranceDir + UnityEngine.Random.Range(1, 4)) % 4;
		}

		bool innerWalls = UnityEngine.Random.value < 0.5f;
		int noiseRange = UnityEngine.Random.Range(6, 9);
		Room room = new Room(0, 0);
		room.setWallsFromEntranceExit(entranceDir, exitDir);
		for (int i = 1; i < 11; i++) {
			for (int j = 1; j < 11; j++) {
				int tile = 0;
				// Roll 0 gives 54, roll 1 gives -51, and rolls 2 and 3 give -10 only with
				// hasCoins. Anything else is 0. For example, noiseRange 6 gives each of 54 and -51
				// a 1 in 6 chance per tile.
				int roll = UnityEngine.Random.Range(0, noiseRange);
				if (roll == 0) {
					tile = 54;
				}

				if (roll == 1) {
					tile = -51;
				}

				if (hasCoins && (roll == 2 || roll == 3)) {
					tile = -10;
				}

				room.setTile(i, j, tile);
			}
		}

		if (innerWalls) {
			if (entranceDir != 0 && exitDir != 0) {
				room.setRect(0, 1, 12, 1, 1);
			}

			if (entranceDir != 1 && exitDir != 1) {
				room.setRect(10, 0, 1, 12, 1);
			}

			if (entranceDir != 2 && exitDir != 2) {
				room.setRect(0, 10, 12, 1, 1);
			}

			if (entranceDir != 3 && exitDir != 3) {
				room.setRect(1, 0, 1, 12, 1);
			}
		}

		// The full 12x12 rect of 1 overwrites everything drawn above.
		if (!usingHologram || !usingNaniteCloud) {
			room.setRect(0, 0, 12, 12, 1);
		}

		rooms.Add(room);
	}
}
