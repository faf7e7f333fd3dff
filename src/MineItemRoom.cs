/// <summary>
/// Builds one room crossed from side 1 to side 3 or back. Because of that, only the checks for
/// sides 0 and 2 pass, adding solid rows 1 and 10 inside the walls. A two-column solid pillar rises
/// from row 7 at columns 5 to 6, with a type -101 tile at (5, 4) above it.
/// </summary>
public class MineItemRoom : Pathway {
    public MineItemRoom () {
    }

    public override void typeSetup() {
        this.overlapNeeded = 3;
        this.entranceDir = ((UnityEngine.Random.value < 0.5f) ? 3 : 1);
        this.exitDir = (this.entranceDir + 2) % 4;
        Room pathRoom = new Room(0, 0);
        pathRoom.setWallsFromEntranceExit(this.entranceDir, this.exitDir);
        if (this.entranceDir != 0 && this.exitDir != 0) {
            pathRoom.setRect(0, 1, 12, 1, 1);
        }
        if (this.entranceDir != 1 && this.exitDir != 1) {
            pathRoom.setRect(10, 0, 1, 12, 1);
        }
        if (this.entranceDir != 2 && this.exitDir != 2) {
            pathRoom.setRect(0, 10, 12, 1, 1);
        }
        if (this.entranceDir != 3 && this.exitDir != 3) {
            pathRoom.setRect(1, 0, 1, 12, 1);
        }
        pathRoom.setRect(5, 7, 2, 6, 1);
        pathRoom.setTile(5, 4, -101);
        this.rooms.Add(pathRoom);
    }
}
