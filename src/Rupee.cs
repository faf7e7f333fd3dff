/// <summary>
/// Builds two columns of rooms. Each column is either a plain room with a central horizontal
/// passage, or an expanded stack of a centre, top and bottom room joined by slopes around a central
/// pillar. At least one column is always expanded. direction puts the second column at x 1 or -1.
/// rotate turns every room a quarter turn clockwise and moves the stack to run along x, with
/// columns along y. Every room ends with ROOM_USED and ROOM_HAS_STRANGE_PATH set.
/// </summary>
public class Rupee : Pathway {
	public Rupee() {
	}

	public override void typeSetup() {
		entranceDir = 3;
		exitDir = 1;
		int direction = 1;
		if (UnityEngine.Random.value < 0.5f) {
			entranceDir = 1;
			exitDir = 3;
			direction = -1;
		}

		bool rotate = false;
		if (UnityEngine.Random.value < 0.5f) {
			rotate = true;
			if (direction == 1) {
				entranceDir = 0;
				exitDir = 2;
			}
			else {
				entranceDir = 2;
				exitDir = 0;
			}
		}

		// slopeDepth is 0 to 4. doorWidth is 4 or 6, which makes doorStart 4 or 3. pillarWidth is
		// 2 or 4.
		int slopeDepth = UnityEngine.Random.Range(0, 5);
		int doorWidth = UnityEngine.Random.Range(2, 4) * 2;
		int doorStart = 6 - doorWidth / 2;
		int pillarWidth = ((!(UnityEngine.Random.value < 0.5f)) ? 4 : 2);
		int capHeight = 0;
		// One column is always expanded, and a further 20% chance expands both.
		bool[] expanded = new bool[2] { false, false };
		if (UnityEngine.Random.value < 0.5f) {
			expanded[0] = true;
		}
		else {
			expanded[1] = true;
		}

		if (UnityEngine.Random.value < 0.2f) {
			expanded[0] = true;
			expanded[1] = true;
		}

		for (int i = 0; i < 2; i++) {
			bool fillTop = false;
			bool fillBottom = false;
			// With a 30% chance, either the top or the bottom room of this column has its pillar
			// drawn the full 12 rows.
			if (UnityEngine.Random.value < 0.3f) {
				if (UnityEngine.Random.value < 0.5f) {
					fillTop = true;
				}
				else {
					fillBottom = true;
				}
			}

			int topCoins = 0;
			int bottomCoins = 0;
			// When hasCoins is set, coins go on either the top room's slopes or the bottom room's
			// slopes, never both.
			if (hasCoins) {
				if (UnityEngine.Random.value < 0.5f) {
					topCoins = 1;
				}
				else {
					bottomCoins = 1;
				}
			}

			if (expanded[i]) {
				bool useConveyors = UnityEngine.Random.value < 0.4f;
				int conveyorDir = ((!(UnityEngine.Random.value < 0.5f)) ? 2 : 0);
				Room centerRoom = new Room(i * direction, 0);
				centerRoom.setRect(0, 0, 12, 12, 0);
				centerRoom.setRect(0, 0, 1, 12, 1);
				centerRoom.setRect(0, doorStart, 1, doorWidth, 0);
				centerRoom.setRect(11, 0, 1, 12, 1);
				centerRoom.setRect(11, doorStart, 1, doorWidth, 0);
				centerRoom.setRect(6 - pillarWidth / 2, 0, pillarWidth, 12, 1);
				if (useConveyors) {
					centerRoom.setConveyor(6 - pillarWidth / 2, 0, 1, 12, conveyorDir);
					centerRoom.setConveyor(6 + pillarWidth / 2 - 1, 0, 1, 12, (conveyorDir + 2) % 4);
				}

				Room topRoom = new Room(i * direction, -1);
				topRoom.setRect(0, 0, 12, 12, 1);
				for (int j = 0; j < 5; j++) {
					// Column j+1, mirrored at 10-j, is opened from row 12-j-slopeDepth to the
					// bottom edge. For example, slopeDepth 2 and j 0 open rows 10 and 11. At j 4
					// the opening runs from row 6.
					topRoom.setRect(j + 1, 12 - j - slopeDepth, 1, j + slopeDepth, 0, topCoins);
					topRoom.setRect(10 - j, 12 - j - slopeDepth, 1, j + slopeDepth, 0, topCoins);
				}

				if (!fillTop) {
					topRoom.setRect(6 - pillarWidth / 2, 12 - capHeight, pillarWidth, capHeight, 1);
				}
				else {
					topRoom.setRect(6 - pillarWidth / 2, 0, pillarWidth, 12, 1);
				}

				Room bottomRoom = new Room(i * direction, 1);
				bottomRoom.setRect(0, 0, 12, 12, 1);
				for (int k = 0; k < 5; k++) {
					// The bottom room's slopes open from row 0 downwards, k+slopeDepth rows deep,
					// mirroring the top room.
					bottomRoom.setRect(k + 1, 0, 1, k + slopeDepth, 0, bottomCoins);
					bottomRoom.setRect(10 - k, 0, 1, k + slopeDepth, 0, bottomCoins);
				}

				if (!fillBottom) {
					bottomRoom.setRect(6 - pillarWidth / 2, 0, pillarWidth, capHeight, 1);
				}
				else {
					bottomRoom.setRect(6 - pillarWidth / 2, 0, pillarWidth, 12, 1);
				}

				if (rotate) {
					// Under rotation the centre room stays at x 0, the top room moves to x 1 and
					// the bottom room to x -1, and the column index moves to y.
					centerRoom.relativeX = 0;
					centerRoom.relativeY = i * direction;
					centerRoom.rotateClockwise();
					topRoom.relativeX = 1;
					topRoom.relativeY = i * direction;
					topRoom.rotateClockwise();
					bottomRoom.relativeX = -1;
					bottomRoom.relativeY = i * direction;
					bottomRoom.rotateClockwise();
				}

				// The first column adds its centre room before its side rooms. The second column
				// adds its side rooms first and its centre room last.
				if (i == 0) {
					rooms.Add(centerRoom);
					rooms.Add(bottomRoom);
					rooms.Add(topRoom);
				}
				else {
					rooms.Add(bottomRoom);
					rooms.Add(topRoom);
					rooms.Add(centerRoom);
				}
			}
			else {
				Room plainRoom = new Room(i * direction, 0);
				plainRoom.setRect(0, 0, 12, 12, 1);
				// A door-wide band is opened across the full width. The areas above and below it
				// are opened too, each separated from the band by one row of 1. For example,
				// doorStart 4 and width 4 give a band at rows 4 to 7, with openings at rows 1 to 2
				// and 9 to 10.
				plainRoom.setRect(0, doorStart, 12, doorWidth, 0);
				plainRoom.setRect(1, 1, 10, doorStart - 2, 0);
				plainRoom.setRect(1, doorStart + doorWidth + 1, 10, 12 - (doorStart + doorWidth + 1) - 1, 0);
				if (rotate) {
					plainRoom.relativeX = 0;
					plainRoom.relativeY = i * direction;
					plainRoom.rotateClockwise();
				}

				rooms.Add(plainRoom);
			}
		}

		for (int l = 0; l < rooms.Count; l++) {
			rooms[l].mapFlags |= RoomMapInfoFlags.ROOM_USED;
			rooms[l].gameInfoFlags |= RoomGameInfoFlags.ROOM_HAS_STRANGE_PATH;
		}
	}
}
