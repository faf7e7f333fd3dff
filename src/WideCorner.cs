/// <summary>
/// Makes one open corner room whose exit is a quarter turn from its entrance. The two closed sides
/// are walled with two-tile bands of 1. With 10% chance the inner row of each band becomes 51 and
/// the outer row is redrawn as 1. With hasCoins, a 3-tile coin row goes just inside each closed
/// wall. A mine cart may be placed on row 8 when neither direction is side 2.
/// </summary>
public class WideCorner : Pathway {
	public WideCorner() {
	}

	public override void typeSetup() {
		overlapNeeded = 3;
		entranceDir = UnityEngine.Random.Range(0, 4);
		// Adding 1 or 3 mod 4 always picks a side adjacent to the entrance. For example, entrance
		// 0 gives exit 1 or 3.
		exitDir = (entranceDir + ((UnityEngine.Random.value < 0.5f) ? 1 : 3)) % 4;
		Room room = new Room(0, 0);
		room.setRect(0, 0, 12, 12, 0);
		if (entranceDir != 0 && exitDir != 0) {
			room.setRect(0, 0, 12, 2, 1);
		}

		if (entranceDir != 1 && exitDir != 1) {
			room.setRect(10, 0, 2, 12, 1);
		}

		if (entranceDir != 2 && exitDir != 2) {
			room.setRect(0, 10, 12, 2, 1);
		}

		if (entranceDir != 3 && exitDir != 3) {
			room.setRect(0, 0, 2, 12, 1);
		}

		if (UnityEngine.Random.value < 0.1f) {
			if (entranceDir != 0 && exitDir != 0) {
				room.setRect(0, 1, 12, 1, 51);
			}

			if (entranceDir != 1 && exitDir != 1) {
				room.setRect(10, 0, 1, 12, 51);
			}

			if (entranceDir != 2 && exitDir != 2) {
				room.setRect(0, 10, 12, 1, 51);
			}

			if (entranceDir != 3 && exitDir != 3) {
				room.setRect(1, 0, 1, 12, 51);
			}

			if (entranceDir != 0 && exitDir != 0) {
				room.setRect(0, 0, 12, 1, 1);
			}

			if (entranceDir != 1 && exitDir != 1) {
				room.setRect(11, 0, 1, 12, 1);
			}

			if (entranceDir != 2 && exitDir != 2) {
				room.setRect(0, 11, 12, 1, 1);
			}

			if (entranceDir != 3 && exitDir != 3) {
				room.setRect(0, 0, 1, 12, 1);
			}
		}

		if (hasCoins) {
			int coinRowLength = 3;
			if (entranceDir != 0 && exitDir != 0) {
				// Coin rows sit on row 2, column 9, row 9 or column 2, one tile inside each closed
				// wall, and span tiles 5 to 7.
				room.setRect(6 - coinRowLength / 2, 2, coinRowLength, 1, -10);
			}

			if (entranceDir != 1 && exitDir != 1) {
				room.setRect(9, 6 - coinRowLength / 2, 1, coinRowLength, -10);
			}

			if (entranceDir != 2 && exitDir != 2) {
				room.setRect(6 - coinRowLength / 2, 9, coinRowLength, 1, -10);
			}

			if (entranceDir != 3 && exitDir != 3) {
				room.setRect(2, 6 - coinRowLength / 2, 1, coinRowLength, -10);
			}
		}

		// The cart is placed only when the bottom side is closed, so row 8 has wall beneath it.
		if (entranceDir != 2 && exitDir != 2 && UnityEngine.Random.value < 0.3f) {
			int cartX = UnityEngine.Random.Range(2, 8);
			room.placeMineCart(cartX, 8);
		}

		rooms.Add(room);
	}
}
