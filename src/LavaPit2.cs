public class LavaPit2 : Pathway {
    public LavaPit2 () {
    }

    /// <summary>
    /// Side-to-side room over a solid floor with a pit of type 50 cut into its middle.
    /// </summary>
    public override void typeSetup() {
        this.overlapNeeded = 3;
        this.entranceDir = ((UnityEngine.Random.value < 0.5f) ? 1 : 3);
        this.exitDir = (this.entranceDir + 2) % 4;
        Room pathRoom = new Room(0, 0);
        pathRoom.setWallsFromEntranceExit(this.entranceDir, this.exitDir);
        int num = UnityEngine.Random.Range(2, 4);
        pathRoom.setRect(0, 12 - num - 1, 12, num, 1);
        int num2 = num - UnityEngine.Random.Range(1, 3);
        num2 = UnityEngine.Mathf.Max(1, num2);
        int num3 = UnityEngine.Random.Range(3, 7);
        // Centres the pit: width 5 gives num4 = 4, covering columns 4 to 8.
        int num4 = 6 - num3 / 2;
        pathRoom.setRect(num4, 12 - num2 - 1, num3, num2, 50);
        int num5 = UnityEngine.Random.Range(0, 4);
        int num6 = UnityEngine.Random.Range(0, 3);
        pathRoom.setRect(0, 12 - num - num5 - 1, num6, num5, 1);
        // num7 lies between 1 and num5, so the inner step is never taller than the ledge it sits
        // beside, and is 0 when num5 is 0.
        int num7 = num5 - UnityEngine.Random.Range(0, num5);
        pathRoom.setRect(num6, 12 - num - num7 - 1, 1, num7, 1);
        int num8 = UnityEngine.Random.Range(0, 4);
        int num9 = UnityEngine.Random.Range(0, 3);
        pathRoom.setRect(12 - num9, 12 - num - num8 - 1, num9, num8, 1);
        int num10 = num8 - UnityEngine.Random.Range(0, num8);
        pathRoom.setRect(12 - num9 - 1, 12 - num - num10 - 1, 1, num10, 1);
        // Clears three rows above the pit after the ledges, so ledges never block the way over it.
        pathRoom.setRect(num4, 12 - num2 - 4, num3, 3, 0);
        if (this.hasCoins) {
            pathRoom.setRect(num4, 12 - num - 2, num3, 1, -10);
        }
        this.rooms.Add(pathRoom);
    }
}
