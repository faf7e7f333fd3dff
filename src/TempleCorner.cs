/*
 * Builds one room where the path turns a corner: the exit side is next to the entry side and a
 * six-tile opening is cleared in each. A hollow block stands in the middle, and diagonal lines of
 * wall guide the turn. The room is flagged to show an arrow.
 */
using System;
using UnityEngine;

public class TempleCorner : Pathway {
    public TempleCorner() {
    }

    public override void typeSetup() {
        this.entranceDir = UnityEngine.Random.Range(0, 4);
        // Adding 1 or 3 mod 4 always gives an adjacent side, never the opposite side or the entry
        // side itself.
        this.exitDir = ((UnityEngine.Random.value < 0.5) ? (this.entranceDir + 1) : (this.entranceDir + 3));
        this.exitDir %= 4;
        Room room = new Room(0, 0);
        bool[] openSides = new bool[4];
        for (int i = 0; i < 4; i++) {
            openSides[i] = false;
        }
        openSides[this.entranceDir] = true;
        openSides[this.exitDir] = true;
        // Each open side clears tiles 3-8 along that edge.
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
        room.setRect(4, 4, 4, 4, 1);
        room.setRect(5, 5, 2, 2, 0);
        // A corner gets a four-tile diagonal from the room corner toward the centre block only
        // when exactly one of its two sides is open. For example, open top and right sides give
        // diagonals at the top-left and bottom-right corners. The corner between the two open
        // sides stays clear, and the corner between the two closed sides gets none.
        if (openSides[0] != openSides[3]) {
            room.setTile(0, 0, 1);
            room.setTile(1, 1, 1);
            room.setTile(2, 2, 1);
            room.setTile(3, 3, 1);
        }
        if (openSides[0] != openSides[1]) {
            room.setTile(11, 0, 1);
            room.setTile(10, 1, 1);
            room.setTile(9, 2, 1);
            room.setTile(8, 3, 1);
        }
        if (openSides[2] != openSides[3]) {
            room.setTile(0, 11, 1);
            room.setTile(1, 10, 1);
            room.setTile(2, 9, 1);
            room.setTile(3, 8, 1);
        }
        if (openSides[2] != openSides[1]) {
            room.setTile(11, 11, 1);
            room.setTile(10, 10, 1);
            room.setTile(9, 9, 1);
            room.setTile(8, 8, 1);
        }
        // Coin strips run from the middle of each open side to the centre block.
        if (this.hasCoins) {
            if (openSides[0]) {
                room.setRect(5, 0, 2, 4, -10);
            }
            if (openSides[1]) {
                room.setRect(8, 5, 4, 2, -10);
            }
            if (openSides[2]) {
                room.setRect(5, 8, 2, 4, -10);
            }
            if (openSides[3]) {
                room.setRect(0, 5, 4, 2, -10);
            }
        }
        room.gameInfoFlags |= RoomGameInfoFlags.ROOM_SHOW_ARROW;
        this.rooms.Add(room);
    }
}
