public class Telephone : Pathway {
    public Telephone () {
    }

    public override void typeSetup() {
        this.overlapNeeded = 3;
        this.entranceDir = ((UnityEngine.Random.value < 0.5f) ? 1 : 3);
        this.exitDir = (this.entranceDir + 2) % 4;
        bool hasConveyor = UnityEngine.Random.value < 0.3f;
        // Gap height 4..7 between the ceiling slab (ceilingHeight rows) and the floor slab starting
        // at floorY.
        int gapHeight = UnityEngine.Random.Range(4, 8);
        int ceilingHeight = UnityEngine.Random.Range(3, 8);
        int ledgeHalfWidth = UnityEngine.Random.Range(1, 4);
        Room pathRoom = new Room(0, 0);
        pathRoom.setWallsFromEntranceExit(this.entranceDir, this.exitDir);
        pathRoom.setRect(0, 0, 12, ceilingHeight, 1);
        int floorY = ceilingHeight + gapHeight;
        // Floor slab stops at row 10; for example floorY = 11 gives height 0.
        pathRoom.setRect(0, floorY, 12, 11 - floorY, 1);
        if (hasConveyor) {
            int dir = (UnityEngine.Random.value < 0.5f) ? 1 : 3;
            // Ledge of width 2 * ledgeHalfWidth centred on column 6, on the row just above the floor
            // slab.
            pathRoom.setConveyor(6 - ledgeHalfWidth, floorY - 1, ledgeHalfWidth * 2, 1, dir);
        }
        else {
            pathRoom.setRect(6 - ledgeHalfWidth, floorY - 1, ledgeHalfWidth * 2, 1, 1);
        }
        if (this.hasCoins) {
            // Coin row two cells narrower than the ledge, just under the ceiling or one row lower.
            pathRoom.setRect(6 - (ledgeHalfWidth - 1), ceilingHeight + UnityEngine.Random.Range(0, 2), (ledgeHalfWidth - 1) * 2, 1, -10);
        }
        this.rooms.Add(pathRoom);
    }
}
