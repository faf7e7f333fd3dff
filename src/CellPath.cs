/// <summary>
/// Grows a winding chain of 3 to 9 rooms on the room grid. Each step turns a quarter left or right
/// from the side the room was entered by, and takes up to ten random tries to reach a grid cell no
/// earlier room occupies. A placed room gets a bordered 12x12 layout, random overlays, door gaps on
/// its entry and exit sides, and an exit flag. fromDir and currentPos then carry the chain forward.
/// If no free cell is found, the rooms built so far are discarded for one solid room at the origin,
/// and the loop continues.
/// </summary>
public class CellPath : Pathway {
	public CellPath() {
	}

	public override void typeSetup() {
		flagsAlreadySet = true;
		entranceDir = UnityEngine.Random.Range(0, 4);
		int roomCount = UnityEngine.Random.Range(3, 10);
		// fromDir starts at the entrance side, so the first room's entry door is cut on the
		// entrance side.
		int fromDir = entranceDir;
		int toDir = 0;
		tilePos currentPos = new tilePos(0, 0);
		// doorWidth is chosen once, so every door in the chain is 4, 6 or 8 tiles wide.
		int doorWidth = UnityEngine.Random.Range(2, 5) * 2;
		for (int i = 0; i < roomCount; i++) {
			Room room = new Room(currentPos.x, currentPos.y);
			bool foundFree = false;
			tilePos nextPos = new tilePos();
			int attempts = 0;
			int maxAttempts = 10;
			while (!foundFree && attempts < maxAttempts) {
				attempts++;
				foundFree = true;
				// Adding 1 or 3 mod 4 always gives a side perpendicular to fromDir, so the path
				// never runs straight on or doubles back. For example, fromDir 3 gives toDir 0 or
				// 2.
				toDir = ((!(UnityEngine.Random.value < 0.5f)) ? (fromDir + 3) : (fromDir + 1));
				toDir %= 4;
				nextPos = new tilePos(currentPos);
				if (toDir == 0) {
					nextPos.y--;
				}

				if (toDir == 1) {
					nextPos.x++;
				}

				if (toDir == 2) {
					nextPos.y++;
				}

				if (toDir == 3) {
					nextPos.x--;
				}

				// The room being built is not in the list yet, so only positions of earlier rooms
				// can reject the candidate cell.
				for (int j = 0; j < rooms.Count; j++) {
					if (nextPos.x == rooms[j].relativeX && nextPos.y == rooms[j].relativeY) {
						foundFree = false;
					}
				}
			}

			if (foundFree) {
				room.setRect(0, 0, 12, 12, 1);
				room.setRect(1, 1, 10, 10, 0);
				if (UnityEngine.Random.value < 0.3f) {
					if (UnityEngine.Random.value < 0.8f) {
						room.setRect(2, 2, 8, 1, -10);
						room.setRect(2, 2, 1, 8, -10);
						room.setRect(2, 9, 8, 1, -10);
						room.setRect(9, 2, 1, 8, -10);
					}
					else {
						room.setRect(5, 2, 2, 1, -11);
						room.setRect(2, 5, 1, 2, -11);
						room.setRect(5, 9, 2, 1, -11);
						room.setRect(9, 5, 1, 2, -11);
					}
				}

				if (UnityEngine.Random.value < 0.15f) {
					room.setRect(3, 3, 6, 6, -51);
					room.setRect(4, 4, 4, 4, 0);
				}

				if (UnityEngine.Random.value < 0.1f) {
					room.setTile(5, 5, -2);
				}

				if (UnityEngine.Random.value < 0.3f) {
					room.setRect(4, 4, 4, 4, 51);
					room.setRect(5, 5, 2, 2, 0);
				}

				if (UnityEngine.Random.value < 0.5f) {
					room.setRect(5, 5, 2, 2, 54);
				}

				// The door is cut centred on tile 6 on both the side entered from and the side
				// left through. For example, doorWidth 4 clears tiles 4 to 7 of that edge.
				if (fromDir == 0 || toDir == 0) {
					room.setRect(6 - doorWidth / 2, 0, doorWidth, 1, 0);
				}

				if (fromDir == 1 || toDir == 1) {
					room.setRect(11, 6 - doorWidth / 2, 1, doorWidth, 0);
				}

				if (fromDir == 2 || toDir == 2) {
					room.setRect(6 - doorWidth / 2, 11, doorWidth, 1, 0);
				}

				if (fromDir == 3 || toDir == 3) {
					room.setRect(0, 6 - doorWidth / 2, 1, doorWidth, 0);
				}

				if (toDir == 0) {
					room.mapFlags |= RoomMapInfoFlags.ROOM_EXIT_UP;
				}

				if (toDir == 1) {
					room.mapFlags |= RoomMapInfoFlags.ROOM_EXIT_RIGHT;
				}

				if (toDir == 2) {
					room.mapFlags |= RoomMapInfoFlags.ROOM_EXIT_BOTTOM;
				}

				if (toDir == 3) {
					room.mapFlags |= RoomMapInfoFlags.ROOM_EXIT_LEFT;
				}

				rooms.Add(room);
				currentPos = new tilePos(nextPos);
				// The next room is entered from the side opposite this exit. For example, exit 1
				// (x+1) gives the next fromDir 3.
				fromDir = (toDir + 2) % 4;
			}
			else {
				// The fallback room is a single solid 12x12 block at (0, 0), and later iterations
				// keep building from the unchanged currentPos.
				rooms.Clear();
				Room fallbackRoom = new Room(0, 0);
				fallbackRoom.setRect(0, 0, 12, 12, 1);
				rooms.Add(fallbackRoom);
			}
		}

		// exitDir takes the last toDir chosen, whether or not that final try found a free cell.
		exitDir = toDir;
	}
}
