public class Spike : Pathway {
    public Spike () {
    }
    
    /// <summary>
    /// Room with three spike walls jutting from a side that is neither entrance nor exit, plus a
    /// wall strip on another free side.
    /// </summary>
    public override void typeSetup() {
        this.overlapNeeded = 3;
        this.entranceDir = UnityEngine.Random.Range(0, 4);
        this.exitDir = UnityEngine.Random.Range(0, 4);
        while (this.exitDir == this.entranceDir) {
            this.exitDir = UnityEngine.Random.Range(0, 4);
        }
        Room pathRoom = new Room(0, 0);
        pathRoom.setWallsFromEntranceExit(this.entranceDir, this.exitDir);
        bool flag = false;
        // In 15% of coin rooms the coin trail is swapped for a single item tile of type -2 at the
        // tip.
        if (this.hasCoins && UnityEngine.Random.value < 0.15f) {
            this.hasCoins = false;
            flag = true;
        }
        int num;
        // With entrance and exit distinct, two free sides remain, so this loop always ends.
        for (num = UnityEngine.Random.Range(0, 4); num == this.entranceDir || num == this.exitDir; num = UnityEngine.Random.Range(0, 4)) {
        }
        // Centre column or row in 3..8, so num2 - 1 and num2 + 1 stay inside the grid.
        int num2 = 6 + UnityEngine.Random.Range(-3, 3);
        int num3 = UnityEngine.Random.Range(6, 8);
        // Side spikes are 2 to 4 shorter than the centre one; equal lengths are nudged apart by
        // one.
        int num4 = num3 - UnityEngine.Random.Range(2, 5);
        int num5 = num3 - UnityEngine.Random.Range(2, 5);
        if (num4 == num5) {
            num5 += ((UnityEngine.Random.value < 0.5f) ? -1 : 1);
        }
        if (num == 0) {
            pathRoom.setRect(num2, 0, 1, num3, 1);
            pathRoom.setRect(num2 - 1, 0, 1, num4, 1);
            pathRoom.setRect(num2 + 1, 0, 1, num5, 1);
            if (this.hasCoins) {
                // Coins occupy the two cells just beyond each spike tip.
                pathRoom.setRect(num2, num3, 1, 2, -10);
                pathRoom.setRect(num2 - 1, num4, 1, 2, -10);
                pathRoom.setRect(num2 + 1, num5, 1, 2, -10);
            }
            if (flag) {
                pathRoom.setTile(num2, num3 + 1, -2);
            }
        }
        if (num == 1) {
            pathRoom.setRect(12 - num3, num2, num3, 1, 1);
            pathRoom.setRect(12 - num4, num2 - 1, num4, 1, 1);
            pathRoom.setRect(12 - num5, num2 + 1, num5, 1, 1);
            if (this.hasCoins) {
                pathRoom.setRect(12 - num3 - 2, num2, 2, 1, -10);
                pathRoom.setRect(12 - num4 - 2, num2 - 1, 2, 1, -10);
                pathRoom.setRect(12 - num5 - 2, num2 + 1, 2, 1, -10);
            }
            if (flag) {
                pathRoom.setTile(12 - num3 - 2, num2, -2);
            }
        }
        if (num == 2) {
            pathRoom.setRect(num2, 12 - num3, 1, num3, 1);
            pathRoom.setRect(num2 - 1, 12 - num4, 1, num4, 1);
            pathRoom.setRect(num2 + 1, 12 - num5, 1, num5, 1);
            if (this.hasCoins) {
                pathRoom.setRect(num2, 12 - num3 - 2, 1, 2, -10);
                pathRoom.setRect(num2 - 1, 12 - num4 - 2, 1, 2, -10);
                pathRoom.setRect(num2 + 1, 12 - num5 - 2, 1, 2, -10);
            }
            if (flag) {
                pathRoom.setTile(num2, 12 - num3 - 2, -2);
            }
        }
        if (num == 3) {
            pathRoom.setRect(0, num2, num3, 1, 1);
            pathRoom.setRect(0, num2 - 1, num4, 1, 1);
            pathRoom.setRect(0, num2 + 1, num5, 1, 1);
            if (this.hasCoins) {
                pathRoom.setRect(num3, num2, 2, 1, -10);
                pathRoom.setRect(num4, num2 - 1, 2, 1, -10);
                pathRoom.setRect(num5, num2 + 1, 2, 1, -10);
            }
            if (flag) {
                pathRoom.setTile(num3 + 1, num2, -2);
            }
        }
        int num6;
        // Picks the last side not used by entrance, exit or spikes; with four sides exactly one
        // remains.
        for (num6 = UnityEngine.Random.Range(0, 4); num6 == num || (num6 == this.entranceDir || num6 == this.exitDir); num6 = UnityEngine.Random.Range(0, 4)) {
        }
        int num7 = UnityEngine.Random.Range(0, 12);
        // Strip of length 0 to 11 placed flush to one end or the other.
        int num8 = (UnityEngine.Random.value < 0.5f) ? 0 : (12 - num7);
        if (num6 == 0) {
            pathRoom.setRect(num8, 1, num7, 1, 1);
        }
        if (num6 == 1) {
            pathRoom.setRect(10, num8, 1, num7, 1);
        }
        if (num6 == 2) {
            pathRoom.setRect(num8, 10, num7, 1, 1);
        }
        if (num6 == 3) {
            pathRoom.setRect(1, num8, 1, num7, 1);
        }
        this.rooms.Add(pathRoom);
    }
}
