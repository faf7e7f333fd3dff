/// <summary>
/// Builds one room whose entrance and exit are two different random sides. From one of the other
/// two sides, three solid spikes grow inward: the centre one is 6 or 7 long, and its neighbours are
/// 2 to 4 shorter and nudged apart by one when equal. With coins, a two-cell coin run sits just
/// past each tip. In 15% of coin rooms the coins are replaced by a single type -2 tile near the
/// centre tip. The one remaining side gets a solid strip 0 to 11 long, one cell in from the edge
/// and anchored at either end. The empty for loops redraw a side until it is free.
/// </summary>
public class Spike : Pathway {
    public Spike () {
    }
    
    public override void typeSetup() {
        this.overlapNeeded = 3;
        this.entranceDir = UnityEngine.Random.Range(0, 4);
        this.exitDir = UnityEngine.Random.Range(0, 4);
        while (this.exitDir == this.entranceDir) {
            this.exitDir = UnityEngine.Random.Range(0, 4);
        }
        Room pathRoom = new Room(0, 0);
        pathRoom.setWallsFromEntranceExit(this.entranceDir, this.exitDir);
        bool giantCoinAtTip = false;
        if (this.hasCoins && UnityEngine.Random.value < 0.15f) {
            this.hasCoins = false;
            giantCoinAtTip = true;
        }
        int spikeSide;
        for (spikeSide = UnityEngine.Random.Range(0, 4); spikeSide == this.entranceDir || spikeSide == this.exitDir; spikeSide = UnityEngine.Random.Range(0, 4)) {
        }
        // Centre column or row in 3..8, so the spikes on either side stay inside the grid.
        int spikeCentre = 6 + UnityEngine.Random.Range(-3, 3);
        int centreLength = UnityEngine.Random.Range(6, 8);
        int prevSpikeLength = centreLength - UnityEngine.Random.Range(2, 5);
        int nextSpikeLength = centreLength - UnityEngine.Random.Range(2, 5);
        if (prevSpikeLength == nextSpikeLength) {
            nextSpikeLength += ((UnityEngine.Random.value < 0.5f) ? -1 : 1);
        }
        if (spikeSide == 0) {
            pathRoom.setRect(spikeCentre, 0, 1, centreLength, 1);
            pathRoom.setRect(spikeCentre - 1, 0, 1, prevSpikeLength, 1);
            pathRoom.setRect(spikeCentre + 1, 0, 1, nextSpikeLength, 1);
            if (this.hasCoins) {
                pathRoom.setRect(spikeCentre, centreLength, 1, 2, -10);
                pathRoom.setRect(spikeCentre - 1, prevSpikeLength, 1, 2, -10);
                pathRoom.setRect(spikeCentre + 1, nextSpikeLength, 1, 2, -10);
            }
            if (giantCoinAtTip) {
                pathRoom.setTile(spikeCentre, centreLength + 1, -2);
            }
        }
        if (spikeSide == 1) {
            pathRoom.setRect(12 - centreLength, spikeCentre, centreLength, 1, 1);
            pathRoom.setRect(12 - prevSpikeLength, spikeCentre - 1, prevSpikeLength, 1, 1);
            pathRoom.setRect(12 - nextSpikeLength, spikeCentre + 1, nextSpikeLength, 1, 1);
            if (this.hasCoins) {
                pathRoom.setRect(12 - centreLength - 2, spikeCentre, 2, 1, -10);
                pathRoom.setRect(12 - prevSpikeLength - 2, spikeCentre - 1, 2, 1, -10);
                pathRoom.setRect(12 - nextSpikeLength - 2, spikeCentre + 1, 2, 1, -10);
            }
            if (giantCoinAtTip) {
                pathRoom.setTile(12 - centreLength - 2, spikeCentre, -2);
            }
        }
        if (spikeSide == 2) {
            pathRoom.setRect(spikeCentre, 12 - centreLength, 1, centreLength, 1);
            pathRoom.setRect(spikeCentre - 1, 12 - prevSpikeLength, 1, prevSpikeLength, 1);
            pathRoom.setRect(spikeCentre + 1, 12 - nextSpikeLength, 1, nextSpikeLength, 1);
            if (this.hasCoins) {
                pathRoom.setRect(spikeCentre, 12 - centreLength - 2, 1, 2, -10);
                pathRoom.setRect(spikeCentre - 1, 12 - prevSpikeLength - 2, 1, 2, -10);
                pathRoom.setRect(spikeCentre + 1, 12 - nextSpikeLength - 2, 1, 2, -10);
            }
            if (giantCoinAtTip) {
                pathRoom.setTile(spikeCentre, 12 - centreLength - 2, -2);
            }
        }
        if (spikeSide == 3) {
            pathRoom.setRect(0, spikeCentre, centreLength, 1, 1);
            pathRoom.setRect(0, spikeCentre - 1, prevSpikeLength, 1, 1);
            pathRoom.setRect(0, spikeCentre + 1, nextSpikeLength, 1, 1);
            if (this.hasCoins) {
                pathRoom.setRect(centreLength, spikeCentre, 2, 1, -10);
                pathRoom.setRect(prevSpikeLength, spikeCentre - 1, 2, 1, -10);
                pathRoom.setRect(nextSpikeLength, spikeCentre + 1, 2, 1, -10);
            }
            if (giantCoinAtTip) {
                pathRoom.setTile(centreLength + 1, spikeCentre, -2);
            }
        }
        int wallSide;
        for (wallSide = UnityEngine.Random.Range(0, 4); wallSide == spikeSide || (wallSide == this.entranceDir || wallSide == this.exitDir); wallSide = UnityEngine.Random.Range(0, 4)) {
        }
        int wallLength = UnityEngine.Random.Range(0, 12);
        int wallStart = (UnityEngine.Random.value < 0.5f) ? 0 : (12 - wallLength);
        if (wallSide == 0) {
            pathRoom.setRect(wallStart, 1, wallLength, 1, 1);
        }
        if (wallSide == 1) {
            pathRoom.setRect(10, wallStart, 1, wallLength, 1);
        }
        if (wallSide == 2) {
            pathRoom.setRect(wallStart, 10, wallLength, 1, 1);
        }
        if (wallSide == 3) {
            pathRoom.setRect(1, wallStart, 1, wallLength, 1);
        }
        this.rooms.Add(pathRoom);
    }
}
