using UnityEngine;

public class StraightCave : Pathway {
    public StraightCave () {
    }

    /// <summary>
    /// Horizontal run of 1 to 4 rooms whose ceiling follows Perlin noise, heading left or right.
    /// </summary>
    public override void typeSetup() {
        this.overlapNeeded = 3;
        // The step between room x positions; it also fixes entering from the opposite side.
        int roomStep = (UnityEngine.Random.value < 0.5f) ? 1 : -1;
        this.entranceDir = ((roomStep == 1) ? 3 : 1);
        this.exitDir = (this.entranceDir + 2) % 4;
        bool hasIceFloor = UnityEngine.Random.value < 0.5f;
        int roomCount = UnityEngine.Random.Range(1, 5);
        for (int i = 0; i < roomCount; i++) {
            Room pathRoom = new Room(i * roomStep, 0);
            pathRoom.setWallsFromEntranceExit(this.entranceDir, this.exitDir);
            this.hasCoins = (UnityEngine.Random.value < 0.3f);
            // One random noise row per room; column offset i * 12 makes samples differ across
            // rooms.
            float noiseRow = UnityEngine.Random.Range(0, 10000);
            for (int j = 0; j < 12; j++) {
                // 0 to 5 rows hanging from row 1.
                int height = (int)(UnityEngine.Mathf.PerlinNoise((j + i * 12) * 0.6f, noiseRow) * 6f);
                pathRoom.setRect(j, 1, 1, height, 1);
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
            // The ice floor (type 51) and the conveyor are exclusive because the conveyor only
            // appears when hasIceFloor is false.
            if (hasIceFloor) {
                pathRoom.setRect(0, 11, 12, 1, 51);
            }
            bool hasConveyor = UnityEngine.Random.value < 0.3f && !hasIceFloor;
            if (hasConveyor) {
                int dir = (UnityEngine.Random.value < 0.5f) ? 1 : 3;
                pathRoom.setConveyor(0, 11, 12, 1, dir);
            }
            this.rooms.Add(pathRoom);
        }
    }
}
