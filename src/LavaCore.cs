/*
 * Builds one solid room with a square ring at its centre, optional coins inside it, and a walled
 * corridor from each of the two chosen sides into the ring. The exit is one or two sides round
 * from the entrance, so the corridors meet the ring at adjacent or opposite sides.
 */
using System;
using UnityEngine;

public class LavaCore : Pathway {
    public LavaCore() {
    }

    public override void typeSetup() {
        this.entranceDir = UnityEngine.Random.Range(0, 4);
        this.exitDir = (this.entranceDir + UnityEngine.Random.Range(1, 3)) % 4;
        Room room = new Room(0, 0);
        room.setRect(0, 0, 12, 12, 1);
        // Has a 25% chance to fill the interior with 50, leaving a one-tile border of 1.
        if (UnityEngine.Random.value < 0.25) {
            room.setRect(1, 1, 10, 10, 50);
        }
        int ringRadius = UnityEngine.Random.Range(3, 5);
        // Radius 3 or 4 gives a square at 3-8 or at 2-9. Its inside is cleared next, leaving a
        // ring one tile thick.
        int ringStart = 6 - ringRadius;
        int tileInfo = 1;
        room.setRect(ringStart, ringStart, ringRadius * 2, ringRadius * 2, tileInfo);
        room.setRect(ringStart + 1, ringStart + 1, ringRadius * 2 - 2, ringRadius * 2 - 2, 0);
        if (this.hasCoins) {
            if (UnityEngine.Random.value < 0.9) {
                // The 4x4 coin block at 4-7 matches the radius-3 hollow exactly.
                room.setRect(4, 4, 4, 4, -10);
                if (UnityEngine.Random.value < 0.2) {
                    room.setRect(5, 5, 2, 2, -11);
                }
            } else {
                room.setTile(5, 5, -2);
            }
        }
        int doorWidth = (UnityEngine.Random.value < 0.7) ? 2 : 3;
        // Sets the other offset a door may take. Radius 3 gives 4-doorWidth (2 or 1) and radius 4
        // gives 6-doorWidth (4 or 3), so a shifted door still lies within the ring's span.
        int doorShift = (ringRadius == 3) ? (ringStart + ringRadius - doorWidth - 2) : (ringStart + ringRadius - doorWidth);
        if (this.entranceDir == 0 || this.exitDir == 0) {
            int shift = (UnityEngine.Random.value < 0.5) ? 0 : doorShift;
            // A corridor 7-radius long runs from the room edge through the ring's top edge. For
            // example, radius 3, width 2 and no shift clear x 4-5 on rows 0-3, with walls at x 3
            // and x 6.
            room.setRect(ringStart + 1 + shift, 0, doorWidth, 7 - ringRadius, 0);
            room.setRect(ringStart + shift, 0, 1, 7 - ringRadius, tileInfo);
            room.setRect(ringStart + doorWidth + 1 + shift, 0, 1, 7 - ringRadius, tileInfo);
        }
        if (this.entranceDir == 1 || this.exitDir == 1) {
            int shift = (UnityEngine.Random.value < 0.5) ? 0 : doorShift;
            // The right, bottom and left doors repeat the top door transposed or mirrored, each
            // with its own random shift.
            room.setRect(5 + ringRadius, ringStart + 1 + shift, 7 - ringRadius, doorWidth, 0);
            room.setRect(5 + ringRadius, ringStart + shift, 7 - ringRadius, 1, tileInfo);
            room.setRect(5 + ringRadius, ringStart + doorWidth + 1 + shift, 7 - ringRadius, 1, tileInfo);
        }
        if (this.entranceDir == 2 || this.exitDir == 2) {
            int shift = (UnityEngine.Random.value < 0.5) ? 0 : doorShift;
            room.setRect(ringStart + 1 + shift, 5 + ringRadius, doorWidth, 7 - ringRadius, 0);
            room.setRect(ringStart + shift, 5 + ringRadius, 1, 7 - ringRadius, tileInfo);
            room.setRect(ringStart + doorWidth + 1 + shift, 5 + ringRadius, 1, 7 - ringRadius, tileInfo);
        }
        if (this.entranceDir == 3 || this.exitDir == 3) {
            int shift = (UnityEngine.Random.value < 0.5) ? 0 : doorShift;
            room.setRect(0, ringStart + 1 + shift, 7 - ringRadius, doorWidth, 0);
            room.setRect(0, ringStart + shift, 7 - ringRadius, 1, tileInfo);
            room.setRect(0, ringStart + doorWidth + 1 + shift, 7 - ringRadius, 1, tileInfo);
        }
        this.rooms.Add(room);
    }
}
