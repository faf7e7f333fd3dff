using UnityEngine;

public class BigMine : Pathway {
    public BigMine () {
    }

    /// <summary>
    /// Two-row mine of num + 2 columns: end rooms, num middle rooms per row, each room wrapped in
    /// walls with gaps.
    /// </summary>
    public override void typeSetup() {
        this.overlapNeeded = 3;
        this.hasCoins = (UnityEngine.Random.value < 0.15f);
        this.entranceDir = ((UnityEngine.Random.value < 0.5f) ? 3 : 1);
        this.exitDir = (this.entranceDir + 2) % 4;
        int num = UnityEngine.Random.Range(1, 4);
        if (this.entranceDir == 3) {
            Room room = new Room(0, 0);
            room.setRect(0, 0, 12, 12, 0);
            room.setRect(0, 0, 1, 12, 1);
            room.setRect(0, 0, 12, 1, 1);
            // Opening in the outer wall at rows 2..9 of the entrance room.
            room.setRect(0, 2, 1, 8, 0);
            this.rooms.Add(room);
            Room room2 = new Room(num + 1, 0);
            room2.setRect(0, 0, 12, 12, 0);
            room2.setRect(11, 0, 1, 12, 1);
            room2.setRect(0, 0, 12, 1, 1);
            this.rooms.Add(room2);
        }
        else {
            Room room3 = new Room(0, 0);
            room3.setRect(0, 0, 12, 12, 0);
            room3.setRect(11, 0, 1, 12, 1);
            room3.setRect(0, 0, 12, 1, 1);
            room3.setRect(11, 2, 1, 8, 0);
            this.rooms.Add(room3);
            // Mirrored layout: rooms extend to negative x when entering from side 1.
            Room room4 = new Room(-num - 1, 0);
            room4.setRect(0, 0, 12, 12, 0);
            room4.setRect(0, 0, 1, 12, 1);
            room4.setRect(0, 0, 12, 1, 1);
            this.rooms.Add(room4);
        }
        for (int i = 0; i < num; i++) {
            Room room5 = new Room((1 + i) * ((this.entranceDir == 3) ? 1 : -1), 0);
            room5.setRect(0, 0, 12, 12, 0);
            room5.setRect(0, 0, 12, 1, 1);
            this.rooms.Add(room5);
        }
        for (int j = 0; j < num; j++) {
            // Upper row sits at relativeY 1 and has its solid strip on row 11 instead of row 0.
            Room room6 = new Room((1 + j) * ((this.entranceDir == 3) ? 1 : -1), 1);
            room6.setRect(0, 0, 12, 12, 0);
            room6.setRect(0, 11, 12, 1, 1);
            this.rooms.Add(room6);
        }
        if (this.entranceDir == 3) {
            Room room7 = new Room(0, 1);
            room7.setRect(0, 0, 12, 12, 0);
            room7.setRect(0, 0, 1, 12, 1);
            room7.setRect(0, 11, 12, 1, 1);
            this.rooms.Add(room7);
            Room room8 = new Room(num + 1, 1);
            room8.setRect(0, 0, 12, 12, 0);
            room8.setRect(11, 0, 1, 12, 1);
            room8.setRect(0, 11, 12, 1, 1);
            // Exit opening is on the far end room of the upper row, at the opposite side to the
            // entrance.
            room8.setRect(11, 2, 1, 8, 0);
            this.rooms.Add(room8);
        }
        else {
            Room room9 = new Room(0, 1);
            room9.setRect(0, 0, 12, 12, 0);
            room9.setRect(11, 0, 1, 12, 1);
            room9.setRect(0, 11, 12, 1, 1);
            this.rooms.Add(room9);
            Room room10 = new Room(-num - 1, 1);
            room10.setRect(0, 0, 12, 12, 0);
            room10.setRect(0, 0, 1, 12, 1);
            room10.setRect(0, 11, 12, 1, 1);
            room10.setRect(0, 2, 1, 8, 0);
            this.rooms.Add(room10);
        }
        // num2 is the leftmost x and num3 the rightmost; the first and last added rooms are the
        // two ends only because of the add order above.
        int num2 = this.rooms[0].relativeX;
        int num3 = this.rooms[this.rooms.Count - 1].relativeX;
        if (this.entranceDir == 1) {
            num3 = this.rooms[0].relativeX;
            num2 = this.rooms[this.rooms.Count - 1].relativeX;
        }
        for (int k = 0; k < this.rooms.Count; k++) {
            // Every room gets a central 4x4 pillar with a 2x2 hollow.
            this.rooms[k].setRect(4, 4, 4, 4, 1);
            this.rooms[k].setRect(5, 5, 2, 2, 0);
            this.rooms[k].setRect(0, 0, 2, 2, 1);
            // Corner blocks stay fully solid only on the outer end column; elsewhere the edge cell
            // is reopened so neighbours join.
            if (this.rooms[k].relativeX != num2) {
                this.rooms[k].setTile(0, 0, 0);
            }
            this.rooms[k].setRect(10, 0, 2, 2, 1);
            if (this.rooms[k].relativeX != num3) {
                this.rooms[k].setTile(11, 0, 0);
            }
            this.rooms[k].setRect(0, 10, 2, 2, 1);
            if (this.rooms[k].relativeX != num2) {
                this.rooms[k].setTile(0, 11, 0);
            }
            this.rooms[k].setRect(10, 10, 2, 2, 1);
            if (this.rooms[k].relativeX != num3) {
                this.rooms[k].setTile(11, 11, 0);
            }
            // Coins mark internal doorways only, skipping the mine's outer walls.
            if (this.rooms[k].relativeY != 0) {
                this.rooms[k].setRect(5, 0, 2, 1, -10);
            }
            if ((this.entranceDir == 3 && this.rooms[k].relativeX != num + 1) || (this.entranceDir == 1 && this.rooms[k].relativeX != 0)) {
                this.rooms[k].setRect(11, 5, 1, 2, -10);
            }
            if (this.rooms[k].relativeY != 1) {
                this.rooms[k].setRect(5, 11, 2, 1, -10);
            }
            if ((this.entranceDir == 3 && this.rooms[k].relativeX != 0) || (this.entranceDir == 1 && this.rooms[k].relativeX != -num - 1)) {
                this.rooms[k].setRect(0, 5, 1, 2, -10);
            }
        }
    }
}
