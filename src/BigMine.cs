/*
 * Builds two rows of 12x12 rooms. The entrance opens in the upper row's room at x 0 and the exit
 * in the lower row's room at the opposite horizontal end. When entranceDir is 3 the rows extend
 * toward +x, and when it is 1 toward −x. Rooms are added in a fixed order: upper ends, upper
 * middles, lower middles, then lower ends. The closing loop relies on that order to find the outer
 * columns, then gives every room the same hollow centre, corner pillars and type -10 pairs on
 * edges that face a neighbour.
 */
using UnityEngine;

public class BigMine : Pathway {
    public BigMine () {
    }

    /// <summary>
    /// Two-row mine of middleCount + 2 columns: end rooms, middleCount middle rooms per row, each
    /// room wrapped in walls with gaps.
    /// </summary>
    public override void typeSetup() {
        this.overlapNeeded = 3;
        this.hasCoins = (UnityEngine.Random.value < 0.15f);
        this.entranceDir = ((UnityEngine.Random.value < 0.5f) ? 3 : 1);
        this.exitDir = (this.entranceDir + 2) % 4;
        // Range(1, 4) gives 1 to 3; with middleCount 2 and entranceDir 3 the rooms sit at x 0, 1,
        // 2 and 3.
        int middleCount = UnityEngine.Random.Range(1, 4);
        // Each end room is cleared, then gets a solid outer column on its own end of the row and a
        // solid row 0.
        if (this.entranceDir == 3) {
            Room upperNearEnd = new Room(0, 0);
            upperNearEnd.setRect(0, 0, 12, 12, 0);
            upperNearEnd.setRect(0, 0, 1, 12, 1);
            upperNearEnd.setRect(0, 0, 12, 1, 1);
            // Reopens rows 2 to 9 of the outer column; with entranceDir 3 this gap is on the −x
            // side, the entrance side.
            upperNearEnd.setRect(0, 2, 1, 8, 0);
            this.rooms.Add(upperNearEnd);
            Room upperFarEnd = new Room(middleCount + 1, 0);
            upperFarEnd.setRect(0, 0, 12, 12, 0);
            upperFarEnd.setRect(11, 0, 1, 12, 1);
            upperFarEnd.setRect(0, 0, 12, 1, 1);
            this.rooms.Add(upperFarEnd);
        }
        else {
            Room upperNearEnd = new Room(0, 0);
            upperNearEnd.setRect(0, 0, 12, 12, 0);
            upperNearEnd.setRect(11, 0, 1, 12, 1);
            upperNearEnd.setRect(0, 0, 12, 1, 1);
            upperNearEnd.setRect(11, 2, 1, 8, 0);
            this.rooms.Add(upperNearEnd);
            Room upperFarEnd = new Room(-middleCount - 1, 0);
            upperFarEnd.setRect(0, 0, 12, 12, 0);
            upperFarEnd.setRect(0, 0, 1, 12, 1);
            upperFarEnd.setRect(0, 0, 12, 1, 1);
            this.rooms.Add(upperFarEnd);
        }
        for (int i = 0; i < middleCount; i++) {
            // The sign follows the row direction, so the middles fill x 1 to middleCount, or −1 to
            // −middleCount, between the two ends.
            Room upperMiddle = new Room((1 + i) * ((this.entranceDir == 3) ? 1 : -1), 0);
            upperMiddle.setRect(0, 0, 12, 12, 0);
            upperMiddle.setRect(0, 0, 12, 1, 1);
            this.rooms.Add(upperMiddle);
        }
        for (int j = 0; j < middleCount; j++) {
            // The lower row sits at relativeY 1 and has its solid strip on row 11 instead of row 0.
            Room lowerMiddle = new Room((1 + j) * ((this.entranceDir == 3) ? 1 : -1), 1);
            lowerMiddle.setRect(0, 0, 12, 12, 0);
            lowerMiddle.setRect(0, 11, 12, 1, 1);
            this.rooms.Add(lowerMiddle);
        }
        if (this.entranceDir == 3) {
            Room lowerNearEnd = new Room(0, 1);
            lowerNearEnd.setRect(0, 0, 12, 12, 0);
            lowerNearEnd.setRect(0, 0, 1, 12, 1);
            lowerNearEnd.setRect(0, 11, 12, 1, 1);
            this.rooms.Add(lowerNearEnd);
            Room lowerFarEnd = new Room(middleCount + 1, 1);
            lowerFarEnd.setRect(0, 0, 12, 12, 0);
            lowerFarEnd.setRect(11, 0, 1, 12, 1);
            lowerFarEnd.setRect(0, 11, 12, 1, 1);
            // Exit opening is on the far end room of the lower row, at the opposite side to the
            // entrance.
            lowerFarEnd.setRect(11, 2, 1, 8, 0);
            this.rooms.Add(lowerFarEnd);
        }
        else {
            Room lowerNearEnd = new Room(0, 1);
            lowerNearEnd.setRect(0, 0, 12, 12, 0);
            lowerNearEnd.setRect(11, 0, 1, 12, 1);
            lowerNearEnd.setRect(0, 11, 12, 1, 1);
            this.rooms.Add(lowerNearEnd);
            Room lowerFarEnd = new Room(-middleCount - 1, 1);
            lowerFarEnd.setRect(0, 0, 12, 12, 0);
            lowerFarEnd.setRect(0, 0, 1, 12, 1);
            lowerFarEnd.setRect(0, 11, 12, 1, 1);
            lowerFarEnd.setRect(0, 2, 1, 8, 0);
            this.rooms.Add(lowerFarEnd);
        }
        // The first and last added rooms are the two ends only because of the add order above.
        int leftmostX = this.rooms[0].relativeX;
        int rightmostX = this.rooms[this.rooms.Count - 1].relativeX;
        // With entranceDir 1 the first room (x 0) is the rightmost and the last room (x
        // −middleCount − 1) the leftmost, so the two values swap.
        if (this.entranceDir == 1) {
            rightmostX = this.rooms[0].relativeX;
            leftmostX = this.rooms[this.rooms.Count - 1].relativeX;
        }
        for (int k = 0; k < this.rooms.Count; k++) {
            // The clear must follow the fill: the 4x4 solid block at rows and columns 4 to 7 is
            // hollowed by clearing its 2x2 core at 5 to 6.
            this.rooms[k].setRect(4, 4, 4, 4, 1);
            this.rooms[k].setRect(5, 5, 2, 2, 0);
            // Each corner gets a 2x2 solid pillar whose outermost tile is cleared again, except in
            // the end column on that side, so only the outer ends of the rows keep full pillars.
            this.rooms[k].setRect(0, 0, 2, 2, 1);
            if (this.rooms[k].relativeX != leftmostX) {
                this.rooms[k].setTile(0, 0, 0);
            }
            this.rooms[k].setRect(10, 0, 2, 2, 1);
            if (this.rooms[k].relativeX != rightmostX) {
                this.rooms[k].setTile(11, 0, 0);
            }
            this.rooms[k].setRect(0, 10, 2, 2, 1);
            if (this.rooms[k].relativeX != leftmostX) {
                this.rooms[k].setTile(0, 11, 0);
            }
            this.rooms[k].setRect(10, 10, 2, 2, 1);
            if (this.rooms[k].relativeX != rightmostX) {
                this.rooms[k].setTile(11, 11, 0);
            }
            // The next four steps put a pair of type -10 tiles at the centre of each edge that
            // faces another room. The top edge gets one only in the lower row and the bottom edge
            // only in the upper row. The right and left edges get one except in the rightmost or
            // leftmost column.
            if (this.rooms[k].relativeY != 0) {
                this.rooms[k].setRect(5, 0, 2, 1, -10);
            }
            if ((this.entranceDir == 3 && this.rooms[k].relativeX != middleCount + 1) || (this.entranceDir == 1 && this.rooms[k].relativeX != 0)) {
                this.rooms[k].setRect(11, 5, 1, 2, -10);
            }
            if (this.rooms[k].relativeY != 1) {
                this.rooms[k].setRect(5, 11, 2, 1, -10);
            }
            if ((this.entranceDir == 3 && this.rooms[k].relativeX != 0) || (this.entranceDir == 1 && this.rooms[k].relativeX != -middleCount - 1)) {
                this.rooms[k].setRect(0, 5, 1, 2, -10);
            }
        }
    }
}
