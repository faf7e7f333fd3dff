using UnityEngine;

public class ElevatorShaft : Pathway {
    public ElevatorShaft () {
    }

    /// <summary>
    /// Upward shaft stacking rooms at increasing y, optionally entered sideways from the bottom
    /// room.
    /// </summary>
    public override void typeSetup() {
        this.overlapNeeded = 3;
        this.entranceDir = 0;
        this.exitDir = 2;
        int num = 6;
        // Coin column 3..8 inside the shaft.
        int num2 = 6 - num / 2 + UnityEngine.Random.Range(0, num);
        int num3 = UnityEngine.Random.Range(1, 3);
        if (UnityEngine.Random.value < 0.7f) {
            this.entranceDir = ((UnityEngine.Random.value < 0.5f) ? 3 : 1);
            num3++;
        }
        for (int i = 0; i < num3; i++) {
            Room room = new Room(0, i);
            room.setRect(0, 0, 12, 12, 1);
            int num4 = 8;
            if (i == 0 && this.entranceDir != 0) {
                // Horizontal corridor rows 2..7 spanning the whole room, with the shaft rising
                // from row 8.
                room.setRect(0, num4 - num, 12, num, 0);
                room.setRect(6 - num / 2, num4, num, 12 - num4, 0);
                if (UnityEngine.Random.value < 0.7f) {
                    int x = 0;
                    if (this.entranceDir == 3) {
                        // The cart sits at the far end from the entrance 90% of the time.
                        x = ((UnityEngine.Random.value < 0.9f) ? (6 + num / 2) : 0);
                    }
                    if (this.entranceDir == 1) {
                        x = ((UnityEngine.Random.value < 0.9f) ? 0 : (6 + num / 2));
                    }
                    room.placeMineCart(x, num4 - 2);
                }
                for (int j = 0; j < 12; j += 2) {
                    room.placeElevatorBackground(6 - num / 2, j, true);
                }
            }
            else {
                room.setRect(6 - num / 2, 0, num, 12, 0);
                for (int k = 0; k < 12; k += 2) {
                    room.placeElevatorBackground(6 - num / 2, k, false);
                }
            }
            if (this.hasCoins) {
                if (UnityEngine.Random.value < 0.5f) {
                    int i2 = (i == 0 && this.entranceDir != 0) ? num4 : 0;
                    for (int l = i2; l < 12; l += 4) {
                        room.setTile(num2, l, -10);
                    }
                }
                else {
                    room.setRect(6 - num / 2, 3, num, 1, -10);
                }
            }
            this.rooms.Add(room);
        }
        if (this.usingNaniteCloud && UnityEngine.Random.value < 0.2f) {
            this.exitDir = ((UnityEngine.Random.value < 0.5f) ? 3 : 1);
            Room room2 = new Room(0, num3);
            room2.setRect(0, 0, 12, 12, 1);
            int num5 = UnityEngine.Random.Range(3, 6);
            int num6 = UnityEngine.Random.Range(2, 6);
            // Makes the height sum even so the elevator backgrounds every two rows end aligned.
            if ((num5 + num6) % 2 != 0) {
                num6++;
            }
            if (this.exitDir == 1) {
                room2.setRect(6, num6, 6, num5, 0);
            }
            else {
                room2.setRect(0, num6, 6, num5, 0);
            }
            room2.setRect(6 - num / 2, 0, num, num6 + num5, 0);
            for (int m = 0; m < num6 + num5; m += 2) {
                room2.placeElevatorBackground(6 - num / 2, m, false);
            }
            int num7 = UnityEngine.Random.Range(1, 3);
            room2.setRect(2, num6 + num5, 8, 1, 0);
            // Band of type -51 above a clear row under the top wall.
            room2.setRect(2, num6 + num5 + 1, 8, num7, -51);
            // Clears bit 2 in gameInfoFlags, keeping every other flag.
            room2.gameInfoFlags &= (RoomGameInfoFlags)(-3);
            this.rooms.Add(room2);
        }
    }
}
