public class TightCorner : Pathway {
    public TightCorner () {
    }

    /// <summary>
    /// Builds an L corner in the entrance 3, exit 0 frame, then rotates it clockwise entranceDir
    /// times to match the chosen exit (entranceDir + 3) % 4.
    /// </summary>
    public override void typeSetup() {
        this.overlapNeeded = 3;
        this.entranceDir = UnityEngine.Random.Range(0, 4);
        this.exitDir = (this.entranceDir + 3) % 4;
        Room pathRoom = new Room(0, 0);
        pathRoom.setWallsFromEntranceExit(3, 0);
        this.hasCoins = (UnityEngine.Random.value < 0.25f);
        if (this.hasCoins) {
            for (int i = 0; i < 12; i++) {
                // Diagonal coin line placed before the walls so solid fills overwrite coins inside
                // them.
                int y = 12 - i - 6;
                pathRoom.setTile(i, y, -10);
            }
        }
        pathRoom.setRect(4, 4, 8, 8, 1);
        int num = UnityEngine.Random.Range(2, 5);
        pathRoom.setRect(0, 12 - num, 12, num, 1);
        int num2 = UnityEngine.Random.Range(1, 3);
        pathRoom.setRect(2, 12 - num - num2, 12, num, 1);
        int num3 = UnityEngine.Random.Range(2, 5);
        pathRoom.setRect(12 - num3, 0, num3, 12, 1);
        int num4 = UnityEngine.Random.Range(1, 3);
        pathRoom.setRect(12 - num3 - num4, 2, num4, 12, 1);
        for (int j = 0; j < this.entranceDir; j++) {
            pathRoom.rotateClockwise();
        }
        if (UnityEngine.Random.value < 0.8f && this.usingBouncers) {
            int num5 = UnityEngine.Random.Range(0, 12);
            // Scans from row 10 down so k + 1 stays in range; the bouncer goes on the first open
            // cell with solid at k + 1 in the chosen column.
            for (int k = 10; k >= 0; k--) {
                if (pathRoom.grid[num5, k].type == 0 && pathRoom.grid[num5, k + 1].type == 1) {
                    pathRoom.grid[num5, k].type = 52;
                    break;
                }
            }
        }
        // Swapping afterwards keeps the geometry valid since a corner works either way.
        if (UnityEngine.Random.value < 0.5f) {
            int num6 = this.entranceDir;
            this.entranceDir = this.exitDir;
            this.exitDir = num6;
        }
        this.rooms.Add(pathRoom);
    }
}
