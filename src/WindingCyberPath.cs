/*
 * Builds a winding path of three to nine rooms as a random walk on the room grid. Each room turns
 * left or right relative to the side it was entered by, so the path never runs straight, and each
 * step goes into a cell that no earlier room holds. Each room gets openings on its two sides, a
 * wall layout shaped by its turn, optional coins and a map flag for its exit side. The last turn
 * becomes exitDir.
 */
using System;
using UnityEngine;

public class WindingCyberPath : Pathway {
    public WindingCyberPath() {
    }

    public override void typeSetup() {
        this.flagsAlreadySet = true;
        this.entranceDir = UnityEngine.Random.Range(0, 4);
        int roomCount = UnityEngine.Random.Range(3, 10);
        // fromDir is the side the path enters the current room by, and toDir the side it leaves
        // by. The codes are 0 up, 1 right, 2 down and 3 left, as the position update below shows.
        int fromDir = this.entranceDir;
        int toDir = 0;
        tilePos position = new tilePos(0, 0);
        for (int i = 0; i < roomCount; i++) {
            Room room = new Room(position.x, position.y);
            bool isFree = false;
            tilePos nextPos = new tilePos();
            int attempts = 0;
            int maxAttempts = 10;
            // Tries up to ten random turns. A turn fails if the neighbouring cell in that
            // direction matches the position of any room already added.
            while (!isFree && attempts < maxAttempts) {
                attempts++;
                isFree = true;
                toDir = (UnityEngine.Random.value < 0.5) ? (fromDir + 1) : (fromDir + 3);
                toDir %= 4;
                // In the position step, up is y-1 and down is y+1, so y grows downward.
                nextPos = new tilePos(position);
                if (toDir == 0) {
                    nextPos.y--;
                }
                if (toDir == 1) {
                    nextPos.x++;
                }
                if (toDir == 2) {
                    nextPos.y++;
                }
                if (toDir == 3) {
                    nextPos.x--;
                }
                for (int j = 0; j < this.rooms.Count; j++) {
                    if (nextPos.x == this.rooms[j].relativeX && nextPos.y == this.rooms[j].relativeY) {
                        isFree = false;
                        break;
                    }
                }
            }
            // If all ten tries fail, every room built so far is dropped and replaced by one solid
            // room at (0,0). position and fromDir stay as they were for the next iteration.
            if (!isFree) {
                this.rooms.Clear();
                Room fallbackRoom = new Room(0, 0);
                fallbackRoom.setRect(0, 0, 12, 12, 1);
                this.rooms.Add(fallbackRoom);
                continue;
            }
            bool[] openSides = new bool[4];
            for (int k = 0; k < 4; k++) {
                openSides[k] = false;
            }
            openSides[fromDir] = true;
            openSides[toDir] = true;
            // These are the same six-tile side openings as in the corner room.
            if (openSides[0]) {
                room.setRect(3, 0, 6, 1, 0);
            }
            if (openSides[1]) {
                room.setRect(11, 3, 1, 6, 0);
            }
            if (openSides[2]) {
                room.setRect(3, 11, 6, 1, 0);
            }
            if (openSides[3]) {
                room.setRect(0, 3, 1, 6, 0);
            }
            room.setRect(5, 5, 2, 2, 1);
            // Five-tile diagonals run from each corner that lies between an open and a closed
            // side, reaching the 2x2 centre block.
            if (openSides[0] != openSides[3]) {
                room.setTile(0, 0, 1);
                room.setTile(1, 1, 1);
                room.setTile(2, 2, 1);
                room.setTile(3, 3, 1);
                room.setTile(4, 4, 1);
            }
            if (openSides[0] != openSides[1]) {
                room.setTile(11, 0, 1);
                room.setTile(10, 1, 1);
                room.setTile(9, 2, 1);
                room.setTile(8, 3, 1);
                room.setTile(7, 4, 1);
            }
            if (openSides[2] != openSides[3]) {
                room.setTile(0, 11, 1);
                room.setTile(1, 10, 1);
                room.setTile(2, 9, 1);
                room.setTile(3, 8, 1);
                room.setTile(4, 7, 1);
            }
            if (openSides[2] != openSides[1]) {
                room.setTile(11, 11, 1);
                room.setTile(10, 10, 1);
                room.setTile(9, 9, 1);
                room.setTile(8, 8, 1);
                room.setTile(7, 7, 1);
            }
            // Exactly one of these four blocks runs, since fromDir and toDir are adjacent. A turn
            // between top and left puts 2x2 wall blocks in the other three corners and, with
            // coins, coins in the corner between the two openings; the other blocks do the same
            // for their own pair of sides.
            if ((fromDir == 0 || toDir == 0) && (fromDir == 3 || toDir == 3)) {
                room.setRect(8, 8, 2, 2, 1);
                room.setRect(2, 8, 2, 2, 1);
                room.setRect(8, 2, 2, 2, 1);
                if (this.hasCoins) {
                    room.setRect(2, 2, 2, 2, -10);
                }
            }
            if ((fromDir == 0 || toDir == 0) && (fromDir == 1 || toDir == 1)) {
                room.setRect(2, 8, 2, 2, 1);
                room.setRect(2, 2, 2, 2, 1);
                room.setRect(8, 8, 2, 2, 1);
                if (this.hasCoins) {
                    room.setRect(8, 2, 2, 2, -10);
                }
            }
            if ((fromDir == 2 || toDir == 2) && (fromDir == 1 || toDir == 1)) {
                room.setRect(2, 2, 2, 2, 1);
                room.setRect(8, 2, 2, 2, 1);
                room.setRect(2, 8, 2, 2, 1);
                if (this.hasCoins) {
                    room.setRect(8, 8, 2, 2, -10);
                }
            }
            if ((fromDir == 2 || toDir == 2) && (fromDir == 3 || toDir == 3)) {
                room.setRect(8, 2, 2, 2, 1);
                room.setRect(2, 2, 2, 2, 1);
                room.setRect(8, 8, 2, 2, 1);
                if (this.hasCoins) {
                    room.setRect(2, 8, 2, 2, -10);
                }
            }
            // Closed sides get a two-tile wall nub at their middle. Open sides get coins there
            // instead when hasCoins is set.
            if (fromDir != 0 && toDir != 0) {
                room.setRect(5, 0, 2, 1, 1);
            }
            if (fromDir != 1 && toDir != 1) {
                room.setRect(11, 5, 1, 2, 1);
            }
            if (fromDir != 2 && toDir != 2) {
                room.setRect(5, 11, 2, 1, 1);
            }
            if (fromDir != 3 && toDir != 3) {
                room.setRect(0, 5, 1, 2, 1);
            }
            if (this.hasCoins) {
                if (fromDir == 0 || toDir == 0) {
                    room.setRect(5, 0, 2, 1, -10);
                }
                if (fromDir == 1 || toDir == 1) {
                    room.setRect(11, 5, 1, 2, -10);
                }
                if (fromDir == 2 || toDir == 2) {
                    room.setRect(5, 11, 2, 1, -10);
                }
                if (fromDir == 3 || toDir == 3) {
                    room.setRect(0, 5, 1, 2, -10);
                }
            }
            // The map flag marks only the side the path leaves by.
            if (toDir == 0) {
                room.mapFlags |= RoomMapInfoFlags.ROOM_EXIT_UP;
            } else if (toDir == 1) {
                room.mapFlags |= RoomMapInfoFlags.ROOM_EXIT_RIGHT;
            } else if (toDir == 2) {
                room.mapFlags |= RoomMapInfoFlags.ROOM_EXIT_BOTTOM;
            } else if (toDir == 3) {
                room.mapFlags |= RoomMapInfoFlags.ROOM_EXIT_LEFT;
            }
            this.rooms.Add(room);
            position = new tilePos(nextPos);
            // The next room is entered through the side opposite this exit; for example, leaving
            // right (1) means entering the next room from its left (3).
            fromDir = (toDir + 2) % 4;
        }
        // exitDir takes the toDir from the final iteration.
        this.exitDir = toDir;
    }
}
