/*
 * Builds one room with a solid pillar rising from the floor. The entry and exit sides are picked
 * first so the room's walls can be opened to match them. Side ledges, optional spikes and coins
 * are added next, and sometimes the whole room is turned upside down.
 */
using System;
using UnityEngine;

public class BigPillarRoom : Pathway {
    public BigPillarRoom() {
    }

    public override void typeSetup() {
        // In 60% of cases the path runs straight through, left to right or right to left. The
        // other 40% is split evenly between entering from the top (0) and leaving through it.
        if (UnityEngine.Random.value < 0.6) {
            this.entranceDir = UnityEngine.Random.value < 0.5 ? 3 : 1;
            this.exitDir = (this.entranceDir + 2) % 4;
        } else if (UnityEngine.Random.value < 0.5) {
            this.entranceDir = 0;
            this.exitDir = (UnityEngine.Random.value < 0.5) ? 3 : 1;
        } else {
            this.entranceDir = (UnityEngine.Random.value < 0.5) ? 3 : 1;
            this.exitDir = 0;
        }
        int pillarHeight = UnityEngine.Random.Range(4, 11);
        int pillarWidth = UnityEngine.Random.Range(3, 7);
        Room room = new Room(0, 0);
        room.setWallsFromEntranceExit(this.entranceDir, this.exitDir);
        // Centres the pillar and stands it on row 11. For example, width 5 and height 10 give x
        // 4-8 and rows 2-11.
        int pillarX = 6 - pillarWidth / 2;
        int pillarY = 12 - pillarHeight;
        room.setRect(pillarX, pillarY, pillarWidth, pillarHeight, 1);
        // Places two-tile ledges at the top of the pillar on both sides, each with one tile
        // hanging below its outer end.
        room.setRect(pillarX - 2, pillarY, 2, 1, 1);
        room.setTile(pillarX - 2, pillarY + 1, 1);
        room.setRect(pillarX + pillarWidth, pillarY, 2, 1, 1);
        room.setTile(pillarX + pillarWidth + 1, pillarY + 1, 1);
        if (this.usingSpikes && UnityEngine.Random.value < 0.15f) {
            // The spike columns run beside the pillar from two rows below its top; their last
            // argument is 3 on the left and 1 on the right.
            room.setSpikes(pillarX - 1, pillarY + 2, 1, pillarHeight - 3, 3);
            room.setSpikes(pillarX + pillarWidth, pillarY + 2, 1, pillarHeight - 3, 1);
        }
        if (this.hasCoins) {
            int width = pillarWidth + 4;
            room.setRect(pillarX - 2, pillarY - 1, width, 1, -10);
            // The coin row spans width+4 tiles, and only an odd count has a single centre tile.
            // For example, width 5 gives 9 tiles with the -11 at pillarX+2.
            if (UnityEngine.Random.value < 0.5 && (pillarWidth + 4) % 2 == 1) {
                room.setTile(pillarX - 2 + width / 2, pillarY - 1, -11);
            }
        }
        // Two clockwise turns make a half turn, so both sides move to the opposite side (+2 mod 4)
        // and the pillar hangs from the top.
        if (UnityEngine.Random.value < 0.25) {
            room.rotateClockwise();
            room.rotateClockwise();
            this.entranceDir = (this.entranceDir + 2) % 4;
            this.exitDir = (this.exitDir + 2) % 4;
        }
        this.rooms.Add(room);
    }
}
