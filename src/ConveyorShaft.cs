/*
 * Builds a vertical stack of rooms at y 0, −1, −2 and so on. Each room is solid, with a six-column
 * shaft cleared at columns 3 to 8 and conveyor strips on columns 2 and 9. Half the time the first
 * room is entered from a side rather than from below; this adds one room and turns its lower part
 * into a side corridor. The last room gets a ceiling and a corridor toward exitDir. When
 * usingConveyorBelt is false, every finished room is refilled solid.
 */
using UnityEngine;

public class ConveyorShaft : Pathway {
    public ConveyorShaft () {
    }

    /// <summary>
    /// Upward shaft of 1 to 4 rooms lined with conveyors, exiting sideways at the top.
    /// </summary>
    public override void typeSetup() {
        this.overlapNeeded = 3;
        this.entranceDir = 2;
        this.exitDir = ((UnityEngine.Random.value < 0.5f) ? 3 : 1);
        this.hasCoins = (UnityEngine.Random.value < 0.6f);
        int shaftWidth = 6;
        // 3 + Range(0, 6) picks a coin column from 3 to 8, inside the shaft.
        int coinX = 6 - shaftWidth / 2 + UnityEngine.Random.Range(0, shaftWidth);
        // This gives 1 to 3 rooms, or 2 to 4 after a side entrance.
        int roomCount = UnityEngine.Random.Range(1, 4);
        if (UnityEngine.Random.value < 0.5f) {
            this.entranceDir = ((UnityEngine.Random.value < 0.5f) ? 3 : 1);
            roomCount++;
        }
        for (int i = 0; i < roomCount; i++) {
            Room room = new Room(0, -i);
            room.setRect(0, 0, 12, 12, 1);
            int corridorBottom = 10;
            // A first room entered from a side (1 or 3) gets the side corridor; one entered from the
            // bottom (2) is a plain shaft room, open below.
            if (i == 0 && this.entranceDir != 2) {
                // These conveyors stop at row 9. The side corridor fills rows 4 to 9
                // (corridorBottom 10 minus shaftWidth 6), on columns 0 to 8 or 3 to 11 depending
                // on the entrance side.
                room.setConveyor(6 - shaftWidth / 2 - 1, 0, 1, 10, 0);
                room.setConveyor(6 + shaftWidth / 2, 0, 1, 10, 0);
                if (this.entranceDir == 3) {
                    room.setRect(0, corridorBottom - shaftWidth, 9, shaftWidth, 0);
                }
                else {
                    room.setRect(3, corridorBottom - shaftWidth, 9, shaftWidth, 0);
                }
                room.setRect(6 - shaftWidth / 2, 0, shaftWidth, 12 - corridorBottom, 0);
                for (int j = 0; j < 10; j += 2) {
                    room.placeElevatorBackground(6 - shaftWidth / 2, j, true);
                }
            }
            else {
                room.setRect(6 - shaftWidth / 2, 0, shaftWidth, 12, 0);
                room.setConveyor(6 - shaftWidth / 2 - 1, 0, 1, 12, 0);
                room.setConveyor(6 + shaftWidth / 2, 0, 1, 12, 0);
                // In the top room the conveyor on the exit side is overwritten solid for rows 0 to
                // 10, then the corridor reopens rows 4 to 9 toward that side.
                if (i == roomCount - 1) {
                    if (this.exitDir == 3) {
                        room.setRect(6 - shaftWidth / 2 - 1, 0, 1, 11, 1);
                        room.setRect(0, corridorBottom - shaftWidth, 9, shaftWidth, 0);
                    }
                    else {
                        room.setRect(6 + shaftWidth / 2, 0, 1, 11, 1);
                        room.setRect(3, corridorBottom - shaftWidth, 9, shaftWidth, 0);
                    }
                }
                for (int k = 0; k < 12; k += 2) {
                    room.placeElevatorBackground(6 - shaftWidth / 2, k, false);
                }
                if (i == roomCount - 1) {
                    // The top two rows are made solid, a ceiling over the last room.
                    room.setRect(0, 0, 12, 2, 1);
                }
            }
            if (this.hasCoins) {
                // Coins fall every four rows from firstCoinY, so a side-entry first room gets only
                // row 10 and every other room gets rows 0, 4 and 8.
                int firstCoinY = (i == 0 && this.entranceDir != 2) ? corridorBottom : 0;
                for (int l = firstCoinY; l < 12; l += 4) {
                    room.setTile(coinX, l, -10);
                }
            }
            this.rooms.Add(room);
        }
        if (!this.usingConveyorBelt) {
            for (int m = 0; m < this.rooms.Count; m++) {
                this.rooms[m].setRect(0, 0, 12, 12, 1);
            }
        }
    }
}
