public class Telephone : Pathway {
    public Telephone () {
    }

    public override void typeSetup() {
        this.overlapNeeded = 3;
        this.entranceDir = ((UnityEngine.Random.value < 0.5f) ? 1 : 3);
        this.exitDir = (this.entranceDir + 2) % 4;
        bool flag = UnityEngine.Random.value < 0.3f;
        // Gap height 4..7 between floor slab (num2 rows) and top slab starting at num4.
        int num = UnityEngine.Random.Range(4, 8);
        int num2 = UnityEngine.Random.Range(3, 8);
        int num3 = UnityEngine.Random.Range(1, 4);
        Room pathRoom = new Room(0, 0);
        pathRoom.setWallsFromEntranceExit(this.entranceDir, this.exitDir);
        pathRoom.setRect(0, 0, 12, num2, 1);
        int num4 = num2 + num;
        // Top slab stops at row 10; for example num4 = 11 gives height 0.
        pathRoom.setRect(0, num4, 12, 11 - num4, 1);
        if (flag) {
            int dir = (UnityEngine.Random.value < 0.5f) ? 1 : 3;
            // Ledge of width 2 * num3 centred on column 6 hangs one row under the top slab.
            pathRoom.setConveyor(6 - num3, num4 - 1, num3 * 2, 1, dir);
        }
        else {
            pathRoom.setRect(6 - num3, num4 - 1, num3 * 2, 1, 1);
        }
        if (this.hasCoins) {
            // Coin row is two cells narrower than the ledge and sits at the floor or one above.
            pathRoom.setRect(6 - (num3 - 1), num2 + UnityEngine.Random.Range(0, 2), (num3 - 1) * 2, 1, -10);
        }
        this.rooms.Add(pathRoom);
    }
}
