/*
 * Builds a horizontal hall of two to five rooms laid out in the direction of travel. Each room is
 * lined with alternating ceiling and floor blocks whose sizes are shared by all the rooms. Spikes
 * and coins are decided once for the whole hall.
 */
using System;
using UnityEngine;

public class GrooveHall : Pathway {
    public GrooveHall() {
    }

    public override void typeSetup() {
        bool headsRight = UnityEngine.Random.value < 0.5;
        this.entranceDir = (headsRight ? 3 : 1);
        this.exitDir = (this.entranceDir + 2) % 4;
        int topHeight = UnityEngine.Random.Range(2, 4);
        int bottomHeight = UnityEngine.Random.Range(2, 4);
        int blockWidth = UnityEngine.Random.Range(2, 4);
        int roomCount = UnityEngine.Random.Range(2, 6);
        // Spikes need bottomHeight 3, so they appear only when the floor blocks are tall.
        bool hasSpikes = this.usingSpikes && UnityEngine.Random.value < 0.15 && bottomHeight > 2;
        for (int i = 0; i < roomCount; i++) {
            // Entering from the left (3) extends the hall toward +x; entering from the right
            // extends it toward -x.
            int roomX = headsRight ? i : (-i);
            Room room = new Room(roomX, 0);
            room.setWallsFromEntranceExit(this.entranceDir, this.exitDir);
            if (hasSpikes) {
                room.setSpikes(0, 1, 12, 1, 2);
                room.setSpikes(0, 10, 12, 1, 0);
            }
            // Ceiling and floor blocks alternate with a period of 2*blockWidth. Width 2 puts the
            // ceiling at x 0-1, 4-5 and 8-9 and the floor at x 2-3, 6-7 and 10-11.
            for (int j = 0; j < 12; j += blockWidth * 2) {
                room.setRect(j, 0, blockWidth, topHeight, 1);
                room.setRect(j + blockWidth, 12 - bottomHeight, blockWidth, bottomHeight, 1);
                // Coins fill the gap opposite each block and are left out when spikes are present.
                if (this.hasCoins && !hasSpikes) {
                    room.setRect(j + blockWidth, 0, blockWidth, topHeight, -10);
                    room.setRect(j, 12 - bottomHeight, blockWidth, bottomHeight, -10);
                }
            }
            this.rooms.Add(room);
        }
    }
}
