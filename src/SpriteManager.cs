/*
 * Keeps tk2d sprite objects in step with a 288 by 288 tile grid. setup caches sprite ids by name
 * and pre-fills a pool. update runs each frame: it gives sprites to tiles inside the bounds set by
 * setGridBounds, builds 4x4 background blocks with room overlays, and recycles sprites that leave
 * the view or whose tile is flagged checkSprite. Sprite tiles move between the active spriteTiles
 * list, an inactive deque of still-enabled objects capped at 200, and a deactivated deque of
 * disabled objects, and getNewSpriteTile draws from them in that order before instantiating a new
 * one. setTileSprites picks frames or a fixed id through getAnimationSprites and getTileSpriteID,
 * and setGroundBorders adds edge and corner sprites from the four neighbours. The grid, room grid,
 * player and effect lists are shared with the caller through setup, which must run before update,
 * reset or scroll.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// A MonoBehaviour so it can Instantiate and Destroy prefabs and parent pooled tiles under its own
/// transform.
/// </summary>
public class SpriteManager : MonoBehaviour
{
		
	/// <summary>
	/// Not serialized, so the camera is only what is assigned through GameCamera at run time.
	/// </summary>
	[System.NonSerialized]
	GameObject gameCamera;
	
	/// <summary>
	/// Room grid indexed [tileX / 12][tileY / 12]; update reads room flags from it for arrows,
	/// darkness and gravity-flip overlays.
	/// </summary>
	Deque<Deque<RoomTile>> roomGrid;	
	
	public GameObject spriteTilePrefab;
	public GameObject gameSpritePrefab;
	/// <summary>
	/// Instantiated once per item or giant-coin tile in update; these objects are neither pooled
	/// nor tracked by this class.
	/// </summary>
	public GameObject itemPickupPrefab;
	/// <summary>
	/// How many sprite tiles setup creates, disables and pushes onto the deactivated pool before
	/// the first frame.
	/// </summary>
	public int numStartingTiles;
	int spriteTileSize;
	/// <summary>
	/// Pixel size of one grid tile, set through TileSize before update runs. Bedrock, arrow and
	/// border positions are multiples of it, and border insets and radii are integer fractions of
	/// it (tileSize/6, /4, /3).
	/// </summary>
	int tileSize;
	
	public const int NUM_GROUND_SPRITES = 8;
	public const int NUM_BORDER_SPRITES = 4;
	public const int NUM_BACKGROUND_TILES = 3;
	/// <summary>
	/// Background sprites cover 4x4 tile blocks, so update only places them at tile coordinates
	/// that are multiples of 4.
	/// </summary>
	public const int BACKGROUND_TILE_SIZE = 4;
	/// <summary>
	/// Depth reference for the background; setTileSprites moves some tile types to 0.1 or 1.0 less
	/// than this.
	/// </summary>
	public const float backgroundZ = 7f;
	
	int largeSheetSize;
	
	float spacing;	
	/// <summary>
	/// Visible window in tile coordinates, stored by setGridBounds. It may run past 0..287: update
	/// clamps it for tiles, and checkBedrock turns the overhang into bedrock columns.
	/// </summary>
	int gridStartX;
	int gridEndX;
	int gridStartY;
	int gridEndY;
	string retinaName;
	
	/// <summary>
	/// Tile grid indexed [x][y]; setup replaces this empty instance with the caller's grid. The
	/// hasSprite, hasBgSprite and checkSprite flags on its tiles are how this class records what
	/// has been drawn.
	/// </summary>
	Deque<Deque<Tile>> grid = new Deque<Deque<Tile>>();	
	
	bool usingSD;
	
	
	float retinaAdjust;
	bool iPad1;
	
	Player player;
	
	/// <summary>
	/// Debug markers, one per player node, created only when player.ShowDebug is set and
	/// repositioned every update.
	/// </summary>
	public GameSprite[] playerNodeSprites = new GameSprite[Player.NUM_NODES];
	
	
	float shakeThisFrame;
	
	
	/// <summary>
	/// Grid positions whose sprites the sweep removed because of checkSprite; cleared before each
	/// sweep and rebuilt right after it. A HashSet, so a tile with several sprites (body plus
	/// borders) is rebuilt once.
	/// </summary>
	HashSet<tilePos> checkedTiles = new HashSet<tilePos>();
	
	
	/// <summary>
	/// Sprites in use. Each SpriteTileScript carries one LinkedListNode (Node) that moves between
	/// this list and the two deques below, so a node must leave spriteTiles before getNewSpriteTile
	/// adds it again: LinkedList rejects a node that still belongs to a list.
	/// </summary>
	LinkedList<SpriteTileScript> spriteTiles = new LinkedList<SpriteTileScript>();
	/// <summary>
	/// Recycled tiles whose GameObjects stay enabled after setInnactive; reused first because they
	/// need no SetActive call.
	/// </summary>
	Deque<LinkedListNode<SpriteTileScript>> innactiveSpriteTiles = new Deque<LinkedListNode<SpriteTileScript>>();
	/// <summary>
	/// Recycled tiles whose GameObjects are disabled; used only when the inactive deque is empty,
	/// and re-enabled when taken.
	/// </summary>
	Deque<LinkedListNode<SpriteTileScript>> deactivatedSpriteTiles = new Deque<LinkedListNode<SpriteTileScript>>();
	
	/// <summary>
	/// Once 200 tiles wait in the inactive deque, further removals are deactivated instead, which
	/// bounds how many idle objects stay enabled.
	/// </summary>
	int maxInnactiveListSize = 200;
	
	/// <summary>
	/// Default lists; setup swaps in the caller's lists, so both sides work on the same
	/// collections.
	/// </summary>
	List<DustCloud> dust = new List<DustCloud>();
	List<LavaSpark> lavaSparks = new List<LavaSpark>();
	float lavaSparkChance;
	float cyberSparkChance;
	List<Tombstone> tombstones = new List<Tombstone>();	
	
	
	tilePos highScoreDrawRoom;
	
	bool paused = false;
	bool showingFrontMenu;
	
	
	/// <summary>
	/// One bedrock column prefab per area, indexed by MapManager.CurArea when a column is created.
	/// </summary>
	public GameObject[] bedrockColPrefab;
	Deque<GameObject> bedrockLeftCols = new Deque<GameObject>();
	Deque<GameObject> bedrockRightCols = new Deque<GameObject>();
	
	
	// Escape Pod animation...
	float escapePodDoorDist;
	float escapePodDoorStartDist;
	float escapePodDoorAngle;
	float escapePodDoorClosingTime;	
	
	
	
	/// <summary>
	/// Item sprite ids for tile types -100..-91; update indexes it with type + 100.
	/// </summary>
	int[] itemSpriteIds = new int[10];
	int[] itemSpriteLargeIds = new int[10];
	
	
	/// <summary>
	/// Per-area count of common ground variants; variants from this index up to 7 are the rare ones
	/// picked when randVal is above 0.98.
	/// </summary>
	int[] groundSpriteCutOff;	
	/// <summary>
	/// Ground variant ids indexed [area 0..4, variant 0..7].
	/// </summary>
	int[,] groundSpriteIds;
	
	/// <summary>
	/// One ground sprite per transition area; getTileSpriteID indexes it with area - 5 clamped to
	/// 0..3.
	/// </summary>
	int[] transitionGroundSpriteIds = new int[4];
	
		
	/// <summary>
	/// Border ids indexed [borderType 0..4, pattern 0..3], where borderType is area % 5.
	/// </summary>
	int[,] borderGroundSpriteIds = new int[5,4];
	int[,] borderGroundSpecialSpriteIds = new int[5,4];
	int[,] borderCeilingSpriteIds = new int[5,4];
	int[,] borderWallSpriteIds = new int[5,4];	
	/// <summary>
	/// Indexed by absolute tile type. A true entry makes a ground tile still draw its border
	/// against a neighbour of that type, even though the type is positive.
	/// </summary>
	bool[] hasBorders = new bool[256];	
	/// <summary>
	/// Per border type, the threshold on 1 - randVal below which a plain floor border is used; at
	/// or above it the special floor border is drawn. Type 0 has 1.0, so it takes the special
	/// border only when 1 - randVal reaches 1.
	/// </summary>
	float[] normBorderChance = new float[5];	
	
	/// <summary>
	/// Background ids [area row, Perlin level 0..2]; rows 5..8 hold the four transition
	/// backgrounds, with the same sprite at every level.
	/// </summary>
	int[,] bgSpriteIds = new int[10,3];
	/// <summary>
	/// One arrow sprite per area 1..5, read at index area - 1.
	/// </summary>
	int[] bgSpriteArrowIds = new int[5];	
	/// <summary>
	/// Six gravity-flip frames, played at gravityFlipFrameTime (0.1 s) per frame.
	/// </summary>
	int[] gravityFlipBackgroundIds = new int[6];
	float gravityFlipFrameTime = 0.1f;
	
	
	int[,] tutorialFrameSpriteIds = new int[3,3];
	/// <summary>
	/// A 7x7 set of pieces named TUTORIAL_COMPASS_0..48, stored [col,row] with name number col +
	/// row * 7.
	/// </summary>
	int[,] tutorialCompassSpriteIds = new int[7,7];
	int[] tutorialtutorialArrowSpriteIds = new int[2];
	
	int[,] ladderSpriteIds = new int[1,3];
	int[,] lightStringSpriteIds = new int[4,1];
	
	/// <summary>
	/// Elevator shaft pieces are 6 wide by 2 high, stored [col,row] with name number col + row * 6.
	/// </summary>
	int[,] elevatorShaftBackgroundASpriteIds = new int[6,2];
	int[,] elevatorShaftBackgroundBSpriteIds = new int[6,2];
	
	
	int darkRoomSpriteId;
	int darkBGAlpha;
	public const float darkRoomBGMaxAlpha = 0.7f;
	public const float darkRoomBGMinAlpha = 0.3f;
	
	
	int[] coinSpriteIds = new int[6];
	int[] coinBlueSpriteIds = new int[6];
	int[] coinRedSpriteIds = new int[6];
	int[] coinLargeSpriteIds = new int[6];	
	
	int[] lavaSpriteIds = new int[4];
	int[] lavaTopSpriteIds = new int[4];
	int[] lavaBorderSpriteIds = new int[4];
	int[] lavaCornerSpriteIds = new int[4];
	
	int iceSpriteId;
	int iceBorderSpriteId;
	int iceCornerSpriteId;
	
	int[] bouncerSpriteIds = new int[2];
	/// <summary>
	/// Shared by all bouncers: every type 53 tile turns back into 52 once bouncerTime (0.5 s) has
	/// passed since this value, which callers set through BouncerStartTime.
	/// </summary>
	float bouncerStartTime;
	float bouncerTime = 0.5f;
	
	int[] hologramSpriteIds = new int[3];
	/// <summary>
	/// Alpha units per second removed from type 55 tiles. At 60 fps that is 500/60 ≈ 8.3, truncated
	/// to 8 per frame, so a tile starting at 255 fades out in about 32 frames.
	/// </summary>
	float hologramFadeSpeed = 500;
	
	int spikeSpriteId;
	
	int[] naniteSpriteIds = new int[4];
	int[] naniteBorderSpriteIds = new int[4];	
	int naniteCornerSpriteId;
	
	int[] conveyorBeltSpriteIds = new int[3];
	
	int blackHoleSpriteId;
	
	int[] wormPoopSpriteIds = new int[3];
	
	/// <summary>
	/// Mine cart pieces, 3 wide and 2 high, indexed by the tile's largeTileCol and largeTileRow.
	/// </summary>
	int[,] mineCartSpriteIds = new int[3,2];
	
	/// <summary>
	/// Large multi-tile ground pieces indexed [tile type, column, row]; the dimensions limit each
	/// piece to 4x4 and the type to 44.
	/// </summary>
	int[,,] largeGroundTileSprites = new int[45,4,4];
	
	int[] crumbleSpriteIdsA = new int[4];
	int[] crumbleSpriteIdsB = new int[4];
	int[] crumbleSpriteIdsC = new int[4];	

	int bedrockSpriteID;
	
	// Arrays to keep track of animations...
	bool[] isAnimated = new bool[512];
	/// <summary>
	/// Animation flag and frame time per tile type. Both arrays are indexed by type +
	/// isAnimatedOffset (256), so types -256..255 fit; type -51, for example, lives at index 205.
	/// </summary>
	float[] animationTimes = new float[512];
	int isAnimatedOffset = 256;
	
	/// <summary>
	/// Must run once before update. It takes the shared grid, room grid, player and effect lists,
	/// marks which tile types animate, looks up every sprite id by name on a throwaway sprite
	/// instance, and pre-fills the deactivated pool with numStartingTiles tiles.
	/// </summary>
	public void setup (Deque<Deque<Tile>> _grid, Deque<Deque<RoomTile>> _roomGrid, Player _player,List<Tombstone> _tombstones, 
											List<DustCloud> _dust, List<LavaSpark> _lavaSparks)		 
	{
		isAnimated[-10+isAnimatedOffset] = true;
		// Index 256 is tile type 0; setTileSprites reads this 0.4 s frame time for coins on empty
		// tiles.
		animationTimes[0+isAnimatedOffset] = 0.4f;
		
		
		isAnimated[-2+isAnimatedOffset] = true;
		animationTimes[-2+isAnimatedOffset] = 0.1f;
		
		// Type 50's 0.2 s is also used for all the lava border, top and corner strips in
		// setGroundBorders.
		isAnimated[50+isAnimatedOffset] = true;
		animationTimes[50+isAnimatedOffset] = 0.2f;
		
		isAnimated[-51+isAnimatedOffset] = true;
		animationTimes[-51+isAnimatedOffset] = 0.2f;
		
		isAnimated[56+isAnimatedOffset] = true;
		animationTimes[56+isAnimatedOffset] = 0.1f;
		
		isAnimated[54+isAnimatedOffset] = true;
		animationTimes[54+isAnimatedOffset] = 0.15f;
		
		// The -20 entry is read for every crumble type -20..-17, because setCrumbleTile always
		// passes -20.
		isAnimated[-20+isAnimatedOffset] = true;
		animationTimes[-20+isAnimatedOffset] = 0.05f;
		
		retinaAdjust = 1.0f;
		
		grid = _grid; 
		roomGrid = _roomGrid;
		player = _player;
		tombstones = _tombstones;
		dust = _dust;
		
		lavaSparks = _lavaSparks;
		lavaSparkChance = 0.03f;
		cyberSparkChance = 0.0002f;
		
		usingSD = false;
		
		
		// Debug markers exist only in ShowDebug mode; update moves them under the same check.
		if (player.ShowDebug)
		{
			// Setup player node sprites...
			for (int i = 0; i < Player.NUM_NODES; i++)
			{
				GameObject obj = Instantiate(gameSpritePrefab, new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0)) as GameObject;
				
				playerNodeSprites[i] = obj.GetComponent<GameSprite>();
				
				playerNodeSprites[i].setSprite("debugDot");
				playerNodeSprites[i].setZ(-2);
				playerNodeSprites[i].setCol(Color.green);
			}
		}
		
		
		
		// Setup sprite tiles with an initial count...
		GameObject tempObj = Instantiate(spriteTilePrefab, new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0)) as GameObject;
        // The sample sprite only serves GetSpriteIdByName, so each id is resolved once here
        // instead of once per tile. It is destroyed after the last lookup.
        tk2dSprite sampleSprite = tempObj.GetComponent<tk2dSprite>();

		// Ground sprite ids
		// 5
		groundSpriteCutOff = new int[] {3,3,3,4,4};
		
		// Row index is the tile area; rows 0..4 are filled by the loop below.
		groundSpriteIds = new int[5, NUM_GROUND_SPRITES];
		
		for (int i = 0; i < NUM_GROUND_SPRITES; i++)
		{
			groundSpriteIds[1,i] = sampleSprite.GetSpriteIdByName("MINE_GROUND_TILE_" + i);
			groundSpriteIds[2,i] = sampleSprite.GetSpriteIdByName("ASTEROID_GROUND_TILE_" + i);
			groundSpriteIds[3,i] = sampleSprite.GetSpriteIdByName("CYBER_GROUND_TILE_" + i);
			groundSpriteIds[4,i] = sampleSprite.GetSpriteIdByName("TEMPLE_GROUND_TILE_" + i);
			// The area 0 row reuses the first four mine tiles twice: i % 4 gives 0,1,2,3,0,1,2,3.
			groundSpriteIds[0,i] = sampleSprite.GetSpriteIdByName("MINE_GROUND_TILE_" + (i % 4));
		}
		
		for (int i = 0; i < 4; i++)
		{
			transitionGroundSpriteIds[i] = sampleSprite.GetSpriteIdByName("TRANSITION_GROUND_TILE_" + i);
		}
		
		for (int i = 0; i < NUM_BORDER_SPRITES; i++)
		{
			borderGroundSpriteIds[0,i] = sampleSprite.GetSpriteIdByName("MINE_FLOOR_BORDER_" + i);
			borderGroundSpecialSpriteIds[0,i] = sampleSprite.GetSpriteIdByName("MINE_FLOOR_SPECIAL_BORDER_" + i);
			borderCeilingSpriteIds[0,i] = sampleSprite.GetSpriteIdByName("MINE_CEILING_BORDER_" + i);
			borderWallSpriteIds[0,i] = sampleSprite.GetSpriteIdByName("MINE_WALL_BORDER_" + i);
			
			
			// Area 1 uses the same mine border set as area 0.
			borderGroundSpriteIds[1,i] = sampleSprite.GetSpriteIdByName("MINE_FLOOR_BORDER_" + i);
			borderGroundSpecialSpriteIds[1,i] = sampleSprite.GetSpriteIdByName("MINE_FLOOR_SPECIAL_BORDER_" + i);
			borderCeilingSpriteIds[1,i] = sampleSprite.GetSpriteIdByName("MINE_CEILING_BORDER_" + i);
			borderWallSpriteIds[1,i] = sampleSprite.GetSpriteIdByName("MINE_WALL_BORDER_" + i);
			
			
			borderGroundSpriteIds[2,i] = sampleSprite.GetSpriteIdByName("ASTEROID_FLOOR_BORDER_" + i);
			borderGroundSpecialSpriteIds[2,i] = sampleSprite.GetSpriteIdByName("ASTEROID_FLOOR_SPECIAL_BORDER_" + i);
			borderCeilingSpriteIds[2,i] = sampleSprite.GetSpriteIdByName("ASTEROID_CEILING_BORDER_" + i);
			borderWallSpriteIds[2,i] = sampleSprite.GetSpriteIdByName("ASTEROID_WALL_BORDER_" + i);
			
			borderGroundSpriteIds[3,i] = sampleSprite.GetSpriteIdByName("CYBER_FLOOR_BORDER_" + i);
			borderGroundSpecialSpriteIds[3,i] = sampleSprite.GetSpriteIdByName("CYBER_FLOOR_SPECIAL_BORDER_" + i);
			borderCeilingSpriteIds[3,i] = sampleSprite.GetSpriteIdByName("CYBER_CEILING_BORDER_" + i);
			borderWallSpriteIds[3,i] = sampleSprite.GetSpriteIdByName("CYBER_WALL_BORDER_" + i);	
			
			borderGroundSpriteIds[4,i] = sampleSprite.GetSpriteIdByName("TEMPLE_FLOOR_BORDER_" + i);
			borderGroundSpecialSpriteIds[4,i] = sampleSprite.GetSpriteIdByName("TEMPLE_FLOOR_SPECIAL_BORDER_" + i);
			borderCeilingSpriteIds[4,i] = sampleSprite.GetSpriteIdByName("TEMPLE_CEILING_BORDER_" + i);
			borderWallSpriteIds[4,i] = sampleSprite.GetSpriteIdByName("TEMPLE_WALL_BORDER_" + i);
		}

			
		// Thresholds read by setGroundBorders; lower values make special floor borders more common
		// in that area.
		normBorderChance[0] = 1.0f;
		normBorderChance[1] = 0.88f;
		normBorderChance[2] = 0.91f;
		normBorderChance[3] = 0.91f;	
		normBorderChance[4] = 0.8f;
		
		hasBorders[80] = true;	// Mine cart
		
		hasBorders[54] = true;	// Hologram;
		hasBorders[55] = true;	// Phase block
		hasBorders[52] = true;	// Bouncer
		hasBorders[53] = true;	// Bouncer
		hasBorders[60] = true;	// Poop

		

		// BG sprite Ids
		//10 x 3
		for (int i = 0; i < 3; i++)
		{
			// Area 0 uses the single tutorial background for all three Perlin levels.
			bgSpriteIds[0,i] = sampleSprite.GetSpriteIdByName("BACKGROUND_TUTORIAL");
			bgSpriteIds[1,i] = sampleSprite.GetSpriteIdByName("BACKGROUND_MINE_" + i);
			bgSpriteIds[2,i] = sampleSprite.GetSpriteIdByName("BACKGROUND_ASTEROID_" + i);
			bgSpriteIds[3,i] = sampleSprite.GetSpriteIdByName("BACKGROUND_CYBER_" + i);
			bgSpriteIds[4,i] = sampleSprite.GetSpriteIdByName("BACKGROUND_TEMPLE_" + i);
			
			for (int j = 0; j < 4; j++)
			{
				// Rows 5..8 get TRANSITION_BACKGROUND_0..3. The inner loop rewrites them for every
				// i, so all levels of a transition row hold the same sprite.
				bgSpriteIds[5+j,i] = sampleSprite.GetSpriteIdByName("TRANSITION_BACKGROUND_"+j);
			}
		}
		
		for (int i = 0; i < 5; i++)
		{
			bgSpriteArrowIds[i] = sampleSprite.GetSpriteIdByName("ARROW_" + i);
		}
		
		for (int i = 0; i < 6; i++)
		{
			for (int j = 0; j < 2; j++)
			{
				// Sheet numbering is row-major with 6 pieces per row: i = 2, j = 1 gives piece 8.
				int offsetNum = (i) + (j * 6);
				
				elevatorShaftBackgroundASpriteIds[i,j] = sampleSprite.GetSpriteIdByName("ELEVATOR_SHAFT_BACKGROUND_A_" + offsetNum);
				elevatorShaftBackgroundBSpriteIds[i,j] = sampleSprite.GetSpriteIdByName("ELEVATOR_SHAFT_BACKGROUND_B_" + offsetNum);				
			}
		}
		
		darkRoomSpriteId = sampleSprite.GetSpriteIdByName("DARKNESS");
		
		for (int i = 0; i < gravityFlipBackgroundIds.Length; i++)
		{
			gravityFlipBackgroundIds[i] = sampleSprite.GetSpriteIdByName("GRAV_FLIP_" + i);	
		}
		
		
		for (int i = 0; i < coinSpriteIds.Length; i++)
		{
			coinSpriteIds[i] = sampleSprite.GetSpriteIdByName("COIN_" + i);
			coinBlueSpriteIds[i] = sampleSprite.GetSpriteIdByName("COIN_BLUE_" + i);
			coinRedSpriteIds[i] = sampleSprite.GetSpriteIdByName("COIN_RED_" + i);
			coinLargeSpriteIds[i] = sampleSprite.GetSpriteIdByName("COIN_GIANT_" + i);
		}
		
		
		for (int i = 0; i < lavaSpriteIds.Length; i++)
		{
			lavaSpriteIds[i] = sampleSprite.GetSpriteIdByName("LAVA_" + i);
			lavaTopSpriteIds[i] = sampleSprite.GetSpriteIdByName("LAVA_TOP_" + i);
			lavaBorderSpriteIds[i] = sampleSprite.GetSpriteIdByName("LAVA_BORDER_" + i);
			lavaCornerSpriteIds[i] = sampleSprite.GetSpriteIdByName("LAVA_CORNER_" + i);			
		}

		iceSpriteId = sampleSprite.GetSpriteIdByName("ICE");
		iceBorderSpriteId = sampleSprite.GetSpriteIdByName("ICE_BORDER");
		iceCornerSpriteId = sampleSprite.GetSpriteIdByName("ICE_CORNER");	
		
		bouncerSpriteIds[0] = sampleSprite.GetSpriteIdByName("BOUNCER_0");
		bouncerSpriteIds[1] = sampleSprite.GetSpriteIdByName("BOUNCER_1");
		
		
		for (int i = 0; i < hologramSpriteIds.Length; i++)
		{
			hologramSpriteIds[i] = sampleSprite.GetSpriteIdByName("HOLOGRAM_" + i);	
		}
		
		
		spikeSpriteId = sampleSprite.GetSpriteIdByName("SPIKE");
		
		
		for (int i = 0; i < naniteSpriteIds.Length; i++)
		{
			naniteSpriteIds[i] = sampleSprite.GetSpriteIdByName("NANITE_CLOUD_" + i);	
			naniteBorderSpriteIds[i] = sampleSprite.GetSpriteIdByName("NANITE_BORDER_" + i);	
		}
		
		naniteCornerSpriteId = sampleSprite.GetSpriteIdByName("NANITE_CORNER");	
		
		
		for (int i = 0; i < conveyorBeltSpriteIds.Length; i++)
		{
			conveyorBeltSpriteIds[i] = sampleSprite.GetSpriteIdByName("CONVEYOR_" + i);	
		}
		
		blackHoleSpriteId = sampleSprite.GetSpriteIdByName("BLACK_HOLE");
		
		for (int i = 0; i < wormPoopSpriteIds.Length; i++)
		{
			wormPoopSpriteIds[i] = sampleSprite.GetSpriteIdByName("WORM_POOP_" + i);	
		}
		
		for (int i = 0; i < 3; i++)
		{
			for (int j = 0; j < 2; j++)
			{
				// Mine cart pieces are numbered 3 per row: i = 1, j = 1 gives MINE_CART_4.
				int offsetNum = (i) + (j * 3);
				mineCartSpriteIds[i,j] = sampleSprite.GetSpriteIdByName("MINE_CART_" + offsetNum);
			}
		}
		
		
		
		for (int i = 0; i < 4; i++)
		{				
			crumbleSpriteIdsA[i] = sampleSprite.GetSpriteIdByName("CRUMBLE_A_" + i);
			crumbleSpriteIdsB[i] = sampleSprite.GetSpriteIdByName("CRUMBLE_B_" + i);
			crumbleSpriteIdsC[i] = sampleSprite.GetSpriteIdByName("CRUMBLE_C_" + i);
		}
		
		
		for (int i = 0; i < 3; i++)
		{
			for (int j = 0; j < 3; j++)
			{
				int offsetNum = (i) + (j * 3);
				tutorialFrameSpriteIds[i,j] = sampleSprite.GetSpriteIdByName("TUTORIAL_FRAME_" + offsetNum);
			}
		}
		
		for (int i = 0; i < 7; i++)
		{
			for (int j = 0; j < 7; j++)
			{
				int offsetNum = (i) + (j * 7);
				tutorialCompassSpriteIds[i,j] = sampleSprite.GetSpriteIdByName("TUTORIAL_COMPASS_" + offsetNum);
			}
		}
		
		tutorialtutorialArrowSpriteIds[0] = sampleSprite.GetSpriteIdByName("TUTORIAL_ARROW_0");
		tutorialtutorialArrowSpriteIds[1] = sampleSprite.GetSpriteIdByName("TUTORIAL_ARROW_1");
		
		for (int i = 0; i < 3; i++)
		{				
			ladderSpriteIds[0,i] = sampleSprite.GetSpriteIdByName("LADDER_SPRITE_" + i);
		}
		
		for (int i = 0; i < 4; i++)
		{				
			lightStringSpriteIds[i,0] = sampleSprite.GetSpriteIdByName("LIGHT_STRING_SPRITE_" + i);
		}
		
		
		bedrockSpriteID = sampleSprite.GetSpriteIdByName("BEDROCK");
		
		// Load large objects...
		loadLargeGroundTileSet("VENT_TILE_", 2, 2, 3, sampleSprite);
		// Each call fills largeGroundTileSprites[idNum, col, row]. idNum is the tile type that
		// getTileSpriteID later looks up, so types 3..25 map to these pieces, and width and height
		// must stay within 4.
		loadLargeGroundTileSet("POWER_BOX_TILE_", 1, 1, 4, sampleSprite);
		loadLargeGroundTileSet("MINE_WIRES_TILE_", 4, 1, 5, sampleSprite);
		loadLargeGroundTileSet("GENERATOR_TILE_", 3, 2, 6, sampleSprite);
		loadLargeGroundTileSet("MINE_DRILL_TILE_", 4, 4, 7, sampleSprite);
		loadLargeGroundTileSet("MINE_WIRES_TILE_1_", 2, 4, 8, sampleSprite);
		loadLargeGroundTileSet("MINE_WIRES_TILE_2_", 1, 3, 9, sampleSprite);
		loadLargeGroundTileSet("MINE_VAULT_TILE_", 3, 3, 10, sampleSprite);
		loadLargeGroundTileSet("MINE_BOMB_TILE_", 3, 3, 11, sampleSprite);
		loadLargeGroundTileSet("POWER_BOX_BIG_TILE_", 2, 2, 12, sampleSprite);
		loadLargeGroundTileSet("DINO_BONE_TILE_", 3, 2, 13, sampleSprite);		
		loadLargeGroundTileSet("LARGE_ROCK_1_", 1, 2, 14, sampleSprite);
		loadLargeGroundTileSet("LARGE_ROCK_2_", 2, 2, 15, sampleSprite);
		loadLargeGroundTileSet("CRASHED_UFO_", 4, 3, 16, sampleSprite);
		loadLargeGroundTileSet("SLEEPING_WORM_TILE_", 4, 3, 17, sampleSprite);
		loadLargeGroundTileSet("EGGS_TILE_", 2, 2, 18, sampleSprite);
		loadLargeGroundTileSet("CYBER_WIRE_TILE_", 1, 4, 19, sampleSprite);
		loadLargeGroundTileSet("GRILL_TILE_", 2, 2, 20, sampleSprite);
		loadLargeGroundTileSet("GOLD_HEAD_TILE_", 3, 3, 21, sampleSprite);
		loadLargeGroundTileSet("ORIBOROS_TILE_", 4, 4, 22, sampleSprite);
		loadLargeGroundTileSet("TEMPLE_HOLE_TILE_", 3, 2, 23, sampleSprite);
		loadLargeGroundTileSet("IDOL_TILE_", 2, 2, 24, sampleSprite);
		loadLargeGroundTileSet("TEMPLE_VINES_TILE_", 2, 2, 25, sampleSprite);
		
		
		// 10
		for (int i = 0; i < 10; i++)
		{
			itemSpriteIds[i] = sampleSprite.GetSpriteIdByName("ITEM_" + i);
			itemSpriteLargeIds[i] = sampleSprite.GetSpriteIdByName("ITEM_LARGE_" + i);
		}

		// Every id is cached by now, so the lookup instance can go.
		Destroy(tempObj);
		
		for (int i = 0; i < numStartingTiles; i++)
		{			
			// Create the actual sprite tile object...			
			SpriteTileScript thisSpriteTileScript;
			
			GameObject obj = Instantiate(spriteTilePrefab, new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0)) as GameObject;
			obj.transform.parent = this.transform;
			 
			thisSpriteTileScript = obj.GetComponent<SpriteTileScript>();
			// setNode creates the node that the tile carries between the pools and the active
			// list; it has to exist before the node is queued.
			thisSpriteTileScript.setNode();
			thisSpriteTileScript.reset();
			
			// Pre-made tiles start disabled, matching the deactivated pool that getNewSpriteTile
			// re-enables from.
			obj.SetActive(false);

			
			deactivatedSpriteTiles.AddToHead(thisSpriteTileScript.Node);
		}
	}
	
	
	/// <summary>
	/// Stores the visible window as given. Values may be negative or above 287; the next update and
	/// checkBedrock clamp them or turn them into bedrock.
	/// </summary>
	public void setGridBounds (int _gridStartX, int _gridStartY, int _gridEndX, int _gridEndY)
	{
		gridStartX = _gridStartX;
		gridStartY = _gridStartY;
		gridEndX = _gridEndX;
		gridEndY = _gridEndY;
	}
	
	
	// Reset the sprite manager...
	public void reset()
	{
		// Clear existing sprites...
		LinkedListNode<SpriteTileScript> curSpriteNode = spriteTiles.First;
		
		// Walks the active list after saving Next, because Remove detaches the current node. Each
		// sprite's tile flag is cleared so the next update draws that tile again.
		while (curSpriteNode != null)
		{
			LinkedListNode<SpriteTileScript> tempNode = curSpriteNode;
			curSpriteNode = tempNode.Next;
			
			if (!tempNode.Value.IsBackground)
			{
				grid[tempNode.Value.GridPos.x][tempNode.Value.GridPos.y].hasSprite = false;
			}
			else
			{
				grid[tempNode.Value.GridPos.x][tempNode.Value.GridPos.y].hasBgSprite = false;
			}
			tempNode.Value.deactivate();
			 
			// Every active tile and every inactive tile ends up disabled in the deactivated pool.
			deactivatedSpriteTiles.AddToHead(tempNode);			
			
			spriteTiles.Remove(tempNode);
		}
		
		// Inactive tiles are still enabled, so they are deactivated too before they move.
		while (innactiveSpriteTiles.Count > 0)
		{
			LinkedListNode<SpriteTileScript> tempNode = innactiveSpriteTiles.RemoveFromHead();
			tempNode.Value.deactivate();						
			deactivatedSpriteTiles.AddToHead(tempNode);	
		}
	}
	
	/// <summary>
	/// Per-frame pass in a fixed order: create missing tile sprites in the clamped window, create
	/// missing 4x4 backgrounds, sweep active sprites to recycle those out of view or flagged,
	/// rebuild the flagged tiles, then place bedrock and debug markers. totalScroll feeds the
	/// Perlin sample, and totalScrollPix goes to every placed sprite.
	/// </summary>
	public void update(GameManager gm, Vector2 totalScroll, Vector2 totalScrollPix)
	{
		// Clamped to the 0..287 grid. For example, gridStartX -3 and gridEndX 20 scan columns
		// 0..20, while checkBedrock covers the three missing columns.
		int minGridX = Mathf.Max(0, gridStartX);
		int maxGridX = Mathf.Min(287, gridEndX);
		int minGridY = Mathf.Max(0, gridStartY);
		int maxGridY = Mathf.Min(287, gridEndY);
		
		
		// Check for tiles we haven't added...		
		for (int curX = minGridX; curX <= maxGridX; curX++)
		{
			for (int curY = minGridY; curY <= maxGridY; curY++)
			{
				Tile tempTile = grid[curX][curY];
				
				if (!tempTile.hasSprite)
				{ 
					// Type 0 tiles get a sprite only when they hold a coin; type -15 is skipped.
					if (tempTile.type != 0 || tempTile.hasCoin > 0)
					{
						if (tempTile.type != -15)
						{ 
							// The flag is set first, so the tile is handled once even when it
							// becomes an ItemPickup rather than a pooled sprite.
							tempTile.hasSprite = true;
							
							// If it's an item, create item pickup objects...
							if (tempTile.type >= -100 && tempTile.type < -90)
							{
								GameObject obj = Instantiate(itemPickupPrefab, new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0)) as GameObject;
								ItemPickup itemPickupScript = obj.GetComponent<ItemPickup>();
								// type - (-100) maps -100..-91 to 0..9; -97, for example, gives
								// index 3 into itemSpriteIds and ItemsAdvanced.
								itemPickupScript.setup(tempTile.type, itemSpriteIds[tempTile.type - (-100)], 
														gm.MapManager.ItemsAdvanced[tempTile.type - (-100)], curX, curY,player, 
														gm, totalScrollPix);
							}
							else if (tempTile.type == -2)
							{
								GameObject obj = Instantiate(itemPickupPrefab, new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0)) as GameObject;
								ItemPickup itemPickupScript = obj.GetComponent<ItemPickup>();
								itemPickupScript.setupGiantCoin(tempTile.type, coinLargeSpriteIds, curX, curY, player, 
														gm, totalScrollPix);
							}
							else
							{
								setTileSprites(tempTile, curX, curY, totalScrollPix);
							}
						}
					}
				}
				
				
				// Types -3 and 53 get per-frame work whether or not their sprite was just made.
				if (tempTile.type == -3 || tempTile.type == 53)
				{
					updateTile(tempTile, curX, curY);
				}					
			}
		}
		
		// Background tiles...
		for (int curX = minGridX-(minGridX%BACKGROUND_TILE_SIZE); curX <= maxGridX; curX += BACKGROUND_TILE_SIZE)
		{
			// Both starts are rounded down to a multiple of 4 so that a block straddling the
			// window's edge is still covered: a minGridY of 13 starts at 12.
			for (int curY = minGridY-(minGridY%BACKGROUND_TILE_SIZE); curY <= maxGridY; curY += BACKGROUND_TILE_SIZE)
			{
				// Keeps the block corner inside the 0..287 grid before indexing.
				if (curX >= 0 && curX < 288 && curY >= 0 && curY < 288)
				{
					Tile tempTile = grid[curX][curY];
					
					if (!tempTile.hasBgSprite)
					{
						tilePos curRoomPos;
						curRoomPos = new tilePos();
						
						// Rooms are 12 tiles square: tile 30 lies in room 2.
						curRoomPos.x = curX / 12;
						curRoomPos.y = curY / 12;
						
						SpriteTileScript tileScript = getNewSpriteTile();		
						
						RoomTile curRoom = roomGrid[curRoomPos.x][curRoomPos.y];						
						
						// Perlin noise on scroll-offset coordinates gives neighbouring blocks
						// correlated variation; the 1.1 factor sets how quickly it changes.
						float tempRandVal = Mathf.PerlinNoise((float)(curX-totalScroll.x)*1.1f, (float)(curY-totalScroll.y)*1.1f);
						
						float cutOff = 0.4f;
						
						int tempPerlinVal = 0;
						
						// With a cutoff of 0.4 the level is 0 up to 0.4, 1 above 0.4 and 2 above
						// 0.6: a noise value of 0.5 gives 1, and 0.7 gives 2.
						if (tempRandVal > cutOff)
						{
							tempPerlinVal = 1;
						}
						
						if (tempRandVal > 1.0f-cutOff)
						{
							tempPerlinVal = 2;
						}
						
						// tempTile.area picks the background row, so areas 5..8 get transition
						// backgrounds.
						tileScript.setBgSpriteId(bgSpriteIds[tempTile.area,tempPerlinVal], SpriteTileScript.BackgroundType.NORM);
						tileScript.setPos(curX, curY, totalScrollPix);
						
						// Make arrow for room...
						bool showArrow = ((curX % 12) == 4) && ((curY % 12) == 4) && curRoom.checkHasFlag(RoomGameInfoFlags.ROOM_SHOW_ARROW);
						// Only the block whose corner sits at offset 4,4 inside the room draws the
						// arrow, and only when the room has at least one exit.
						showArrow = showArrow && (curRoom.checkHasFlag(RoomMapInfoFlags.ROOM_EXIT_UP) || curRoom.checkHasFlag(RoomMapInfoFlags.ROOM_EXIT_RIGHT) 
													|| curRoom.checkHasFlag(RoomMapInfoFlags.ROOM_EXIT_BOTTOM) || curRoom.checkHasFlag(RoomMapInfoFlags.ROOM_EXIT_LEFT));
						
						if (showArrow)
						{
							float arrowRot = 0.0f;
							
							// The checks run in order and each overwrites the last. With several
							// exits the later one wins: left over bottom over right over up.
							if (curRoom.checkHasFlag(RoomMapInfoFlags.ROOM_EXIT_UP))
							{ 
								arrowRot = Mathf.PI/2;
							}
							if (curRoom.checkHasFlag(RoomMapInfoFlags.ROOM_EXIT_RIGHT))
							{
								arrowRot = 0;
							} 
							if (curRoom.checkHasFlag(RoomMapInfoFlags.ROOM_EXIT_BOTTOM))
							{
								arrowRot = Mathf.PI*3f/2f;
							}
							if (curRoom.checkHasFlag(RoomMapInfoFlags.ROOM_EXIT_LEFT))
							{
								arrowRot = Mathf.PI;
							}
							
							// The arrow goes at the room's centre in pixels: room column 2 gives
							// 24·tileSize + 6·tileSize = 30·tileSize.
							int arrowX = (int)((curRoomPos.x * 12 * tileSize) + (12*tileSize*0.5f));
							int arrowY = (int)((curRoomPos.y * 12 * tileSize) + (12*tileSize*0.5f));
						
							// Area is read from the room's corner tile. Transition areas 5..8 fold
							// to 1..4 and 0 rises to 1, so area 6 gives arrow index 1 and area 0
							// gives index 0.
							int curArea = grid[curRoomPos.x * 12][curRoomPos.y * 12].area;
							
							if (curArea > 4)
							{
								curArea -= 4;
							}
							
							if (curArea < 1)
							{
								curArea = 1;
							}
							
							SpriteTileScript arrowScript = getNewSpriteTile();
							arrowScript.setSpriteId(bgSpriteArrowIds[curArea-1]);				
							arrowScript.setPos(curX, curY, totalScrollPix);
							arrowScript.setBgArrowPos(arrowX, arrowY, arrowRot, totalScrollPix);
							
							// A half turn also mirrors the sprite vertically; flipVert cancels
							// that part.
							if (arrowRot == Mathf.PI)
							{
								arrowScript.flipVert();
							}
						}
						
						// Make darkness...
						if (curRoom.checkHasFlag(RoomGameInfoFlags.ROOM_IS_DARK))
						{
							SpriteTileScript tempScript = getNewSpriteTile();	
							
							tempScript.setBgSpriteId(darkRoomSpriteId, SpriteTileScript.BackgroundType.DARK_ROOM);
							tempScript.setPos(curX, curY, totalScrollPix);
							// Alpha comes from GameManager when the block is built, so rooms
							// already drawn keep the alpha they had then.
							tempScript.setColor(new Color(1, 1, 1, gm.DarkRoomBackgroundAlpha));
						}
						
						if (curRoom.checkHasFlag(RoomGameInfoFlags.ROOM_FLIP_GRAV))
						{
							SpriteTileScript tempScript = getNewSpriteTile();	
							
							tempScript.setGravFlipBackground(gravityFlipBackgroundIds, gravityFlipFrameTime);
							tempScript.setPos(curX, curY, totalScrollPix);
						}
						
						// Only the block's corner tile carries the flag; the sweep clears it when
						// the base background sprite leaves view.
						tempTile.hasBgSprite = true;
					}	
				}
			}
		}
		
		
		// Emptied before the sweep so it lists only this frame's flagged tiles.
		checkedTiles.Clear();
		
		
		// After we've added all tiles, check for those that don't need sprites anymore...
		LinkedListNode<SpriteTileScript> curTileNode = spriteTiles.First;
		LinkedListNode<SpriteTileScript> tempNode;
		
		// Next is read before any Remove, because a removed node no longer links onward.
		while (curTileNode != null)
		{
			tempNode = curTileNode;
			curTileNode = tempNode.Next;
					
			SpriteTileScript tempScript = tempNode.Value;
			
			tilePos gridPos = tempScript.GridPos;
			
			bool remove = false;
			bool noRemove = false;
				
			Tile tempTile = grid[gridPos.x][gridPos.y];
			
			if (!tempScript.IsBackground)
			{			
				// A flagged tile loses every non-background sprite on it, and its position is kept
				// for the rebuild loop below.
				if (tempTile.checkSprite)
				{
					checkedTiles.Add(new tilePos(gridPos));
					remove = true;
				}
				
				// A finished crumble turns the tile empty, so the rebuild does not draw it again.
				if (tempScript.IsCrumble && tempScript.IsDoneCrumbling)
				{
					tempTile.type = 0;
					remove = true;
				}
			}
			
			// Type 55 tiles fade out. largeTileCol serves as the alpha counter and drops by at
			// least 1 per frame, stopping at 0 instead of wrapping; at 0 the tile becomes empty.
			if (tempTile.type == 55 && !tempScript.IsBackground)
			{
				// Fade out the block...
				byte galAmount = (byte)Mathf.Max(1, hologramFadeSpeed * Time.deltaTime);
				if(tempTile.largeTileCol <= galAmount)
				{
					tempTile.largeTileCol = 0;
				}
				else
				{
					tempTile.largeTileCol -= galAmount;
				}
				
				// Dividing by 256 maps the counter to an alpha just under 1: 255 gives about
				// 0.996.
				float fa = tempTile.largeTileCol/256.0f;
				tempScript.setColor(new Color(1,1,1,fa));
				
				if (tempTile.largeTileCol == 0)
				{
					tempTile.type = 0;
				}
			}
			
			// If black hole, rotate...
			if (tempScript.sprite.spriteId == blackHoleSpriteId)
			{
				// The angle follows Time.time, so every black hole shows the same rotation,
				// decreasing by 5 radians per second.
				tempScript.setRotation(-Time.time * 5.0f);
			}
			
			if (!tempScript.IsBackground)
			{
				// Tile sprites are recycled as soon as their tile leaves the window.
				if (gridPos.x < minGridX || gridPos.x > maxGridX || gridPos.y < minGridY || gridPos.y > maxGridY)
				{
					remove = true;
				}
			}
			else
			{
				// Background sprites get a 4-tile margin because their position is a block corner
				// that can sit up to 3 tiles before the window start; without the margin they
				// would be removed and rebuilt every frame.
				if (gridPos.x < minGridX-BACKGROUND_TILE_SIZE || gridPos.x > maxGridX+BACKGROUND_TILE_SIZE || 
							gridPos.y < minGridY-BACKGROUND_TILE_SIZE || gridPos.y > maxGridY+BACKGROUND_TILE_SIZE)
				{
					remove = true;
				}
			}			
			
			if (remove)
			{				
				if (!noRemove)
				{
					// Clearing the flag lets update draw the tile again if it returns to view.
					if (!tempScript.IsBackground)
					{
						grid[tempScript.GridPos.x][tempScript.GridPos.y].hasSprite = false;
					}
					else
					{
						grid[tempScript.GridPos.x][tempScript.GridPos.y].hasBgSprite = false;
					}
				}
				
				// Up to 200 removed tiles stay enabled for cheap reuse; any beyond that are
				// disabled.
				if (innactiveSpriteTiles.Count < maxInnactiveListSize)
				{
					tempScript.setInnactive();
					innactiveSpriteTiles.AddToHead(tempNode);	
				}
				else
				{
					tempScript.deactivate();
					deactivatedSpriteTiles.AddToHead(tempNode);	
				}					
				
				// The node is queued before it leaves spriteTiles, but no tile is fetched in
				// between, so it is never in two lists when reused.
				spriteTiles.Remove(tempNode);				
			}
		}
		
				
		// Loop through tiles we need to generate sprites for...
		foreach (tilePos thisPos in checkedTiles)
		{
			Tile tempTile = grid[thisPos.x][thisPos.y];
			
			// checkSprite is checked again and then cleared, so a tile is rebuilt once even if
			// several sprites pointed at it. A tile that is now type 0 without a coin only has its
			// flag cleared.
			if (tempTile.checkSprite)
			{ 
				if (tempTile.type != 0 || tempTile.hasCoin > 0)
				{
					if (tempTile.type != -15)
					{
						tempTile.hasSprite = true;
						setTileSprites(tempTile, thisPos.x, thisPos.y, totalScrollPix);
					}
				}
				
				tempTile.checkSprite = false;
			}
		}
		
		// Bedrock..	
		checkBedrock(gm, totalScroll, totalScrollPix);
		
		
		// Draw player nodes...
		if (player.ShowDebug)
		{
			for (int i = 0; i < Player.NUM_NODES; i++)
			{
				playerNodeSprites[i].setPos(player.Nodes[i].pos);
			}
		}
	}
		
		
	/// <summary>
	/// Keeps one bedrock column per grid column that the window covers outside 0..287 on each side.
	/// Columns are created or destroyed to match that count, then moved vertically to the player's
	/// row. The prefab comes from the current area when a column is created.
	/// </summary>
	private void checkBedrock(GameManager gm, Vector2 totalScroll, Vector2 totalScrollPix)
	{
		int leftNeeded = 0;
		
		if (gridStartX < 0)
		{
			// A gridStartX of -3 needs 3 columns, placed at tile x -1, -2, -3 as the deque grows.
			leftNeeded = Mathf.Abs(gridStartX);			
			
			// Add left columns...
			while (bedrockLeftCols.Count < leftNeeded)
			{
				int firstVal = -bedrockLeftCols.Count-1;
				
				int secVal = player.CurTile.y;
				
				int tempX = -(int)totalScrollPix.x;
				int tempY = (int)totalScrollPix.y;
				
				float tempZ = 1.0f;
				
				// Centre of the column's tile in pixels, offset by the scroll; y is negated, so
				// larger grid rows sit lower in world space.
				Vector3 pos = new Vector3(firstVal * tileSize + tileSize/2 +  tempX, -secVal * tileSize - tileSize/2 + tempY, tempZ);
				
				
				GameObject obj = Instantiate(bedrockColPrefab[gm.MapManager.CurArea], pos, new Quaternion(0, 0, 0, 0)) as GameObject;
				
				obj.transform.parent = this.transform;
				
				bedrockLeftCols.Add(obj);
			}
		}
		
		
		// Surplus columns are destroyed from the tail until the count matches; with no overhang,
		// all are destroyed.
		while (bedrockLeftCols.Count > leftNeeded)
		{
			Destroy(bedrockLeftCols.RemoveFromTail());
		}
		
		if (bedrockLeftCols.Count > 0)
		{
			// Same y formula as at creation; only columns whose y differs are moved.
			float tempWorldY = -player.CurTile.y * tileSize - tileSize/2 + (int)totalScrollPix.y;
			
			for (int i = 0; i < bedrockLeftCols.Count; i++)
			{
				if (bedrockLeftCols[i].transform.position.y != tempWorldY)
				{
					Vector3 tempVec = bedrockLeftCols[i].transform.position;
					tempVec.y = tempWorldY;
					bedrockLeftCols[i].transform.position = tempVec;
				}
			}
		}
		
		
		int rightNeeded = 0;
		
		if (gridEndX >= 288)
		{
			// A gridEndX of 290 needs 290 - 288 + 1 = 3 columns, at x 288, 289 and 290.
			rightNeeded = gridEndX - 288 + 1;
		
			while (bedrockRightCols.Count < rightNeeded)
			{
				int firstVal = 288 + bedrockRightCols.Count;
				
				int secVal = player.CurTile.y;
				
				int tempX = -(int)totalScrollPix.x;
				int tempY = (int)totalScrollPix.y;
				
				float tempZ = 1.0f;
				
				Vector3 pos = new Vector3(firstVal * tileSize + tileSize/2 +  tempX, -secVal * tileSize - tileSize/2 + tempY, tempZ);
				
				
				GameObject obj = Instantiate(bedrockColPrefab[gm.MapManager.CurArea], pos, new Quaternion(0, 0, 0, 0)) as GameObject;
				

				obj.transform.parent = this.transform;
				
				bedrockRightCols.Add(obj);
			}
		}
		
		while (bedrockRightCols.Count > rightNeeded)
		{
			Destroy(bedrockRightCols.RemoveFromTail());
		}
		
		if (bedrockRightCols.Count > 0)
		{
			float tempWorldY = -player.CurTile.y * tileSize - tileSize/2 + (int)totalScrollPix.y;
			
			// Right columns always get the same y, so checking the first decides whether to move
			// them all.
			if (bedrockRightCols[0].transform.position.y != tempWorldY)
			{	
				for (int i = 0; i < bedrockRightCols.Count; i++)
				{
					Vector3 tempVec = bedrockRightCols[i].transform.position;
					tempVec.y = tempWorldY;
					bedrockRightCols[i].transform.position = tempVec;
				}
			}
		}
	}
	
	
	/// <summary>
	/// Builds the body sprite for one tile from the pool. It picks a crumble animation, a frame
	/// animation or a fixed id with per-type orientation, positions the sprite, adjusts depth for
	/// some types, and adds borders for ground, lava, ice and nanite types.
	/// </summary>
	void setTileSprites (Tile thisTile, int x, int y, Vector2 totalScrollPix)
	{
		SpriteTileScript newSprite = getNewSpriteTile();		
				
		
		// Crumbling tile...
		if (thisTile.type >= -20 && thisTile.type < -16)
		{			
			// Types -20..-17 are crumble tiles.
			setCrumbleTile(newSprite, thisTile, x, y, totalScrollPix);
		}
		else if (isAnimated[thisTile.type+isAnimatedOffset] || (thisTile.hasCoin > 0 && thisTile.type == 0))
		{
			// Animated when the type is flagged in isAnimated, or for a coin on an empty tile. The
			// frame time comes from the same type + 256 index, which gives coins type 0's 0.4 s.
			newSprite.setAnimatedSprite(getAnimationSprites(thisTile), animationTimes[thisTile.type+isAnimatedOffset], 
				thisTile.type);
			
			// Scroll moving convey belt...
			if (thisTile.type == 56)
			{
				float theRot = 0;
				bool doFlipHorz = false;
				bool doFlipVert = false;
				
				// top
				if (thisTile.largeTileCol == 1)
				{
					doFlipHorz = true;
				}							
				
				// left
				if (thisTile.largeTileCol == 0)
				{
					// For largeTileCol 0 the angle is 3π/2, changed to π/2 with a horizontal flip
					// when the right neighbour is solid (type > 0).
					theRot = Mathf.PI*3/2;
					
					if (grid[x+1][y].type > 0)
					{
						doFlipHorz = true;
						theRot = Mathf.PI/2;
					}							
				}
				
				// bottom...
				if (thisTile.largeTileCol == 2)
				{
					// For largeTileCol 2 the angle is π/2, with a vertical flip when the right
					// neighbour is not solid.
					theRot = Mathf.PI/2;
					
					if (grid[x+1][y].type <= 0)
					{
						doFlipVert = true;
					}
				}
				
				if (doFlipHorz)
				{
					newSprite.flipHorz();
				}
				
				if (doFlipVert)
				{
					newSprite.flipVert();
				}
				
				if (theRot != 0)
				{
					newSprite.setRotation(theRot);
				}
			}
		}		
		else
		{
			// Everything else gets a fixed id from getTileSpriteID.
			newSprite.setSpriteId(getTileSpriteID(thisTile));			
			
			// Hard-coding in tutorial tile rotations...
			if (thisTile.type == -36)
			{
				bool doFlip = false;
						
				// A largeTileRow of 0 leaves the sprite unflipped; any other row flips it.
				// largeTileCol 1, 2 and 3 turn it by π/4 (written as 2π + π/4), -π/2 and 7π/4, and
				// column 0 leaves it unturned.
				if (thisTile.largeTileRow == 0)
				{
					doFlip = false;
				} 
				else 
				{
					doFlip = true;
				}
				
				float theRot = 0;
				
				if (thisTile.largeTileCol == 1)
				{
					theRot = Mathf.PI*2 + (Mathf.PI /4);
				}
				
				if (thisTile.largeTileCol == 2)
				{
					theRot = -Mathf.PI/2;
				}
				
				if (thisTile.largeTileCol == 3)
				{
					theRot = Mathf.PI + Mathf.PI/2 + Mathf.PI/4;
				}
				
				if (doFlip)
				{
					newSprite.flipHorz();
				}
				
				if (theRot != 0)
				{
					newSprite.setRotation(theRot);
				}
			}
			
			if (thisTile.type == -50)
			{
				// Each largeTileCol step turns the spike by -π/2: column 1 gives -π/2, column 2
				// gives -π.
				float theRot = thisTile.largeTileCol*-Mathf.PI/2;				
				newSprite.setRotation(theRot);
			}
		}
		
		// Placed after orientation, for every branch including crumble and animated tiles.
		newSprite.setPos(x, y, totalScrollPix);
		
		
		if (thisTile.type == -32 || thisTile.type == -31)
		{
			// At depth 6.9 these sit between the background (7) and the types moved to 6.0 below.
			newSprite.setZ(backgroundZ - 0.1f);
		}
		
		if (thisTile.type == -37 || thisTile.type == -34 || thisTile.type == -35 || thisTile.type == -36)
		{
			newSprite.setZ(backgroundZ - 1.0f);
		}
		
		
		// Borders only for ground types 1..45 and the types 50, 51 and -51. && binds tighter than
		// ||, so the bracketed group is a separate alternative.
		if (thisTile.type > 0 && thisTile.type <= 45 || (thisTile.type == 50 || thisTile.type == 51 || thisTile.type == -51))
		{
			// Ground tile borders
			setGroundBorders(thisTile, x, y, totalScrollPix);			
		}
	}
	
	/// <summary>
	/// Returns a fixed sprite id for a non-animated tile; a type not listed falls back to the
	/// bedrock sprite.
	/// </summary>
	public int getTileSpriteID(Tile thisTile)
	{
		if (thisTile.type > 0 && thisTile.type <= 45)
		{
			// Regular ground with area specific sprite ids...
			if (thisTile.type == 1)
			{			
				// Normal level...
				if (thisTile.area < 5)
				{ 
					// Hand-craft some ground tile pattern...
					float patternChance = 0.98f;
					
					// Ordinary ground picks a variant from randVal. Up to 0.98 it maps into the
					// area's common range below groundSpriteCutOff; above 0.98 it maps into the
					// rare range from the cutoff up to 7, capped at 7.
					int useVal = (int)BasicInfo.map(thisTile.randVal, 0, patternChance, 0, groundSpriteCutOff[thisTile.area], true);
										
					if (thisTile.randVal > patternChance) 
					{
						useVal = (int)BasicInfo.map(thisTile.randVal, patternChance, 1.0f, groundSpriteCutOff[thisTile.area], NUM_GROUND_SPRITES, true);

						if (useVal >= NUM_GROUND_SPRITES)
						{
							useVal = NUM_GROUND_SPRITES-1;
						}
					}
					
					return groundSpriteIds[thisTile.area, useVal];
				}
				
				// Transition level...
				else
				{
					// Transition areas 5..8 map to 0..3; area 7 gives transition sprite 2, and
					// areas outside that range are clamped.
					int tempArea = thisTile.area - 5;
				
					tempArea = Mathf.Clamp(tempArea, 0, 3);
					
					return transitionGroundSpriteIds[tempArea];
				}
			}		
			else
			{
				// Large pieces look up [type, col, row]. Types the current area does not own fall
				// back to that area's plain ground variant 0: area 1 keeps types up to 12, area 2
				// keeps 13..18, area 3 keeps 19..20, area 4 keeps 21..25, and other areas keep all
				// types.
				int theId =  largeGroundTileSprites[thisTile.type, thisTile.largeTileCol, thisTile.largeTileRow];
				
				// Hard-code exceptions...
				if (thisTile.area == 1 && thisTile.type > 12)
				{
					theId = groundSpriteIds[thisTile.area, 0];
				}
				
				if (thisTile.area == 2)
				{
					if (thisTile.type < 13 || thisTile.type > 18)
						theId = groundSpriteIds[thisTile.area, 0];
				}
				
				if (thisTile.area == 3)
				{
					if (thisTile.type < 19 || thisTile.type > 20)
						theId = groundSpriteIds[thisTile.area, 0];
				}
				
				if (thisTile.area == 4)
				{
					if (thisTile.type < 21 || thisTile.type > 25)
						theId = groundSpriteIds[thisTile.area, 0];
				}
				
				return theId;
			}
		}
		else if (thisTile.type == 51)
		{
			return iceSpriteId;
		}
		else if (thisTile.type == 52)
		{
			return bouncerSpriteIds[0];
		}
		else if (thisTile.type == 53)
		{
			return bouncerSpriteIds[1];
		}
		else if (thisTile.type == 54)
		{
			return hologramSpriteIds[0];
		}
		else if (thisTile.type == -50)
		{
			return spikeSpriteId;
		}
		else if (thisTile.type == -3)
		{
			return blackHoleSpriteId;
		}
		else if (thisTile.type == 60)
		{
			// A randVal of 0.7 gives 2.1, truncated to piece 2; randVal has to stay below 1 for
			// the index to remain in 0..2.
			return wormPoopSpriteIds[(int)(thisTile.randVal * wormPoopSpriteIds.Length)];
		}
		else if (thisTile.type == 80)
		{
			return mineCartSpriteIds[thisTile.largeTileCol, thisTile.largeTileRow];
		}
		else if (thisTile.type == -34)
		{
			return tutorialFrameSpriteIds[thisTile.largeTileCol, thisTile.largeTileRow];
		}
		else if (thisTile.type == -35)
		{
			return tutorialCompassSpriteIds[thisTile.largeTileCol, thisTile.largeTileRow];
		}
		else if (thisTile.type == -36)
		{
			return tutorialtutorialArrowSpriteIds[0];
		}
		else if (thisTile.type == -37)
		{
			return tutorialtutorialArrowSpriteIds[1];
		}
		else if (thisTile.type == -30)
		{
			return ladderSpriteIds[thisTile.largeTileCol, thisTile.largeTileRow];
		}
		else if (thisTile.type == -33)
		{
			return lightStringSpriteIds[thisTile.largeTileCol, thisTile.largeTileRow];
		}
		else if (thisTile.type == -31)
		{
			return elevatorShaftBackgroundBSpriteIds[thisTile.largeTileCol, thisTile.largeTileRow];
		}
		else if (thisTile.type == -32)
		{
			return elevatorShaftBackgroundASpriteIds[thisTile.largeTileCol, thisTile.largeTileRow];
		}
		
		// Default sprite...
		return bedrockSpriteID;
	
	}
	
	/// <summary>
	/// Picks the frame set for an animated tile. Coin colour (hasCoin 1 or 2) takes priority over
	/// the tile type, and anything unmatched gives null.
	/// </summary>
	public int[] getAnimationSprites(Tile thisTile)
	{
		if (thisTile.hasCoin == 1)
		{
			return coinSpriteIds;
		}
		else if (thisTile.hasCoin == 2)
		{
			return coinBlueSpriteIds;
		}
		else if (thisTile.type == 50)
		{
			return lavaSpriteIds;
		}
		else if (thisTile.type == -51)
		{
			return naniteSpriteIds;
		}
		else if (thisTile.type == 56)
		{
			return conveyorBeltSpriteIds;
		}
		else if (thisTile.type == 54)
		{
			return hologramSpriteIds;
		}
		
		return null;
	}

	/// <summary>
	/// Adds border sprites around one tile. Ground tiles get wall, ceiling and floor strips against
	/// open or listed neighbours; lava, ice and nanite tiles get their own edges and corners. Each
	/// border comes from getNewSpriteTile and is tied to this tile's grid position.
	/// </summary>
	public void setGroundBorders (Tile thisTile, int x, int y, Vector2 totalScrollPix)
	{
		// Lava, ice and nanite edges sit tileSize/6 beyond the tile edge; the lava corners reset
		// this to tileSize/3.
		int borderInset = tileSize/6;
		
		// To make some border variation...
		int borderType = (thisTile.area)%5;
		
		int borderPatternChoice;
		
		bool doFlipBorder = false;
		
		// borderType = area % 5 folds areas 5..8 onto 0..3. The choice uses 1 - randVal: below the
		// type's threshold it picks a plain pattern, otherwise a special floor border. For
		// example, area 2 with randVal 0.05 gives 0.95 ≥ 0.91, so the special border is used.
		if (1.0f-grid[x][y].randVal < normBorderChance[borderType])
		{
			borderPatternChoice = (int)BasicInfo.map(1.0f-grid[x][y].randVal, 0, normBorderChance[borderType], 0, NUM_BORDER_SPRITES, true);
		}
		else
		{
			borderPatternChoice = (int)BasicInfo.map(1.0f-grid[x][y].randVal, normBorderChance[borderType], 1, 0, NUM_BORDER_SPRITES, true);
			doFlipBorder = true;
		}
		
		// Min keeps the pattern index at 3 or below, whatever the mapping returns at the top of
		// its range.
		borderPatternChoice = Mathf.Min(borderPatternChoice, NUM_BORDER_SPRITES-1);
		
		// Ground strips are centred a quarter tile inside the tile edge they line.
		int borderRadius = tileSize/4;
		int borderCeilingRadius = tileSize/4;
		int borderWallRadius = tileSize/4;
		
		
		if (thisTile.type > 0 && thisTile.type <= 45)
		{
			if (x < 287)
			{
				// A side gets a border when the neighbour is empty or non-solid (type ≤ 0) or is a
				// type marked in hasBorders. Abs lets negative types index the table as well,
				// though they already pass the first test.
				if (grid[x+1][y].type <= 0 || hasBorders[Mathf.Abs(grid[x+1][y].type)])
				{					
					SpriteTileScript newSprite = getNewSpriteTile();
					
					newSprite.setSpriteId(borderWallSpriteIds[borderType, borderPatternChoice]);			
					// One rotation per side: 3π/2 for the right wall, π/2 for the left wall, π for
					// the ceiling, and none for the floor.
					newSprite.setRotation(Mathf.PI*3f/2f);
					newSprite.setBorderPos(x, y, x * tileSize + tileSize - borderWallRadius, 
						y * tileSize + tileSize/2, SpriteTileScript.BorderSide.WALL, totalScrollPix);
				}
			}
			
			if (x > 0)
			{
				if (grid[x-1][y].type <= 0|| hasBorders[Mathf.Abs(grid[x-1][y].type)])
				{					
					SpriteTileScript newSprite = getNewSpriteTile();
					
					newSprite.setSpriteId(borderWallSpriteIds[borderType, borderPatternChoice]);			
					newSprite.setRotation(Mathf.PI/2);
					newSprite.setBorderPos(x, y, x * tileSize + borderWallRadius, 
						y * tileSize + tileSize/2, SpriteTileScript.BorderSide.WALL, totalScrollPix);										
				}  
			}
			
			if (y < 287)
			{
				if (grid[x][y+1].type <= 0|| hasBorders[Mathf.Abs(grid[x][y+1].type)])
				{					
					SpriteTileScript newSprite = getNewSpriteTile();
					
					newSprite.setSpriteId(borderCeilingSpriteIds[borderType, borderPatternChoice]);			
					newSprite.setRotation(Mathf.PI);
					newSprite.setBorderPos(x, y, x * tileSize + tileSize/2, 
						y * tileSize + tileSize - borderCeilingRadius, SpriteTileScript.BorderSide.CEILING, totalScrollPix);
				}
			}
			
			if (y > 0)
			{
				if (grid[x][y-1].type <= 0|| hasBorders[Mathf.Abs(grid[x][y-1].type)])
				{					
					SpriteTileScript newSprite = getNewSpriteTile();
					
					// The floor side is the only one that can take the special pattern chosen
					// above.
					if (doFlipBorder)
					{ 
						newSprite.setSpriteId(borderGroundSpecialSpriteIds[borderType, borderPatternChoice]);	
					} 
					else
					{
						newSprite.setSpriteId(borderGroundSpriteIds[borderType, borderPatternChoice]);	
					}
					
					newSprite.setBorderPos(x, y, x * tileSize + tileSize/2, 
						y * tileSize + borderRadius, SpriteTileScript.BorderSide.FLOOR, totalScrollPix);		
				}
			}
		}
		
		
		// Lava tiles are special cases...
		if (thisTile.type == 50)
		{
			// Draw borders not on solid lava tiles...			
			if (y < 287)
			{
				// Lava edges are drawn against any neighbour that is neither lava nor ice (50 or
				// 51), each as an animated strip at lava's frame time.
				if (grid[x][y+1].type != 50 && grid[x][y+1].type != 51) 
				{					
					SpriteTileScript newSprite = getNewSpriteTile();
					
					newSprite.setAnimatedSprite(lavaBorderSpriteIds, animationTimes[50+isAnimatedOffset]);
					newSprite.setRotation(Mathf.PI);
					newSprite.setBorderPos(x, y, x * tileSize + tileSize/2, 
						y * tileSize + tileSize + borderInset, SpriteTileScript.BorderSide.LAVA, totalScrollPix);
				}
			}
			
			if (x < 287)
			{
				if (grid[x+1][y].type != 50 && grid[x+1][y].type != 51)
				{					
					SpriteTileScript newSprite = getNewSpriteTile();
					
					newSprite.setAnimatedSprite(lavaBorderSpriteIds, animationTimes[50+isAnimatedOffset]);					
					newSprite.setRotation(Mathf.PI*3f/2f);	
					newSprite.setBorderPos(x, y, x * tileSize + tileSize + borderInset, 
						y * tileSize + tileSize/2, SpriteTileScript.BorderSide.LAVA, totalScrollPix);
				}  
			}
			
			if (x > 0)
			{
				if (grid[x-1][y].type != 50 && grid[x-1][y].type != 51)
				{					
					SpriteTileScript newSprite = getNewSpriteTile();
					
					newSprite.setAnimatedSprite(lavaBorderSpriteIds, animationTimes[50+isAnimatedOffset]);			
					newSprite.setRotation(Mathf.PI*3f/2f);
					
					// The left edge reuses the right edge's rotation and adds a vertical flip.
					newSprite.flipVert();
					
					newSprite.setBorderPos(x, y, x * tileSize - borderInset, 
						y * tileSize + tileSize/2, SpriteTileScript.BorderSide.LAVA, totalScrollPix);
				}
			}
			
			if (y > 0)
			{
				if (grid[x][y-1].type != 50 && grid[x][y-1].type != 51)
				{					
					SpriteTileScript newSprite = getNewSpriteTile();
					
					// The y-1 side uses the LAVA_TOP frames instead of the border frames.
					newSprite.setAnimatedSprite(lavaTopSpriteIds, animationTimes[50+isAnimatedOffset]);					
					newSprite.setBorderPos(x, y, x * tileSize + tileSize/2, 
						y * tileSize - borderInset, SpriteTileScript.BorderSide.LAVA, totalScrollPix);
				}
			}
			
			// Corner pieces...
			borderInset = tileSize/3;
			
			// A corner appears where both adjacent sides are open and sits tileSize/3 out on each
			// axis; at a tileSize of 48 that is 16 pixels.
			if (y > 0 && x > 0)
			{
				if (grid[x-1][y].type != 50 && grid[x][y-1].type != 50 && grid[x-1][y].type != 51 &&
						grid[x][y-1].type != 51) 
				{
					SpriteTileScript newSprite = getNewSpriteTile();
					
					newSprite.setAnimatedSprite(lavaCornerSpriteIds, animationTimes[50+isAnimatedOffset]);				
					newSprite.setRotation(Mathf.PI/2);
					newSprite.setBorderPos(x, y, x * tileSize - borderInset, 
						y * tileSize - borderInset, SpriteTileScript.BorderSide.LAVA, totalScrollPix);
				}
			}
			
			if (y > 0 && y < 287 && x < 287)
			{
				if (grid[x+1][y].type != 50 && grid[x][y-1].type != 50 && grid[x+1][y].type != 51 &&
						grid[x][y-1].type != 51) 
				{
					SpriteTileScript newSprite = getNewSpriteTile();
					
					newSprite.setAnimatedSprite(lavaCornerSpriteIds, animationTimes[50+isAnimatedOffset]);
					newSprite.setBorderPos(x, y, x * tileSize + tileSize + borderInset, 
						y * tileSize - borderInset, SpriteTileScript.BorderSide.LAVA, totalScrollPix);
				}
			}
			
			if (y < 287 && x < 287)
			{
				if (grid[x+1][y].type != 50 && grid[x][y+1].type != 50 && grid[x+1][y].type != 51 &&
						grid[x][y+1].type != 51) 
				{
					SpriteTileScript newSprite = getNewSpriteTile();
					
					newSprite.setAnimatedSprite(lavaCornerSpriteIds, animationTimes[50+isAnimatedOffset]);					
					newSprite.setRotation(Mathf.PI*3f/2f);
					newSprite.setBorderPos(x, y, x * tileSize + tileSize + borderInset, 
						y * tileSize + tileSize + borderInset, SpriteTileScript.BorderSide.LAVA, totalScrollPix);
				}
			}
			
			if (y < 287 && x > 0)
			{
				if (grid[x-1][y].type != 50 && grid[x][y+1].type != 50 && grid[x-1][y].type != 51 &&
						grid[x][y+1].type != 51) 
				{
					SpriteTileScript newSprite = getNewSpriteTile();
					
					newSprite.setAnimatedSprite(lavaCornerSpriteIds, animationTimes[50+isAnimatedOffset]);
					newSprite.setRotation(Mathf.PI);
					newSprite.setBorderPos(x, y, x * tileSize - borderInset, 
						y * tileSize + tileSize + borderInset, SpriteTileScript.BorderSide.LAVA, totalScrollPix);
				}
			}
		}
		
		
		// Ice is a special case...
		if (thisTile.type == 51)
		{
			// Draw borders not on solid ice tiles...			
			if (y > 0 && grid[x][y-1].type != 51 && grid[x][y-1].type > 0)
			{							
				// Unlike lava, ice edges only face solid non-ice neighbours (type > 0 and not 51).
				// They use the tileSize/6 inset, since the lava branch did not run for this tile.
				SpriteTileScript newSprite = getNewSpriteTile();
				
				newSprite.setSpriteId(iceBorderSpriteId);				
				newSprite.setBorderPos(x, y, x * tileSize + tileSize/2, 
					y * tileSize - borderInset, SpriteTileScript.BorderSide.ICE, totalScrollPix);
			}
			
			if (x < 287 && grid[x+1][y].type != 51 && grid[x+1][y].type > 0)
			{							
				SpriteTileScript newSprite = getNewSpriteTile();
				
				newSprite.setSpriteId(iceBorderSpriteId);
				newSprite.setRotation(Mathf.PI*3f/2f);
				newSprite.setBorderPos(x, y, x * tileSize + tileSize + borderInset, 
					y * tileSize + tileSize/2, SpriteTileScript.BorderSide.ICE, totalScrollPix);
			}
			
			if (y < 287 && grid[x][y+1].type != 51 && grid[x][y+1].type > 0)
			{							
				SpriteTileScript newSprite = getNewSpriteTile();
				
				newSprite.setSpriteId(iceBorderSpriteId);
				newSprite.setRotation(Mathf.PI);
				newSprite.setBorderPos(x, y, x * tileSize + tileSize/2, 
					y * tileSize + tileSize + borderInset, SpriteTileScript.BorderSide.ICE, totalScrollPix);
			}
			
			if (x > 0 && grid[x-1][y].type != 51 && grid[x-1][y].type > 0)
			{							
				SpriteTileScript newSprite = getNewSpriteTile();
				
				newSprite.setSpriteId(iceBorderSpriteId);
				newSprite.setRotation(Mathf.PI/2);
				newSprite.setBorderPos(x, y, x * tileSize - borderInset, 
					y * tileSize + tileSize/2, SpriteTileScript.BorderSide.ICE, totalScrollPix);
			}
			
			// Corners
			if (y > 0 && x > 0 && grid[x-1][y].type != 51 && grid[x][y-1].type != 51
					 && grid[x-1][y].type > 0 && grid[x][y-1].type > 0)
			{							
				SpriteTileScript newSprite = getNewSpriteTile();
				
				newSprite.setSpriteId(iceCornerSpriteId);
				newSprite.setRotation(Mathf.PI/2);
				newSprite.setBorderPos(x, y, x * tileSize - borderInset, 
					y * tileSize - borderInset, SpriteTileScript.BorderSide.ICE, totalScrollPix);
			}
			
			if (y > 0 && x < 287 && grid[x+1][y].type != 51 
						  && grid[x][y-1].type != 51 && grid[x+1][y].type > 0 && grid[x][y-1].type > 0)
			{							
				SpriteTileScript newSprite = getNewSpriteTile();
				
				newSprite.setSpriteId(iceCornerSpriteId);
				newSprite.setBorderPos(x, y, x * tileSize + tileSize + borderInset, 
					y * tileSize - borderInset, SpriteTileScript.BorderSide.ICE, totalScrollPix);
			}
			
			if (y < 287 && x < 287 && grid[x+1][y].type != 51 
						  && grid[x][y+1].type != 51 && grid[x+1][y].type > 0 && grid[x][y+1].type > 0)
			{							
				SpriteTileScript newSprite = getNewSpriteTile();
				
				newSprite.setSpriteId(iceCornerSpriteId);
				newSprite.setRotation(Mathf.PI*3f/2f);
				newSprite.setBorderPos(x, y, x * tileSize + tileSize + borderInset, 
					y * tileSize + tileSize + borderInset, SpriteTileScript.BorderSide.ICE, totalScrollPix);
			}
			
			if (y < 287 && x > 0 && grid[x-1][y].type != 51 
						  && grid[x][y+1].type != 51 && grid[x-1][y].type > 0 && grid[x][y+1].type > 0)
			{							
				SpriteTileScript newSprite = getNewSpriteTile();
				
				newSprite.setSpriteId(iceCornerSpriteId);
				newSprite.setRotation(Mathf.PI);
				newSprite.setBorderPos(x, y, x * tileSize - borderInset, 
					y * tileSize + tileSize + borderInset, SpriteTileScript.BorderSide.ICE, totalScrollPix);
			}
		}
		
		
		// Fluid nanites...
		if (thisTile.type == -51)
		{
			// Draw borders not on solid nanite tiles...			
			if (y > 0 && grid[x][y-1].type != -51)
			{					
				// Nanite edges face every neighbour that is not nanite, solid or empty alike.
				// Edges animate at -51's frame time, while corners use one static sprite.
				SpriteTileScript newSprite = getNewSpriteTile();
				
				newSprite.setAnimatedSprite(naniteBorderSpriteIds, animationTimes[-51+isAnimatedOffset]);				
				newSprite.setBorderPos(x, y, x * tileSize + tileSize/2, 
					y * tileSize - borderInset, SpriteTileScript.BorderSide.NANITE, totalScrollPix);
			}
			
			if (x < 287 && grid[x+1][y].type != -51)
			{					
				SpriteTileScript newSprite = getNewSpriteTile();
				
				newSprite.setAnimatedSprite(naniteBorderSpriteIds, animationTimes[-51+isAnimatedOffset]);
				newSprite.setRotation(Mathf.PI*3f/2f);
				newSprite.setBorderPos(x, y, x * tileSize + tileSize + borderInset, 
					y * tileSize + tileSize/2, SpriteTileScript.BorderSide.NANITE, totalScrollPix);
			}
			
			if (y < 287 && grid[x][y+1].type != -51)
			{		
				SpriteTileScript newSprite = getNewSpriteTile();
				
				newSprite.setAnimatedSprite(naniteBorderSpriteIds, animationTimes[-51+isAnimatedOffset]);
				newSprite.setRotation(Mathf.PI);
				newSprite.setBorderPos(x, y, x * tileSize + tileSize/2, 
					y * tileSize + tileSize + borderInset, SpriteTileScript.BorderSide.NANITE, totalScrollPix);
			}
			
			if (x > 0 && grid[x-1][y].type != -51)
			{						
				SpriteTileScript newSprite = getNewSpriteTile();
				
				newSprite.setAnimatedSprite(naniteBorderSpriteIds, animationTimes[-51+isAnimatedOffset]);
				newSprite.setRotation(Mathf.PI/2);
				newSprite.setBorderPos(x, y, x * tileSize - borderInset, 
					y * tileSize + tileSize/2, SpriteTileScript.BorderSide.NANITE, totalScrollPix);
			}
			
			// Corners...
			if (y > 0 && x > 0 && grid[x-1][y].type != -51 && grid[x][y-1].type != -51)
			{					
				SpriteTileScript newSprite = getNewSpriteTile();
				
				newSprite.setSpriteId(naniteCornerSpriteId);
				newSprite.setRotation(Mathf.PI/2);
				newSprite.setBorderPos(x, y, x * tileSize - borderInset, 
					y * tileSize - borderInset, SpriteTileScript.BorderSide.NANITE, totalScrollPix);
			}
			
			if (y > 0 && x < 287 && grid[x+1][y].type != -51 && grid[x][y-1].type != -51)
			{					
				SpriteTileScript newSprite = getNewSpriteTile();
				
				newSprite.setSpriteId(naniteCornerSpriteId);
				newSprite.setBorderPos(x, y, x * tileSize + tileSize + borderInset, 
					y * tileSize - borderInset, SpriteTileScript.BorderSide.NANITE, totalScrollPix);
			}
			
			if (y < 287 && x < 287 && grid[x+1][y].type != -51 && grid[x][y+1].type != -51)
			{					
				SpriteTileScript newSprite = getNewSpriteTile();
				
				newSprite.setSpriteId(naniteCornerSpriteId);
				newSprite.setRotation(Mathf.PI*3f/2f);
				newSprite.setBorderPos(x, y, x * tileSize + tileSize + borderInset, 
					y * tileSize + tileSize + borderInset, SpriteTileScript.BorderSide.NANITE, totalScrollPix);
			}
			
			if (y < 287 && x > 0 && grid[x-1][y].type != -51 && grid[x][y+1].type != -51)
			{					
				SpriteTileScript newSprite = getNewSpriteTile();
				
				newSprite.setSpriteId(naniteCornerSpriteId);
				newSprite.setRotation(Mathf.PI);
				newSprite.setBorderPos(x, y, x * tileSize - borderInset, 
					y * tileSize + tileSize + borderInset, SpriteTileScript.BorderSide.NANITE, totalScrollPix);
			}
		}		
	}
	
	/// <summary>
	/// Applies the crumble animation, always the A frames at the -20 frame time, and marks the
	/// sprite as crumbling so the sweep in update can empty the tile once it finishes. A
	/// largeTileRow of 0, 1 or 2 turns it π/2, π or 3π/2; other rows leave it unturned.
	/// </summary>
	public void setCrumbleTile(SpriteTileScript newSprite, Tile thisTile, int x, int y, Vector2 totalScrollPix)
	{
		int crumbType = thisTile.type - (-20);
		
		int crumbRotType = thisTile.largeTileRow;
		
		int randVal = (int)Mathf.Floor(3f * thisTile.randVal);
		
		newSprite.setAnimatedSprite(crumbleSpriteIdsA, animationTimes[-20+isAnimatedOffset], -20);
		newSprite.setCrumble();
		
		if (crumbRotType == 0)
		{
			newSprite.setRotation(Mathf.PI/2);	
		}
		
		if (crumbRotType == 1)
		{
			newSprite.setRotation(Mathf.PI);	
		} 
		
		if (crumbRotType == 2)
		{
			newSprite.setRotation(Mathf.PI*3/2);	
		} 
	}

	/// <summary>
	/// Returns a sprite tile that is already linked at the front of spriteTiles, so callers only
	/// need to set its sprite and position.
	/// </summary>
	public SpriteTileScript getNewSpriteTile ()
	{
		// Object pooling...
		
		SpriteTileScript newSpriteTile = null;
		
		// Inactive tiles come first because their GameObjects are still enabled.
		if (innactiveSpriteTiles.Count > 0)
		{
			// Get one from our innactive list...
			LinkedListNode<SpriteTileScript> spriteNode;
			spriteNode = innactiveSpriteTiles.RemoveFromHead();
			newSpriteTile = spriteNode.Value;
		}
		else if (deactivatedSpriteTiles.Count > 0)
		{
			LinkedListNode<SpriteTileScript> spriteNode;
			spriteNode = deactivatedSpriteTiles.RemoveFromHead();
			newSpriteTile = spriteNode.Value;
			// Deactivated tiles were disabled when pooled, so they must be re-enabled.
			newSpriteTile.gameObject.SetActive(true);
		}
		else
		{
			// Both pools are empty, so a new tile is made, parented here and given its node.
			GameObject obj = Instantiate(spriteTilePrefab, new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0)) as GameObject;
			obj.transform.parent = this.transform;
			
			newSpriteTile = obj.GetComponent<SpriteTileScript>();
			newSpriteTile.setNode();
		}	
		
		// reset runs whatever the source, so a reused tile does not keep the previous tile's
		// state.
		newSpriteTile.reset();
		
		
		// Adding the node here makes every fetched tile visible to the sweep and to scroll
		// straight away.
		spriteTiles.AddFirst(newSpriteTile.Node);
		
		return newSpriteTile;
	}
	
	
	// Interact with individual tiles...
	private void updateTile(Tile thisTile, int x, int y)
	{
		// Black holes pull the player toward the tile centre every frame, with largeTileCol passed
		// through.
		if (thisTile.type == -3)
		{
			player.applyBlackHoleForce(x * tileSize + tileSize/2, y * tileSize + tileSize/2, thisTile.largeTileCol);
		}
		
		// Once the shared bouncer window has passed, the tile reverts to 52 and is flagged, so the
		// next sweep swaps its sprite back to bouncerSpriteIds[0].
		if (thisTile.type == 53 && Time.time >= bouncerStartTime + bouncerTime)
		{
			thisTile.type = 52;
			thisTile.checkSprite = true;
		}
	}
	
	/// <summary>
	/// Names are numbered row-major: in a 3-wide piece, column 2 of row 1 is name + 5.
	/// </summary>
	private void loadLargeGroundTileSet(string name, int tileWidth, int tileHeight, int idNum, tk2dSprite sampleSprite)
	{
		for (int i = 0; i < tileWidth; i++)
		{
			for (int j = 0; j < tileHeight; j++)
			{
				int offsetId = (i) + (j * tileWidth);					
				// Stored as [idNum, column, row], the same order getTileSpriteID reads with
				// largeTileCol and largeTileRow.
				largeGroundTileSprites[idNum, i, j] = sampleSprite.GetSpriteIdByName(name + offsetId);
			}
		}
	}
	
	
	/// <summary>
	/// Shifts every active sprite by x, y. Pooled tiles are left alone; they get a new position
	/// when they are next used.
	/// </summary>
	public void scroll(int x, int y)
	{
		LinkedListNode<SpriteTileScript> curSpriteNode = spriteTiles.First;
		
		while (curSpriteNode != null)
		{
			curSpriteNode.Value.scroll(x, y);
		
			curSpriteNode = curSpriteNode.Next;
		}		
		
	}
	
	
	public int SpriteTileSize
	{
		get{ return spriteTileSize; } 
		set{ spriteTileSize = value; }
	}
	
	public int TileSize
	{
		get{ return tileSize; } 
		set{ tileSize = value; }
	}
	
	public bool IPad1
	{
		get{ return iPad1; } 
		set{ iPad1 = value; }
	}

	public bool Paused
	{
		get{ return paused; } 
		set{ paused = value; }
	}
	
	public bool ShowingFrontMenu
	{
		get{ return showingFrontMenu; } 
		set{ showingFrontMenu = value; }
	}
	
	public GameObject GameCamera
	{
		get{ return gameCamera; } 
		set{ gameCamera = value; }
	}
	
	public tilePos HighScoreDrawRoom
	{
		get{ return highScoreDrawRoom; } 
		set{ highScoreDrawRoom = value; }
	}
	
	/// <summary>
	/// updateTile measures the 0.5 s bouncer window from this value for all bouncers at once.
	/// </summary>
	public float BouncerStartTime
	{
		get{ return bouncerStartTime; } 
		set{ bouncerStartTime = value; }
	}
	
	public float ShakeThisFrame
	{
		get{ return shakeThisFrame; } 
		set{ shakeThisFrame = value; }
	}
	
	/// <summary>
	/// Expose the active list and the pools directly; any caller that moves nodes must keep each
	/// node in only one of them.
	/// </summary>
	public LinkedList<SpriteTileScript> SpriteTiles
	{
		get{ return spriteTiles; } 
		set{ spriteTiles = value; }
	}
	
	public Deque<LinkedListNode<SpriteTileScript>> InnactiveSpriteTiles
	{
		get{ return innactiveSpriteTiles; } 
		set{ innactiveSpriteTiles = value; }
	}

	public Deque<LinkedListNode<SpriteTileScript>> DeactivatedSpriteTiles
	{
		get{ return deactivatedSpriteTiles; } 
		set{ deactivatedSpriteTiles = value; }
	}
}
