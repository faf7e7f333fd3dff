/*
 * Carves a straight diagonal passage between two 3x3 pockets in a room filled solid. entranceDir
 * is redrawn until it is not 2, and the exit is on the opposite side. The pockets sit at rows 1
 * and 10 for a vertical run, or at columns 1 and 10 for a horizontal one, with the other
 * coordinate random in 2 to 8. The code steps one cell at a time along the long axis, interpolates
 * the other coordinate with slope, and clears a square around each point; coins go on every second
 * step.
 */
using UnityEngine;

public class Ramp : Pathway {
    public Ramp () {
    }

    public override void typeSetup() {
        this.overlapNeeded = 3;
        this.entranceDir = UnityEngine.Random.Range(0, 4);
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
        tilePos startPocket = new tilePos(UnityEngine.Random.Range(2, 9), UnityEngine.Random.Range(2, 9));
        tilePos endPocket = new tilePos(UnityEngine.Random.Range(2, 9), UnityEngine.Random.Range(2, 9));
        if (this.entranceDir == 0 || this.entranceDir == 2) {
            startPocket.y = 1;
            endPocket.y = 10;
        }
        if (this.entranceDir == 1 || this.entranceDir == 3) {
            startPocket.x = 1;
            endPocket.x = 10;
        }
        Room room = new Room(0, 0);
        room.setWallsFromEntranceExit(this.entranceDir, this.exitDir);
        room.setRect(0, 0, 12, 12, 1);
        room.setRect(startPocket.x - 1, startPocket.y - 1, 3, 3, 0);
        room.setRect(endPocket.x - 1, endPocket.y - 1, 3, 3, 0);
        if (this.entranceDir == 1 || this.entranceDir == 3) {
            // Both ends are fixed at columns 1 and 10, so the divisor is 9. Start y 3 and end y 7
            // give slope 4/9, and at i 5 the path is at y (int)(3 + 2.22) = 5.
            float slope = (float)(endPocket.y - startPocket.y) / (endPocket.x - startPocket.x);
            for (int i = 0; i < endPocket.x - startPocket.x; i++) {
                int x = startPocket.x + i;
                int y = (int)(startPocket.y + i * slope);
                float value = UnityEngine.Random.value;
                if (value < 0f) {
                    room.setRect(x - 1, y - 1, 3, 3, 0);
                }
                else if (value < 0f) {
                    room.setRect(x - 1, y - 1, 4, 4, 0);
                }
                else {
                    room.setRect(x - 2, y - 2, 5, 5, 0);
                }
            }
            if (this.hasCoins) {
                for (int j = 0; j < endPocket.x - startPocket.x; j += 2) {
                    int coinX = startPocket.x + j;
                    int coinY = (int)(startPocket.y + j * slope);
                    // Each coin sits one row below its sampled path point.
                    room.setTile(coinX, coinY + 1, -10);
                }
            }
        }
        if (this.entranceDir == 0 || this.entranceDir == 2) {
            float slope = (float)(endPocket.x - startPocket.x) / (endPocket.y - startPocket.y);
            for (int k = 0; k < endPocket.y - startPocket.y; k++) {
                int y = startPocket.y + k;
                int x = (int)(startPocket.x + k * slope);
                if (UnityEngine.Random.value < 0.6f) {
                    room.setRect(x - 1, y - 1, 3, 3, 0);
                }
                else {
                    // The 4x4 square starts two cells back, so it covers x − 2 to x + 1 and y − 2
                    // to y + 1.
                    room.setRect(x - 2, y - 2, 4, 4, 0);
                }
            }
            if (this.hasCoins) {
                for (int l = 0; l < endPocket.y - startPocket.y; l += 2) {
                    int coinY = startPocket.y + l;
                    int coinX = (int)(startPocket.x + l * slope);
                    room.setTile(coinX, coinY, -10);
                }
            }
        }
        this.rooms.Add(room);
    }
}
