using UnityEngine;

// Extendable class for all tiles.
public class RoomTile {
    /// <summary>
    /// The information about room map flags
    /// </summary>
    public RoomMapInfoFlags mapInfo;
    /// <summary>
    /// The game's information about the room's flags
    /// </summary>
    public RoomGameInfoFlags gameInfo;

    /// <summary>
    /// Initializes a new instance of the <see cref="RoomTile"/> class.
    /// </summary>
    public RoomTile() {
        clear ();
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="RoomTile"/> class.
    /// </summary>
    /// <param name="orig">The original.</param>
    public RoomTile(RoomTile orig) {
        // A null orig throws here.
        mapInfo = orig.mapInfo;
        gameInfo = orig.gameInfo;
    }



    /// <summary>
    /// Clear this instance.
    /// </summary>
    public void clear() {
        // With no bits set, checkHasFlag returns false for any nonzero flag.
        mapInfo = RoomMapInfoFlags.NONE;
        gameInfo = RoomGameInfoFlags.NONE;
    }
    /// <summary>
    /// Checks the has flag.
    /// </summary>
    /// <returns><c>true</c>, if has flag was checked, <c>false</c> otherwise.</returns>
    /// <param name="flag">Flag.</param>
    public bool checkHasFlag(RoomMapInfoFlags flag) {
        // True only when every bit of flag is set, so a combined flag needs all its parts, and a
        // zero flag always returns true.
        return (mapInfo & flag) == flag;
    }
    /// <summary>
    /// Checks the has flag.
    /// </summary>
    /// <returns><c>true</c>, if has flag was checked, <c>false</c> otherwise.</returns>
    /// <param name="flag">Flag.</param>
    public bool checkHasFlag(RoomGameInfoFlags flag) {
        // Same all-bits rule as the map overload, applied to the game flags.
        return (gameInfo & flag) == flag;
    }
}
