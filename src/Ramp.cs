using UnityEngine;

public class Ramp : Pathway {
    public Ramp () {
    }

    /// <summary>
    /// Diagonal tunnel between two 3x3 pockets, carved out of a fully solid room.
    /// </summary>
    public override void typeSetup() {
        this.overlapNeeded = 3;
        this.entranceDir = UnityEngine.Random.Range(0, 4);
        // Direction 2 is rejected here, so the later check on entranceDir == 2 never fires.
        while (this.entranceDir == 2) {
            this.entranceDir = UnityEngine.Random.Range(0, 4);
        }
        this.exitDir = (this.entranceDir + 2) % 4;
        if (this.entranceDir == 2 && UnityEngine.Random.value < 0.8f) {
            while (this.entranceDir == 2) {
                this.entranceDir = UnityEngine.Random.Range(0, 4);
                this.exitDir = (this.entranceDir + 2) % 4;
            }
        }
        tilePos tilePos = new tilePos(UnityEngine.Random.Range(2, 9), UnityEngine.Random.Range(2, 9));
        tilePos tilePos2 = new tilePos(UnityEngine.Random.Range(2, 9), UnityEngine.Random.Range(2, 9));
        // The two pockets sit on opposite edges along the travel axis (row 1 and row 10, or column
        // 1 and column 10), leaving the other coordinate random in 2..8.
        if (this.entranceDir == 0 || this.entranceDir == 2) {
            tilePos.y = 1;
            tilePos2.y = 10;
        }
        if (this.entranceDir == 1 || this.entranceDir == 3) {
            tilePos.x = 1;
            tilePos2.x = 10;
        }
        Room room = new Room(0, 0);
        room.setWallsFromEntranceExit(this.entranceDir, this.exitDir);
        room.setRect(0, 0, 12, 12, 1);
        room.setRect(tilePos.x - 1, tilePos.y - 1, 3, 3, 0);
        room.setRect(tilePos2.x - 1, tilePos2.y - 1, 3, 3, 0);
        if (this.entranceDir == 1 || this.entranceDir == 3) {
            // Slope of the line between pockets; the x span is always 9 here, so no division by
            // zero.
            float num = (float)(tilePos2.y - tilePos.y) / (float)(tilePos2.x - tilePos.x);
            for (int i = 0; i < tilePos2.x - tilePos.x; i++) {
                int num2 = tilePos.x + i;
                int num3 = (int)((float)tilePos.y + (float)i * num);
                float value = UnityEngine.Random.value;
                // Both comparisons against 0 are never true, so every step carves the 5x5 block.
                if (value < 0f) {
                    room.setRect(num2 - 1, num3 - 1, 3, 3, 0);
                }
                else if (value < 0f) {
                    room.setRect(num2 - 1, num3 - 1, 4, 4, 0);
                }
                else {
                    room.setRect(num2 - 2, num3 - 2, 5, 5, 0);
                }
            }
            if (this.hasCoins) {
                // A coin every second column, one tile below the sampled line point.
                for (int j = 0; j < tilePos2.x - tilePos.x; j += 2) {
                    int num4 = tilePos.x + j;
                    int num5 = (int)((float)tilePos.y + (float)j * num);
                    room.setTile(num4, num5 + 1, -10);
                }
            }
        }
        if (this.entranceDir == 0 || this.entranceDir == 2) {
            // Slope per row; the y span is always 9 in this branch.
            float num6 = (float)(tilePos2.x - tilePos.x) / (float)(tilePos2.y - tilePos.y);
            for (int k = 0; k < tilePos2.y - tilePos.y; k++) {
                int num7 = tilePos.y + k;
                int num8 = (int)((float)tilePos.x + (float)k * num6);
                // 60% of steps carve 3x3, the rest a 4x4 block offset by two.
                if (UnityEngine.Random.value < 0.6f) {
                    room.setRect(num8 - 1, num7 - 1, 3, 3, 0);
                }
                else {
                    room.setRect(num8 - 2, num7 - 2, 4, 4, 0);
                }
            }
            if (this.hasCoins) {
                for (int l = 0; l < tilePos2.y - tilePos.y; l += 2) {
                    int num9 = tilePos.y + l;
                    int num10 = (int)((float)tilePos.x + (float)l * num6);
                    room.setTile(num10, num9, -10);
                }
            }
        }
        this.rooms.Add(room);
    }
}
