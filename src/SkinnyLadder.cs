public class SkinnyLadder : Pathway {
    public SkinnyLadder () {
    }

    /// <summary>
    /// Vertical shaft of 2 to 5 stacked rooms going downward; overlapNeeded equals the shaft width.
    /// </summary>
    public override void typeSetup() {
        this.entranceDir = 2;
        this.exitDir = 0;
        int num = UnityEngine.Random.Range(2, 6);
        int num2 = UnityEngine.Random.Range(4, 6);
        this.overlapNeeded = num2;
        for (int i = 0; i < num; i++) {
            Room room = new Room(0, -i);
            // Coin chance is rerolled per room and overwrites the inherited hasCoins.
            this.hasCoins = (UnityEngine.Random.value < 0.2f);
            room.setRect(0, 0, 12, 12, 1);
            if (UnityEngine.Random.value < 0.3f) {
                room.setRect(0, 0, 12, 12, 51);
            }
            room.setRect(6 - num2 / 2, 0, num2, 12, 0);
            int num3 = UnityEngine.Random.Range(8, 80);
            for (int j = 0; j < num3; j++) {
                int x;
                if (UnityEngine.Random.value < 0.5f) {
                    // Holes are punched only outside the shaft, one column clear on the left and
                    // two on the right.
                    x = UnityEngine.Random.Range(0, 6 - num2 / 2 - 1);
                }
                else {
                    x = UnityEngine.Random.Range(6 + num2 / 2 + 2, 12);
                }
                int num4 = UnityEngine.Random.Range(0, 12);
                // First room keeps row 11 solid and last room row 0, so no hole opens onto those
                // edge rows.
                if (i == 0) {
                    num4 = UnityEngine.Random.Range(0, 11);
                }
                if (i == num - 1) {
                    num4 = UnityEngine.Random.Range(1, 12);
                }
                if (i == 0 && i == num - 1) {
                    num4 = UnityEngine.Random.Range(1, 11);
                }
                room.setRect(x, num4, 1, 1, 0);
            }
            if (this.hasCoins) {
                int num5 = (UnityEngine.Random.value < 0.5f) ? 1 : -1;
                // Coins zigzag across the shaft every second row, starting at the left or right
                // edge.
                int num6 = (num5 == 1) ? (6 - num2 / 2) : (6 - num2 / 2 + num2 - 1);
                for (int k = 0; k < 12; k += 2) {
                    room.setTile(num6, k, -10);
                    num6 += num5;
                    // Past either edge the step reverses and moves back two, bouncing inside the
                    // shaft.
                    if (num6 < 6 - num2 / 2 || num6 > 6 - num2 / 2 + num2 - 1) {
                        num5 *= -1;
                        num6 += num5 * 2;
                    }
                }
            }
            this.rooms.Add(room);
        }
    }
}
