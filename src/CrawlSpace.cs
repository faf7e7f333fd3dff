using UnityEngine;

public class CrawlSpace : Pathway {
    public CrawlSpace () {
    }

    /// <summary>
    /// Random walk of 1 to 3 rooms, each crossed by a 4-wide tunnel linking its entry and exit
    /// sides.
    /// </summary>
    public override void typeSetup() {
        this.overlapNeeded = 3;
        this.entranceDir = UnityEngine.Random.Range(0, 4);
        int num = UnityEngine.Random.Range(1, 4);
        int num2 = this.entranceDir;
        int num3 = UnityEngine.Random.Range(1, 4);
        tilePos tilePos = new tilePos(0, 0);
        int num4 = 4;
        // Tunnel offset 1..6 keeps the 4-wide tunnel one cell from the edges.
        int num5 = UnityEngine.Random.Range(1, 12 - num4 - 1);
        int num6 = UnityEngine.Random.Range(1, 12 - num4 - 1);
        for (int i = 0; i < num; i++) {
            Room room = new Room(tilePos.x, tilePos.y);
            room.setRect(0, 0, 12, 12, 1);
            bool flag = false;
            tilePos tilePos2 = new tilePos();
            int num7 = 0;
            int num8 = 10;
            // Up to 10 tries to step to a neighbour not already used; the exit is never the side
            // just entered.
            while (!flag && num7 < num8) {
                num7++;
                flag = true;
                num3 = (num2 + UnityEngine.Random.Range(1, 4)) % 4;
                tilePos2 = tilePos;
                if (num3 == 0) {
                    tilePos2.y--;
                }
                if (num3 == 1) {
                    tilePos2.x++;
                }
                if (num3 == 2) {
                    tilePos2.y++;
                }
                if (num3 == 3) {
                    tilePos2.x--;
                }
                for (int j = 0; j < this.rooms.Count; j++) {
                    if (tilePos2.x == this.rooms[j].relativeX && tilePos2.y == this.rooms[j].relativeY) {
                        flag = false;
                    }
                }
            }
            // If every try hits a used room the whole path falls back to one solid room, though
            // later iterations may still append.
            if (flag) {
                if (UnityEngine.Random.value < 0.1f) {
                    if (num2 == 0 || num3 == 0) {
                        room.setRect(num5 - 1, 0, num4 + 2, num6 + num4, 51);
                    }
                    if (num2 == 1 || num3 == 1) {
                        room.setRect(num5, num6 - 1, 12 - num5, num4 + 2, 51);
                    }
                    if (num2 == 2 || num3 == 2) {
                        room.setRect(num5 - 1, num6, num4 + 2, 12 - num6, 51);
                    }
                    if (num2 == 3 || num3 == 3) {
                        room.setRect(0, num6 - 1, num5 + num4, num4 + 2, 51);
                    }
                }
                if (num2 == 0 || num3 == 0) {
                    room.setRect(num5, 0, num4, num6 + num4, 0);
                }
                if (num2 == 1 || num3 == 1) {
                    room.setRect(num5, num6, 12 - num5, num4, 0);
                }
                if (num2 == 2 || num3 == 2) {
                    room.setRect(num5, num6, num4, 12 - num6, 0);
                }
                if (num2 == 3 || num3 == 3) {
                    room.setRect(0, num6, num5 + num4, num4, 0);
                }
                // A bouncer is placed on the tunnel floor only when leaving upward; the other
                // checks on direction 2 never change that.
                if (num3 == 0 && num2 != 2 && num3 != 2 && this.usingBouncers && UnityEngine.Random.value < 0.7f) {
                    room.setTile(num5 + UnityEngine.Random.Range(0, num4), num6 + num4 - 1, 52);
                }
                if (this.hasCoins) {
                    if (UnityEngine.Random.value < 0.95f) {
                        room.setRect(num5 + 1, num6 + 1, num4 - 2, num4 - 2, -10);
                    }
                    else {
                        room.setRect(num5, num6, num4, num4, -10);
                    }
                }
                this.rooms.Add(room);
                tilePos = tilePos2;
                // Next room is entered from the side opposite the one just exited.
                num2 = (num3 + 2) % 4;
            }
            else {
                this.rooms.Clear();
                Room room2 = new Room(0, 0);
                room2.setRect(0, 0, 12, 12, 1);
                this.rooms.Add(room2);
            }
        }
        this.exitDir = num3;
    }
}
