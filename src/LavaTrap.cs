/*
 * Builds one room crossed from left to right, with ceiling blocks, a pool of -51 tiles under a
 * ledge, stairs stepping down from the pool to the right edge, and coins. Everything is laid out
 * for a left entrance and mirrored when the entrance is on the right.
 */
using System;
using UnityEngine;

public class LavaTrap : Pathway {
    public LavaTrap() {
    }

    public override void typeSetup() {
        bool headsRight = UnityEngine.Random.value < 0.5;
        this.entranceDir = (headsRight ? 3 : 1);
        this.exitDir = (this.entranceDir + 2) % 4;
        int ceilingHeight = UnityEngine.Random.Range(2, 4);
        int ceilingWidth = UnityEngine.Random.Range(2, 4);
        Room room = new Room(0, 0);
        room.setWallsFromEntranceExit(this.entranceDir, this.exitDir);
        // Ceiling blocks are ceilingWidth wide and repeat every 2*ceilingWidth columns.
        for (int i = 0; i < 12; i += ceilingWidth * 2) {
            room.setRect(i, 0, ceilingWidth, ceilingHeight, 1);
        }
        int poolX = UnityEngine.Random.Range(3, 5);
        int poolWidth = UnityEngine.Random.Range(2, 5);
        int poolDepth = UnityEngine.Random.Range(2, 6);
        int ledgeExtra = (UnityEngine.Random.value < 0.7) ? 1 : 2;
        int ledgeHeight = (UnityEngine.Random.value < 0.7) ? 1 : 2;
        // The pool fills rows 11-poolDepth to 10 starting at x poolX. The ledge sits directly
        // above it and reaches ledgeExtra tiles further left.
        room.setRect(poolX, 11 - poolDepth, poolWidth, poolDepth, -51);
        room.setRect(poolX - ledgeExtra, 11 - poolDepth - ledgeHeight, ledgeExtra + poolWidth, ledgeHeight, 1);
        // Stairs stand to the right of the pool: the first column is poolDepth+1 tall, each next
        // one is one lower, and all end at row 10.
        int stepHeight = poolDepth + 1;
        for (int j = poolX + poolWidth; j < 12; j++) {
            room.setRect(j, 11 - stepHeight, 1, stepHeight, 1);
            stepHeight--;
        }
        this.hasCoins = true;
        if (this.hasCoins) {
            // Places a coin band two rows tall, leaving one empty row above the ledge. A second
            // coin column, two wide, sits just left of the pool at the pool's depth and has a 20%
            // chance of being -11.
            room.setRect(poolX - ledgeExtra, 11 - poolDepth - ledgeHeight - 3, ledgeExtra + poolWidth, 2, -10);
            int tileInfo = (UnityEngine.Random.value < 0.2) ? -11 : -10;
            room.setRect(poolX - 2, 11 - poolDepth, 2, poolDepth, tileInfo);
        }
        // flipHorizontal turns the left-entry layout into a right-entry one.
        if (this.entranceDir == 1) {
            room.flipHorizontal();
        }
        this.rooms.Add(room);
    }
}
