/*
 * Builds a horizontal staircase as a run of columns, each a stack of roomsTall solid rooms, with a
 * passage carved through in steps that climb (slope -1) or descend (slope 1). floorY tracks the
 * floor of the passage in a coordinate that spans the whole stack. Columns are added in the
 * direction of travel until the floor reaches the far edge of the stack.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StairCase : Pathway {
    public StairCase() {
    }

    public override void typeSetup() {
        this.entranceDir = ((UnityEngine.Random.value < 0.5) ? 1 : 3);
        this.exitDir = (this.entranceDir + 2) % 4;
        // Entering from the right (1) builds the columns toward -x.
        int direction = (this.entranceDir == 1) ? -1 : 1;
        int slope = (UnityEngine.Random.value < 0.5) ? -1 : 1;
        int roomsTall = UnityEngine.Random.Range(1, 5);
        int stepWidth = UnityEngine.Random.Range(1, 5);
        int stepRise = (UnityEngine.Random.value < 0.5) ? 1 : 2;
        int passageHeight = UnityEngine.Random.Range(4, 6);
        // A two-tile rise gets a passage one row taller and steps at least two wide.
        if (stepRise == 2) {
            passageHeight++;
            stepWidth = UnityEngine.Mathf.Max(2, stepWidth);
        }
        // floorY is counted from the top of the stack, so roomsTall*12-1 is its bottom row. A
        // climb starts there, and a descent starts near the top at passageHeight+1.
        int floorY = roomsTall * 12 - 1;
        if (slope == 1) {
            floorY = passageHeight + 1;
        }
        int columnX = 0;
        this.hasCoins = (UnityEngine.Random.value < 0.4);
        float bigCoinChance = 0.05f;
        // For example, one room tall, climbing, with passageHeight 4, rise 1 and width 2: six
        // steps take floorY from 11 to 5. A second column takes it to 4, where the guard holds it,
        // and the loop ends after two columns.
        while ((floorY - passageHeight > 0 && slope == -1) || (floorY < roomsTall * 12 - 1 && slope == 1)) {
            List<Room> column = new List<Room>();
            for (int i = 0; i < roomsTall; i++) {
                // column[i] is the i-th room from the top: a climbing stack ends at y 0, and a
                // descending one starts at y 0.
                Room room = new Room(columnX, (slope == -1) ? (i - roomsTall + 1) : i);
                room.setRect(0, 0, 12, 12, 1);
                column.Add(room);
            }
            if (direction == 1) {
                for (int j = 0; j < 12; j += stepWidth) {
                    for (int k = 0; k < column.Count; k++) {
                        // The same rectangle is written to every room of the column, shifted by
                        // k*12 rows, so each room gets its own part of the passage.
                        column[k].setRect(j, floorY - passageHeight - k * 12, stepWidth, passageHeight, 0);
                        if (this.hasCoins) {
                            // Each coin has a 5% chance (bigCoinChance) of being -11.
                            int tileInfo = (UnityEngine.Random.value < bigCoinChance) ? -11 : -10;
                            column[k].setTile(j + stepWidth / 2, floorY - passageHeight - k * 12 + passageHeight / 2, tileInfo);
                        }
                    }
                    // The floor moves only while it is short of its end, so the last steps of a
                    // column can stay level.
                    if (floorY - passageHeight > 0 && slope == -1) {
                        floorY -= stepRise;
                    } else if (floorY < roomsTall * 12 - 1 && slope == 1) {
                        floorY += stepRise;
                    }
                }
            } else {
                // Columns built right to left carve each step one tile column at a time, from x 11
                // downward.
                for (int l = 11; l >= 0; l -= stepWidth) {
                    for (int m = 0; m < column.Count; m++) {
                        for (int n = 0; n < stepWidth; n++) {
                            column[m].setRect(l - n, floorY - passageHeight - m * 12, 1, passageHeight, 0);
                        }
                        if (this.hasCoins) {
                            int tileInfo = (UnityEngine.Random.value < bigCoinChance) ? -11 : -10;
                            // The coin row is moved up one tile on a descent and down one tile on
                            // a climb.
                            if (slope == 1) {
                                column[m].setTile(l - stepWidth / 2, floorY - passageHeight - m * 12 + passageHeight / 2 - 1, tileInfo);
                            } else {
                                column[m].setTile(l - stepWidth / 2, floorY - passageHeight - m * 12 + passageHeight / 2 + 1, tileInfo);
                            }
                        }
                    }
                    if (floorY - passageHeight > 0 && slope == -1) {
                        floorY -= stepRise;
                    } else if (floorY < roomsTall * 12 - 1 && slope == 1) {
                        floorY += stepRise;
                    }
                }
            }
            // Rooms are added bottom-up on a climb and top-down on a descent, so the first room
            // added from each column is always the one at y 0.
            if (slope == -1) {
                for (int index = column.Count - 1; index >= 0; index--) {
                    this.rooms.Add(column[index]);
                }
            } else {
                for (int index = 0; index < column.Count; index++) {
                    this.rooms.Add(column[index]);
                }
            }
            columnX += direction;
        }
    }
}
