/*
 * Builds an open hall two rows high: a start column, one to three middle columns and an end
 * column, each with a top and a bottom room. The hall is walled on its outer sides, top and
 * bottom, with an opening in the start column's top room and another in the end column's bottom
 * room. A repeating slanted grid of one tile type, or of coins, is then stamped on every room.
 */
using System;
using UnityEngine;

public class StarField : Pathway {
    public StarField() {
    }

    public override void typeSetup() {
        this.overlapNeeded = 3;
        this.hasCoins = (UnityEngine.Random.value < 0.15);
        this.entranceDir = UnityEngine.Random.value < 0.5 ? 3 : 1;
        this.exitDir = (this.entranceDir + 2) % 4;
        int middleCount = UnityEngine.Random.Range(1, 4);
        // Entering from the left puts the start column at x 0 and the end column at middleCount+1;
        // entering from the right mirrors this to negative x.
        if (this.entranceDir == 3) {
            Room startTop = new Room(0, 0);
            startTop.setRect(0, 0, 12, 12, 0);
            startTop.setRect(0, 0, 1, 12, 1);
            startTop.setRect(0, 0, 12, 1, 1);
            // Opens rows 2-9 of the outer wall, so the entrance lies in the top row.
            startTop.setRect(0, 2, 1, 8, 0);
            this.rooms.Add(startTop);
            Room endTop = new Room(middleCount + 1, 0);
            endTop.setRect(0, 0, 12, 12, 0);
            endTop.setRect(11, 0, 1, 12, 1);
            endTop.setRect(0, 0, 12, 1, 1);
            this.rooms.Add(endTop);
        } else {
            Room startTop = new Room(0, 0);
            startTop.setRect(0, 0, 12, 12, 0);
            startTop.setRect(11, 0, 1, 12, 1);
            startTop.setRect(0, 0, 12, 1, 1);
            startTop.setRect(11, 2, 1, 8, 0);
            this.rooms.Add(startTop);
            Room endTop = new Room(-middleCount - 1, 0);
            endTop.setRect(0, 0, 12, 12, 0);
            endTop.setRect(0, 0, 1, 12, 1);
            endTop.setRect(0, 0, 12, 1, 1);
            this.rooms.Add(endTop);
        }
        for (int i = 0; i < middleCount; i++) {
            // Middle columns sit 1 to middleCount columns away from the start, at negative x when
            // entering from the right.
            Room topRoom = new Room((1 + i) * ((this.entranceDir != 3) ? -1 : 1), 0);
            topRoom.setRect(0, 0, 12, 12, 0);
            topRoom.setRect(0, 0, 12, 1, 1);
            this.rooms.Add(topRoom);
        }
        for (int j = 0; j < middleCount; j++) {
            Room bottomRoom = new Room((1 + j) * ((this.entranceDir != 3) ? -1 : 1), 1);
            bottomRoom.setRect(0, 0, 12, 12, 0);
            bottomRoom.setRect(0, 11, 12, 1, 1);
            this.rooms.Add(bottomRoom);
        }
        if (this.entranceDir == 3) {
            Room startBottom = new Room(0, 1);
            startBottom.setRect(0, 0, 12, 12, 0);
            startBottom.setRect(0, 0, 1, 12, 1);
            startBottom.setRect(0, 11, 12, 1, 1);
            this.rooms.Add(startBottom);
            Room endBottom = new Room(middleCount + 1, 1);
            endBottom.setRect(0, 0, 12, 12, 0);
            endBottom.setRect(11, 0, 1, 12, 1);
            endBottom.setRect(0, 11, 12, 1, 1);
            // The exit opening is in the bottom row on the far side.
            endBottom.setRect(11, 2, 1, 8, 0);
            this.rooms.Add(endBottom);
        } else {
            Room startBottom = new Room(0, 1);
            startBottom.setRect(0, 0, 12, 12, 0);
            startBottom.setRect(11, 0, 1, 12, 1);
            startBottom.setRect(0, 11, 12, 1, 1);
            this.rooms.Add(startBottom);
            Room endBottom = new Room(-middleCount - 1, 1);
            endBottom.setRect(0, 0, 12, 12, 0);
            endBottom.setRect(0, 0, 1, 12, 1);
            endBottom.setRect(0, 11, 12, 1, 1);
            endBottom.setRect(0, 2, 1, 8, 0);
            this.rooms.Add(endBottom);
        }
        // The grid spacing is 4 columns by 3 rows, or 3 columns by 4 rows.
        int columnStep = 4;
        int rowStep = 3;
        if (UnityEngine.Random.value < 0.5) {
            columnStep = 3;
            rowStep = 4;
        }
        // rowShift of 1 or rowStep-1 slants the grid one way or the other.
        int rowShift = (UnityEngine.Random.value < 0.5) ? 1 : (rowStep - 1);
        int tileInfo;
        // Range(0, 7) gives 0-6: 54 and 51 each have a 2/7 chance, -51 has 1/7 and 1 has 2/7.
        // Coins override all of them.
        int tileRoll = UnityEngine.Random.Range(0, 7);
        if (tileRoll == 0 || tileRoll == 1) {
            tileInfo = 54;
        } else if (tileRoll == 2 || tileRoll == 3) {
            tileInfo = 51;
        } else if (tileRoll == 4) {
            tileInfo = -51;
        } else {
            tileInfo = 1;
        }
        if (this.hasCoins) {
            tileInfo = -10;
        }
        int startOffset = UnityEngine.Random.Range(0, rowStep);
        // Every room gets the same pattern, restarting at startOffset. For example, columnStep 4,
        // rowStep 3, offset 0 and shift 1 put tiles at x 0 rows 0, 3, 6, 9; x 4 rows 1, 4, 7, 10;
        // and x 8 rows 2, 5, 8, 11.
        for (int k = 0; k < this.rooms.Count; k++) {
            int offset = startOffset;
            for (int l = 0; l < 12; l += columnStep) {
                for (int m = offset; m < 12; m += rowStep) {
                    this.rooms[k].setTile(l, m, tileInfo);
                    // Each coin tile has a 20% chance of becoming -11.
                    if (tileInfo == -10 && UnityEngine.Random.value < 0.2) {
                        this.rooms[k].setTile(l, m, -11);
                    }
                }
                offset = (offset + rowShift) % rowStep;
            }
        }
    }
}
