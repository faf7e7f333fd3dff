using UnityEngine;

public class StraightCave : Pathway {
    public StraightCave () {
    }

    /// <summary>
    /// Horizontal run of 1 to 4 rooms whose floor follows Perlin noise, heading left or right.
    /// </summary>
    public override void typeSetup() {
        this.overlapNeeded = 3;
        // num is the step between room x positions and also fixes entering from the opposite side.
        int num = (UnityEngine.Random.value < 0.5f) ? 1 : -1;
        this.entranceDir = ((num == 1) ? 3 : 1);
        this.exitDir = (this.entranceDir + 2) % 4;
        bool flag = UnityEngine.Random.value < 0.5f;
        int num2 = UnityEngine.Random.Range(1, 5);
        for (int i = 0; i < num2; i++) {
            Room pathRoom = new Room(i * num, 0);
            pathRoom.setWallsFromEntranceExit(this.entranceDir, this.exitDir);
            this.hasCoins = (UnityEngine.Random.value < 0.3f);
            // One random noise row per room; column offset i * 12 makes samples differ across
            // rooms.
            float num3 = (float)UnityEngine.Random.Range(0, 10000);
            for (int j = 0; j < 12; j++) {
                // Height 0 to 5 rows built up from row 1.
                int num4 = (int)(UnityEngine.Mathf.PerlinNoise((float)(j + i * 12) * 0.6f, num3) * 6f);
                pathRoom.setRect(j, 1, 1, num4, 1);
            }
            if (this.hasCoins) {
                if (UnityEngine.Random.value < 0.5f) {
                    for (int k = 1; k < 11; k += 2) {
                        pathRoom.setTile(k, 10, -10);
                    }
                }
                else {
                    for (int l = 3; l < 9; l++) {
                        pathRoom.setTile(l, 7, -10);
                    }
                }
            }
            // Ceiling type 51 and the conveyor are exclusive because the conveyor only appears
            // when flag is false.
            if (flag) {
                pathRoom.setRect(0, 11, 12, 1, 51);
            }
            bool flag2 = (((float)UnityEngine.Random.value < 0.3f && !flag));
            if (flag2) {
                int dir = (UnityEngine.Random.value < 0.5f) ? 1 : 3;
                pathRoom.setConveyor(0, 11, 12, 1, dir);
            }
            this.rooms.Add(pathRoom);
        }
    }
}
