/*
 * Builds a vertical passage of one or two stacked rooms. One is a pillar room with stepped top
 * corners and a central pillar; the other is a glass room whose side walls pinch in toward a
 * waist. The loop makes sure at least one room is built, and the entry is from the top or the
 * bottom. Placement keeps the pillar room above the glass room whichever way the passage runs.
 */
using System;
using UnityEngine;

public class HourGlass : Pathway {
    public HourGlass() {
    }

    public override void typeSetup() {
        bool hasPillarRoom = (UnityEngine.Random.value < 0.5);
        bool hasGlassRoom = (UnityEngine.Random.value < 0.5);
        bool enterFromTop = (UnityEngine.Random.value < 0.5);
        // Rerolls until at least one room is chosen; on a reroll the glass room has a 60% chance.
        while (!hasPillarRoom && !hasGlassRoom) {
            hasPillarRoom = (UnityEngine.Random.value < 0.5);
            hasGlassRoom = (UnityEngine.Random.value < 0.6);
        }
        this.entranceDir = (enterFromTop ? 0 : 2);
        this.exitDir = (this.entranceDir + 2) % 4;
        int pillarTile = (UnityEngine.Random.value < 0.3) ? -51 : 1;
        int slopeSize = (UnityEngine.Random.value < 0.75) ? 4 : 3;
        int glassMiddle = UnityEngine.Random.Range(5, 7);
        Room glassRoom = new Room(0, 0);
        Room pillarRoom = new Room(0, 0);
        if (hasPillarRoom) {
            pillarRoom.setWallsFromEntranceExit(this.entranceDir, this.exitDir);
            // Builds stepped triangles under the ceiling. With slopeSize 4, columns x 4, 3, 2, 1
            // get heights 0, 1, 2, 3, mirrored at x 7-10.
            for (int i = 0; i < slopeSize; i++) {
                pillarRoom.setRect(slopeSize - i, 0, 1, i, 1);
                pillarRoom.setRect(11 - slopeSize + i, 0, 1, i, 1);
            }
            int pillarHeight = 8;
            // pillarY is taken from height 8, so it is row 4 either way. With no glass room the
            // height drops to 6, and the pillar covers rows 4-9 instead of 4-11.
            int pillarY = 12 - pillarHeight;
            if (!hasGlassRoom) {
                pillarHeight = 6;
            }
            int pillarWidth = (UnityEngine.Random.value < 0.5) ? 2 : 4;
            pillarRoom.setRect(6 - pillarWidth / 2, pillarY, pillarWidth, pillarHeight, pillarTile);
            if (this.hasCoins) {
                int x = (UnityEngine.Random.value < 0.5) ? 2 : 8;
                pillarRoom.setRect(x, 5, 2, 7, -10);
            }
        }
        if (hasGlassRoom) {
            glassRoom.setWallsFromEntranceExit(this.entranceDir, this.exitDir);
            for (int j = 0; j < slopeSize; j++) {
                // Each step is a wall column of height 2j starting j rows above glassMiddle,
                // moving outward as it grows. slopeSize 4 with middle 6 gives x 3 rows 5-6, x 2
                // rows 4-7 and x 1 rows 3-8, mirrored at x 8-10.
                glassRoom.setRect(slopeSize - j, glassMiddle - j, 1, j * 2, 1);
                glassRoom.setRect(11 - slopeSize + j, glassMiddle - j, 1, j * 2, 1);
            }
            if (this.hasCoins) {
                int x = 5;
                int coinStep = (UnityEngine.Random.value < 0.5) ? 1 : -1;
                // Places five 2x1 coin bars on rows 7-11, shifting one tile left or right on each
                // row.
                for (int k = 0; k < 5; k++) {
                    glassRoom.setRect(x + k * coinStep, 7 + k, 2, 1, -10);
                }
            }
        }
        int roomY = 0;
        // Entering from the top puts the pillar room at y 0 with the glass room below it. Entering
        // from the bottom puts the glass room at y 0 with the pillar room above it at -1.
        if (enterFromTop) {
            if (hasPillarRoom) {
                pillarRoom.relativeY = roomY++;
                this.rooms.Add(pillarRoom);
            }
            if (hasGlassRoom) {
                glassRoom.relativeY = roomY;
                this.rooms.Add(glassRoom);
                return;
            }
        } else {
            if (hasGlassRoom) {
                glassRoom.relativeY = roomY--;
                this.rooms.Add(glassRoom);
            }
            if (hasPillarRoom) {
                pillarRoom.relativeY = roomY;
                this.rooms.Add(pillarRoom);
            }
        }
    }
}
