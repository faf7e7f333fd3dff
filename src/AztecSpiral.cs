/*
 * Builds a fixed 2x2 block of rooms with a winding corridor from an opening on its left to one on
 * its right, then turns the whole block clockwise zero, one or two times at random. Each room is
 * first filled with tile 1, may get an inner layer of 54, and is then carved with tile 0. After
 * turning, the relative positions and the entrance and exit sides are reassigned so the four rooms
 * still fit together. Every room is flagged as used and as having a strange path.
 */
using System;
using UnityEngine;

public class AztecSpiral : Pathway {
    public AztecSpiral() {
    }

    public override void typeSetup() {
        this.entranceDir = 3;
        this.exitDir = 1;
        this.hasCoins = false;
        // hasCoins is forced false just above, so tileInfo is 0 in every carve that passes it.
        int tileInfo = this.hasCoins ? 1 : 0;
        // The hologram layer needs usingHologram to be set, and then has a 30% chance.
        bool useHologram = this.usingHologram && UnityEngine.Random.value < 0.3;
        Room bottomLeft = new Room(0, 0);
        bottomLeft.setRect(0, 0, 12, 12, 1);
        if (useHologram) {
            // The 11x11 fill is offset differently in each room so that a one-tile border of 1
            // stays on the block's outer edges. Here it stays on the left and bottom; in
            // bottomRight on the right and bottom, in topLeft on the left and top, and in topRight
            // on the right and top.
            bottomLeft.setRect(1, 0, 11, 11, 54);
        }
        bottomLeft.setRect(0, 7, 12, 2, 0, tileInfo);
        bottomLeft.setRect(6, 0, 6, 2, 0, tileInfo);
        // Clears x 0, rows 6-8, which is the opening in the block's left side and matches
        // entranceDir 3.
        bottomLeft.setRect(0, 6, 1, 3, 0);
        bottomLeft.setRect(1, 0, 4, 6, 0, tileInfo);
        bottomLeft.setRect(2, 10, 11, 1, 0, tileInfo);
        bottomLeft.setRect(5, 3, 7, 3, 0, tileInfo);
        bottomLeft.setTile(1, 5, 1);
        bottomLeft.setTile(1, 10, 1);
        Room bottomRight = new Room(1, 0);
        bottomRight.setRect(0, 0, 12, 12, 1);
        if (useHologram) {
            bottomRight.setRect(0, 0, 11, 11, 54);
        }
        bottomRight.setRect(0, 7, 6, 2, 0, tileInfo);
        bottomRight.setRect(4, 0, 2, 9, 0, tileInfo);
        bottomRight.setRect(0, 0, 6, 2, 0, tileInfo);
        bottomRight.setRect(0, 10, 11, 1, 0, tileInfo);
        bottomRight.setRect(7, 0, 4, 11, 0, tileInfo);
        bottomRight.setRect(0, 3, 3, 3, 0, tileInfo);
        Room topLeft = new Room(0, -1);
        topLeft.setRect(0, 0, 12, 12, 1);
        if (useHologram) {
            topLeft.setRect(1, 1, 11, 11, 54);
        }
        topLeft.setRect(6, 3, 2, 9, 0, tileInfo);
        topLeft.setRect(6, 3, 6, 2, 0, tileInfo);
        topLeft.setRect(9, 6, 3, 5, 0, tileInfo);
        topLeft.setRect(1, 1, 4, 11, 0, tileInfo);
        topLeft.setRect(1, 1, 11, 1, 0, tileInfo);
        Room topRight = new Room(1, -1);
        topRight.setRect(0, 0, 12, 12, 1);
        if (useHologram) {
            topRight.setRect(0, 1, 11, 11, 54);
        }
        topRight.setRect(0, 3, 12, 2, 0, tileInfo);
        // Clears x 11, rows 2-5, which is the opening in the block's right side and matches
        // exitDir 1.
        topRight.setRect(11, 2, 1, 4, 0);
        topRight.setRect(0, 1, 11, 1, 0, tileInfo);
        topRight.setRect(0, 6, 11, 5, 0, tileInfo);
        topRight.setRect(7, 6, 4, 6, 0, tileInfo);
        topRight.setTile(10, 1, 1);
        topRight.setTile(10, 6, 1);
        // Random.Range with int bounds excludes its maximum, so the block gets 0, 1 or 2 turns.
        int rotations = UnityEngine.Random.Range(0, 3);
        for (int i = 0; i < rotations; i++) {
            bottomLeft.rotateClockwise();
            bottomRight.rotateClockwise();
            topLeft.rotateClockwise();
            topRight.rotateClockwise();
        }
        // After one turn the layout turns with the contents. The old right neighbour moves below
        // to (0,1), the old top row moves right to (1,0) and (1,1), the entrance now faces up (0)
        // and the exit faces down (2).
        if (rotations == 1) {
            bottomLeft.relativeX = 0;
            bottomLeft.relativeY = 0;
            bottomRight.relativeX = 0;
            bottomRight.relativeY = 1;
            topLeft.relativeX = 1;
            topLeft.relativeY = 0;
            topRight.relativeX = 1;
            topRight.relativeY = 1;
            this.entranceDir = 0;
            this.exitDir = 2;
        }
        // Two turns mirror the block through its centre: rooms that sat to the right or above now
        // sit to the left (-1) or below (1), and the sides swap to entrance 1 and exit 3. With
        // zero turns the constructor positions and sides 3 and 1 stay as they are.
        if (rotations == 2) {
            bottomLeft.relativeX = 0;
            bottomLeft.relativeY = 0;
            bottomRight.relativeX = -1;
            bottomRight.relativeY = 0;
            topLeft.relativeX = 0;
            topLeft.relativeY = 1;
            topRight.relativeX = -1;
            topRight.relativeY = 1;
            this.entranceDir = 1;
            this.exitDir = 3;
        }
        this.rooms.Add(bottomLeft);
        this.rooms.Add(bottomRight);
        this.rooms.Add(topLeft);
        this.rooms.Add(topRight);
        for (int j = 0; j < this.rooms.Count; j++) {
            this.rooms[j].mapFlags |= RoomMapInfoFlags.ROOM_USED;
            this.rooms[j].gameInfoFlags |= RoomGameInfoFlags.ROOM_HAS_STRANGE_PATH;
        }
    }
}
