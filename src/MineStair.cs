/// <summary>
/// Builds a staircase out of columns of rooms, each column roomsTall rooms high. Inside a column,
/// floorY is measured from the top of column[0], the highest room, and room k's local rows are
/// floorY minus k*12. Each stepWidth-wide step carves a passageHeight-tall slot ending just above
/// floorY across every room of the column. floorY then moves by stepRise. New columns are added,
/// columnStep apart, until the floor reaches the top limit (verticalDir -1) or the bottom limit
/// (verticalDir 1).
/// </summary>
public class MineStair : Pathway {
	public MineStair() {
	}

	public override void typeSetup() {
		overlapNeeded = 3;
		entranceDir = ((!(UnityEngine.Random.value < 0.5f)) ? 3 : 1);
		entranceDir = 1;
		exitDir = (entranceDir + 2) % 4;
		int columnStep = ((entranceDir != 1) ? 1 : (-1));
		int verticalDir = ((UnityEngine.Random.value < 0.5f) ? (-1) : 1);
		bool useConveyors = UnityEngine.Random.value < 0.4f && verticalDir == 1;
		int roomsTall = UnityEngine.Random.Range(1, 3);
		int stepWidth = UnityEngine.Random.Range(3, 5);
		int stepRise = ((UnityEngine.Random.value < 0.5f) ? 1 : 2);
		int passageHeight = UnityEngine.Random.Range(5, 7);
		if (stepRise == 2) {
			passageHeight++;
			stepWidth = UnityEngine.Mathf.Max(2, stepWidth);
		}

		// Downward stairs start near the top, at passageHeight + 1. Upward stairs start on the
		// bottom row of the column, roomsTall*12 - 1.
		int floorY = roomsTall * 12 - 1;
		if (verticalDir == 1) {
			floorY = passageHeight + 1;
		}

		int columnX = 0;
		hasCoins = UnityEngine.Random.value < 0.2f;
		// For example, with one room high, passageHeight 5, stepRise 1 and verticalDir -1, floorY
		// begins at 11, so the first step carves rows 6 to 10. The floor then rises one row per
		// step until floorY - passageHeight reaches 0.
		while ((floorY - passageHeight > 0 && verticalDir == -1) || (floorY < roomsTall * 12 - 1 && verticalDir == 1)) {
			System.Collections.Generic.List<Room> column = new System.Collections.Generic.List<Room>();
			for (int i = 0; i < roomsTall; i++) {
				// With verticalDir -1 the column sits at relativeY -(roomsTall-1) to 0. Otherwise
				// it sits at 0 to roomsTall-1. Either way index 0 is the top room.
				Room room = new Room(columnX, ((verticalDir != -1) ? i : (i - roomsTall + 1)));
				room.setRect(0, 0, 12, 12, 1);
				column.Add(room);
			}

			if (columnStep == 1) {
				int conveyorDir = 1;
				for (int stepX = 0; stepX < 12; stepX += stepWidth) {
					for (int k = 0; k < column.Count; k++) {
						column[k].setRect(stepX, floorY - passageHeight - k * 12, stepWidth, passageHeight, 0);
						if (useConveyors) {
							// The conveyor row is row floorY itself, the row directly under the
							// carved slot.
							column[k].setConveyor(stepX, floorY - passageHeight - k * 12 + passageHeight, stepWidth, 1, conveyorDir);
						}

						if (hasCoins && stepX % 2 == 0 && column[k].relativeX % 2 == 0) {
							column[k].setRect(stepX + stepWidth / 2, floorY - passageHeight - k * 12, 1, passageHeight, -10);
						}
					}

					if (floorY - passageHeight > 0 && verticalDir == -1) {
						floorY -= stepRise;
					}
					else if (floorY < roomsTall * 12 - 1 && verticalDir == 1) {
						floorY += stepRise;
					}
				}
			}
			else {
				int conveyorDir = 3;
				// Steps go leftwards from x 11, each carving stepWidth single columns. For
				// example, width 3 gives steps at 11, 8, 5 and 2, the last covering x 0 to 2.
				for (int stepX = 11; stepX >= 0; stepX -= stepWidth) {
					for (int l = 0; l < column.Count; l++) {
						for (int m = 0; m < stepWidth; m++) {
							column[l].setRect(stepX - m, floorY - passageHeight - l * 12, 1, passageHeight, 0);
							if (useConveyors) {
								column[l].setConveyor(stepX - m, floorY - passageHeight - l * 12 + passageHeight, 1, 1, conveyorDir);
							}
						}

						if (hasCoins && column[l].relativeX % 2 == 0) {
							if (verticalDir == -1) {
								column[l].setRect(stepX - stepWidth / 2, floorY - passageHeight - l * 12 - 1, 1, passageHeight + 2, -10);
							}
							else {
								column[l].setRect(stepX - stepWidth / 2, floorY - passageHeight - l * 12 - 2, 1, passageHeight + 1, -10);
							}
						}
					}

					if (floorY - passageHeight > 0 && verticalDir == -1) {
						floorY -= stepRise;
					}
					else if (floorY < roomsTall * 12 - 1 && verticalDir == 1) {
						floorY += stepRise;
					}
				}
			}

			// For upward stairs the column is added bottom room first. Otherwise it is added top
			// room first.
			if (verticalDir == -1) {
				for (int index = column.Count - 1; index >= 0; index--) {
					rooms.Add(column[index]);
				}
			}
			else {
				for (int n = 0; n < column.Count; n++) {
					rooms.Add(column[n]);
				}
			}

			columnX += columnStep;
		}
	}
}
