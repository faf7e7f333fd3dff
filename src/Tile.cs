using UnityEngine;

/// <summary>
/// One cell of the level grid or of a room. type 0 and below is passable, above 0 solid (the names
/// are in TileType and Constants). largeTileCol/Row hold the piece of a multi-cell tile or a payload
/// of the type, such as the direction of a conveyor or a spike. hasCoin is 0 none, 1 gold, 2 blue.
/// </summary>
public class Tile
{
	/// <summary>
	/// Tile type names. Constants rather than an enum, as they are compared with the sbyte type.
	/// </summary>
	public static class TileType
	{
		public const sbyte EMPTY = 0;
		public const sbyte GENERIC = 1;
		public const sbyte TERRAIN = 1;
		public const sbyte COIN = -10;
		public const sbyte GIANT_COIN = -2;
		public const sbyte FINAL_BOSS_COIN = -11;
		public const sbyte COLOR_CYCLE = -35;
		public const sbyte SCREEN = 54;
		public const sbyte PLAYER_BOUNCER = 52;
		public const sbyte PLAYER_INVINCIBILITY = -51;
		public const sbyte METEOR = 60;
		public const sbyte CONVEYOR_50 = 56;
		public const sbyte ITEM_GAS = -100;
		public const sbyte ITEM_ICE = -99;
		public const sbyte ITEM_SPICE = -98;
		public const sbyte ITEM_BOMB = -97;
		public const sbyte ITEM_SPRING = -96;
		public const sbyte ITEM_BLOCK_TO_COIN = -95;
		public const sbyte ITEM_DRILL = -94;
		public const sbyte ITEM_WAND = -93;
		public const sbyte ITEM_SKUNK = -92;
		public const sbyte ITEM_COFFEE = -91;
	}

	public sbyte type;
	public byte area;
	public byte hasCoin;
	public bool checkSprite;
	public bool hasSprite;
	public bool hasBgSprite;
	public byte largeTileCol;
	public byte largeTileRow;
	public float randVal;

	/// <summary>
	/// A new tile is empty.
	/// </summary>
	public Tile()
	{
		randVal = newRandVal();
	}

	/// <summary>
	/// Takes what a room placed here; the sprite bookkeeping, area and randVal stay the grid's own.
	/// </summary>
	public void copy(Tile src)
	{
		type = src.type;
		hasCoin = src.hasCoin;
		largeTileCol = src.largeTileCol;
		largeTileRow = src.largeTileRow;
		checkSprite = src.checkSprite;
	}

	/// <summary>
	/// Makes the tile untouched rock with no sprite; area is left for the caller to set.
	/// </summary>
	public void clear()
	{
		type = Constants.ROOM_BG_NORMAL;
		hasCoin = 0;
		largeTileCol = 0;
		largeTileRow = 0;
		checkSprite = false;
		hasSprite = false;
		hasBgSprite = false;
		randVal = newRandVal();
	}

	public void removeCoin()
	{
		hasCoin = 0;
	}

	/// <summary>
	/// Starts the crumble animation (types -20..-17); the sprite code empties the tile when it ends.
	/// largeTileRow picks the sprite's rotation.
	/// </summary>
	public void crumble(int variant)
	{
		type = (sbyte)(-20 + variant);
		largeTileRow = (byte)Random.Range(0, 3);
		checkSprite = true;
	}

	/// <summary>
	/// Block-2-Gruby: the block crumbles away, leaving a gold coin where giveCoin is set.
	/// </summary>
	public void activateBlock2Coin(bool giveCoin)
	{
		crumble(0);
		hasCoin = (byte)(giveCoin ? 1 : 0);
	}

	/// <summary>
	/// In [0, 1): the engine's Random.value can return 1, which would index past the sprite variants.
	/// </summary>
	static float newRandVal()
	{
		return Random.value % 1f;
	}
}
