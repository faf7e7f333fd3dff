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
        int num = UnityEngine.Random.value > 0.5f ? 1 : 3;
        exitDir = num;
        Room room = new Room(0, 0);
        room.setWallsFromEntranceExit(entranceDir, exitDir);
        bool flag = usingHologram && UnityEngine.Random.value < 0.3f;
        // Random.Range with ints excludes the upper bound, so the floor depth is 2 to 4 rows.
        int num2 = UnityEngine.Random.Range(2, 5);
        int type = flag ? 50 : -51;
        // The fill is num2 - 1 rows tall, so with num2 = 2 only one row of type 50 or -51 is laid
        // at y = 10.
        room.setRect(0, 12 - num2, 12, num2 - 1, type);
        if (flag) {
            room.setRect(0, 12 - num2 - 1, 12, 1, 54);
        }
        int num3 = num2 + UnityEngine.Random.Range(1, 3);
        int num4 = UnityEngine.Random.Range(2, 4);
        // Spacing is always larger than the pillar width, so pillars never merge; num4 = 3 gives
        // spacing 4 to 6.
        int num5 = UnityEngine.Random.Range(num4 + 1, 7);
        // Starting left of the room staggers the first pillar; positions below zero are skipped
        // rather than clipped.
        int num6 = UnityEngine.Random.Range(-10, 0);
        while (num6 < 12) {
            if (num6 >= 0) {
                room.setRect(num6, 12 - num3, num4, num3, 1);
            }
            num6 += num5;
        }
        // The edge columns are always solid so the room border stays closed at the pillar height
        // whatever the stagger.
        room.setRect(0, 12 - num3, 1, num3, 1);
        room.setRect(11, 12 - num3, 1, num3, 1);
        int x = (this.exitDir == 1) ? 1 : 10;
        int num7 = UnityEngine.Random.Range(0, 5);
        // Range upper bound 12 - num7 keeps the random wall strip inside the 12-row grid.
        int y = UnityEngine.Random.Range(0, 12 - num7);
        room.setRect(x, y, 1, num7, 1);
        if (this.hasCoins) {
            for (int i = 0; i < 12; i++) {
                // Coins go one row above each gap in the pillar tops, i.e. only over open cells of
                // the pillar row.
                if (room.grid[i, 12 - num3].type == 0) {
                    room.setTile(i, 12 - num3 - 1, -10);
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
