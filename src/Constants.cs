using UnityEngine;

/// <summary>
/// Tile codes and sizes the pathways use. Tile codes match Tile.TileType's numbering (0 and below
/// passable); TILE_COIN is a placement code that Room turns into a coin on an empty tile.
/// </summary>
public static class Constants
{
	public const sbyte TILE_NONE = 0;
	public const sbyte ROOM_BG_NORMAL = 1;
	public const sbyte MAX_ROOM_ENEMY_TILE = 45;
	public const sbyte TILE_ICE = 51;
	public const sbyte TILE_BOUNCE = 52;
	public const sbyte TILE_X = 54;
	public const sbyte TILE_CONVEYERBELT = 56;
	public const sbyte ENEMY_COIN_SLOW = -2;
	public const sbyte TILE_COIN = -10;
	public const sbyte TILE_SPIKE = -50;
	public const sbyte ENEMY_SPIKE_SHORT = -50;
	public const sbyte ENEMY_CLOUD_SPAWNER = -51;
	public const sbyte ALERT_UPGRADE = -101;

	public const int AREA_COUNT = 5;
	public const int GRIDSIZE = 288;
}
