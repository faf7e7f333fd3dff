/*
 * Builds an empty 2x2 block of rooms with walls only on its outer edges. A four-tile gap is opened
 * on the left of the bottom-left room and on the right of the top-right room, giving a
 * left-to-right crossing.
 */
using UnityEngine;

public class BlackHoleRoom : Pathway {
    public BlackHoleRoom() {
    }

    public override void typeSetup() {
        this.entranceDir = 3;
        this.exitDir = 1;
        Room bottomLeft = new Room(0, 0);
        bottomLeft.setRect(0, 0, 12, 12, 0);
        // The true flags fall on each room's outer sides of the block, so no wall stands between
        // the four rooms.
        bottomLeft.setWalls(false, false, true, true);
        bottomLeft.setRect(0, 7, 1, 4, 0);
        Room bottomRight = new Room(1, 0);
        bottomRight.setRect(0, 0, 12, 12, 0);
        bottomRight.setWalls(false, true, true, false);
        Room topLeft = new Room(0, -1);
        topLeft.setRect(0, 0, 12, 12, 0);
        topLeft.setWalls(true, false, false, true);
        Room topRight = new Room(1, -1);
        topRight.setRect(0, 0, 12, 12, 0);
        topRight.setWalls(true, true, false, false);
        // Clears x 11, rows 1-4, which is the exit on the block's right.
        topRight.setRect(11, 1, 1, 4, 0);
        this.rooms.Add(bottomLeft);
        this.rooms.Add(bottomRight);
        this.rooms.Add(topLeft);
        this.rooms.Add(topRight);
        for (int i = 0; i < this.rooms.Count; i++) {
            this.rooms[i].mapFlags |= RoomMapInfoFlags.ROOM_USED;
        }
    }
}
