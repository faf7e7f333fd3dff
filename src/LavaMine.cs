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
        int num = UnityEngine.Random.Range(2, 4);
        pathRoom.setRect(0, 12 - num - 1, 12, num, 1);
        // Range(1, 2) always gives 1, so the pit is one row shallower than the floor.
        int num2 = num - UnityEngine.Random.Range(1, 2);
        num2 = UnityEngine.Mathf.Max(1, num2);
        int num3 = UnityEngine.Random.Range(3, 6);
        int num4 = 6 - num3 / 2;
        pathRoom.setRect(num4, 12 - num2 - 1, num3, num2, 50);
        pathRoom.setRect(num4, 12 - num2 - 4, num3, 3, 0);
        if (this.hasCoins) {
            // Vertical coin line from row 2 down to just above the floor, at the pit centre.
            pathRoom.setRect(num4 + num3 / 2, 2, 1, 12 - num - 2, -10);
        }
        this.rooms.Add(pathRoom);
    }
}
