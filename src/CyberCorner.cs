/// <summary>
/// Builds one 12x12 room whose exit is either opposite the entrance or a quarter turn from it.
/// Paint order matters. First the interior is cleared. Then a 6-wide arm of 1 runs from the centre
/// to each open side. Next, optional conveyor strips go along the arm edges. Last, a 4-wide
/// corridor is cleared inside each arm, so columns or rows 3 and 8 remain as its walls. When
/// usingHologram or usingNaniteCloud is set, a band of 54 or -51 may be laid across the corridor
/// near the entrance.
/// </summary>
public class CyberCorner : Pathway {
	public CyberCorner() {
	}

	public override void typeSetup() {
		entranceDir = UnityEngine.Random.Range(0, 4);
		if (UnityEngine.Random.value < 0.5f) {
			exitDir = ((!(UnityEngine.Random.value < 0.5f)) ? (entranceDir + 3) : (entranceDir + 1));
			exitDir %= 4;
		}
		else {
			exitDir = (entranceDir + 2) % 4;
		}

		bool[] openSides = new bool[4];
		for (int i = 0; i < 4; i++) {
			openSides[i] = false;
		}

		openSides[entranceDir] = true;
		openSides[exitDir] = true;
		int halfWidth = 2;
		Room room = new Room(0, 0);
		room.setRect(0, 0, 12, 12, 1);
		room.setRect(1, 1, 10, 10, 0);
		if (openSides[0]) {
			// Top arm: x 3 to 8, y 0 to 8, running from the edge past the centre so it meets any
			// other arm.
			room.setRect(6 - halfWidth - 1, 0, (halfWidth + 1) * 2, 6 + halfWidth + 1, 1);
		}

		if (openSides[1]) {
			room.setRect(6 - halfWidth - 1, 6 - halfWidth - 1, 6 + halfWidth + 1, (halfWidth + 1) * 2, 1);
		}

		if (openSides[2]) {
			room.setRect(6 - halfWidth - 1, 6 - halfWidth - 1, (halfWidth + 1) * 2, 6 + halfWidth + 1, 1);
		}

		if (openSides[3]) {
			room.setRect(0, 6 - halfWidth - 1, 6 + halfWidth + 1, (halfWidth + 1) * 2, 1);
		}

		if (UnityEngine.Random.value < 0.5f) {
			if (openSides[0]) {
				// Each open arm's conveyors take that arm's own side as direction when it is the
				// exit, and the opposite side otherwise. For example, the top arm gets 0 if it is
				// the exit, else 2.
				int walkDirUp = ((exitDir != 0) ? 2 : 0);
				room.setConveyor(6 - halfWidth - 1, 0, 1, 6 + halfWidth, walkDirUp);
				room.setConveyor(6 + halfWidth, 0, 1, 6 + halfWidth, walkDirUp);
			}

			if (openSides[2]) {
				int walkDirDown = ((exitDir != 2) ? 0 : 2);
				// Bottom strips start at y 4 and span 8 tiles, reaching the edge at y 11.
				room.setConveyor(6 - halfWidth - 1, 6 - halfWidth, 1, 6 + halfWidth, walkDirDown);
				room.setConveyor(6 + halfWidth, 6 - halfWidth, 1, 6 + halfWidth, walkDirDown);
			}

			if (openSides[1]) {
				int walkDirRight = ((exitDir != 1) ? 3 : 1);
				room.setConveyor(6 - halfWidth, 6 - halfWidth - 1, 6 + halfWidth, 1, walkDirRight);
				room.setConveyor(6 - halfWidth, 6 + halfWidth, 6 + halfWidth, 1, walkDirRight);
			}

			if (openSides[3]) {
				int walkDirLeft = ((exitDir != 3) ? 1 : 3);
				room.setConveyor(0, 6 - halfWidth - 1, 6 + halfWidth, 1, walkDirLeft);
				room.setConveyor(0, 6 + halfWidth, 6 + halfWidth, 1, walkDirLeft);
			}
		}

		if (openSides[0]) {
			room.setRect(6 - halfWidth, 0, halfWidth * 2, 6 + halfWidth, 0);
		}

		if (openSides[1]) {
			room.setRect(6 - halfWidth, 6 - halfWidth, 6 + halfWidth, halfWidth * 2, 0);
		}

		if (openSides[2]) {
			room.setRect(6 - halfWidth, 6 - halfWidth, halfWidth * 2, 6 + halfWidth, 0);
		}

		if (openSides[3]) {
			room.setRect(0, 6 - halfWidth, 6 + halfWidth, halfWidth * 2, 0);
		}

		if (UnityEngine.Random.value < 0.5f && (usingHologram || usingNaniteCloud)) {
			// With only usingHologram set the value ends as 54, with only usingNaniteCloud set it
			// ends as -51, and with both set the random pick stands.
			int trapTile = ((!(UnityEngine.Random.value < 0.5f)) ? (-51) : 54);
			if (!usingHologram) {
				trapTile = -51;
			}

			if (!usingNaniteCloud) {
				trapTile = 54;
			}

			// A 54 band is one tile deep at offset 0 or 1 from the entrance edge. A -51 band is
			// four tiles deep and always flush with the edge.
			int trapDepth = ((trapTile != 54) ? 4 : 1);
			int trapOffset = UnityEngine.Random.Range(0, 2);
			if (trapTile == -51) {
				trapOffset = 0;
			}

			// For a 54 band, one tile at corridor column 4 or 7 is reset to 0.
			int gapPos = ((!(UnityEngine.Random.value < 0.5f)) ? (halfWidth + 6 - 1) : (6 - halfWidth));
			if (entranceDir == 0) {
				room.setRect(6 - halfWidth, trapOffset, halfWidth * 2, trapDepth, trapTile);
				if (trapTile == 54) {
					room.setTile(gapPos, trapOffset, 0);
				}
			}

			if (entranceDir == 1) {
				// Right and bottom entrances measure the band in from tile 11. For example, depth
				// 1 and offset 1 place it at x 10.
				room.setRect(12 - trapDepth - trapOffset, 6 - halfWidth, trapDepth, halfWidth * 2, trapTile);
				if (trapTile == 54) {
					room.setTile(12 - trapDepth - trapOffset, gapPos, 0);
				}
			}

			if (entranceDir == 2) {
				room.setRect(6 - halfWidth, 12 - trapDepth - trapOffset, halfWidth * 2, trapDepth, trapTile);
				if (trapTile == 54) {
					room.setTile(gapPos, 12 - trapDepth - trapOffset, 0);
				}
			}

			if (entranceDir == 3) {
				room.setRect(trapOffset, 6 - halfWidth, trapDepth, halfWidth * 2, trapTile);
				if (trapTile == 54) {
					room.setTile(trapOffset, gapPos, 0);
				}
			}
		}

		rooms.Add(room);
	}
}
