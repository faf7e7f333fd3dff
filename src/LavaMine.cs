/*
 * Builds one room crossed from side 1 to side 3 or back. It has a solid floor of 2 or 3 rows
 * ending at row 10, a centred type 50 pit sunk into it with three clear rows above, and an
 * optional coin column over the pit.
 */
using UnityEngine;

public class LavaMine : Pathway {
    public LavaMine () {
    }

    public override void typeSetup() {
        this.overlapNeeded = 3;
        this.entranceDir = ((UnityEngine.Random.value < 0.5f) ? 1 : 3);
        this.exitDir = (this.entranceDir + 2) % 4;
        this.hasCoins = UnityEngine.Random.value < 0.6f;
        Room pathRoom = new Room(0, 0);
        pathRoom.setWallsFromEntranceExit(this.entranceDir, this.exitDir);
        int floorHeight = UnityEngine.Random.Range(2, 4);
        pathRoom.setRect(0, 12 - floorHeight - 1, 12, floorHeight, 1);
        // Range(1, 2) always returns 1, so pitDepth is floorHeight − 1, which is 1 or 2 rows.
        int pitDepth = floorHeight - UnityEngine.Random.Range(1, 2);
        pitDepth = UnityEngine.Mathf.Max(1, pitDepth);
        int pitWidth = UnityEngine.Random.Range(3, 6);
        int pitX = 6 - pitWidth / 2;
        pathRoom.setRect(pitX, 12 - pitDepth - 1, pitWidth, pitDepth, 50);
        pathRoom.setRect(pitX, 12 - pitDepth - 4, pitWidth, 3, 0);
        if (this.hasCoins) {
            pathRoom.setRect(pitX + pitWidth / 2, 2, 1, 12 - floorHeight - 2, -10);
        }
        this.rooms.Add(pathRoom);
    }
}
