public class LavaPit : Pathway {
    public LavaPit () {
    }

    /// <summary>
    /// Builds one 12x12 room entered from direction 0 and left by side 1 or 3; a 10% chance
    /// afterwards swaps the two so the path can run the other way.
    /// </summary>
    public override void typeSetup() {
        overlapNeeded = 3;
        entranceDir = 0;
        exitDir = UnityEngine.Random.value > 0.5f ? 1 : 3;
        Room room = new Room(0, 0);
        room.setWallsFromEntranceExit(entranceDir, exitDir);
        bool hasLava = usingHologram && UnityEngine.Random.value < 0.3f;
        // Random.Range with ints excludes the upper bound, so the floor depth is 2 to 4 rows.
        int floorDepth = UnityEngine.Random.Range(2, 5);
        int type = hasLava ? 50 : -51;
        // The fill is floorDepth - 1 rows tall, so with floorDepth = 2 only one row of type 50 or
        // -51 is laid at y = 10.
        room.setRect(0, 12 - floorDepth, 12, floorDepth - 1, type);
        if (hasLava) {
            room.setRect(0, 12 - floorDepth - 1, 12, 1, 54);
        }
        int pillarHeight = floorDepth + UnityEngine.Random.Range(1, 3);
        int pillarWidth = UnityEngine.Random.Range(2, 4);
        // Spacing is always larger than the pillar width, so pillars never merge; pillarWidth = 3
        // gives spacing 4 to 6.
        int pillarSpacing = UnityEngine.Random.Range(pillarWidth + 1, 7);
        // Starting left of the room staggers the first pillar; positions below zero are skipped
        // rather than clipped.
        int pillarX = UnityEngine.Random.Range(-10, 0);
        while (pillarX < 12) {
            if (pillarX >= 0) {
                room.setRect(pillarX, 12 - pillarHeight, pillarWidth, pillarHeight, 1);
            }
            pillarX += pillarSpacing;
        }
        // The edge columns are always solid so the room border stays closed at the pillar height
        // whatever the stagger.
        room.setRect(0, 12 - pillarHeight, 1, pillarHeight, 1);
        room.setRect(11, 12 - pillarHeight, 1, pillarHeight, 1);
        int x = (this.exitDir == 1) ? 1 : 10;
        int wallLength = UnityEngine.Random.Range(0, 5);
        // Range upper bound 12 - wallLength keeps the random wall strip inside the 12-row grid.
        int y = UnityEngine.Random.Range(0, 12 - wallLength);
        room.setRect(x, y, 1, wallLength, 1);
        if (this.hasCoins) {
            for (int i = 0; i < 12; i++) {
                // Coins go one row above each gap in the pillar tops, i.e. only over open cells of
                // the pillar row.
                if (room.grid[i, 12 - pillarHeight].type == 0) {
                    room.setTile(i, 12 - pillarHeight - 1, -10);
                }
            }
        }
        this.rooms.Add(room);
        if (UnityEngine.Random.value < 0.1f) {
            this.entranceDir = this.exitDir;
            this.exitDir = 0;
        }
    }
}
