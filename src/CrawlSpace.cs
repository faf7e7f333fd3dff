/*
 * Builds a winding tunnel of up to three rooms by stepping one grid cell at a time from (0, 0).
 * Direction 0 moves −y, 1 moves +x, 2 moves +y and 3 moves −x. Each room is solid, with a 4x4
 * square at (tunnelX, tunnelY) and arms cut from it to the sides it is entered and left by. The
 * tunnel position is drawn once, so the arms of neighbouring rooms line up. When a step finds no
 * free cell, the rooms built so far are cleared and one solid room is added at (0, 0). exitDir is
 * the last chosen toDir.
 */
using UnityEngine;

public class CrawlSpace : Pathway {
    public CrawlSpace () {
    }

    public override void typeSetup() {
        this.overlapNeeded = 3;
        this.entranceDir = UnityEngine.Random.Range(0, 4);
        int roomCount = UnityEngine.Random.Range(1, 4);
        int fromDir = this.entranceDir;
        int toDir = UnityEngine.Random.Range(1, 4);
        tilePos roomPos = new tilePos(0, 0);
        int tunnelWidth = 4;
        // Range(1, 7) gives 1 to 6, so the square spans at most columns 6 to 9.
        int tunnelX = UnityEngine.Random.Range(1, 12 - tunnelWidth - 1);
        int tunnelY = UnityEngine.Random.Range(1, 12 - tunnelWidth - 1);
        for (int i = 0; i < roomCount; i++) {
            Room room = new Room(roomPos.x, roomPos.y);
            room.setRect(0, 0, 12, 12, 1);
            bool foundFree = false;
            tilePos nextRoomPos = new tilePos();
            int tries = 0;
            int maxTries = 10;
            while (!foundFree && tries < maxTries) {
                tries++;
                foundFree = true;
                // Adding 1 to 3 modulo 4 never returns fromDir; for fromDir 1 the choices are 2, 3
                // and 0.
                toDir = (fromDir + UnityEngine.Random.Range(1, 4)) % 4;
                nextRoomPos = roomPos;
                if (toDir == 0) {
                    nextRoomPos.y--;
                }
                if (toDir == 1) {
                    nextRoomPos.x++;
                }
                if (toDir == 2) {
                    nextRoomPos.y++;
                }
                if (toDir == 3) {
                    nextRoomPos.x--;
                }
                for (int j = 0; j < this.rooms.Count; j++) {
                    if (nextRoomPos.x == this.rooms[j].relativeX && nextRoomPos.y == this.rooms[j].relativeY) {
                        foundFree = false;
                    }
                }
            }
            if (foundFree) {
                if (UnityEngine.Random.value < 0.1f) {
                    if (fromDir == 0 || toDir == 0) {
                        // With a 10% chance, each arm is first painted type 51 one cell wider on
                        // both sides; the clearing below then leaves a one-cell type 51 border
                        // along the arm.
                        room.setRect(tunnelX - 1, 0, tunnelWidth + 2, tunnelY + tunnelWidth, 51);
                    }
                    if (fromDir == 1 || toDir == 1) {
                        room.setRect(tunnelX, tunnelY - 1, 12 - tunnelX, tunnelWidth + 2, 51);
                    }
                    if (fromDir == 2 || toDir == 2) {
                        room.setRect(tunnelX - 1, tunnelY, tunnelWidth + 2, 12 - tunnelY, 51);
                    }
                    if (fromDir == 3 || toDir == 3) {
                        room.setRect(0, tunnelY - 1, tunnelX + tunnelWidth, tunnelWidth + 2, 51);
                    }
                }
                if (fromDir == 0 || toDir == 0) {
                    // Each arm runs from the room edge across the central square. For example,
                    // tunnelX 3, tunnelY 5 and side 1 clear columns 3 to 11 of rows 5 to 8.
                    room.setRect(tunnelX, 0, tunnelWidth, tunnelY + tunnelWidth, 0);
                }
                if (fromDir == 1 || toDir == 1) {
                    room.setRect(tunnelX, tunnelY, 12 - tunnelX, tunnelWidth, 0);
                }
                if (fromDir == 2 || toDir == 2) {
                    room.setRect(tunnelX, tunnelY, tunnelWidth, 12 - tunnelY, 0);
                }
                if (fromDir == 3 || toDir == 3) {
                    room.setRect(0, tunnelY, tunnelX + tunnelWidth, tunnelWidth, 0);
                }
                if (toDir == 0 && fromDir != 2 && toDir != 2 && this.usingBouncers && UnityEngine.Random.value < 0.7f) {
                    room.setTile(tunnelX + UnityEngine.Random.Range(0, tunnelWidth), tunnelY + tunnelWidth - 1, 52);
                }
                if (this.hasCoins) {
                    if (UnityEngine.Random.value < 0.95f) {
                        room.setRect(tunnelX + 1, tunnelY + 1, tunnelWidth - 2, tunnelWidth - 2, -10);
                    }
                    else {
                        room.setRect(tunnelX, tunnelY, tunnelWidth, tunnelWidth, -10);
                    }
                }
                this.rooms.Add(room);
                roomPos = nextRoomPos;
                // Leaving through side 1 means the next room is entered through side 3.
                fromDir = (toDir + 2) % 4;
            }
            else {
                this.rooms.Clear();
                Room solidRoom = new Room(0, 0);
                solidRoom.setRect(0, 0, 12, 12, 1);
                this.rooms.Add(solidRoom);
            }
        }
        this.exitDir = toDir;
    }
}
