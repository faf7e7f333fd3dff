/// <summary>
/// Builds a right-angle bend in one room, with the exit on the side just counter-clockwise of the
/// entrance. The layout is drawn for entrance 3 and exit 0 — a diagonal coin line, a solid 8x8
/// block, a stepped floor and a stepped right wall — then rotated clockwise entranceDir times. With
/// usingBouncers, an 80% chance puts type 52 in a random column, on the first open cell above a
/// solid one, scanning from row 10 toward row 0. Half the time the entrance and exit then swap.
/// </summary>
public class TightCorner : Pathway {
    public TightCorner () {
    }

    public override void typeSetup() {
        this.overlapNeeded = 3;
        this.entranceDir = UnityEngine.Random.Range(0, 4);
        this.exitDir = (this.entranceDir + 3) % 4;
        Room pathRoom = new Room(0, 0);
        pathRoom.setWallsFromEntranceExit(3, 0);
        this.hasCoins = (UnityEngine.Random.value < 0.25f);
        if (this.hasCoins) {
            for (int i = 0; i < 12; i++) {
                int y = 12 - i - 6;
                pathRoom.setTile(i, y, -10);
            }
        }
        pathRoom.setRect(4, 4, 8, 8, 1);
        int floorHeight = UnityEngine.Random.Range(2, 5);
        pathRoom.setRect(0, 12 - floorHeight, 12, floorHeight, 1);
        int floorStep = UnityEngine.Random.Range(1, 3);
        pathRoom.setRect(2, 12 - floorHeight - floorStep, 12, floorHeight, 1);
        int wallWidth = UnityEngine.Random.Range(2, 5);
        pathRoom.setRect(12 - wallWidth, 0, wallWidth, 12, 1);
        int wallStep = UnityEngine.Random.Range(1, 3);
        pathRoom.setRect(12 - wallWidth - wallStep, 2, wallStep, 12, 1);
        for (int j = 0; j < this.entranceDir; j++) {
            pathRoom.rotateClockwise();
        }
        if (UnityEngine.Random.value < 0.8f && this.usingBouncers) {
            int bouncerX = UnityEngine.Random.Range(0, 12);
            for (int k = 10; k >= 0; k--) {
                if (pathRoom.grid[bouncerX, k].type == 0 && pathRoom.grid[bouncerX, k + 1].type == 1) {
                    pathRoom.grid[bouncerX, k].type = 52;
                    break;
                }
            }
        }
        if (UnityEngine.Random.value < 0.5f) {
            int oldEntranceDir = this.entranceDir;
            this.entranceDir = this.exitDir;
            this.exitDir = oldEntranceDir;
        }
        this.rooms.Add(pathRoom);
    }
}
