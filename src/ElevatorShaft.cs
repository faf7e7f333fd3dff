/*
 * Builds a downward shaft of rooms at y 0, 1 and so on, each solid with columns 3 to 8 cleared for
 * its full height. In 70% of layouts the first room is entered from a side. That room gets a
 * full-width corridor above the shaft, may hold a mine cart, and adds one room to the count. When
 * usingNaniteCloud is set, a fifth of layouts add one more room below. That room turns the exit
 * sideways and ends the shaft over a band of type -51.
 */
using UnityEngine;

public class ElevatorShaft : Pathway {
    public ElevatorShaft () {
    }

    /// <summary>
    /// Downward shaft stacking rooms at increasing y, optionally entered sideways into the top
    /// room.
    /// </summary>
    public override void typeSetup() {
        this.overlapNeeded = 3;
        this.entranceDir = 0;
        this.exitDir = 2;
        int shaftWidth = 6;
        int coinX = 6 - shaftWidth / 2 + UnityEngine.Random.Range(0, shaftWidth);
        // This gives 1 or 2 rooms, or 2 or 3 with a side entrance.
        int roomCount = UnityEngine.Random.Range(1, 3);
        if (UnityEngine.Random.value < 0.7f) {
            this.entranceDir = ((UnityEngine.Random.value < 0.5f) ? 3 : 1);
            roomCount++;
        }
        for (int i = 0; i < roomCount; i++) {
            Room room = new Room(0, i);
            room.setRect(0, 0, 12, 12, 1);
            int corridorBottom = 8;
            if (i == 0 && this.entranceDir != 0) {
                // Horizontal corridor rows 2..7 spanning the whole room, with the shaft going down
                // from row 8.
                room.setRect(0, corridorBottom - shaftWidth, 12, shaftWidth, 0);
                room.setRect(6 - shaftWidth / 2, corridorBottom, shaftWidth, 12 - corridorBottom, 0);
                if (UnityEngine.Random.value < 0.7f) {
                    int x = 0;
                    if (this.entranceDir == 3) {
                        // The cart goes at column 9 or 0, 90% of the time on the side away from
                        // the entrance. It sits two rows above row 8, where the shaft begins.
                        x = ((UnityEngine.Random.value < 0.9f) ? (6 + shaftWidth / 2) : 0);
                    }
                    if (this.entranceDir == 1) {
                        x = ((UnityEngine.Random.value < 0.9f) ? 0 : (6 + shaftWidth / 2));
                    }
                    room.placeMineCart(x, corridorBottom - 2);
                }
                for (int j = 0; j < 12; j += 2) {
                    room.placeElevatorBackground(6 - shaftWidth / 2, j, true);
                }
            }
            else {
                room.setRect(6 - shaftWidth / 2, 0, shaftWidth, 12, 0);
                for (int k = 0; k < 12; k += 2) {
                    room.placeElevatorBackground(6 - shaftWidth / 2, k, false);
                }
            }
            if (this.hasCoins) {
                if (UnityEngine.Random.value < 0.5f) {
                    // In a side-entry first room coins start at row 8, so that room gets one coin;
                    // other rooms get rows 0, 4 and 8.
                    int firstCoinY = (i == 0 && this.entranceDir != 0) ? corridorBottom : 0;
                    for (int l = firstCoinY; l < 12; l += 4) {
                        room.setTile(coinX, l, -10);
                    }
                }
                else {
                    room.setRect(6 - shaftWidth / 2, 3, shaftWidth, 1, -10);
                }
            }
            this.rooms.Add(room);
        }
        if (this.usingNaniteCloud && UnityEngine.Random.value < 0.2f) {
            this.exitDir = ((UnityEngine.Random.value < 0.5f) ? 3 : 1);
            Room exitRoom = new Room(0, roomCount);
            exitRoom.setRect(0, 0, 12, 12, 1);
            int exitHeight = UnityEngine.Random.Range(3, 6);
            int exitY = UnityEngine.Random.Range(2, 6);
            // exitHeight (3 to 5) and exitY (2 to 5) are pushed to an even sum, so the step-2 loop
            // below covers rows 0 to sum − 2. For example, height 3 and y 2 becomes y 3, sum 6,
            // with backgrounds at rows 0, 2 and 4.
            if ((exitHeight + exitY) % 2 != 0) {
                exitY++;
            }
            if (this.exitDir == 1) {
                exitRoom.setRect(6, exitY, 6, exitHeight, 0);
            }
            else {
                exitRoom.setRect(0, exitY, 6, exitHeight, 0);
            }
            exitRoom.setRect(6 - shaftWidth / 2, 0, shaftWidth, exitY + exitHeight, 0);
            for (int m = 0; m < exitY + exitHeight; m += 2) {
                exitRoom.placeElevatorBackground(6 - shaftWidth / 2, m, false);
            }
            int cloudHeight = UnityEngine.Random.Range(1, 3);
            exitRoom.setRect(2, exitY + exitHeight, 8, 1, 0);
            // Band of type -51 under a clear row below the exit corridor.
            exitRoom.setRect(2, exitY + exitHeight + 1, 8, cloudHeight, -51);
            exitRoom.gameInfoFlags &= ~RoomGameInfoFlags.ROOM_SHOW_ARROW;
            this.rooms.Add(exitRoom);
        }
    }
}
