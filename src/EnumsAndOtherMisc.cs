/*
 * Shared enums and a small struct used across the game: sound indices, bit flags for each room,
 * area numbers and mission icon kinds. In the sound and icon enums, the members start at zero, so
 * each final NUM_ member equals the count of entries above it.
 */
using UnityEngine;

public enum ClickSounds 
{ 
    CLICK_BIG_TACTILE,
    CLICK_OPEN_TACTILE,
    CLICK_CLOSE_TACTILE,
    CLICK_NEGATIVE_FAIL,
    CLICK_NEGATIVE_CANCEL,
    CLICK_PLAY_BUTTON,
    CLICK_POSITIVE,
    /// <summary>
    /// Equals 7, the number of click sounds above it.
    /// </summary>
    NUM_CLICK_SOUNDS
};

public enum WormSound 
{
    WORM_APROACH_ID,
    WORM_SNARL_A_ID,
    WORM_SNARL_B_ID,
    WORM_SNARL_C_ID,
    WORM_SNARL_D_ID,
    WORM_SNARL_E_ID,
    WORM_SPIT_ID,
    WORM_SWALLOW_ID,
    WORM_HURT_ID,
    WORM_CAHRGE_A_ID,
    WORM_CAHRGE_B_ID,
    WORM_CHEW_LOOP_ID,
    /// <summary>
    /// Equals 12, the number of worm sounds above it.
    /// </summary>
    NUM_WORM_SOUNDS
};

/// <summary>
/// Each member is its own bit, so values can be ORed together. The enum has no [Flags] attribute,
/// so ToString on a combined value prints a number.
/// </summary>
public enum RoomGameInfoFlags
{
    NONE                    = 0,
    ROOM_FLIP_GRAV			= 1 << 0,
    ROOM_SHOW_ARROW			= 1 << 1,
    ROOM_HAS_STRANGE_PATH	= 1 << 2,
    ROOM_SHOW_HIGH_SCORE    = 1 << 3,
    ROOM_IS_DARK            = 1 << 4,
    ROOM_INTRO_END          = 1 << 5,
    ROOM_ENABLE_SCORE       = 1 << 6,
};

public enum RoomMapInfoFlags
{
    NONE                    = 0,
    ROOM_USED               = 1 << 0 ,
    ROOM_EXPLORED			= 1 << 1 ,
    ROOM_ON_SCREEN			= 1 << 2 ,
    /// <summary>
    /// The four exits are separate bits, so a room can have any mix of open sides.
    /// </summary>
    ROOM_EXIT_UP			= 1 << 3 ,
    ROOM_EXIT_RIGHT			= 1 << 4 ,
    ROOM_EXIT_BOTTOM		= 1 << 5 ,
    ROOM_EXIT_LEFT			= 1 << 6 ,
    ROOM_HAS_LARGE_TILES    = 1 << 7 ,
    ROOM_OPEN_UP            = 1 << 8 ,
    OPEN_ROOM_FOR_LARGE_TILE = 1 << 9 ,
};

/// <summary>
/// Names of the area numbers (Tile.area, the warp targets). Area 0 is the intro and 5 the warp zone.
/// </summary>
public enum Area
{
    /// <summary>
    /// There are no members for 0 or 5, so casting those area numbers gives unnamed values.
    /// </summary>
    LIMESTONE = 1,
    SAPPHIRE = 2,
    CITRINE = 3,
    EMERALD = 4,
};

public enum MissionIcon
{
    MISSION_ICON_GRUBY,
    MISSION_ICON_NEAR_MISS,
    MISSION_ICON_REVIVE,
    MISSION_ICON_RUN,
    MISSION_ICON_TIME,
    MISSION_ICON_AREA,
    MISSION_ICON_MISC,
    NUM_MISSION_ICONS
};

/// <summary>
/// This is a value type, so changing a copy taken from an array element leaves the array unchanged.
/// </summary>
public struct segmentInfo
{
    public Vector2 pos;
    public float angle;
    public bool wasCatchingUp;
}
