/// <summary>
/// Each room at y 0, −1 and so on is filled solid, and 30% of them are then retyped 51. A shaft of
/// 4 or 5 columns is cleared down the full height, starting at column 4. Then 8 to 79 single-cell
/// holes are punched in the side walls, at columns 0 to 2 or 10 to 11. Hole rows avoid row 11 in
/// the first room and row 0 in the last. hasCoins is redrawn at 20% for each room. Coins step one
/// column per two rows across the shaft, reversing at its edges.
/// </summary>
public class SkinnyLadder : Pathway {
    public SkinnyLadder () {
    }

    /// <summary>
    /// Vertical shaft of 2 to 5 stacked rooms going upward; overlapNeeded equals the shaft width.
    /// </summary>
    public override void typeSetup() {
        this.entranceDir = 2;
        this.exitDir = 0;
        int roomCount = UnityEngine.Random.Range(2, 6);
        int shaftWidth = UnityEngine.Random.Range(4, 6);
        this.overlapNeeded = shaftWidth;
        for (int i = 0; i < roomCount; i++) {
            Room room = new Room(0, -i);
            this.hasCoins = (UnityEngine.Random.value < 0.2f);
            room.setRect(0, 0, 12, 12, 1);
            if (UnityEngine.Random.value < 0.3f) {
                room.setRect(0, 0, 12, 12, 51);
            }
            room.setRect(6 - shaftWidth / 2, 0, shaftWidth, 12, 0);
            int holeCount = UnityEngine.Random.Range(8, 80);
            for (int j = 0; j < holeCount; j++) {
                int x;
                if (UnityEngine.Random.value < 0.5f) {
                    x = UnityEngine.Random.Range(0, 6 - shaftWidth / 2 - 1);
                }
                else {
                    x = UnityEngine.Random.Range(6 + shaftWidth / 2 + 2, 12);
                }
                int y = UnityEngine.Random.Range(0, 12);
                if (i == 0) {
                    y = UnityEngine.Random.Range(0, 11);
                }
                if (i == roomCount - 1) {
                    y = UnityEngine.Random.Range(1, 12);
                }
                if (i == 0 && i == roomCount - 1) {
                    y = UnityEngine.Random.Range(1, 11);
                }
                room.setRect(x, y, 1, 1, 0);
            }
            if (this.hasCoins) {
                int coinStep = (UnityEngine.Random.value < 0.5f) ? 1 : -1;
                int coinX = (coinStep == 1) ? (6 - shaftWidth / 2) : (6 - shaftWidth / 2 + shaftWidth - 1);
                for (int k = 0; k < 12; k += 2) {
                    room.setTile(coinX, k, -10);
                    coinX += coinStep;
                    if (coinX < 6 - shaftWidth / 2 || coinX > 6 - shaftWidth / 2 + shaftWidth - 1) {
                        coinStep *= -1;
                        coinX += coinStep * 2;
                    }
                }
            }
            this.rooms.Add(room);
        }
    }
}
