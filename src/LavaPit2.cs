/// <summary>
/// Builds one room crossed from side 1 to side 3 or back, with a solid floor of 2 or 3 rows ending
/// at row 10. A centred type 50 pit 3 to 6 wide is sunk into the floor; its depth is floorHeight
/// minus 1 or 2, held to at least 1. Ledges 0 to 3 rows tall and 0 to 2 columns wide stand on the
/// floor at each side, each with a one-column step on its inner side. A three-row pocket is then
/// cleared above the pit, and coins, when set, line the row just above the floor across the pit's
/// width.
/// </summary>
public class LavaPit2 : Pathway {
    public LavaPit2 () {
    }

    public override void typeSetup() {
        this.overlapNeeded = 3;
        this.entranceDir = ((UnityEngine.Random.value < 0.5f) ? 1 : 3);
        this.exitDir = (this.entranceDir + 2) % 4;
        Room pathRoom = new Room(0, 0);
        pathRoom.setWallsFromEntranceExit(this.entranceDir, this.exitDir);
        int floorHeight = UnityEngine.Random.Range(2, 4);
        pathRoom.setRect(0, 12 - floorHeight - 1, 12, floorHeight, 1);
        int pitDepth = floorHeight - UnityEngine.Random.Range(1, 3);
        pitDepth = UnityEngine.Mathf.Max(1, pitDepth);
        int pitWidth = UnityEngine.Random.Range(3, 7);
        // Centres the pit: width 5 gives pitX = 4, covering columns 4 to 8.
        int pitX = 6 - pitWidth / 2;
        pathRoom.setRect(pitX, 12 - pitDepth - 1, pitWidth, pitDepth, 50);
        int leftLedgeHeight = UnityEngine.Random.Range(0, 4);
        int leftLedgeWidth = UnityEngine.Random.Range(0, 3);
        pathRoom.setRect(0, 12 - floorHeight - leftLedgeHeight - 1, leftLedgeWidth, leftLedgeHeight, 1);
        // leftStepHeight lies between 1 and leftLedgeHeight, so the inner step is never taller
        // than the ledge it sits beside, and is 0 when leftLedgeHeight is 0.
        int leftStepHeight = leftLedgeHeight - UnityEngine.Random.Range(0, leftLedgeHeight);
        pathRoom.setRect(leftLedgeWidth, 12 - floorHeight - leftStepHeight - 1, 1, leftStepHeight, 1);
        int rightLedgeHeight = UnityEngine.Random.Range(0, 4);
        int rightLedgeWidth = UnityEngine.Random.Range(0, 3);
        pathRoom.setRect(12 - rightLedgeWidth, 12 - floorHeight - rightLedgeHeight - 1, rightLedgeWidth, rightLedgeHeight, 1);
        int rightStepHeight = rightLedgeHeight - UnityEngine.Random.Range(0, rightLedgeHeight);
        pathRoom.setRect(12 - rightLedgeWidth - 1, 12 - floorHeight - rightStepHeight - 1, 1, rightStepHeight, 1);
        pathRoom.setRect(pitX, 12 - pitDepth - 4, pitWidth, 3, 0);
        if (this.hasCoins) {
            pathRoom.setRect(pitX, 12 - floorHeight - 2, pitWidth, 1, -10);
        }
        this.rooms.Add(pathRoom);
    }
}
