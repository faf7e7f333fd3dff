/*
 * Runs a play session of a room-by-room runner chased by a worm. Start wires sound, map, player,
 * worm, sprites, HUD and missions together, allocates a 288 by 288 tile grid of 24 by 24 rooms (12
 * tiles each), loads saved progress and calls resetGame. Update turns input into player moves,
 * advances worm and player, settles coins, items, bombs, deaths, warps and area changes, then
 * recycles grid edges so the player's room drifts back to the centre. killPlayer offers a paid
 * revive or ends the run, saving bests and chaining the unlock, mission and end screens. Coins
 * cycle through the freeCoins pool.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
	// debug
	public bool usingWorm;
	/// <summary>
	/// showDebug is passed to the player, makes the lava and spike checks in Update skip the death
	/// start, and makes scroll return without shifting anything.
	/// </summary>
	public bool showDebug;
	public bool skipTutorial;
	public bool forceTutorial;
	
	public bool debugForceTrialMode;
	
	public bool allowDebugCommands;
	
	/// <summary>
	/// Static so other scripts can read it without a reference; checkControllers sets it true when
	/// any joystick name is reported and false when none are, except for the one name it returns
	/// early on, which leaves the previous value.
	/// </summary>
	public static bool useGamePad;
	/// <summary>
	/// When true, loadPlayerData ignores PlayerPrefs and savePlayerData returns before writing, so
	/// each session starts from zeroed bests and nothing is kept.
	/// </summary>
	public static bool turnOffSaves;
			
	public bool mobileBuild;
	public float mobileFieldOfView;
	public int mobileGridDrawReducX;
	public int mobileGridDrawReducY;
	public float mobileGUIZoom;
	
	/// <summary>
	/// When true, Start forces the worm on and printMap returns before building anything.
	/// </summary>
	private bool publicRelease;
	
	/// <summary>
	/// When true, loadPlayerData overrides the lifetime distance with 99999 and raises areaCount[4]
	/// to at least 3, after any saved values have been read.
	/// </summary>
	private bool startUnlocked;
	
	/// <summary>
	/// Chosen by checkControllers from the first joystick name: false for one specific name and
	/// true for every other name.
	/// </summary>
	public static bool useXboxMapping = true;

	public GameObject itemFlashPrefab;
	public GameObject introTextPrefab;
	public GameObject confettiPrefab;
	public GameObject deathTextPrefab;
	public GameObject deathTextAnchor;
	public GameObject missionNotificationBoxPrefab;
	public GameObject escapePodPrefab;
	
	public GameObject coinSpriteHolder;
	public GameObject freeCoinPrefab;
	
	public GameObject finishedAllMissionsScreen;
	
	public GameObject hudAnchorLeft;
	public GameObject hudItemAnchor;
		
	public GameObject gameCamera;
	
	private tk2dCamera spriteCamera;
		
	private tk2dCamera GUICam;
	
	private float camScale;
	
	/// <summary>
	/// Found by name in Start. It carries state across scene loads (welcome-picture flag, last run
	/// results for the store return, costumes, lifetime coins, trial flag, controller count), and
	/// its saveInfo runs alongside the PlayerPrefs save.
	/// </summary>
	private InfoHolder infoHolder;
	
	private bool onGameScene;
		
    private UnlockManager unlockManager = new UnlockManager();
	
	public pauseScreenScript pauseScreen;
	
	public GameObject reviveScreenObject;
	
	public GameObject endScreenObject;
	
	public GameObject unlockDisplayObject;
	
	public MissionEndScreenScript missionEndScreen;
	
	// welcome pic 
	public Texture welcomePicMobile; 
	public Texture welcomePicWindows;
	private float welcomePicTimer;
	
	// kickstarter stuff
	public tk2dButton introStoreButton;
	private tk2dSlicedSprite introStoreButtonSprite;
	private int normalButtonSpriteID;
	private int selectedButtonSpriteID;
	
	// player character prefabs
	public GameObject playerNormBodySpriteObject;
	public GameObject playerNormHeadSpriteObject;
	
	public GameObject playerAstronautBodySpriteObject;
	public GameObject playerAstronautHeadSpriteObject;
	
	public GameObject playerCowboyBodySpriteObject;
	public GameObject playerCowboyHeadSpriteObject;
	
	public GameObject playerNinjaBodySpriteObject;
	public GameObject playerNinjaHeadSpriteObject;
	
	public GameObject playerUltraBodySpriteObject;
	public GameObject playerUltraHeadSpriteObject;
	
	public GameObject playerWormHeadSpriteObject;
		
	/// <summary>
	/// Separate grid object owned here; Start hands it the start room, sprite manager and unlock
	/// manager, and every scroll, reset, pathway build and area change goes through it.
	/// </summary>
	private MapManager mapManager = new MapManager();
	
	/// <summary>
	/// Deque of columns, each a deque of tiles, indexed grid[x][y] with y growing downward. scroll
	/// pops a whole column or row of tiles off one end, clears it and pushes it on the other end,
	/// so tiles are recycled rather than reallocated. 288 tiles over 24 rooms gives 12 tiles per
	/// room, the factor used everywhere room and tile coordinates are converted.
	/// </summary>
	private Deque<Deque<Tile>> grid = new Deque<Deque<Tile>>();
	
	/// <summary>
	/// One RoomTile per 12 by 12 tile room, indexed roomGrid[x][y] and recycled by scroll in step
	/// with grid. Its mapInfo flags (exits, used, explored, on screen) drive path following and
	/// visibility; its gameInfo flags drive signs, arrows, darkness, scoring and the intro end.
	/// </summary>
	private Deque<Deque<RoomTile>> roomGrid = new Deque<Deque<RoomTile>>();
	
	private Player player = new Player();
	
	private Worm worm = new Worm();
	
	/// <summary>
	/// Tile under the camera, recomputed each Update from cameraPos divided by tileSize; the drawn
	/// tile window is this tile plus or minus gridDrawDistX and gridDrawDistY.
	/// </summary>
	private tilePos cameraTile = new tilePos();
		
	private bool retina;
	private bool iPadRetina;
	private bool iPad;
	private bool iPhone5;
	private bool iPad1;
	
			
	private int tileSize;
	/// <summary>
	/// Derived in Start as tileSize / 24, so 1.0 at the fixed tileSize of 24; bomb shake range,
	/// screen shake and tombstone spacing are multiplied by it.
	/// </summary>
	private float retinaAdjust;  // shrink factor for when drawing on a retina screen
	
	private int gameFPS;
	
	private bool isKickStarterDonor;
	
	/// <summary>
	/// darkRoomAlpha rises toward 1 while inDarkRoom (outside game over) and falls toward 0
	/// otherwise at darkRoomFadeSpeed per second, so at 4.0 a full fade takes a quarter second.
	/// OnGUI draws darkRoomPic over the screen at this alpha.
	/// </summary>
	private float darkRoomAlpha;
	public Texture darkRoomPic;
	private float darkRoomFadeSpeed = 4.0f;
	private float darkRoomBackgroundAlpha;
	private bool inDarkRoom;
	
	// input
	private float speedForSwipe;
	/// <summary>
	/// Eight ascending angle boundaries in radians, filled in Start. touchMoved places a swipe's
	/// atan2 angle between neighbouring entries to pick one of eight direction indices; the span
	/// below the first entry or at or above the last wraps across ±π.
	/// </summary>
	private float[] angleDivider = new float[8];
	/// <summary>
	/// Per-touch state for up to ten finger ids: newSwipe lets each touch fire at most one swipe
	/// until its next touchDown, and lastFingerPos holds the previous sample for the per-event
	/// movement test.
	/// </summary>
	private bool[] newSwipe = new bool[10];
	private Vector2[] lastFingerPos = new Vector2[10];
		
	/// <summary>
	/// fingerStart is written on touchDown; fingerDownTime is the touch's start time, which
	/// touchMoved pushes earlier on every move so touchUp's 0.5 second tap window becomes harder to
	/// meet after dragging.
	/// </summary>
	private Vector2[] fingerStart = new Vector2[10];
	private float[] fingerDownTime = new float[10];
	private float maxTimeForTap;
	
	
	[System.NonSerialized]
	public SoundManager SM;
	
	/// <summary>
	/// String state compared throughout: "game" while running and "gameOver" after killPlayer, plus
	/// "nameEntry", "credits", "store" and "controller" checked by Update and touchMoved. resetGame
	/// and revivePlayer return it to "game".
	/// </summary>
	private string gameState;
	
	/// <summary>
	/// Half-size of the drawn tile window in tiles, recomputed each Update from the screen size,
	/// camScale, tileSize and curGameScale.
	/// </summary>
	private int gridDrawDistX;
	private int gridDrawDistY;
	
	/// <summary>
	/// Tile bounds of the visible window. They can fall below 0 or above GRID_W - 1, so callers
	/// divide by 12 and clamp before indexing roomGrid.
	/// </summary>
	private int gridStartX;
	private int gridStartY;
	private int gridEndX;
	private int gridEndY;
	
	/// <summary>
	/// 288 tiles each way equals ROOMS_W times 12, the room width in tiles written as a literal 12
	/// across this class.
	/// </summary>
	private static int GRID_W = 288;
	private static int GRID_H = 288;
	
	private static int ROOMS_W = 24;
	private static int ROOMS_H = 24;
	
	/// <summary>
	/// Length of the descending bestDistances table, saved as the keys BEST_DISTANCE_0 through
	/// BEST_DISTANCE_19.
	/// </summary>
	private static int NUM_DIST_TO_SAVE = 20;
	
	
	private Vector2 cameraPos;
		
	/// <summary>
	/// Centre room (12, 12); each room change away from it scrolls the grid one room back toward
	/// this index.
	/// </summary>
	private tilePos startRoom;
	
	/// <summary>
	/// gameScale is fixed at 1.0; each Update copies it into gameScaleTarget, and curGameScale,
	/// which divides the draw distance, is set equal to the target on reset.
	/// </summary>
	private float gameScale;
	private float curGameScale;
	private float gameScaleTarget;
	private float gameScaleXeno;
	
	/// <summary>
	/// distance counts scoring rooms entered this run, distanceThisArea the same since the last
	/// area change, and totalDistance the sum over finished runs, added in killPlayer and saved.
	/// </summary>
	private int distance;
	private int totalDistance;
	private int distanceThisArea;
	private int standardDistancePerArea;  // set a default amount of squares that can be traveled between warps, this gets scaled
	/// <summary>
	/// Threshold tested when the worm path accepts a new room; it is halved in area 1 and replaced
	/// by 0 in area 0 once the intro is done.
	/// </summary>
	private int distancePerArea;
	
	/// <summary>
	/// coinsCollected is this run's total and pays for revives; adjustedTotalCoins is recomputed
	/// each Update as infoHolder.TotalCoins plus purchasedCoins.
	/// </summary>
	private int coinsCollected;
	private int adjustedTotalCoins;
	private int coinsSpent;
	private int purchasedCoins;
	
	public int TileSize
	{
		get { return tileSize; }
		set { tileSize = value; }
	}
	
	/// <summary>
	/// Kept in descending order by killPlayer; index 0 is the best run and gates the tutorial and
	/// the confetti.
	/// </summary>
	private int[] bestDistances = new int[NUM_DIST_TO_SAVE];
	private string[] bestDistancesNames = new string[NUM_DIST_TO_SAVE];
	private int bestCoins;
	private bool hasBeatenGame;
	
	
	/// <summary>
	/// Coins released by breakOpenGiantCoin (30) and the value of any non-gold coin (5), both set
	/// in Start.
	/// </summary>
	private int numCoinsInGiantCoin;
	private int blueCoinValue;
	

	// pause stuff
	private bool paused;
	private bool tapCanPause;
	public bool Paused
	{
		get { return paused; }
		set { paused = value; }
	}
	
	// revive 
	private int numCoinsToRevive;
	/// <summary>
	/// numCoinsToRevive is the cost of the next revive, (numRevivesThisRun + 1) * 75 via
	/// setNextReviveNum: 75 for the first, 150 for the second, 225 for the third.
	/// </summary>
	private int numRevivesThisRun;
	public int NumCoinsToRevive { get { return numCoinsToRevive; } set { numCoinsToRevive = value; } }
	public int NumRevivesThisRun { get { return numRevivesThisRun; } set { numRevivesThisRun = value; } }
	
	
	// death stuff
	private GameObject deathTextObject;
	
	// item stuff
	private Item curItem;
	/// <summary>
	/// The single held item. Picking up another destroys the old sprite first, and it is cleared
	/// when its TimeLeft reaches 0, when a drill run ends, or on death.
	/// </summary>
	public Item CurItem { get { return curItem; } set { curItem = value; } }
	/// <summary>
	/// Worm stun seconds, screen shake seconds and shake pixels applied once the worm finishes
	/// eating a bomb.
	/// </summary>
	private float bombStunTime;
	private float bombShakeTime;
	private	int bombShakeRange;
	
	// bombs
	private System.Collections.Generic.List<Bomb> bombs = new System.Collections.Generic.List<Bomb>();
	public System.Collections.Generic.List<Bomb> Bombs { get { return bombs; } set { bombs = value; } }
	
	
	// magnet coins
	private System.Collections.Generic.List<Coin> magnetCoins = new System.Collections.Generic.List<Coin>();
	/// <summary>
	/// Coins flying in world space toward the player: magnet pulls, advanced drill coins and giant
	/// coin bursts. When one reports collectMe it is set up again on the GUI layer and moved to
	/// hudCoins instead of going back to the pool.
	/// </summary>
	public System.Collections.Generic.List<Coin> MagnetCoins { get { return magnetCoins; } set { magnetCoins = value; } }
	
	/// <summary>
	/// Coins flying on the GUI layer to hudManager.CoinPos; on arrival they return to freeCoins and
	/// RemoveAll(isCoinDead) drops them from this list.
	/// </summary>
	private System.Collections.Generic.List<Coin> hudCoins = new System.Collections.Generic.List<Coin>();
	public System.Collections.Generic.List<Coin> HudCoins { get { return hudCoins; } set { hudCoins = value; } }
	
	

	/// <summary>
	/// Sum of the values of coins still in flight to the HUD: raised as each HUD coin spawns,
	/// lowered when it lands, zeroed in resetGame.
	/// </summary>
	private int valueOfHudCoins;
	public int ValueOfHudCoins { get { return valueOfHudCoins; } set { valueOfHudCoins = value; } }

	/// <summary>
	/// Pool of inactive Coin objects reused by getFreeCoin; Start seeds it with 50 and resetGame
	/// returns every coin still in flight to it.
	/// </summary>
	private Deque<Coin> freeCoins = new Deque<Coin>();
	public Deque<Coin> FreeCoins { get { return freeCoins; } set { freeCoins = value; } }
	
	// jump excitement stuff
	private float jumpDisplayVal;
	public float JumpDisplayVal {
		
		get { return jumpDisplayVal; }
		set { jumpDisplayVal = value; }
		
	}

	
	
	// end screen
	public EndScreen endScreen;
	
	
	
	// special worm stuff
	
	private int wormEndGameStunTime;
	
	// front menu
	private bool showingFrontMenu;
	public bool ShowingFrontMenu { get { return showingFrontMenu; } set { showingFrontMenu = value; } }
	
	
	private FrontMenu frontMenu;
	
	
	
	
	// tombstone stuff
	private System.Collections.Generic.List<Tombstone> tombstones = new System.Collections.Generic.List<Tombstone>();
	
	// confetti;
	private bool usedConfetti;
	public bool UsedConfetti { get { return usedConfetti; } set { usedConfetti = value; } }
		
	/// <summary>
	/// If the best distance is under this (10), resetGame marks confetti as used, so beating a very
	/// short record doesn't set it off.
	/// </summary>
	private int minRoomsForConfetti;
	
	// hud high score stuff
	private tilePos highScoreDrawRoom = new tilePos();
	
	// transition and shake
	private float transitionTargetAlpha;
	/// <summary>
	/// transitionAlpha jumps to 255 on a warp and eases toward transitionTargetAlpha each frame,
	/// keeping transitionXeno (0.8) of its value: 255, 204, 163.2 and so on.
	/// </summary>
	private float transitionAlpha;
	private float transitionXeno;
	/// <summary>
	/// While shakeTimer counts down, shakeRange is added on top of the worm's own ShakeAmount when
	/// the camera is placed.
	/// </summary>
	private float shakeTimer;
	private float shakeRange;
	
	// stats
	private int numWarpsUsed;
	public int NumWarpsUsed { get { return numWarpsUsed; } set { numWarpsUsed = value; } }
	
	private int bombsEaten;
	public int BombsEaten { get { return bombsEaten; } set { bombsEaten = value; } }
	
	private int giantCoinsSmashed;
	public int GiantCoinsSmashed { get { return giantCoinsSmashed; } set { giantCoinsSmashed = value; } }
	
	private int magnetCoinsActivated;
	public int MagnetCoinsActivated { get { return magnetCoinsActivated; } set { magnetCoinsActivated = value; } }
	
	private int blueCoinsCollected;
	public int BlueCoinsCollected { get { return blueCoinsCollected; } set { blueCoinsCollected = value; } }
	
	private int drillCoinsCollected;
	public int DrillCoinsCollected { get { return drillCoinsCollected; } set { drillCoinsCollected = value; } }
	
	private int numLavaDeath;
	public int NumLavaDeath { get { return numLavaDeath; } set { numLavaDeath = value; } }
	
	private int numSpikeDeath;
	public int NumSpikeDeath { get { return numSpikeDeath; } set { numSpikeDeath = value; } }
	
	private int numWormDeath;
	public int NumWormDeath { get { return numWormDeath; } set { numWormDeath = value; } }
	
	/// <summary>
	/// Indexed by mapManager.CurArea, so areas 0 to 5; raised on every killPlayer call and zeroed
	/// by resetGame.
	/// </summary>
	private int[] numDeathsInArea = new int[6];
	public int[] NumDeathsInArea { get { return numDeathsInArea; } set { numDeathsInArea = value; } }
	
	private int numTimesSpatOut;
	public int NumTimesSpatOut { get { return numTimesSpatOut; } set { numTimesSpatOut = value; } }
	
	public bool HasBeatenGame { get { return hasBeatenGame; } set { hasBeatenGame = value; } }
	
	// dust 
	private System.Collections.Generic.List<DustCloud> dust = new System.Collections.Generic.List<DustCloud>();
	
	// lava sparks
	private System.Collections.Generic.List<LavaSpark> lavaSparks = new System.Collections.Generic.List<LavaSpark>();
	
	public InfoHolder InfoHolder
	{
		get { return infoHolder; }
		set { infoHolder = value; }
	}
	
	public UnlockManager UnlockManager
	{
		get { return unlockManager; }
		set { unlockManager = value; }
	}
	
	public float DarkRoomAlpha
	{
		get { return darkRoomAlpha; }
		set { darkRoomAlpha = value; }
	}
	
	public float DarkRoomFadeSpeed
	{
		get { return darkRoomFadeSpeed; } 
		set { darkRoomFadeSpeed = value; }
	}
	
	public float DarkRoomBackgroundAlpha
	{
		get { return darkRoomBackgroundAlpha; }
		set { darkRoomBackgroundAlpha = value; }
	}
	
	public MapManager MapManager
	{
		get { return mapManager; }
		set { mapManager = value; }
	}
	
	public Player Player
	{
		get { return player; }
		set { player = value; }
	}
	
	public Worm Worm
	{
		get { return worm; }
		set { worm = value; }
	}
	
	public string GameState
	{
		get { return gameState; }
		set { gameState = value; }
	}
	
	public int Distance {
		
		get { return distance; }
		set { distance = value; }
	}
	
	public int TotalDistance {
		
		get { return totalDistance; }
		set { totalDistance = value; }
		
	}
	
	public int[] BestDistances
	{
		get { return bestDistances; }
		set { bestDistances = value; }
	}
	
	public Deque<Deque<Tile>> Grid
	{
		get { return grid; }
		set { grid = value; }
	}
	
	public Deque<Deque<RoomTile>> RoomGrid
	{
		get { return roomGrid; }
		set { roomGrid = value; }
	}
	
	
	
	public MissionManager MM { get { return mm; } set { mm = value; } }
	private MissionManager mm;
	
	public int CoinsCollected
	{
		get { return coinsCollected; }
		set { coinsCollected = value; }
	}
	
	public int AdjustedTotalCoins
	{
		get { return adjustedTotalCoins; }
		set { adjustedTotalCoins = value; }
	}

	public int BestCoins
	{
		get { return bestCoins; }
		set { bestCoins = value; }
	}
	
	public int BlueCoinValue
	{
		get { return blueCoinValue; }
		set { blueCoinValue = value; }
	}

	
	/// <summary>
	/// With the welcome picture up, the world keeps updating for numSecBeforeWelcomePic seconds;
	/// touchUp can dismiss the picture only once Time.time passes that plus
	/// minTimeWelcomePicOnScreen, 1.4 s with the values set in Start.
	/// </summary>
	private float numSecBeforeWelcomePic;
	private float minTimeWelcomePicOnScreen;

	// worm spawn
	private int startFrameNum;

	// SpriteManager
	public SpriteManager spriteManager;
	
	
	/// <summary>
	/// Accumulated grid shift: totalScroll in tiles, 12 per room scrolled, and totalScrollPix in
	/// pixels, 12 * tileSize (288) per room. Grid positions become sprite positions by subtracting
	/// these.
	/// </summary>
	Vector2 totalScroll;
	Vector2 totalScrollPix;
	
	public Vector2 TotalScroll
	{
		get { return totalScroll; }
		set { totalScroll = value; }
	}
	
	public Vector2 TotalScrollPix
	{
		get { return totalScrollPix; }
		set { totalScrollPix = value; }
	}
	
	// hud manager
	public HUDscript hudManager;
	
	public float CamScale
	{
		get { return camScale; }
		set { camScale = value; }
	}
	
	private float minDistBetweenTombstones;
	
	public bool InDarkRoom
	{
		get { return inDarkRoom; }
		set { inDarkRoom = value; }
	}
	
	
	private bool getting10BestScores;
	private bool gettingFriendsScores;
	private bool gettingOtherScores;
	private int playerRankAtStartUp;

	
	public EndGameAward endGameAward;
	
	private AchievementManager AM;
	


	// Mission Alert
	public MissionAlert missionAlert;
	
	private bool showMissions = true;
	
	// input
	public InputHelper inputHelper;
	
	public GameObject controllerNotificationPopUpPrefab;
		
	public TrialPopUp trialPopUp;
	public TrialModeTextScript trialText;
	
	/// <summary>
	/// Time.deltaTime cached at the top of the frame and passed to the player, coin and sound
	/// updates.
	/// </summary>
	private float deltaTime;
	
	/// <summary>
	/// Order matters here: infoHolder and SM are looked up before anything reads them, tileSize
	/// reaches every subsystem before its setup, mm exists before setMissions and resetGame (which
	/// calls mm.resetRound), SM.setup precedes loadPlayerData because loading toggles its mute
	/// state, and both grids are allocated before resetGame clears them.
	/// </summary>
	void Start () 
	{
		infoHolder = GameObject.Find("infoHolder").GetComponent("InfoHolder") as InfoHolder;
		
		// Trial mode is the platform trial check or the debug override; Update repeats this check
		// on every frame whose state isn't "game".
		infoHolder.InTrialMode = TrialCheck.GetIsTrial() || debugForceTrialMode;
		trialText.settup(infoHolder);
		
		SM = GameObject.Find("audioPlayer").GetComponent("SoundManager") as SoundManager;
		
		checkControllers();
		
		onGameScene = true;
		if (publicRelease)
		{
			usingWorm = true;
		}
		
		retina = true;
		iPad = false;
		iPadRetina = false;
		iPhone5 = false;
		iPad1 = false;
		
		tileSize = 24;
		
		gameFPS = 45;

		// tileSize 24 gives retinaAdjust 1.0, so the scaled pixel values below come out as 30 for
		// both shakes and 300 for tombstone spacing.
		retinaAdjust = 1.0f * tileSize / 24.0f;
		
		player.TileSize = tileSize;
		worm.TileSize = tileSize;
		mapManager.TileSize = tileSize;
		spriteManager.TileSize = tileSize;
		
		player.IPad1 = iPad1;
		spriteManager.IPad1 = iPad1;
		
		
		spriteCamera = gameCamera.GetComponent("tk2dCamera") as tk2dCamera;
		GUICam = GameObject.Find("cameraGUI").GetComponent("tk2dCamera") as tk2dCamera;
		
		if (mobileBuild)
		{
			spriteCamera.CameraSettings.fieldOfView = mobileFieldOfView;
			GUICam.ZoomFactor = mobileGUIZoom;
		}
		
		// Ratio of the sprite camera's native height to the real screen height: a native 640 on a
		// 1280-pixel-high screen gives 0.5. Screen pixels times camScale give game pixels, and
		// OnGUI divides texture sizes by it.
		camScale = (1.0f * spriteCamera.nativeResolutionHeight) / Screen.height;
			
		hudManager.setup(this, spriteManager.gameSpritePrefab);
		
		// A swipe needs at least 15 screen pixels between two consecutive move samples;
		// maxTimeForTap (0.2 s) is the unit touchMoved uses to push a touch's start time back.
		speedForSwipe = 15.0f;
		maxTimeForTap = 0.2f;
	
		// there are 8 slots
		angleDivider[0] = -2.83f;
		// Boundaries rise from -2.83 to 2.82 radians. Because touchMoved negates the y change, an
		// upward swipe lands near -π/2 (-1.57), inside [-1.96, -1.26), index 0; indices then run
		// clockwise, with 2 covering 0 (rightward), 4 covering π/2 (downward) and 6 wrapping
		// across ±π (leftward). The sectors differ in width.
		angleDivider[1] = -1.96f;
		angleDivider[2] = -1.26f;
		angleDivider[3] = -0.65f;
		angleDivider[4] = 0.17f;
		angleDivider[5] = 1.18f;
		angleDivider[6] = 2.16f;
		angleDivider[7] = 2.82f;
		
		SM.setup();
		
		
		// Start room is the centre of the 24 by 24 room grid, (12, 12).
		startRoom = new tilePos(ROOMS_W / 2, ROOMS_H / 2);
		mapManager.setup(startRoom, iPad, AM, spriteManager, this, unlockManager);
		
		mapManager.GridStartX = gridStartX;
		mapManager.GridStartY = gridStartY;
		mapManager.GridEndX = gridEndX;
		mapManager.GridEndY = gridEndY;
	
		unlockManager.setup(this, endGameAward, mapManager, SM, unlockDisplayObject, infoHolder, finishedAllMissionsScreen);
		
		player.setup(startRoom, SM, dust, AM);
		player.ShowDebug = showDebug;
		// The plain costume is used only to build the first sprite set; resetGame rebuilds the
		// sprites from infoHolder's chosen head and body.
		createPlayerSprites(InfoHolder.CostumeType.COSTUME_NORM, InfoHolder.CostumeType.COSTUME_NORM);
				
		player.SpriteControl.setup();
	
		GameObject drillSprite = Instantiate(spriteManager.gameSpritePrefab, new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0)) as GameObject;
		player.SpriteControl.setDrillSprite(drillSprite);
		
		worm.setup(startRoom, player, SM);
		
		gameScale = 1.0f;
		gameScaleXeno = 0.90f;
		curGameScale = gameScale;
		
		spriteManager.setup(grid, roomGrid, player, tombstones, dust, lavaSparks);
		spriteManager.GameCamera = gameCamera;
		
		spriteManager.HighScoreDrawRoom = highScoreDrawRoom;
		player.PlayerNodeSprites = spriteManager.playerNodeSprites;
		
		// TotalNumMissions counts current, completed and new missions after setMissions has
		// registered the uncompleted ones, then checkForNewMissions runs on that set.
		mm = new MissionManager(this, missionAlert, spriteManager.SpriteTileSize, SM);
		setMissions();
		mm.TotalNumMissions = mm.CurMissions.Count + mm.CompletedMissions.Count + mm.NewMissions.Count;
		mm.checkForNewMissions();
		
		// welcome pic
		numSecBeforeWelcomePic = 1.0f;
		minTimeWelcomePicOnScreen = 0.4f;
		
		endGameAward.setup();
		coinsCollected = 0;
		
		wormEndGameStunTime = gameFPS * 10 * 0 ;
		
		hasBeatenGame = false;

		
		// Runs after SM.setup because it toggles sound mutes to match the save; the hasBeatenGame
		// it reads is then passed to mapManager and may swap the award hints.
		loadPlayerData();
		
		mapManager.HasBeatenGame = hasBeatenGame;
		if (hasBeatenGame)
		{
			endGameAward.swapHintsForGameBeaten();
		}
		// Unlocks are re-derived from the loaded lifetime distance before the first round starts.
		unlockManager.checkUnlocksAfterLoad(totalDistance);
		
		numCoinsInGiantCoin = 30;
		blueCoinValue = 5;
		
		// forceNew makes each call build a new coin instead of drawing from the pool it is
		// filling; each of the 50 is hidden and pushed onto freeCoins.
		for (int i=0; i < 50; ++i)
		{
			Coin coin = getFreeCoin(true);
			coin.SpriteObject.SetActive(false);
			
			freeCoins.AddToHead(coin);
		}
		
		
		minRoomsForConfetti = 10;
		
		bombStunTime = 5.0f;
		bombShakeTime = 0.3f;
		
		// 30 * retinaAdjust is 30 pixels at tileSize 24, truncated to int.
		bombShakeRange = (int)(30 * retinaAdjust);
		
		
		standardDistancePerArea = 125;
		distancePerArea = standardDistancePerArea;
		
		
		transitionXeno = 0.8f;
		
		shakeRange = 30 * retinaAdjust;
		
		minDistBetweenTombstones = 300 * retinaAdjust;
		
		
		// Allocates 288 columns of 288 tiles, 82,944 Tile objects, once; after this the class only
		// clears and recycles them.
		for (int i = 0; i < GRID_W; ++i)
		{
			grid.AddToTail(new Deque<Tile>());
			for (int j = 0; j < GRID_H; ++j)
			{
				grid[i].AddToTail(new Tile());
			}
		}
		
		for (int i = 0; i < ROOMS_W; ++i)
		{
			roomGrid.AddToTail(new Deque<RoomTile>());
			for (int j = 0; j < ROOMS_H; ++j)
			{
				roomGrid[i].AddToTail(new RoomTile());
			}
		}
		
		
		// The first round is set up here; false is only forwarded to mapManager.reset.
		resetGame(false);
	
		welcomePicTimer = 0;
	
		// showingFrontMenu mirrors the welcome-picture flag that infoHolder carries across scene
		// loads.
		showingFrontMenu = infoHolder.ShowingWelcomePic;
		
		// kickstarter
		introStoreButtonSprite = introStoreButton.GetComponent<tk2dSlicedSprite>();
		// The two sprite ids let Update flip the intro store button between its normal and
		// highlighted look with pad or keyboard input.
		normalButtonSpriteID = introStoreButtonSprite.GetSpriteIdByName("BUTTON_HEAVY_UP");
		selectedButtonSpriteID = introStoreButtonSprite.GetSpriteIdByName("BUTTON_HEAVY_SELECTED_UP");
	
		
		// hack for now
		if (Time.frameCount > 2 && !infoHolder.ShowingWelcomePic)
		{
			// Start running after the first two frames with no welcome picture is taken as the
			// return from the store scene, so the saved game-over state is rebuilt.
			setupOnStoreReturn();
		}
		else if (mapManager.IntroDone)
		{
			// Otherwise, once the intro is done, footsteps and music stay silent behind the
			// welcome picture until clearWelcomePic starts the music.
			SM.timeBetweenFootsteps = 99999.0f;
			SM.setMusicPlaying(false, false);
		}	
	}
	

	/// <summary>
	/// Rebuilds the game-over screen after returning from the store. killPlayer with revive off
	/// runs on the round resetGame just set up, where distance and coins are 0, so nothing is
	/// banked twice; the end screen is then filled from the distance, coins and cause goToStore
	/// saved in infoHolder. The player is shifted 2000 pixels right and the intro store button
	/// destroyed.
	/// </summary>
	private void setupOnStoreReturn()
	{
		player.UsingGamepadOrKeyboard = infoHolder.UsedKeyboardOrGamepadInStore;
		killPlayer(infoHolder.LastDeathCause, false);
		player.Pos += new Vector2(2000.0f, 0.0f);
		showingFrontMenu = false;
		endScreenObject.GetComponent<EndScreen>().reset(infoHolder.LastDist, infoHolder.LastCoinsCollected, infoHolder);
		
		Destroy(introStoreButton.gameObject);
		
		GameObject.Find("endGameAward").SendMessage("setDoubleReset");
	}
	
	/// <summary>
	/// Draws the immediate-mode overlays in order: the welcome picture, the dark-room cover, then
	/// the transition flash, which is skipped while paused or while the welcome picture shows.
	/// </summary>
	private void OnGUI()
	{
		if (infoHolder.ShowingWelcomePic)
		{
			if (mobileBuild)
			{
				// Centred and scaled by 1/camScale; the half-width is integer-divided before the
				// division by camScale. An 800-pixel texture with camScale 0.5 on a 1280-wide
				// screen starts at 640 - 400 / 0.5 = -160 and spans 1600 pixels.
				GUI.DrawTexture(new Rect(Screen.width/2 - welcomePicMobile.width/2 / camScale, Screen.height/2 - welcomePicMobile.height/2 / camScale, welcomePicMobile.width / camScale, welcomePicMobile.height / camScale), welcomePicMobile);
			}
			else
			{
				GUI.DrawTexture(new Rect(Screen.width/2 - welcomePicWindows.width/2 / camScale, Screen.height/2 - welcomePicWindows.height/2 / camScale, welcomePicWindows.width / camScale, welcomePicWindows.height / camScale), welcomePicWindows);
				
			}
		}
	
		// Credits skip the dark cover. GUI.color stays set for later GUI calls, so it is restored
		// to opaque white afterwards.
		if (darkRoomAlpha > 0.0f && gameState != "credits")
		{
			GUI.color = new Color(1.0f, 1.0f, 1.0f, darkRoomAlpha);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), darkRoomPic, ScaleMode.StretchToFill, true);

			GUI.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		}
	
		if (!paused && !InfoHolder.ShowingWelcomePic)
		{
			
			
			float factorToUse = 1.0f / camScale;
			
			
			// The flash alpha falls linearly with the remaining timer: with a TransitionFlashTime
			// of 0.5 and 0.25 left, alpha is 0.5.
			if (hudManager.TransitionFlashTimer > 0.0f)
			{
				hudManager.TransitionFlashTimer -= Time.deltaTime;
				float alphaHolder = hudManager.TransitionFlashTimer / hudManager.TransitionFlashTime;
			
				GUI.color = new Color(1.0f, 1.0f, 1.0f, alphaHolder);
				GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), hudManager.flashPic, ScaleMode.StretchToFill, true);
				GUI.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			}
		
			
		}

	}
	
	/// <summary>
	/// Ignored while the trial pop-up is open, so a click behind it doesn't restart the round.
	/// </summary>
	public void resetButtonPressed()
	{
		if (!trialPopUp.gameObject.activeSelf)
		{
			resetGame(true);
			SM.playClick(SoundManager.Click.MENU_CLICK_2);
		}
	}
	
	/// <summary>
	/// Starts a fresh round in place without reloading the scene: resets player, worm, map and
	/// sprites, clears both grids, returns flying coins to the pool, destroys tagged leftovers,
	/// builds the first pathways and zeroes the per-run counters. realGameReset is only forwarded
	/// to mapManager.reset.
	/// </summary>
	public void resetGame(bool realGameReset)
	{
		gameState = "game";
		showingFrontMenu = false;
		
		SM.playMenuLoop(false);
		
		endScreenObject.SetActive(false);
		
		player.reset();
		worm.reset(true);
		// The worm's room path is seeded with the player's start room before any movement happens.
		worm.addRoomToPath(player.CurRoom.x, player.CurRoom.y);
		endGameAward.newUnlock = null;
		endGameAward.forceFinalMessage = false;
		
		createPlayerSprites(infoHolder.CurHeadSprite, infoHolder.CurBodySprite);
		

		
		paused = false;
		
		// The tutorial runs when the best distance is under 20 unless skipTutorial is set, or
		// whenever forceTutorial is set; forceTutorial is cleared here so it applies to one round.
		if ( (bestDistances[0] < 20 && !skipTutorial)  || forceTutorial)
		{
			forceTutorial = false;
			startIntro();
		}
		
		// mapManager.reset runs before the grids are cleared below, and every tile then takes the
		// reset mapManager.CurArea as its area.
		mapManager.reset(realGameReset);
		spriteManager.reset();

		hudManager.reset();
		
		if (!infoHolder.ShowingWelcomePic)
		{
			hudManager.gameObject.SetActive(true);
		}
		
		
		// Clears all 576 rooms and 82,944 tiles in place rather than reallocating them.
		for (int i = 0; i < ROOMS_W; ++i)
		{
			for (int j = 0; j < ROOMS_H; ++j)
			{
				roomGrid[i][j].clear();
			}
		}
		
		for (int i = 0; i < GRID_W; ++i)
		{
			for (int j = 0; j < GRID_H; ++j)
			{
				grid[i][j].clear();
				grid[i][j].area = (byte)(mapManager.CurArea);
			}
		}
		
		
		bombs.Clear();
		
		
		dust.Clear();
		lavaSparks.Clear();
		
		valueOfHudCoins = 0;
		
		// Flying coins are hidden and pushed back onto the pool before both lists are cleared, so
		// the pool keeps every Coin created.
		for (int i = 0; i < magnetCoins.Count; ++i)
		{
			magnetCoins[i].SpriteObject.SetActive(false);
			freeCoins.AddToHead(magnetCoins[i]);
		}
		
		for (int i = 0; i < hudCoins.Count; ++i)
		{
			hudCoins[i].SpriteObject.SetActive(false);
			freeCoins.AddToHead(hudCoins[i]);
		}
		
		magnetCoins.Clear();
		hudCoins.Clear();
		
		// Bombs, item icons, pickups and intro texts are found by tag and destroyed, because
		// clearing the lists above leaves their GameObjects in the scene.
		GameObject[] bombHolder = GameObject.FindGameObjectsWithTag("bomb");
		
		foreach (GameObject b in bombHolder)
		{
			Destroy(b);
		}
		
		GameObject[] itemIconHolder = GameObject.FindGameObjectsWithTag("itemIcon");
		
		foreach (GameObject ii in itemIconHolder)
		{
			Destroy(ii);
		}
		
		GameObject[] itemHolder = GameObject.FindGameObjectsWithTag("itemPickup");
		
		foreach (GameObject item in itemHolder)
		{
			Destroy(item);
		}
		
		GameObject[] introTextHolder = GameObject.FindGameObjectsWithTag("introText");
		
		foreach (GameObject it in introTextHolder)
		{
			Destroy(it);
		}
		
		// generate desert
		for (int i=0; i < (mapManager.IntroDone ? 10 : 1); ++i)
		mapManager.checkIfPathwayIsNeeded(player.CurRoom.x, player.CurRoom.y, grid, roomGrid);
		
		
		// Scroll offsets restart at zero because the grid was just cleared at its home position.
		totalScroll = new Vector2(0, 0);
		totalScrollPix = new Vector2(0, 0);
		
		distance = 0;
		distanceThisArea = 0;
		coinsCollected = 0;
		
		mm.resetRound();
		
		bombsEaten = 0;
		giantCoinsSmashed = 0;
		numWarpsUsed = 0;
		magnetCoinsActivated = 0;
		blueCoinsCollected = 0;
		
		numLavaDeath = 0;
		numWormDeath = 0;
		numSpikeDeath = 0;
		numTimesSpatOut = 0;
		for (int i=0; i < 6; ++i)
		{
			numDeathsInArea[i] = 0;
		}
		
		
		curItem = null;
		
		// Time.timeScale goes back to 1, as collectItem and killPlayer also set it when an item is
		// replaced or a run ends.
		Time.timeScale = 1.0f;
		
		usedConfetti = false;
		
		// With a best distance under minRoomsForConfetti (10), confetti is marked used; otherwise
		// the first room past the record calls spawnConfetti, once per run.
		if (bestDistances[0] < minRoomsForConfetti)
		{
			usedConfetti = true;
		}
		
		
		// put the sign in
		if (mapManager.IntroDone)
		{
			// Flags the room to the right of the start room to show the high-score sign; skipped
			// during the intro.
			roomGrid[player.CurRoom.x + 1][player.CurRoom.y].gameInfo |= RoomGameInfoFlags.ROOM_SHOW_HIGH_SCORE;
		}
		
		transitionAlpha = 0.0f;
		transitionTargetAlpha = 0.0f;

		shakeTimer = 0.0f;
		
		
		gameScaleTarget = gameScale;
		curGameScale = gameScaleTarget;
		
		
		inDarkRoom = false;
		darkRoomAlpha = 0.0f;
		// 0.7 is the background alpha with no darkness; Update maps it toward 0.3 while a dark
		// room fades in.
		darkRoomBackgroundAlpha = 0.7f;
		
		
		
		SM.setMusicArea(mapManager.CurArea);
		
		if (!infoHolder.ShowingWelcomePic)
		{
			SM.setMusicPlaying(true, true);
		}
		
		numRevivesThisRun = 0;
		// The revive cost restarts at 75 each round.
		setNextReviveNum();
		
		
		if (deathTextObject != null)
		{
			Destroy(deathTextObject);
		}
		
		infoHolder.NumRoundsPlayedThisTime += 1;
	}
	

	
	/// <summary>
	/// Per-frame driver, skipped while off the game scene or while the trial pop-up is up. Order:
	/// input, pause and welcome-picture handling, debug keys, gameplay (worm, player, drill, coins,
	/// deaths, warps, room changes, bombs, flying coins), worm volume, camera and draw window,
	/// sound, room visibility, the held item, HUD, dark-room fade, then controller and trial
	/// checks.
	/// </summary>
	void Update () 
	{
		deltaTime = Time.deltaTime;
		
		if (!onGameScene || trialPopUp.gameObject.active)
		{
			return;
		}
		
		// Touch and mouse share the touchDown, touchMoved and touchUp handlers, the mouse acting
		// as finger 0, and both are read only while not paused.
		Touch[] touches = Input.touches;
		int fingerCountThisFrame = Input.touchCount;
		
		if (!paused)
		{
			if (fingerCountThisFrame > 0) 
			{
		        for (int f = 0; f < fingerCountThisFrame; f++)
				{
		            if (touches[f].phase == TouchPhase.Began) 
					{
						touchDown(f, touches[f].position);
					}
		
					if (touches[f].phase == TouchPhase.Moved) 
					{
						touchMoved(f, touches[f].position);
					}
					
					if (touches[f].phase == TouchPhase.Ended) 
					{
						touchUp(f, touches[f].position);
					}
		        }
		    }
			
			if (Input.GetMouseButtonDown(0)) 
			{
				touchDown(0,  (Vector2)Input.mousePosition);
				
			}
			else if (Input.GetMouseButton(0))
			{
		        touchMoved(0, (Vector2)Input.mousePosition);
			}
			else if (Input.GetMouseButtonUp(0))
			{
				touchUp(0, (Vector2)Input.mousePosition);
			}
		}
		
		
		// From here, pause is triggered by the pad pause button or Escape, and only in the "game"
		// state after the welcome picture is gone.
		inputHelper.update();
		if (!InfoHolder.ShowingWelcomePic)
		{
			if (inputHelper.checkTappedPause() || Input.GetKeyDown(KeyCode.Escape))
			{
				if (!paused && gameState == "game")
				{
					pauseGame();
					pauseScreen.setUsingGamePad(true);
				}

			}
		}
		else 
		{
				
			
			// Behind the welcome picture, left, up or down flip the store button highlight between
			// its two sprite ids; confirm or pause then dismisses the picture when the button
			// looks normal or goes to the store when it is highlighted, and right dismisses it
			// directly.
			if (inputHelper.TappedLeft || inputHelper.TappedUp || inputHelper.TappedDown)
			{
				SM.playClick(SoundManager.Click.BUTTON_CLICK_3);
				if (introStoreButtonSprite.spriteId == normalButtonSpriteID)
				{
					introStoreButtonSprite.spriteId = selectedButtonSpriteID;
				}
				else
				{
					introStoreButtonSprite.spriteId = normalButtonSpriteID;
				}
			}
			if (inputHelper.TappedConfirm || inputHelper.TappedPause)
			{
				if (introStoreButtonSprite.spriteId == normalButtonSpriteID)
				{
					clearWelcomePic();
				}
				else
				{
					goToStore();
				}
			}
			else if (inputHelper.TappedRight)
			{
				clearWelcomePic();
			}
		}
		
		
		
		
		// development commands
		if (allowDebugCommands)
		{
			// Debug keys: period, slash, semicolon and quote call accelerate with 5, 3, 7 and 1; T
			// logs the three sprite list sizes and their sum; L toggles the worm; K, C, M, R and
			// Space trigger the matching helpers.
			if (Input.GetKeyDown(KeyCode.Period))
			{
				player.accelerate(5);
			}
			if (Input.GetKeyDown(KeyCode.Slash))
			{
				player.accelerate(3);
			}

			if (Input.GetKeyDown(KeyCode.Semicolon))
			{
				player.accelerate(7);
			}
			
			if (Input.GetKeyDown(KeyCode.Quote))
			{
				player.accelerate(1);
			}
			
			if (Input.GetKeyDown(KeyCode.T))
			{
				Debug.Log("------------");
				Debug.Log("Acctive: " + spriteManager.SpriteTiles.Count);
				Debug.Log("Innactive: " + spriteManager.InnactiveSpriteTiles.Count);
				Debug.Log("deactivated: " + spriteManager.DeactivatedSpriteTiles.Count);
				Debug.Log("total: " + ( spriteManager.DeactivatedSpriteTiles.Count + spriteManager.SpriteTiles.Count + spriteManager.InnactiveSpriteTiles.Count));
			}
			
			if (Input.GetKeyDown(KeyCode.L))
			{
				usingWorm = !usingWorm;
				worm.ShakeAmount = 0;
			}
			
			if (Input.GetKeyDown(KeyCode.K))
			{
				infoHolder.unlockKickstarterCostume();
				SM.playPurchase();
			}

			if (Input.GetKeyDown(KeyCode.C))
			{
				spawnConfetti();
			}
			
			if (Input.GetKeyDown(KeyCode.M))
			{
				mm.checkForNewMissions();
			}
				
			
			
			if (Input.GetKeyDown(KeyCode.R))
			{
				resetGame(true);
			}
			
			if (Input.GetKeyDown(KeyCode.Space))
			{
				Debug.Log("touch me");
				printFullMap();
			}
		}
	
			
			
		
		bool activeItem = false;
		
		welcomePicTimer += Time.deltaTime;
		
		if (gameState == "game" || gameState == "gameOver" || gameState == "nameEntry")
		{
			if (!paused)
			{
				
				
				// With the welcome picture up, the world animates for the first
				// numSecBeforeWelcomePic (1 s) of welcomePicTimer, then stays frozen behind it.
				if (!InfoHolder.ShowingWelcomePic || welcomePicTimer < numSecBeforeWelcomePic)
				{
					// While the revive screen is shown the worm's stun is topped up to 0.1 s every
					// frame, holding it in place.
					if (reviveScreenObject.active)
					{
						worm.StunnedTimer = 0.1f;
					}
						
					if (usingWorm)
					{
						worm.update(grid, roomGrid, gameState, gridStartX, gridStartY, gridEndX, gridEndY, totalScrollPix);
					}
					
					if (gameState == "game")
					{
						
						
						player.update(grid, roomGrid, deltaTime, totalScrollPix);
						
						// The block-to-coin conversion is reapplied every frame while the player
						// has the effect and an item is held.
						if (player.HasBlock2Coin && curItem != null)
						{
							switchBlocksToCoins();
						}
						
						if (player.IsDrilling)
						{
							
							// With no transition room (x below 0) the drill aims along the current
							// room's exits; every set exit shifts dir, so two exits combine: UP
							// plus RIGHT gives dir (x + 1, y - 1) and DrillAngle atan2(-1, 1) =
							// -π/4. With a transition room it points straight at that room.
							if (mapManager.TransitionRoom.x < 0)
							{
								tilePos dir = new tilePos(player.CurRoom.x, player.CurRoom.y);
								bool goToArrow = false;
								
								if ( roomGrid[player.CurRoom.x][player.CurRoom.y].checkHasFlag(RoomMapInfoFlags.ROOM_EXIT_UP) )
								{
									dir.y -= 1;
									goToArrow = true;
								}
								if ( roomGrid[player.CurRoom.x][player.CurRoom.y].checkHasFlag(RoomMapInfoFlags.ROOM_EXIT_RIGHT) )
								{
									dir.x += 1;
									goToArrow = true;
								}
								
								if ( roomGrid[player.CurRoom.x][player.CurRoom.y].checkHasFlag(RoomMapInfoFlags.ROOM_EXIT_BOTTOM) )
								{
									dir.y += 1;
									goToArrow = true;
								}
								
								if ( roomGrid[player.CurRoom.x][player.CurRoom.y].checkHasFlag(RoomMapInfoFlags.ROOM_EXIT_LEFT) )
								{
									dir.x -= 1;
									goToArrow = true;
								}
								
								
								player.DrillAngle = Mathf.Atan2( dir.y - player.CurRoom.y, (dir.x - player.CurRoom.x));
							}
							else
							{
								player.DrillAngle = Mathf.Atan2(mapManager.TransitionRoom.y - player.CurRoom.y, (mapManager.TransitionRoom.x - player.CurRoom.x));
							}
							
							
							// The drill ends at the open room or a room orthogonally next to it: a
							// squared room distance of 0 or 1 passes the 1.5 test, a diagonal
							// neighbour at 2 does not.
							bool drillIntoPortal = false;
							if (BasicInfo.distSquared(mapManager.OpenRoom.x, mapManager.OpenRoom.y, player.CurRoom.x, player.CurRoom.y) < 1.5f)
							{
								drillIntoPortal = true;
							}
							
							
							
							// Once the drill timer has run out, reaching a used but unexplored
							// room also ends the drill, with a half-second worm stun.
							if (player.DrillTimer <= 0.0f)
							{
								if ( roomGrid[player.CurRoom.x][player.CurRoom.y].checkHasFlag(RoomMapInfoFlags.ROOM_USED) )
								{
									if (!roomGrid[player.CurRoom.x][player.CurRoom.y].checkHasFlag(RoomMapInfoFlags.ROOM_EXPLORED))
									{
										drillIntoPortal = true;
										worm.stun(0.5f);
									}
								}
								
							}
							
							
							
							// With the advanced drill the player can report a tile in
							// SpawnDrillCoin (x of -1 means none) and a magnet coin appears at its
							// centre. Tile (10, 20) with tileSize 24 and totalScrollPix (288, 0)
							// gives (240 + 12 - 288, -480 + 12 + 0) = (-36, -468); y is negated
							// because grid rows grow downward.
							if (mapManager.ItemsAdvanced[(int)(Item.ItemType.DRILL)])
							{
								// place a coin
								
								if (player.SpawnDrillCoin.x != -1)
								{
									Coin c = getFreeCoin(false);
									c.setup(player.SpawnDrillCoin.x * tileSize + tileSize/2 - totalScrollPix.x, -player.SpawnDrillCoin.y * tileSize + tileSize/2 + totalScrollPix.y, 1, false, tileSize);
									c.SpriteObject.layer = 0;
									magnetCoins.Add(c);
								}
							}
							
							if (drillIntoPortal)
							{
								// Ending the drill rewrites the room plus a 2-tile border, 16 by
								// 16 tiles: each tile not of type -3 becomes type -20 and is
								// flagged so its sprite is refreshed.
								player.IsDrilling = false;
								
								int buffer = 2;
								
								for (int i = player.CurRoom.x*12 - buffer; i < player.CurRoom.x*12 + 12 + buffer; ++i)
								{
									for (int j = player.CurRoom.y*12 - buffer; j < player.CurRoom.y*12 + 12 + buffer; ++j)
									{
										if (grid[i][j].type != -3)
										{
											grid[i][j].type = -20;
											grid[i][j].checkSprite = true;
										}
									}
								}
								
								
								// Arrows are shown in the 3 by 3 block of rooms around the player,
								// clipped to the room grid.
								for (int i = player.CurRoom.x - 1; i <= player.CurRoom.x + 1; ++i)
								{
									for (int j = player.CurRoom.y - 1; j <= player.CurRoom.y + 1; ++j)
									{
										if (i >= 0 && i < ROOMS_W && j >= 0 && j < ROOMS_H)
										{
											roomGrid[i][j].gameInfo |= RoomGameInfoFlags.ROOM_SHOW_ARROW;
										}
									}
								}
								
								// The speed is kept but the direction snaps to the room's exit;
								// the checks run UP, RIGHT, BOTTOM, LEFT and each overwrites the
								// last, so with several exits LEFT wins over BOTTOM, BOTTOM over
								// RIGHT, RIGHT over UP.
								float velMag = player.Vel.magnitude;
								
								if ( roomGrid[player.CurRoom.x][player.CurRoom.y].checkHasFlag(RoomMapInfoFlags.ROOM_EXIT_UP) )
								{
									player.Vel = new Vector2(0.0f, -1.0f);
									player.Vel *= velMag;
								}
								if ( roomGrid[player.CurRoom.x][player.CurRoom.y].checkHasFlag(RoomMapInfoFlags.ROOM_EXIT_RIGHT) )
								{
									player.Vel = new Vector2(1.0f, 0.0f);
									player.Vel *= velMag;
								}
								
								if ( roomGrid[player.CurRoom.x][player.CurRoom.y].checkHasFlag(RoomMapInfoFlags.ROOM_EXIT_BOTTOM) )
								{
									player.Vel = new Vector2(0.0f, 1.0f);
									player.Vel *= velMag;
								}
								
								if ( roomGrid[player.CurRoom.x][player.CurRoom.y].checkHasFlag(RoomMapInfoFlags.ROOM_EXIT_LEFT) )
								{
									player.Vel = new Vector2(-1.0f, 0.0f);
									player.Vel *= velMag;
								}
								
								// One second of invincibility, item effects cleared and the held
								// item destroyed as the drill hands control back.
								player.InvincibleTimer = 1.0f;
								
								SM.playDrill(false);
								
								player.clearItemEffects();
								
								if (curItem != null)
								{
									Destroy(curItem.SpriteObject);
									curItem = null;
								}
							}
						
						}
						
						
						
						// CoinsCollectedThisUpdate is indexed from 0, gold worth 1 and any other
						// type blueCoinValue, while Coin.setup takes the 1-based type i + 1. The
						// whole count goes into coinsCollected, but one HUD coin worth one coin's
						// value spawns per type per frame: three gold in one frame add 3 coins and
						// one HUD coin worth 1.
						for (int i = 0; i < (int)Coin.CoinType.NUM_TYPES; ++i)
						{
							if (player.CoinsCollectedThisUpdate[i] > 0)
							{
								int val = (i == 0 ? 1 : blueCoinValue);
								coinsCollected += player.CoinsCollectedThisUpdate[i] * val;
								player.CoinsCollectedThisUpdate[i] = 0;
								
								// bestCoins is raised live, so it already holds this run's total
								// when killPlayer passes it to endGameAward.
								if (coinsCollected > bestCoins)
								{
									bestCoins = coinsCollected;
								}
								
								
								Coin c = getFreeCoin(false);
								c.setup(hudManager.anchorCenter.transform.position.x, hudManager.anchorCenter.transform.position.y, i+1, true, tileSize);
								c.SpriteObject.layer = LayerMask.NameToLayer("GUI");
								
								hudCoins.Add(c);
								
								valueOfHudCoins += val;
								
								// blueCoinsCollected rises once per type per frame whenever the
								// value equals blueCoinValue (5).
								if (val == blueCoinValue || val == blueCoinValue * 2)
								{
									blueCoinsCollected++;
								}
							}
						}
						
						if (usingWorm)
						{
							
							// worm eat the player
							if (worm.isTouching(player.Pos.x, player.Pos.y) && worm.StunnedTimer <= 0.0f && !player.IsDrilling && !player.IsParalyzed)
							{
								// The worm starts a 1.7 s eat and paralyses the player only when
								// it isn't stunned and the player is neither drilling nor already
								// paralysed.
								worm.setEating(1.7f, grid);
								player.IsParalyzed = true;
							}
							
						}
						
						
						// A stunned worm, or one that has eaten a bomb, has a circle of radius
						// StunnedBallSize around it; entering it throws the player along the
						// worm's angle. HasBeenOutsideWormStunCircle re-arms the throw only after
						// the player leaves the circle, so it fires once per entry.
						if (worm.StunnedTimer > 0.0f || worm.AteBomb)
						{
							if (BasicInfo.distSquared(player.Pos, worm.Pos) < Mathf.Pow(worm.StunnedBallSize, 2))
							{
								if (player.HasBeenOutsideWormStunCircle)
								{
									
									player.jump(worm.Angle);
									player.HasBeenOutsideWormStunCircle = false;
								}
							}
							else
							{
								player.HasBeenOutsideWormStunCircle = true;
							}
						}
						
						// When an eat finishes the player dies unless the worm was eating a bomb
						// and the player isn't paralysed. Skunk juice spits the player out
						// instead, stuns the worm 8 s when advanced or 5 s otherwise, and spends
						// the item: a normal one expires, an advanced one drops to normal for one
						// more use.
						if (worm.DoneEating)
						{
							// don't kill her if the worm ate the bomb
							if (!worm.AteBomb || player.IsParalyzed)
							{
								worm.DoneEating = false;
							
								if (!player.HasSkunkJuice)
								{
									killPlayer("worm", true);
								
									player.setSpritesActive(false);
								}
								else
								{
									player.startSkunkJuice(worm.Angle, worm.Pos);
									int wormStunTime = (curItem.IsAdvanced ? 8 : 5);
									worm.stun(wormStunTime);
									
									worm.recoil(0.5f);
									
									if (!curItem.IsAdvanced)
									{
										curItem.TimeLeft = 0.0f;
									}
									else
									{
										curItem.IsAdvanced = false;
									}
									
									SM.playWormSound(SoundManager.WormEffect.EAT_SKUNK_JUICE);
									
									numTimesSpatOut++;
								}
							}
						}
						
						
						// Lava and spikes only start the dying animation here; killPlayer runs
						// later once IsDoneDying is true. An advanced gas tank revives the player
						// in place and expires instead.
						if (player.KillFromLava && !showDebug && !player.IsDrilling && !player.IsDying)
						{
							if (!player.HasGasTankAdvanced)
							{
								player.startDeath("lava");
								SM.playDeath("lava");
							}
							else
							{
								player.DeathCause = "lava";
								player.revive(false);
								curItem.TimeLeft = 0.0f;
							}
							
						}
						
						if (player.KillFromSpikes && !showDebug && !player.IsDrilling && !player.IsDying)
						{
							player.startDeath("spikes");
							SM.playDeath("spikes");
						}
						
						// Every finished death except "suicide" asks for a revive offer;
						// killPlayer still withdraws it when the coins fall short.
						if (player.IsDying && player.IsDoneDying)
						{
							bool offerRevive = (player.DeathCause != "suicide");
							killPlayer(player.DeathCause, offerRevive);
						}
						
						if (player.JustBounced)
						{
							player.JustBounced = false;
							spriteManager.BouncerStartTime = Time.time;
						}
						
						
						
						
						// A warp flashes into the requested area, resets the area distance and
						// tombstone placement, sets transitionAlpha to 255 for the fade and counts
						// a warp. Writing -1 to player.warpToArea clears the request that
						// WarpToArea reports. Arriving in area 5 gives the worm a speed bonus.
						if (player.WarpToArea != -1)
						{
							mapManager.flashTransition(grid, roomGrid, player, worm, player.WarpToArea); 
							hudManager.startTransitionFlash();
							distanceThisArea = 0;
							
							transitionAlpha = 255.0f;
							player.warpToArea = -1;
							resetTombstonePlacement();
							
							SM.playWarp();
							SM.setMusicArea(mapManager.CurArea);
							
							
							if (mapManager.CurArea == 5)
							{
								worm.addSpeedBonus();
							}
							
							
							numWarpsUsed++;
							
							
							
						}
						
						mm.update();
					}
					
					
					// Pathways are checked on every frame gameplay runs, including game over, so
					// the map around the player's room keeps being built.
					mapManager.checkIfPathwayIsNeeded(player.CurRoom.x, player.CurRoom.y, grid, roomGrid);
					
					
					
					if (curItem != null)
					{
						activeItem = true;
					}
					
					// Everything in this block runs once per room change: room flags, intro end,
					// distance, area thresholds, tombstones, darkness and scrolling.
					if (player.CurRoom != player.PrevRoom)
					{
						
						roomGrid[player.CurRoom.x][player.CurRoom.y].mapInfo |= RoomMapInfoFlags.ROOM_EXPLORED;
						roomGrid[player.CurRoom.x][player.CurRoom.y].mapInfo |= RoomMapInfoFlags.ROOM_USED;
						
						if (roomGrid[player.CurRoom.x][player.CurRoom.y].checkHasFlag(RoomGameInfoFlags.ROOM_INTRO_END))
						{
							endIntro();
						}
						// Distance only grows when the worm path accepts the room, which
						// presumably rejects revisits, never while drilling, and only in rooms
						// that score (the intro, start and warp rooms don't).
						if (worm.addRoomToPath(player.CurRoom.x, player.CurRoom.y))
						{
							if (!player.IsDrilling && roomGrid[player.CurRoom.x][player.CurRoom.y].checkHasFlag(RoomGameInfoFlags.ROOM_ENABLE_SCORE))
							{
								distance++;
								distanceThisArea++;
							}
							
							// Confetti fires the first time distance passes the old best, since
							// spawnConfetti sets usedConfetti.
							if (distance > bestDistances[0] && !usedConfetti )
							{
								spawnConfetti();
							}
							
							// Area advance threshold: distancePerArea (125) normally, 62 in area 1
							// (125 * 0.5 truncated), and 0 in area 0 once the intro is done, so
							// the first accepted room there starts the advance. The test is
							// strict: in area 2 the advance starts on the 126th scoring room.
							int adjustedMaxDistance = (mapManager.CurArea != 1 ? distancePerArea : (int)(distancePerArea * 0.5f) );
							
							if (mapManager.CurArea == 0 && mapManager.IntroDone)
							{
								adjustedMaxDistance = 0;
							}
							
							if (distanceThisArea > adjustedMaxDistance)
							{
								// setOnScreenRooms runs first so startAdvanceArea sees fresh
								// on-screen flags and the current emergency pathway setting.
								setOnScreenRooms();
								
								mapManager.startAdvanceArea(grid, roomGrid, player);
								
								resetTombstonePlacement();
							}
							
						}
						
						
						// Entering the transition room completes the area change, restarts the
						// area count and switches the music.
						if (player.CurRoom ==  mapManager.TransitionRoom)
						{
							mapManager.advanceArea(grid, roomGrid, false);
							distanceThisArea = 0;
							
							SM.setMusicArea(mapManager.CurArea);
						}
						
						tryToPlaceTombstones();
						
						
						
						// The dark-area sound plays only when the dark flag differs between the
						// previous room and this one.
						bool was = inDarkRoom;
						inDarkRoom = roomGrid[player.CurRoom.x][player.CurRoom.y].checkHasFlag(RoomGameInfoFlags.ROOM_IS_DARK);
						
						if (was != inDarkRoom)
						{
							SM.playDarkArea(inDarkRoom);
						}
						
						// Any room other than the centre (12, 12) triggers a one-room scroll
						// toward the centre on each axis: room (13, 10) gives xDir -1 and yDir 1.
						// If an edge that would be dropped holds a used, unexplored room, the
						// off-path rooms are marked explored instead and the scroll waits for a
						// later room change.
						if (player.CurRoom.x != ROOMS_W / 2 || player.CurRoom.y != ROOMS_H / 2)
						{
							
							int xDir = 0;
							int yDir = 0;
							
							if ( player.CurRoom.x < ROOMS_W / 2)
							{
								xDir = 1;
							}
							if ( player.CurRoom.x > ROOMS_W / 2)
							{
								xDir = -1;
							}
							
							if ( player.CurRoom.y < ROOMS_H / 2)
							{
								yDir = 1;
							}
							if ( player.CurRoom.y > ROOMS_H / 2)
							{
								yDir = -1;
							}
							
							
							if (isSafeToScroll(xDir, yDir))
							{
								scroll(xDir, yDir);
							}
							else
							{
								cleanUnexploredList();
							}
						}
					}
					
					
					// A bomb the worm touches is eaten: the worm starts a 0.4 s eat with AteBomb
					// set, and the bomb is marked dead and its sprite destroyed. The bomb sound
					// stops when the only remaining bomb dies by itself.
					for (int i = 0; i < bombs.Count; ++i)
					{
						bombs[i].update(grid, totalScrollPix);
						if (worm.isTouching(bombs[i].pos.x, bombs[i].pos.y))
						{
							worm.AteBomb = true;
							worm.setEating(0.4f, grid);
							bombs[i].killMe = true;
							Destroy(bombs[i].spriteObject);
							bombsEaten++;
						}
						else if (bombs[i].killMe && bombs.Count == 1)
						{
							SM.stopBombSound();
						}
						
					}
					
					
					// Dead bombs are removed after the loop so indices stay valid while iterating.
					bombs.RemoveAll( new System.Predicate<Bomb>(isBombDead) );
					
					// After a bomb eat the worm is stunned bombStunTime (5 s), the screen shakes
					// bombShakeTime (0.3 s) at bombShakeRange, and both eat flags are cleared.
					if (worm.DoneEating && worm.AteBomb)
					{
						worm.stun(bombStunTime);
						shakeTimer = bombShakeTime;
						shakeRange = bombShakeRange;
						
						worm.DoneEating = false;
						worm.AteBomb = false;
						
						SM.playWormSound(SoundManager.WormEffect.EAT_BOMB);					
						SM.playBomb(false, bombs.Count);

					}
		
					Vector2 playerPos = new Vector2(player.Pos.x, -player.Pos.y);
					
					
					// Iterates backward because collected coins are removed with RemoveAt inside
					// the loop. A collected world coin isn't returned to the pool; it is set up
					// again at the HUD anchor on the GUI layer and carries on as a HUD coin. Type
					// 1 is worth 1, any other type blueCoinValue.
					for (int i = magnetCoins.Count - 1; i >= 0; --i)
					{
						magnetCoins[i].update(player.SpriteControl.BodyPos, deltaTime);
						if (magnetCoins[i].collectMe)
						{
							int val = (magnetCoins[i].type == 1 ? 1 : blueCoinValue);
							coinsCollected += val;
							
							if (coinsCollected > bestCoins)
							{
								bestCoins = coinsCollected;
							}
							
							if (val == blueCoinValue || val == blueCoinValue * 2)
							{
								blueCoinsCollected++;
							}
							
							SM.playCoinGet();
							Coin cc = magnetCoins[i];
							cc.setup(hudManager.anchorCenter.transform.position.x, hudManager.anchorCenter.transform.position.y, magnetCoins[i].type, true, tileSize);
							cc.SpriteObject.layer = LayerMask.NameToLayer("GUI");
							
							hudCoins.Add(cc);
							
							valueOfHudCoins += val;
							
							
							magnetCoins.RemoveAt(i);
						}
					}
					
					Vector2 coinPos = hudManager.CoinPos;
					
					// HUD coins that reach CoinPos subtract their value from valueOfHudCoins and
					// go back to the pool; RemoveAll(isCoinDead) then drops them from the list.
					for (int i = 0; i < hudCoins.Count; ++i)
					{
						hudCoins[i].update(coinPos, deltaTime);
						if (hudCoins[i].collectMe)
						{
							int val = (hudCoins[i].type == 1 ? 1 : blueCoinValue);
							valueOfHudCoins -= val;
							
							hudCoins[i].SpriteObject.SetActive(false);
							freeCoins.AddToHead(hudCoins[i]);
						}
					}
					
					hudCoins.RemoveAll( new System.Predicate<Coin>(isCoinDead) );

					// The magnet pull runs only while the player has the coin magnet effect.
					if (player.HasCoinMagnet)
					{
						updateCoinMagnet();
					}
				}
				
			}
		}
		
		if (gameState == "game" || gameState == "gameOver" || gameState == "nameEntry")
		{
			// Worm volume follows its distance from the player, with the eating sound while it is
			// stunned or eating; in the store or during the intro it is set as if the worm were
			// 9999 pixels away.
			bool shouldPlayEat = (worm.StunnedTimer > 0.0f || worm.EatingTimer > 0.0f);
			SM.setWormVolume(Vector2.Distance(player.Pos, worm.Pos), shouldPlayEat, retinaAdjust);
		}
		
		if (gameState == "store" || !mapManager.IntroDone)
		{
			SM.setWormVolume(9999.0f, true, retinaAdjust);
		}
		 
		gameScaleTarget = gameScale;
		
		// don't draw the full extra square, but also display one more than the screen to make the edges nice
		gridDrawDistX = (int)( ( (Screen.width / 2) * camScale ) / (tileSize) / curGameScale) + 1;
		gridDrawDistY = (int)( ( (Screen.height / 2) * camScale ) / (tileSize) / curGameScale);
		
		if (mobileBuild)
		{
			gridDrawDistX -= mobileGridDrawReducX;
			gridDrawDistY -= mobileGridDrawReducY;
		}
		
		if (inDarkRoom && darkRoomAlpha >= 1.0f)
		{
			gridDrawDistX -= 6;
		}
		
		
		if (gameState != "credits")
		{
			// The camera follows the player offset by the grid scroll plus a random shake of up to
			// shakeAmount (worm shake plus any bomb shake) on each axis, rounded to whole pixels.
			// Game y grows downward, so the y term is negated for the camera.
			cameraPos = player.Pos;
			
			Vector2 bgStart = new Vector2();
			bgStart.x = 0;
			bgStart.y = 0;
			
			Vector2 gameStart = new Vector2();
			gameStart.x = -totalScrollPix.x;
			gameStart.y = -totalScrollPix.y;
			
			Vector2 shakeVec = new Vector2(0, 0);
			
			float shakeAmount = worm.ShakeAmount;
			if (shakeTimer > 0.0f)
			{
				shakeTimer -= Time.deltaTime;
				shakeAmount += shakeRange;
			}
			
			if (gameState == "credits" || paused)
			{
				shakeAmount = 0.0f;
			}
			
			
			if (shakeAmount > 0.0f && !InfoHolder.ShowingWelcomePic)
			{
				// Random.Range on floats can return both ends, so each offset lies between
				// -shakeAmount and shakeAmount + 1.
				shakeVec.x = Random.Range(-shakeAmount, shakeAmount + 1);
				shakeVec.y = Random.Range(-shakeAmount, shakeAmount + 1);
			}
			
			spriteManager.ShakeThisFrame = shakeAmount;
			gameCamera.transform.position = new Vector3(Mathf.Round(cameraPos.x + bgStart.x + gameStart.x + shakeVec.x), -Mathf.Round(cameraPos.y + bgStart.y + gameStart.y + shakeVec.y), gameCamera.transform.position.z);
		}
		
		
		// cameraTile comes from the player's grid pixel position, so it indexes grid directly.
		cameraTile.x = (int)((cameraPos.x ) / tileSize);
		cameraTile.y = (int)((cameraPos.y ) / tileSize);
	
		gridStartX = cameraTile.x - gridDrawDistX;
		gridEndX = cameraTile.x + gridDrawDistX;
		gridStartY = cameraTile.y - gridDrawDistY;
		gridEndY = cameraTile.y + gridDrawDistY;
		
		
		// set grid bounds so only on screen stuff is drawn
		spriteManager.setGridBounds(gridStartX, gridStartY, gridEndX, gridEndY);
		
		bool activateCoinSounds = (player.HasCoinMagnet && magnetCoins.Count > 0);
		
		if (infoHolder.ShowingWelcomePic)
		{
			SM.timeBetweenFootsteps = 99999.0f;
		}
	
		
		SM.update(activateCoinSounds, deltaTime);
		// update mapmanager - do stuff that wont' be seen but is needed. ie - putting open portals on gridRooms so the arrows can be shown on screen
		setOnScreenRooms();
		
		transitionAlpha = transitionXeno * transitionAlpha + (1.0f - transitionXeno) * transitionTargetAlpha;
		spriteManager.update(this, totalScroll, totalScrollPix);
		
		
		// activeItem is true only when gameplay ran this frame with an item held, so items don't
		// tick while paused or frozen behind the welcome picture.
		if (activeItem)
		{
			curItem.update();
			curItem.updateDrawPos(paused);
			
			if (curItem.DropBomb)
			{
				curItem.DropBomb = false;
				dropBomb(player.Pos.x, player.Pos.y);
			}
			
			if (curItem.TimeLeft <= 0.0f)
			{
				player.clearItemEffects();
				Destroy(curItem.SpriteObject);
				curItem = null;
			}
		}
		
		
		hudManager.update();
		
		
		// fadingDark is measured before this frame's step, so darkRoom objects get a new colour
		// only on frames where the fade was partway. The mapping runs from 0.7 at alpha 0 to 0.3
		// at alpha 1; alpha 0.5 gives 0.5.
		bool fadingDark = ( (darkRoomAlpha > 0.0f && darkRoomAlpha < 1.0f) );
		
		// In game over the darkness fades back out even inside a dark room.
		if (inDarkRoom && gameState != "gameOver")
		{
			darkRoomAlpha += darkRoomFadeSpeed * Time.deltaTime;
			darkRoomAlpha = Mathf.Min(darkRoomAlpha, 1.0f);
		}
		else
		{
			darkRoomAlpha -= darkRoomFadeSpeed * Time.deltaTime;
			darkRoomAlpha = Mathf.Max(darkRoomAlpha, 0.0f);
		}
		
		if (fadingDark)
		{
			darkRoomBackgroundAlpha = BasicInfo.map(darkRoomAlpha, 0.0f, 1.0f, 0.7f, 0.3f, true);
			
			Color colorHolder = new Color(1.0f, 1.0f, 1.0f, darkRoomBackgroundAlpha);
			GameObject[] darkRoomHolder = GameObject.FindGameObjectsWithTag("darkRoom");
			
			foreach (GameObject r in darkRoomHolder)
			{
				r.SendMessage("setColor", colorHolder);
			}
		}

		
		adjustedTotalCoins = infoHolder.TotalCoins + purchasedCoins;
		
		
		// Controllers are polled every frame outside play or during the welcome picture, otherwise
		// every tenth frame.
		if (gameState != "game" || infoHolder.ShowingWelcomePic || Time.frameCount % 10 == 0)
		{
			checkControllers();
		}
		
		if (gameState != "game")
		{
			infoHolder.InTrialMode = TrialCheck.GetIsTrial() || debugForceTrialMode;
			if (trialText != null)
			{
				trialText.check();
			}
		}
	}
	
	/// <summary>
	/// Reads the joystick names: a non-empty list selects pad input and the button mapping from the
	/// first name, except one name for which it returns before anything changes, controller count
	/// included. When the count differs from infoHolder.NumControllers it pauses a running round if
	/// the last pad vanished, shows the notification when the count drops to zero or rises from
	/// zero, and stores the new count.
	/// </summary>
	private void checkControllers()
	{
		string[] joystickNames = Input.GetJoystickNames();
		
		if (joystickNames.Length > 0)
		{
			
			if (joystickNames[0] == "ats_input") // ouya
			{
				return;
			}
			
			useGamePad = true;
			
			if (joystickNames[0] == "Sony PLAYSTATION(R)3 Controller")
			{
				useXboxMapping = false;
			}
			else
			{
				useXboxMapping = true;
			}
		}
		else
		{
			useGamePad = false;
		}
		
		if (infoHolder.NumControllers != joystickNames.Length)
		{
			if (joystickNames.Length == 0 && gameState == "game" && !infoHolder.ShowingWelcomePic && !paused)
			{
				pauseGame();
			}
			
			if (joystickNames.Length == 0 || infoHolder.NumControllers == 0)
			{
				Instantiate(controllerNotificationPopUpPrefab, new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0));
			}
			
			infoHolder.NumControllers = joystickNames.Length;
		}
	}
	
	private void exit()
	{
		
	}
	
	/// <summary>
	/// Starts a touch: records its position and time and arms newSwipe so this touch can fire one
	/// swipe.
	/// </summary>
	private void touchDown(int fingerId, Vector2 fingerPos)
	{
		lastFingerPos[fingerId] = new Vector2(fingerPos.x, fingerPos.y);
		newSwipe[fingerId] = true;
	
		fingerStart[fingerId] = new Vector2(fingerPos.x, fingerPos.y);
		fingerDownTime[fingerId] = Time.time;
	
	}
	
	
	/// <summary>
	/// Each move pushes the recorded start back by maxTimeForTap / 3 (about 0.067 s) and a fired
	/// swipe by 0.2 s more; touchUp needs under 0.5 s elapsed, so a swipe plus five move events
	/// (0.2 + 0.33 s) already misses the tap window.
	/// </summary>
	private void touchMoved(int fingerId, Vector2 fingerPos)
	{
		// make moving down slighty faster for ball 
		fingerDownTime[fingerId] -= maxTimeForTap / 3.0f;
		
		if (gameState == "game" || gameState == "controller")
		{
			// The 15-pixel test compares this sample with the previous one, not with the touch
			// start, so a slow drag never fires a swipe; the first fast movement does, once.
			if ( newSwipe[fingerId] && Vector2.Distance(fingerPos, lastFingerPos[fingerId]) >= speedForSwipe)
			{
				if (InfoHolder.ShowingWelcomePic)
				{
					clearWelcomePic();
				}
				
				float angle = Mathf.Atan2(-(fingerPos.y - lastFingerPos[fingerId].y), fingerPos.x - lastFingerPos[fingerId].x);
				int index = 0;
				
				if (angle < angleDivider[0] || angle >= angleDivider[7])
				{
					index = 6;
				}
				else if (angle >= angleDivider[0] && angle < angleDivider[1])
				{
					index = 7;
				}
				else if (angle >= angleDivider[1] && angle < angleDivider[2])
				{
					index = 0;
				}
				else if (angle >= angleDivider[2] && angle < angleDivider[3])
				{
					index = 1;
				}
				else if (angle >= angleDivider[3] && angle < angleDivider[4])
				{
					index = 2;
				}
				else if (angle >= angleDivider[4] && angle < angleDivider[5])
				{
					index = 3;
				}
				else if (angle >= angleDivider[5] && angle < angleDivider[6])
				{
					index = 4;
				}	
				else if (angle >= angleDivider[6] && angle < angleDivider[7])
				{
					index = 5;
				}
				
				// In the "controller" state the swipe is consumed without moving the player.
				if (gameState == "game")
				{
					player.UsingGamepadOrKeyboard = false;
					player.accelerate(index);
				}
				
				newSwipe[fingerId] = false;
				
				// make swiping up faster for better ball stuff
				fingerDownTime[fingerId] -= maxTimeForTap;
			}
		}
		lastFingerPos[fingerId] = fingerPos;
	}
	
	/// <summary>
	/// Dismisses the welcome picture on a short tap in the game state, once Time.time has passed
	/// 1.4 s and the press wasn't on the intro store button.
	/// </summary>
	private void touchUp(int fingerId, Vector2 fingerPos)
	{
		if (InfoHolder.ShowingWelcomePic && gameState == "game")
		{
			if (Time.time > numSecBeforeWelcomePic + minTimeWelcomePicOnScreen)
			{
				if (Time.time - fingerDownTime[fingerId] < 0.5f && !introStoreButton.getButtonDown())
				{
					clearWelcomePic();
				}
			}
		}
		
	}
	
	/// <summary>
	/// Hides the picture, shows and resets the HUD, starts the current area's music and destroys
	/// the intro store button if it still exists.
	/// </summary>
	private void clearWelcomePic()
	{
		InfoHolder.ShowingWelcomePic = false;
		showingFrontMenu = false;
		hudManager.gameObject.SetActive(true);
		hudManager.reset();
				
		SM.setMusicArea(mapManager.CurArea);
		SM.setMusicPlaying(true, false);
		
		SM.playClick(SoundManager.Click.MENU_CLICK_2);
		
		if (introStoreButton != null)
		{
			Destroy(introStoreButton.gameObject);
		}
	}
	
	
	/// <summary>
	/// A scroll drops the room edge opposite its direction: xDir 1 removes column ROOMS_W - 1, xDir
	/// -1 column 0, yDir 1 row ROOMS_H - 1, yDir -1 row 0. It is refused if that edge holds a room
	/// marked used but not explored, or if mapManager.canScroll says no.
	/// </summary>
	private bool isSafeToScroll(int xDir, int yDir)
	{
		// quick check to see if it is safe to scroll - other wise look for the unexplored rooms and get rid of them
		
		for (int i = 0; i < ROOMS_W; ++i)
		{
			
			if (yDir == -1 && !roomGrid[i][0].checkHasFlag(RoomMapInfoFlags.ROOM_EXPLORED) && roomGrid[i][0].checkHasFlag(RoomMapInfoFlags.ROOM_USED))
			{
				return false;
			}
			if (yDir == 1 && !roomGrid[i][ROOMS_H - 1].checkHasFlag(RoomMapInfoFlags.ROOM_EXPLORED) && roomGrid[i][ROOMS_H - 1].checkHasFlag(RoomMapInfoFlags.ROOM_USED))
			{
				return false;
			}
		}
		
		for (int i = 0; i < ROOMS_H; ++i)
		{
			
			if (xDir == -1 && !roomGrid[0][i].checkHasFlag(RoomMapInfoFlags.ROOM_EXPLORED) && roomGrid[0][i].checkHasFlag(RoomMapInfoFlags.ROOM_USED))
			{
				return false;
			}
			if (xDir == 1 && !roomGrid[ROOMS_W - 1][i].checkHasFlag(RoomMapInfoFlags.ROOM_EXPLORED) && roomGrid[ROOMS_W - 1][i].checkHasFlag(RoomMapInfoFlags.ROOM_USED))
			{
				return false;
			}
		}
		
		if (!mapManager.canScroll(xDir, yDir))
		{
			return false;
		}
		
		
		return true;
		
	}
	
	/// <summary>
	/// Shifts the world one room without moving memory: xDir -1 moves the first room column and the
	/// first 12 tile columns to the end, cleared; xDir 1 does the reverse; yDir does the same
	/// inside each column deque for rows. Every index then moves by one room, and mapManager, worm,
	/// player, spriteManager and bombs are told so their stored positions follow.
	/// </summary>
	private void scroll(int xDir, int yDir)
	{
		if (showDebug)
		{
			return;
		}
		
		// One step adds 12 tiles and 12 * tileSize pixels (288 at tileSize 24) per axis moved.
		totalScroll.x += xDir * 12;
		totalScroll.y += yDir * 12;
		
		totalScrollPix.x += xDir * 12 * tileSize;
		totalScrollPix.y += yDir * 12 * tileSize;
		
		
		// In area 5 recycled tiles get a random area from 0 to 4 (the int overload excludes 5),
		// redrawn each time the strip index is a multiple of 12, so new ground mixes the other
		// areas in patches.
		int curArea =  Random.Range(0, 5);
		
		
		if (xDir == -1)
		{
			Deque<RoomTile> front = roomGrid.RemoveFromHead();
			for (int i = 0; i < ROOMS_H; ++i)
			{
				front[i].clear();
			}
			roomGrid.AddToTail(front);
			
			for (int i = 0; i < 12; ++i)
			{
				Deque<Tile> back = grid.RemoveFromHead();
				for (int j = 0; j < GRID_H; ++j)
				{
					// if we are heading off to arean 5, set other area's to random
					
					back[j].clear();
					if (mapManager.CurArea == 5)
					{
						back[j].area = (byte)curArea;
						
						if (j % 12 == 0)
						{
							curArea =  Random.Range(0, 5);
						}
					}
				}
				grid.AddToTail(back);
			}
		}
		
		if (xDir == 1)
		{
			Deque<RoomTile> back = roomGrid.RemoveFromTail();
			
			for (int i = 0; i < ROOMS_H; ++i)
			{
				back[i].clear();
			}
			roomGrid.AddToHead(back);
			
			for (int i = 0; i < 12; ++i)
			{
				Deque<Tile> front = grid.RemoveFromTail();
				for (int j = 0; j < GRID_H; ++j)
				{
					front[j].clear();
					if (mapManager.CurArea == 5)
					{
						front[j].area = (byte)curArea;
						
						if (j % 12 == 0)
						{
							curArea =  Random.Range(0, 5);
						}
					}
				}
				grid.AddToHead(front);
			}
		}
		
		if (yDir == -1)
		{
			for (int i = 0; i < ROOMS_W; ++i)
			{
				RoomTile front = roomGrid[i].RemoveFromHead();
				front.clear();
				roomGrid[i].AddToTail(front);
			}
			
			for (int i = 0; i < 12; ++i)
			{
				for (int j = 0; j < GRID_W; ++j)
				{
					Tile last = grid[j].RemoveFromHead();
					last.clear();
					if (mapManager.CurArea == 5)
					{
						last.area = (byte)curArea;
						
						if (j % 12 == 0)
						{
							curArea =  Random.Range(0, 5);
						}
					}
					grid[j].AddToTail(last);
				}
			}
		}
		
		if (yDir == 1)
		{
			for (int i = 0; i < ROOMS_W; ++i)
			{
				RoomTile back = roomGrid[i].RemoveFromTail();
				back.clear();
				roomGrid[i].AddToHead(back);
			}
			
			
			for (int i = 0; i < 12; ++i)
			{
				for (int j = 0; j < GRID_W; ++j)
				{
					Tile last = grid[j].RemoveFromTail();
					last.clear();
					if (mapManager.CurArea == 5)
					{
						last.area = (byte)curArea;
						
						if (j % 12 == 0)
						{
							curArea =  Random.Range(0, 5);
						}
					}
					grid[j].AddToHead(last);
				}
			}
		}
		
		// The subsystems are shifted after the grids so their indices match the recycled layout;
		// the player also receives the pixel shift and the new total.
		mapManager.scroll(xDir, yDir);
		worm.scroll(xDir, yDir);
		player.scroll(xDir * tileSize * 12, yDir * tileSize * 12, totalScrollPix);
		spriteManager.scroll(xDir, yDir);
		
		for (int i = 0; i < bombs.Count; ++i)
		{
			bombs[i].scroll(xDir, yDir);
		}

	}
	
	/// <summary>
	/// Follows exit flags from the player's room, taking the first exit found in the order UP,
	/// RIGHT, BOTTOM, LEFT, until it reaches mapManager.OpenRoom, marking each room passed. Every
	/// used, unexplored room off that path is then marked explored, which lets the next
	/// isSafeToScroll pass. A room with no exit ends the walk without marking anything; while
	/// drilling a distance rule is used instead.
	/// </summary>
	private void cleanUnexploredList()
	{
		if (player.IsDrilling)
		{
			cleanUnexploredListDuringBoost();
			return;
		}
		
		bool[,] accessed = new bool[ROOMS_W, ROOMS_H];
		for (int i = 0; i < ROOMS_W; ++i)
		{
			for (int j = 0; j < ROOMS_H; ++j)
			{
				accessed[i, j] = false;
			}
		}
		
		// start at the player's room
		tilePos curRoom = player.CurRoom;
		bool done = false;
		while (!done)
		{
			// mark this room as on the current path
			accessed[curRoom.x, curRoom.y] = true;
			
			// exit if we are at the end room.  there is one spot to end up in that doesn't loop back to the start
			if ( curRoom.x == mapManager.OpenRoom.x )
			{
				if ( curRoom.y == mapManager.OpenRoom.y)
				{
					done = true;
					continue;
				}
			}
			
			
			bool foundNewRoom = false;
			
			// check if it exits - and go to that room
			if ( roomGrid[curRoom.x][curRoom.y].checkHasFlag(RoomMapInfoFlags.ROOM_EXIT_UP) )
			{
				
				curRoom.y -= 1;
				
				foundNewRoom = true;
			}
			else if ( roomGrid[curRoom.x][curRoom.y].checkHasFlag(RoomMapInfoFlags.ROOM_EXIT_RIGHT) )
			{
				curRoom.x += 1;
				foundNewRoom = true;
			}
			else if ( roomGrid[curRoom.x][curRoom.y].checkHasFlag(RoomMapInfoFlags.ROOM_EXIT_BOTTOM) )
			{
				curRoom.y += 1;
				foundNewRoom = true;
			}
			else if ( roomGrid[curRoom.x][curRoom.y].checkHasFlag(RoomMapInfoFlags.ROOM_EXIT_LEFT) )
			{
				curRoom.x -= 1;
				foundNewRoom = true;
			}
			
			if (!foundNewRoom)
			{
				return;
			}
			
		}
		
		// replace room flags - go through the lists and mark any rooms off the path as explored
		for (int i = 0; i < ROOMS_W; ++i)
		{
		
			for (int j = 0; j < ROOMS_H; ++j)
			{
				
				if ( !( roomGrid[i][j].checkHasFlag(RoomMapInfoFlags.ROOM_EXPLORED) ) )
				{
					
					if (roomGrid[i][j].checkHasFlag(RoomMapInfoFlags.ROOM_USED))
					{
						if (!accessed[i, j])
						{
							roomGrid[i][j].mapInfo |= RoomMapInfoFlags.ROOM_EXPLORED;
						}
					}
					
				}
			}
		}
	}
	
	/// <summary>
	/// During a drill, used and unexplored rooms more than 20 rooms from OpenRoom (squared distance
	/// over 400) are marked explored and nearer ones kept: an offset of (15, 14) gives 225 + 196 =
	/// 421 and is marked.
	/// </summary>
	private void cleanUnexploredListDuringBoost()
	{
		int distNoFlag = 20;
		
		for (int i=0; i < ROOMS_W; ++i)
		{
			for (int j=0; j < ROOMS_H; ++j)
			{
				if ( roomGrid[i][j].checkHasFlag(RoomMapInfoFlags.ROOM_USED) && !roomGrid[i][j].checkHasFlag(RoomMapInfoFlags.ROOM_EXPLORED) )
				{
					if ( BasicInfo.distSquared(i, j, mapManager.OpenRoom.x, mapManager.OpenRoom.y) > distNoFlag * distNoFlag)
					{
						roomGrid[i][j].mapInfo |= RoomMapInfoFlags.ROOM_EXPLORED;
					}
				}
			}
		}
	}

	

	/// <summary>
	/// Clears ROOM_ON_SCREEN everywhere and converts the tile window to a room range. If OpenRoom
	/// lies outside that range, or the exit path from the player strays more than 2 columns or 1
	/// row from OpenRoom before reaching it, the visible rooms are flagged on screen and emergency
	/// pathways turned off. A short path to a visible OpenRoom, or a dead end, instead leaves every
	/// room unflagged and turns emergency pathways on.
	/// </summary>
	private void setOnScreenRooms()
	{
		for (int i = 0; i < ROOMS_W; ++i)
		{
			for (int j = 0; j < ROOMS_H; ++j)
			{
				roomGrid[i][j].mapInfo &= ~RoomMapInfoFlags.ROOM_ON_SCREEN;
			}
		}
		
		// Integer division truncates toward zero, so gridStartX -5 gives room 0; gridEndX 300
		// gives 25, clamped to 23.
		int regStartX = Mathf.Max(0, gridStartX / 12);
		int regEndX = Mathf.Min(ROOMS_W - 1, gridEndX / 12);
		int regStartY = Mathf.Max(0, gridStartY / 12);
		int regEndY = Mathf.Min(ROOMS_H - 1, gridEndY / 12);
		
		bool isSafe = false;
		
		if ( mapManager.OpenRoom.x < regStartX || mapManager.OpenRoom.x > regEndX || mapManager.OpenRoom.y < regStartY || mapManager.OpenRoom.y > regEndY )
		{
			isSafe = true;
		}
		else
		{
			tilePos curRoom = new tilePos(player.CurRoom.x, player.CurRoom.y);
			
			bool done = false;
			
			while (!done && curRoom != mapManager.OpenRoom)
			{
				if ( Mathf.Abs(curRoom.x - mapManager.OpenRoom.x) > 2 || Mathf.Abs(curRoom.y - mapManager.OpenRoom.y) > 1)
				{
					done = true;
					isSafe = true;
				}
				else if ( roomGrid[curRoom.x][curRoom.y].checkHasFlag(RoomMapInfoFlags.ROOM_EXIT_UP) )
				{
					curRoom.y -= 1;
				}
				else if ( roomGrid[curRoom.x][curRoom.y].checkHasFlag(RoomMapInfoFlags.ROOM_EXIT_RIGHT) )
				{
					curRoom.x += 1;
				}
				else if ( roomGrid[curRoom.x][curRoom.y].checkHasFlag(RoomMapInfoFlags.ROOM_EXIT_BOTTOM))
				{
					curRoom.y += 1;
				}
				else if ( roomGrid[curRoom.x][curRoom.y].checkHasFlag(RoomMapInfoFlags.ROOM_EXIT_LEFT))
				{
					curRoom.x -= 1;
				}
				else
				{
					curRoom = new tilePos(mapManager.OpenRoom);
				}
			}
		}
		
		
		if (isSafe)
		{	
			for (int i = regStartX; i <= regEndX; ++i)
			{
				for (int j = regStartY; j <= regEndY; ++j)
				{
					roomGrid[i][j].mapInfo |= RoomMapInfoFlags.ROOM_ON_SCREEN;
				}
			}	
			
			mapManager.UseEmergencyPathways = false;
		}
		else
		{
			 mapManager.UseEmergencyPathways = true;
		}
	}
	
	/// <summary>
	/// Pauses by flag rather than time scale, since Update skips gameplay while paused. The current
	/// room shows an arrow if it has any exit, except in area 0; footsteps are silenced with a long
	/// interval and the music stops.
	/// </summary>
	public void pauseGame()
	{
		paused = true;
		
		if ( roomGrid[player.CurRoom.x][player.CurRoom.y].checkHasFlag(RoomMapInfoFlags.ROOM_EXIT_RIGHT) ||
			roomGrid[player.CurRoom.x][player.CurRoom.y].checkHasFlag(RoomMapInfoFlags.ROOM_EXIT_BOTTOM) ||
			roomGrid[player.CurRoom.x][player.CurRoom.y].checkHasFlag(RoomMapInfoFlags.ROOM_EXIT_LEFT) ||
			roomGrid[player.CurRoom.x][player.CurRoom.y].checkHasFlag(RoomMapInfoFlags.ROOM_EXIT_UP) )
		{
			if (mapManager.CurArea != 0)
			{
				roomGrid[player.CurRoom.x][player.CurRoom.y].gameInfo |= RoomGameInfoFlags.ROOM_SHOW_ARROW;
			}
		}
		
		pauseScreen.gameObject.SetActive(true);
		pauseScreen.reset(mm, true, false);
		
		hudManager.gameObject.SetActive(false);
		
		SM.timeBetweenFootsteps = 9999.0f; // make the audio not play....
		SM.playClick(SoundManager.Click.MENU_CLICK_3);
		
		SM.setMusicPlaying(false, false);

	}
	
	/// <summary>
	/// Hides the pause screen and restores the HUD; sounds and music resume only when playSounds is
	/// true.
	/// </summary>
	public void unpauseGame(bool playSounds)
	{
		paused = false;
		pauseScreen.cleanUp();
		pauseScreen.gameObject.SetActive(false);
		hudManager.gameObject.SetActive(true);
		
		
		if (playSounds)
		{
			SM.playMenuLoop(false);
			SM.playClick(SoundManager.Click.MENU_CLICK_1);
			SM.setMusicPlaying(true, false);
		}
	}
	
	/// <summary>
	/// Ends play or offers a revive. Death counters rise on each call, including the second call
	/// reviveScreenEndRun makes for the same death. A revive is offered only when asked for and
	/// coinsCollected covers numCoinsToRevive; otherwise the run is finalised and its result
	/// screens chosen. Both paths save data, clear the held item, reset time scale and stop the
	/// music.
	/// </summary>
	public void killPlayer(string death, bool offerRevive)
	{
		gameState = "gameOver";
		
		player.KillFromSpikes = false;
		player.KillFromLava = false;
		
		worm.LockAngle = true;
		
		player.DeathCause = death;
		
		numDeathsInArea[mapManager.CurArea]++;
		
		if (death == "worm")
		{
			numWormDeath++;
		}
		if (death == "lava")
		{
			numLavaDeath++;
		}
		if (death == "spikes")
		{
			numSpikeDeath++;
		}
		
		// With 60 coins and a cost of 75 the revive offer is withdrawn and the run ends here.
		if (offerRevive && coinsCollected < numCoinsToRevive )
		{
			offerRevive = false;
		}
		
		if (!offerRevive)
		{
			// Dying before the intro ends turns the worm back on for the next round.
			if (!mapManager.IntroDone)
			{
				usingWorm = true;
			}
			
			
			mm.update();
			
			totalDistance += distance;
			
			// The run's coins are banked into the lifetime total here; each revive already took
			// its cost out of coinsCollected.
			infoHolder.TotalCoins += coinsCollected;
			setPurchasedCoins();
			
			unlockManager.checkDeathArea(mapManager.CurArea);
			
			// Unlocks are checked here only when no mission completed this round; otherwise
			// finishMissionEndScreen checks them after the mission screens.
			if (mm.CompletedMissionsThisRound.Count == 0)
			{
				unlockManager.checkUnlocks(totalDistance, true, mm);
			}

			showingFrontMenu = true;
			
			// update distances
			int curSpot = -1;
			
			// Insertion into the descending table: find the first entry strictly below distance,
			// shift the rest down one (the last falls off) and insert. Bests [50, 40, 30, ...]
			// with distance 45 give curSpot 1 and [50, 45, 40, 30, ...]; a tie with 40 goes below
			// it. With no slot curSpot stays -1, and a new record clears the tombstones.
			for (int i = 0; i < NUM_DIST_TO_SAVE; ++i)
			{
				if (distance > bestDistances[i])
				{
					curSpot = i;
					break;
				}
			}
			
			if (curSpot != -1)
			{
				for (int i = NUM_DIST_TO_SAVE - 1; i > curSpot; --i)
				{
					bestDistances[i] = bestDistances[i - 1];
				
				}
				
				bestDistances[curSpot] = distance;
			
				if (curSpot == 0)
				{
					tombstones.Clear();
				}
				
			}
			
			
			// endGameAward receives the rank (-1 when the run missed the table), this run's coins
			// and the best coins.
			endGameAward.reset(curSpot, coinsCollected, bestCoins);
			
			// The end screen appears only when there are neither unlocks nor completed missions to
			// show first. Those screens lead to finishUnlocks later, which shows the award again
			// from the rank and coins it keeps from here.
			if (unlockManager.UnlocksToShow.Count == 0 && mm.CompletedMissionsThisRound.Count == 0)
			{
				endScreenObject.SetActive(true);
				
				endScreenObject.GetComponent<EndScreen>().reset(distance, coinsCollected, infoHolder);
			}

			// Completed missions open the mission end screen on the first one;
			// advanceMissionEndScreen steps through the rest.
			if (mm.CompletedMissionsThisRound.Count > 0)
			{
				missionEndScreen.gameObject.SetActive(true);
				missionEndScreen.setMission(mm.CompletedMissionsThisRound[0]);
			}
			
			// Any pending unlock or mission screen hides the end screen and the death text, which
			// finishUnlocks recreates afterwards.
			if (unlockManager.UnlocksToShow.Count > 0 || mm.CompletedMissionsThisRound.Count > 0)
			{
				if (deathTextObject != null)
				{
					Destroy(deathTextObject);
					deathTextObject = null;
				}
				
				endScreenObject.SetActive(false);
			}
			
			SM.stopBombSound();
			
			// wormEndGameStunTime is gameFPS * 10 * 0, so the worm's stun timer is set to 0 as its
			// burp animation starts.
			if (death == "worm")
			{
				worm.StunnedTimer = wormEndGameStunTime;
				
				worm.startBurpAnimation(true);
			}
			
			
			// In trial mode the pop-up appears at random with chanceOfShowing, once
			// roundsBeforeShowing rounds have been played this session or the best distance
			// reaches highScoreToAlwaysShow.
			if (infoHolder.InTrialMode)
			{
				if (infoHolder.NumRoundsPlayedThisTime >= trialPopUp.roundsBeforeShowing || bestDistances[0] >= trialPopUp.highScoreToAlwaysShow)
				{
					if (Random.value < trialPopUp.chanceOfShowing)
					{
						trialPopUp.reset();
					}
				}
			}
		}
		else
		{
			// On the revive path nothing is banked and the best table is untouched; the revive
			// screen gets the cost, and reviveScreenConfirm or reviveScreenEndRun follows.
			reviveScreenObject.SetActive(true);
			reviveScreenObject.SendMessage("setup", numCoinsToRevive);
		}
		
		
		// The death text appears once per death and is held back while unlock or mission screens
		// are queued.
		if (deathTextObject == null && unlockManager.UnlocksToShow.Count == 0 && mm.CompletedMissionsThisRound.Count == 0)
		{
			deathTextObject = Instantiate(deathTextPrefab, deathTextAnchor.transform.position, new Quaternion(0, 0, 0, 0)) as GameObject;
			deathTextObject.SendMessage("setSprite", death);
			deathTextObject.SendMessage("setAnchor", deathTextAnchor);
			
			SM.playTextFlySound();
		}
		
		hudManager.gameObject.SetActive(false);
		
		
		
		// Saved on both paths, so a death waiting on the revive choice still writes the current
		// bests and settings.
		savePlayerData();
		
		player.clearItemEffects();
		
		if (curItem != null)
		{
			Destroy(curItem.SpriteObject);
			curItem = null;
		}
		
		
		Time.timeScale = 1.0f;
		
		SM.timeBetweenFootsteps = 99999.0f;
		
		SM.setMusicPlaying(false, false);
		
		SM.playDrill(false);

	}
	
	/// <summary>
	/// Puts the run back in play: a worm death replays the spit-out, the worm is stunned 5 s and
	/// recoils, the player revives, and the cost is deducted before setNextReviveNum raises the
	/// next cost, 150 after the first revive.
	/// </summary>
	private void revivePlayer()
	{
		gameState = "game";
		
		
		
		if (player.DeathCause == "worm")
		{
			player.startSkunkJuice(worm.Angle, worm.Pos);
			SM.playWormSound(SoundManager.WormEffect.EAT_SKUNK_JUICE);					
			
			numTimesSpatOut++;
		}
		
		worm.stun(5.0f);
		
		worm.recoil(0.5f);
		
		player.revive(true);
		worm.LockAngle = false;
		
		
		coinsCollected -= numCoinsToRevive;
		numRevivesThisRun += 1;
		
		setNextReviveNum();
		
		hudManager.gameObject.SetActive(true);
		
		SM.setMusicPlaying(true, false);
	}
	
	/// <summary>
	/// Declining the revive finalises the run through killPlayer with revive off; after a worm
	/// death the burp animation is restarted with false.
	/// </summary>
	public void reviveScreenEndRun()
	{
		
		reviveScreenObject.SetActive(false);
		
		SM.playClick(SoundManager.Click.MENU_CLICK_1);
		killPlayer(player.DeathCause, false);
		
		if (player.DeathCause == "worm")
		{
			worm.startBurpAnimation(false);
		}
	}
	
	/// <summary>
	/// Accepting the revive resumes play, so the death text is destroyed.
	/// </summary>
	public void reviveScreenConfirm()
	{
		
		revivePlayer();
		
		SM.playClick(SoundManager.Click.MENU_CLICK_2);
		
		reviveScreenObject.SetActive(false);
		
		Destroy(deathTextObject);
	}
	
	/// <summary>
	/// Called once queued unlock screens are done: shows the end screen and award again from the
	/// values endGameAward kept at death and recreates the death text for the stored cause.
	/// </summary>
	public void finishUnlocks()
	{
		endScreenObject.GetComponent<EndScreen>().reset(distance, coinsCollected, infoHolder);
		endGameAward.reset(endGameAward.DistRank, endGameAward.Coins, endGameAward.BestCoins);
		deathTextObject = Instantiate(deathTextPrefab, deathTextAnchor.transform.position, new Quaternion(0, 0, 0, 0)) as GameObject;
		deathTextObject.SendMessage("setSprite", player.DeathCause);
		deathTextObject.SendMessage("setAnchor", deathTextAnchor);
		
		SM.playTextFlySound();
	}
	
	/// <summary>
	/// Steps through completed missions one screen at a time. After the last, new missions are
	/// drawn; if any are current they appear on the pause screen as a new-mission screen, else
	/// finishMissionEndScreen runs.
	/// </summary>
	public void advanceMissionEndScreen()
	{
		// needed for some weird bug where clicking on close screen then behind it to button resets other mission popUp - if this was not here
		if (trialPopUp.gameObject.active)
		{
			return;
		}
		
		mm.advanceEndScreen();
		
		if (mm.CompletedMissionsThisRound.Count > 0)
		{
			missionEndScreen.setMission(mm.CompletedMissionsThisRound[0]);
		}
		else
		{
			missionEndScreen.cleanUp();
			missionEndScreen.gameObject.SetActive(false);
			
			mm.checkForNewMissions();
			
			if (mm.CurMissions.Count > 0)
			{
				pauseScreen.gameObject.SetActive(true);
				pauseScreen.setAsNewMissionScreen(mm);
				
				SM.playUnlock();
			}
			else
			{
				finishMissionEndScreen();
			}
		}
	}
	
	/// <summary>
	/// Closes the mission screens and checks unlocks now that missions are settled. If nothing is
	/// queued and the all-missions screen isn't up, finishUnlocks shows the end screen, and the end
	/// screen and award are then reset again with the same values.
	/// </summary>
	public void finishMissionEndScreen()
	{
		pauseScreen.cleanUp();
		pauseScreen.gameObject.SetActive(false);
		
		unlockManager.checkUnlocks(totalDistance, true, mm);
		
		if (unlockManager.UnlocksToShow.Count == 0 && !unlockManager.FinishedAllMissionsScreen.active)
		{
			finishUnlocks();
			endScreenObject.GetComponent<EndScreen>().reset(distance, coinsCollected, infoHolder);
			endGameAward.reset(endGameAward.DistRank, endGameAward.Coins, endGameAward.BestCoins);
		}
	}
	
	
	/// <summary>
	/// Zeroes bests and best coins, then reads the save only if the TOTAL_DIST key exists and saves
	/// are on. BEST_DISTANCE_n keys read without a default return 0 when missing. Sound mutes are
	/// toggled to match the save when they differ, and switched off when there is no save.
	/// </summary>
	private void loadPlayerData()
	{
		//reset most
		for (int i = 0; i < NUM_DIST_TO_SAVE; ++i)
		{
			bestDistances[i] = 0;
			bestDistancesNames[i] = "";
		}
		
		bestCoins = 0;
		
		bool loadedInfoFromPrefs = false;
		
		if (!turnOffSaves && ( PlayerPrefs.HasKey("TOTAL_DIST") ) )
		{
			loadedInfoFromPrefs = true;
			
			
			isKickStarterDonor = (PlayerPrefs.GetInt("KICKSTARTER", 0) == 1);
			
			bestCoins = PlayerPrefs.GetInt("BEST_COINS", 0);
			
			coinsSpent = PlayerPrefs.GetInt("COINS_SPENT", 0);
			
			for (int i = 0; i < NUM_DIST_TO_SAVE; ++i)
			{
				bestDistances[i] = PlayerPrefs.GetInt("BEST_DISTANCE_" + i);
			}
			totalDistance = PlayerPrefs.GetInt("TOTAL_DIST", 0);
			
			for (int i = 0; i < 6; ++i)
			{
				unlockManager.areaCount[i] = PlayerPrefs.GetInt("DEATHS_IN_AREA_" + i, 0);
			}
			
			hasBeatenGame = (PlayerPrefs.GetInt("HAS_BEATEN_GAME", 0) == 1 ? true : false);
			
			if (SM.muteSoundEffects != (PlayerPrefs.GetInt("MUTE_SOUNDS", 0) == 1) )
			{
				SM.toggleSoundEffectMute();
			}
			
			if (SM.muteMusic != (PlayerPrefs.GetInt("MUTE_MUSIC", 0) == 1 ) )
			{
				SM.toggleMusicMute();
			}
		}
		
		
		
		
		
		if (!loadedInfoFromPrefs)
		{
			if (SM.muteSoundEffects)
			{
				SM.toggleSoundEffectMute();
			}
			
			if (SM.muteMusic)
			{
				SM.toggleMusicMute();
			}
		}
		
		if (startUnlocked)
		{
			totalDistance = 99999;
			unlockManager.areaCount[4] = Mathf.Max(unlockManager.areaCount[4], 3);
		}
	}
	
	
	/// <summary>
	/// Writes the same keys loadPlayerData reads, then infoHolder's data, then PlayerPrefs.Save to
	/// flush them to storage.
	/// </summary>
	private void savePlayerData()
	{
		if (turnOffSaves)
		{
			return;
		}
		
		PlayerPrefs.SetInt("KICKSTARTER", (isKickStarterDonor ? 1 : 0));
		
		for (int i = 0; i < NUM_DIST_TO_SAVE; ++i)
		{
			PlayerPrefs.SetInt("BEST_DISTANCE_" + i, bestDistances[i]);
		}
		
		
		PlayerPrefs.SetInt("TOTAL_DIST", totalDistance);
		
		PlayerPrefs.SetInt("BEST_COINS", bestCoins);
		
		PlayerPrefs.SetInt("COINS_SPENT", coinsSpent);
		
		for (int i = 0; i < 6; ++i)
		{
			PlayerPrefs.SetInt("DEATHS_IN_AREA_" + i, unlockManager.areaCount[i]);
		}
		
		PlayerPrefs.SetInt("HAS_BEATEN_GAME", (hasBeatenGame ? 1 : 0));
		
		PlayerPrefs.SetInt("MUTE_SOUNDS", ( SM.muteSoundEffects ? 1 : 0));
		PlayerPrefs.SetInt("MUTE_MUSIC", ( SM.muteMusic ? 1 : 0));
		
		
		
		infoHolder.saveInfo();
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Wipes best coins, lifetime coins and the best-distance table, then saves; totalDistance and
	/// the area death counts are kept.
	/// </summary>
	private void clearPlayerData()
	{
		
		bestCoins = 0;
		
		infoHolder.TotalCoins = 0;
	
		for (int i = 0; i < NUM_DIST_TO_SAVE; ++i)
		{
			bestDistances[i] = 0;
			bestDistancesNames[i] = "";
		}
		
		savePlayerData();
	}
	
	/// <summary>
	/// Handles a pickup by tile id. A giant coin bursts even while drilling; every other pickup is
	/// ignored while drilling. A bomb pickup without the advanced bomb upgrade drops a bomb at
	/// once; any other item replaces the held one after clearing its effects and restoring time
	/// scale.
	/// </summary>
	public void collectItem(int itemID, Vector3 itemPickupPos)
	{
		// special case for opening up giant coin
		tilePos tile = player.CurTile;
		
		
		if (itemID == Tile.TileType.GIANT_COIN)
		{
			breakOpenGiantCoin(tile);
			return;
		}
			
		
		if (player.IsDrilling)
		{
			return;
		}
				
		SM.playItemGet();

		if (itemID == Tile.TileType.ITEM_BOMB && !mapManager.ItemsAdvanced[(int)Item.ItemType.BOMB_DROP])
		{
			// The bomb is placed at the tile's corner in grid pixels (tile times tileSize), not at
			// its centre.
			dropBomb(tile.x * tileSize, tile.y * tileSize);
		}
		else
		{
			player.clearItemEffects();
		
			if (curItem != null)
			{
				Destroy(curItem.SpriteObject);
			}
			
			curItem = null;
			Time.timeScale = 1.0f;
			
			switch (itemID)
			{
			case Tile.TileType.ITEM_GAS:
				curItem = new GasTank();
				break;
				
			case Tile.TileType.ITEM_ICE:
				curItem = new IceTouch();
				break;
				
			case Tile.TileType.ITEM_SPICE:
				curItem = new SlowSpice();	
				break;
				
			case Tile.TileType.ITEM_BOMB:
				curItem = new BombDrop();
				break;
				
			case Tile.TileType.ITEM_SPRING:
				curItem = new SpringShoes();
				break;
				
			case Tile.TileType.ITEM_BLOCK_TO_COIN:
				curItem = new Block2Coin();
				break;
				
			case Tile.TileType.ITEM_DRILL:
				curItem = new Drill();
				break;
				
			case Tile.TileType.ITEM_WAND:
				curItem = new CoinMagnet();
				break;
			case Tile.TileType.ITEM_SKUNK:
				curItem = new SkunkJuice();
				break;
			case Tile.TileType.ITEM_COFFEE:
				curItem = new Coffee();
				break;
			}
			
			
			if (curItem != null)
			{
				// ItemsAdvanced is indexed by itemID - ITEM_GAS, so item tile ids must run from
				// ITEM_GAS in the same order as Item.ItemType.
				bool isAdvanced = mapManager.ItemsAdvanced[itemID - Tile.TileType.ITEM_GAS];
				
				curItem.setup(player, worm, SM, itemID, isAdvanced, tileSize, camScale);
				
				
				
				// Each held item gets its own sprite, plus an extra icon when advanced, anchored
				// to hudItemAnchor, and an ItemFlash effect at the player's body.
				GameObject spriteObject = Instantiate(spriteManager.gameSpritePrefab, new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0)) as GameObject;
				
				
				GameObject advanceIcon = null;
				if (isAdvanced)
				{
					advanceIcon = Instantiate(spriteManager.gameSpritePrefab, new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0)) as GameObject;
				}
				
				curItem.setSprite(spriteObject, advanceIcon, hudItemAnchor);
				
				
				
				GameObject itemFlash = Instantiate(itemFlashPrefab, new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0)) as GameObject;
				ItemFlash script = itemFlash.GetComponent<ItemFlash>();
				script.setup(player.SpriteControl.BodyPos.x, player.SpriteControl.BodyPos.y);
				
			}

		}
		
	}
	
	/// <summary>
	/// Scans the square of tiles around the player within CoinMagRange, clamped to the grid, and
	/// pulls each coin whose tile centre lies inside the circle: a flying coin of the same type
	/// spawns, the tile loses its coin and the pull is counted. With range 72 and the player at
	/// (480, 480), tiles 17 to 23 are scanned on each axis.
	/// </summary>
	private void updateCoinMagnet()
	{
		if (curItem == null)
		{
			return;
		}
		
		
		float distForCoins = curItem.CoinMagRange;
		int startX = (int)Mathf.Max(0, ((player.Pos.x - distForCoins) / tileSize));
		int endX = (int)Mathf.Min(GRID_W - 1, ((player.Pos.x + distForCoins) / tileSize));
		int startY = (int)Mathf.Max(0, ((player.Pos.y - distForCoins) / tileSize));
		int endY = (int)Mathf.Min(GRID_H - 1, ((player.Pos.y + distForCoins) / tileSize));
		
		for (int i = startX; i <= endX; ++i)
		{
			for (int j = startY; j <= endY; ++j)
			{
				if (grid[i][j].hasCoin >0)
				{
					// Tile centres are compared by squared distance against the squared range, so
					// no square root is taken.
					if (BasicInfo.distSquared(i * tileSize + tileSize/2, j * tileSize + tileSize/2, player.Pos.x, player.Pos.y) < distForCoins * distForCoins)
					{
						Coin c = getFreeCoin(false);
						c.SpriteObject.layer = 0;
						// Converted to sprite space: x minus the pixel scroll, y negated plus the
						// y scroll.
						c.setup(i * tileSize + tileSize/2 - totalScrollPix.x, -(j * tileSize + tileSize/2) + totalScrollPix.y, grid[i][j].hasCoin, false, tileSize);
						magnetCoins.Add(c);
						
						grid[i][j].hasCoin = 0;
						grid[i][j].checkSprite = true;
						
						magnetCoinsActivated++;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Bursts confetti in the 7 by 7 tiles around the player (3 each side, clamped): 3 pieces on
	/// each tile of type 0 or below, at most 147. Also stuns the worm for a second and marks
	/// confetti used for the run.
	/// </summary>
	public void spawnConfetti()
	{
		int buffer = 3;
		int startX = Mathf.Max(0, player.CurTile.x - buffer );
		int endX = Mathf.Min(GRID_W - 1, player.CurTile.x + buffer);
		int startY = Mathf.Max(0, player.CurTile.y - buffer );
		int endY = Mathf.Min(GRID_H - 1, player.CurTile.y + buffer);
		
		for (int i = startX; i <= endX; ++i)
		{
			for (int j = startY; j <= endY; ++j)
			{
				if (grid[i][j].type <= 0)
				{
					for (int k=0; k < 3; ++k)
					{
						GameObject confettiObject = Instantiate(confettiPrefab, new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0)) as GameObject;
						confettiObject.GetComponent<Confetti>().setup(i * tileSize - (int)totalScrollPix.x, (j + 1) * tileSize - (int)totalScrollPix.y, tileSize);
					}
				}
			}
		}
		
		worm.stun(1.0f);
		usedConfetti = true;
		
		SM.playConfetti();
	}
	
	/// <summary>
	/// Stores distance, coins and death cause in infoHolder, which outlives the scene load, then
	/// loads the store scene; setupOnStoreReturn reads them back when this scene starts again.
	/// Blocked while the trial pop-up is open.
	/// </summary>
	public void goToStore()
	{
		if (!trialPopUp.gameObject.activeSelf)
		{
			onGameScene = false;
			
			infoHolder.LastDist = distance;
			infoHolder.LastCoinsCollected = coinsCollected;
			infoHolder.LastDeathCause = player.DeathCause;
			
			SM.playClick(SoundManager.Click.BUTTON_CLICK_1);
			
			SM.setMusicArea(0);
			
			
			SM.setMusicPlaying(true, false);
		
			Application.LoadLevel("store");
			
		}
	}
	
	private void setNextReviveNum()
	{
		numCoinsToRevive = ( (numRevivesThisRun + 1) * 75 );
	}

	private void tryToPlaceTombstones()
	{
	}
	
	private void resetTombstonePlacement()
	{
	}
	
	/// <summary>
	/// Each bomb gets its own sprite instance, and the bomb sound is told the new bomb count.
	/// </summary>
	private void dropBomb(float x, float y)
	{
		Bomb b = new Bomb();
		
		GameObject spriteObject = Instantiate(spriteManager.gameSpritePrefab, new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0)) as GameObject;
		
		b.setup(x, y, tileSize, spriteObject);
		bombs.Add(b);
		SM.playBomb(true, bombs.Count);
	}
	
	/// <summary>
	/// Spawns numCoinsInGiantCoin (30) gold coins at the player, spaced 2π/30 radians (12 degrees)
	/// apart and launched outward at tileSize * 0.83 * 50, 996 pixels per second at tileSize 24.
	/// ignorePlayerTimer of 0.3 s stops them being collected at once, and they travel through
	/// magnetCoins like magnet pickups.
	/// </summary>
	private void breakOpenGiantCoin(tilePos pos)
	{
		float coinSpeed = tileSize * 0.83f * 50.0f;   
		float spawnDist = tileSize * 0.41f;
		
		for (int i=0; i < numCoinsInGiantCoin; ++i)
		{
			float val = 2.0f * Mathf.PI / numCoinsInGiantCoin * i;
			spawnDist = Random.Range(3, 10);
			
			float xSpawn = Mathf.Cos(val) * spawnDist;
			float ySpawn = Mathf.Sin(val) * spawnDist;
			
			Coin c = getFreeCoin(false);
			c.setup(player.Pos.x - totalScrollPix.x, -player.Pos.y + totalScrollPix.y, (int)(Coin.CoinType.GOLD), false, tileSize);
			c.SpriteObject.layer = 0;
		
			c.setVel(Mathf.Cos(val) * coinSpeed, Mathf.Sin(val) * coinSpeed);
			
			c.ignorePlayerTimer = 0.3f;
			
			magnetCoins.Add(c);
		}
		
		giantCoinsSmashed++;
		SM.playGiantCoinGet();
	}
	
	/// <summary>
	/// Takes the coin at the head of the pool and reactivates its sprite; when the pool is empty or
	/// forceNew is set, builds a new Coin whose sprite is parented under coinSpriteHolder.
	/// </summary>
	public Coin getFreeCoin(bool forceNew)
	{
		if (freeCoins.Count > 0 && !forceNew)
		{	
			Coin c = freeCoins.RemoveFromHead();
			c.SpriteObject.SetActive(true);
			return c;
		}
		
		Coin c2 = new Coin();
		c2.SpriteObject = Instantiate(freeCoinPrefab, new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0)) as GameObject;
		c2.SpriteObject.transform.parent = coinSpriteHolder.transform;
		
		return c2;
	}
	
	/// <summary>
	/// Spawns one notification box per call and hands it the mission to display.
	/// </summary>
	public void spawnMissionNotification(Mission mission)
	{
		GameObject notificationObject = Instantiate(missionNotificationBoxPrefab, new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0)) as GameObject;
		
		MissionCompleteNotification missionScript = notificationObject.GetComponent<MissionCompleteNotification>();
		
		missionScript.setup(mission);
	}
	
	/// <summary>
	/// For every used room touching the visible window, scans its tiles inset by borderSize (2, or
	/// 1 for an advanced item) and pushed borderSize past each open exit, clamped to the grid with
	/// an exclusive end. Room (3, 5) with no exits and border 2 scans x 38 to 45 and y 62 to 69.
	/// Qualifying tiles within 10 tiles (240 pixels) of the player are converted.
	/// </summary>
	private void switchBlocksToCoins()
	{
		float switchDist = 10.0f * tileSize;
		
		int startRoomX = Mathf.Max(gridStartX / 12, 0);
		int endRoomX = Mathf.Min(gridEndX / 12, ROOMS_W - 1);
		
		int startRoomY = Mathf.Max(gridStartY / 12, 0);
		int endRoomY = Mathf.Min(gridEndY / 12, ROOMS_H - 1);
		
		
		for (int i = startRoomX; i <= endRoomX; ++i)
		{
			for (int j=startRoomY; j <= endRoomY; ++j)
			
			{
				if (roomGrid[i][j].checkHasFlag(RoomMapInfoFlags.ROOM_USED))
				{
					
					// make sure we don't go to another room
					int borderSize = (curItem.IsAdvanced ? 1 : 2);
					int startX = i * 12 + borderSize;
					int endX = i * 12 + 12 - borderSize;
					int startY = j * 12 + borderSize;
					int endY = j * 12 + 12 - borderSize;
					
					if ( roomGrid[i][j].checkHasFlag(RoomMapInfoFlags.ROOM_EXIT_UP) )
					{
						startY = j * 12 - borderSize;
					}
					if ( roomGrid[i][j].checkHasFlag(RoomMapInfoFlags.ROOM_EXIT_RIGHT) )
					{
						endX = i * 12 + 12  + borderSize;
					}
					
					if ( roomGrid[i][j].checkHasFlag(RoomMapInfoFlags.ROOM_EXIT_BOTTOM) )
					{
						endY = j * 12  + 12 + borderSize;
					}
					
					if ( roomGrid[i][j].checkHasFlag(RoomMapInfoFlags.ROOM_EXIT_LEFT) )
					{
						startX = i * 12 - borderSize;
					}
					
					
					startX = Mathf.Max(startX, 0);
					endX = Mathf.Min(endX, GRID_W - 1);
					startY = Mathf.Max(startY, 0);
					endY = Mathf.Min(endY, GRID_H - 1);
					
					
					for (int x = startX; x < endX; ++x)
					{
						for (int y =  startY; y < endY; ++y)
						{
							if ( (grid[x][y].type > 0 && grid[x][y].type != Tile.TileType.METEOR) || grid[x][y].type == Tile.TileType.CONVEYOR_50)
							{
							
								// The player position is shifted back half a tile before the
								// squared distance test against the tile corner.
								bool first = (BasicInfo.distSquared(player.Pos.x - tileSize / 2, player.Pos.y - tileSize / 2, x * tileSize, y * tileSize) < Mathf.Pow(switchDist, 2));
						
								if (first)
								{
									// (x % 2) == (y % 2) holds on one colour of a checkerboard, so
									// neighbouring tiles get opposite flags.
									grid[x][y].activateBlock2Coin(( (x % 2) == (y % 2) ? false : true));
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Recomputes adjustedTotalCoins right after killPlayer banks the run's coins.
	/// </summary>
	private void setPurchasedCoins()
	{
		purchasedCoins = 0;
		
		adjustedTotalCoins = infoHolder.TotalCoins + purchasedCoins;
	}
	
	/// <summary>
	/// Input.ResetInputAxes zeroes every axis and button state until the next frame.
	/// </summary>
	public void clearInput()
	{
		
		Input.ResetInputAxes();
	}
	
	/// <summary>
	/// Sets up the tutorial: the intro room is shown, the player moves 132 tiles left (3168 pixels
	/// at tileSize 24), the worm is parked at (10, 10) with every segment stacked there and
	/// switched off, its sound is pushed out of range and the welcome picture is dismissed.
	/// </summary>
	private void startIntro()
	{
		mapManager.ShowIntroRoom = true;
		mapManager.IntroDone = false;
		
		mapManager.PlaceTransitionRoom = true;
	
		
		
		player.Pos -= new Vector2( (132 * tileSize), 0.0f);
			
		worm.Pos = new Vector2(10, 10);
		for (int i=0; i < Worm.NUM_SEGMENT; ++i)
		{
			worm.Segments[i].pos = worm.Pos;
		}
		usingWorm = false;
		
		infoHolder.ShowingWelcomePic = false;
		
		SM.setWormVolume(10000, true, retinaAdjust);
		
		clearWelcomePic();
		
		SM.setMusicPlaying(true, false);
	}
	
	/// <summary>
	/// Runs when the player enters the intro-end room and acts once: the worm is turned on three
	/// rooms left of the player at that room's centre, so player room (12, 12) puts it at (9 * 288
	/// + 144, 12 * 288 + 144) = (2736, 3600). Its path is cleared, it is asked for a new goal,
	/// music returns to game volume and intro texts are told to die off screen.
	/// </summary>
	private void endIntro()
	{
		if (!mapManager.IntroDone)
		{
			usingWorm = true;
			
			
			tilePos worm1 = new tilePos(player.CurRoom.x - 3, player.CurRoom.y);
			worm.Pos = new Vector2(worm1.x * 12 * tileSize + 12  * tileSize / 2, worm1.y * 12 * tileSize + 12 * tileSize / 2);
			worm.Goal = worm.Pos;
			worm.NeedNewGoal = true;
			worm.RoomPath.Clear();
			for (int i=0; i < Worm.NUM_SEGMENT; ++i)
			{
				worm.Segments[i].pos = worm.Pos;
			}
			
			mapManager.IntroDone = true;
			
			SM.musicMaxVol = SM.musicGameMaxVol;
			
			GameObject[] animatedHolder = GameObject.FindGameObjectsWithTag("introText");
			foreach (GameObject ah in animatedHolder)
			{
				ah.SendMessage("setDieWhenOffScreen");
			}
		}
	}
	
	/// <summary>
	/// Creates a floating text at pos with y negated and z fixed at 5.9; scoreText switches it to
	/// the score style.
	/// </summary>
	public void spawnIntroText(string text, Vector2 pos, bool scoreText)
	{
		float zPos = 5.9f;
		
		GameObject textObject = Instantiate(introTextPrefab, new Vector3(pos.x, -pos.y, zPos), new Quaternion(0, 0, 0, 0)) as GameObject;
		
		IntroTextScript script = textObject.GetComponent<IntroTextScript>();
		script.setText(text);
		
		if (scoreText)
		{
			script.setScoreText();
		}
		

	}

	/// <summary>
	/// Builds a text map of rooms: the left panel shows the player @, OpenRoom !, TransitionRoom T,
	/// on screen *, used but unexplored ?, unused - and explored X; the right panel shows each
	/// room's first exit in the order UP, RIGHT, BOTTOM, LEFT as ^ &gt; V &lt;.
	/// </summary>
	private void printMap()
	{
		
		if (publicRelease)
		{
			return;
			
		}
		
		string line = "\n";
		
				
		for (int curRow = 0; curRow < ROOMS_H; ++curRow)
		{
			for (int curCol = 0; curCol < ROOMS_W; ++curCol)
			{
				if (curCol == player.CurRoom.x && curRow == player.CurRoom.y)
				{
					line += "@";
				}
				else if (curCol == mapManager.OpenRoom.x && curRow == mapManager.OpenRoom.y)
				{
					line += "!";
				}
				else if (curCol == mapManager.TransitionRoom.x && curRow == mapManager.TransitionRoom.y)
				{
					line += "T";
				}
				else if (roomGrid[curCol][curRow].checkHasFlag(RoomMapInfoFlags.ROOM_ON_SCREEN))
				{
					line += "*";
				}
				else if (roomGrid[curCol][curRow].checkHasFlag(RoomMapInfoFlags.ROOM_USED) && !roomGrid[curCol][curRow].checkHasFlag(RoomMapInfoFlags.ROOM_EXPLORED))
				{
					line += "?";
				}
				else if (!roomGrid[curCol][curRow].checkHasFlag(RoomMapInfoFlags.ROOM_USED))
				{
					line += "-";
				}
				else if (roomGrid[curCol][curRow].checkHasFlag(RoomMapInfoFlags.ROOM_EXPLORED))
				{
					line += "X";
				}
				
			}
			
			line += "    ";
			
			for (int curCol = 0; curCol < ROOMS_W; ++curCol)
			{
				if (curCol == player.CurRoom.x && curRow == player.CurRoom.y)
				{
					line += "@";
				}
				else if (roomGrid[curCol][curRow].checkHasFlag(RoomMapInfoFlags.ROOM_EXIT_UP) )
				{
					line += "^";
				}
				else if (roomGrid[curCol][curRow].checkHasFlag(RoomMapInfoFlags.ROOM_EXIT_RIGHT) )
				{
					line += ">";
				}
				else if (roomGrid[curCol][curRow].checkHasFlag(RoomMapInfoFlags.ROOM_EXIT_BOTTOM))
				{
					line += "V";
				}
				else if (roomGrid[curCol][curRow].checkHasFlag(RoomMapInfoFlags.ROOM_EXIT_LEFT))
				{
					line += "<";
				}
				else if (!roomGrid[curCol][curRow].checkHasFlag(RoomMapInfoFlags.ROOM_USED))
				{
					line += "-";
				}
				else
				{
					line += "X";
				}
			}
				
			line += "\n";
		}
		
		line += "\n";
	}
	
	/// <summary>
	/// Logs the whole tile grid row by row: the outer loop is the row, so tiles are read as
	/// grid[j][i]. @ is the player, + marks each room corner every 12 tiles, and tile types print
	/// as space, X, W, B or ?.
	/// </summary>
	private void printFullMap()
	{
		string line = "\n";
		
		for (int i = 0; i < GRID_W; ++i)
		{
			for (int j = 0; j < GRID_H; ++j)
			{
				if (player.CurTile.x == j && player.CurTile.y == i)
				{
					line += "@";
				}
				else if (j % 12 == 0 && i % 12 == 0)
				{
					line += "+"; 
				}
				else if (grid[j][i].type == Tile.TileType.EMPTY)
				{
					line += " ";
				}
				else if (grid[j][i].type == Tile.TileType.GENERIC)
				{
					line += "X";
				}
				else if (grid[j][i].type == Tile.TileType.METEOR)
				{
					line += "W";
				}
				else if (grid[j][i].type == 4)
				{
					line += "B";
				}
				else
				{
					line += "?";
				}
			}
			
			line += "\n";
		}
		
		line += "\n";
		Debug.Log(line);
	}
	
	/// <summary>
	/// Picks head and body prefabs for the chosen costumes, defaulting to the plain set; the worm
	/// costume changes the head only. Old copies are destroyed when the first slot is filled, then
	/// NUM_POS_SAVED copies of each are made, one per saved position, and handed to the sprite
	/// control.
	/// </summary>
	public void createPlayerSprites(InfoHolder.CostumeType headType, InfoHolder.CostumeType bodyType)
	{
		GameObject headObject = playerNormHeadSpriteObject;
		GameObject bodyObject = playerNormBodySpriteObject;
		
		if (headType == InfoHolder.CostumeType.COSTUME_ASTRONUAT)
		{
			headObject = playerAstronautHeadSpriteObject;
		}
		if (bodyType == InfoHolder.CostumeType.COSTUME_ASTRONUAT)
		{
			bodyObject = playerAstronautBodySpriteObject;
		}
		
		
		if (headType == InfoHolder.CostumeType.COSTUME_COWBOY)
		{
			headObject = playerCowboyHeadSpriteObject;
		}
		if (bodyType == InfoHolder.CostumeType.COSTUME_COWBOY)
		{
			bodyObject = playerCowboyBodySpriteObject;
		}
		
		
		if (headType == InfoHolder.CostumeType.COSTUME_NINJA)
		{
			headObject = playerNinjaHeadSpriteObject;
		}
		if (bodyType == InfoHolder.CostumeType.COSTUME_NINJA)
		{
			bodyObject = playerNinjaBodySpriteObject;
		}
		
		
		if (headType == InfoHolder.CostumeType.COSTUME_ULTRA)
		{
			headObject = playerUltraHeadSpriteObject;
		}
		if (bodyType == InfoHolder.CostumeType.COSTUME_ULTRA)
		{
			bodyObject = playerUltraBodySpriteObject;
		}
		
		
		
		
		if (headType == InfoHolder.CostumeType.COSTUME_WORM)
		{
			headObject = playerWormHeadSpriteObject;
		}
		
		
		if (player.SpriteControl.playerHeadSpriteObject[0] != null)
		{
			for (int i=0; i < player.SpriteControl.playerHeadSpriteObject.Length; ++i)
			{
				Destroy(player.SpriteControl.playerHeadSpriteObject[i]);
				Destroy(player.SpriteControl.playerBodySpriteObject[i]);
			}
		}
		
		GameObject[] headSpriteObjects = new GameObject[Player.NUM_POS_SAVED];
		GameObject[] bodySpriteObjects = new GameObject[Player.NUM_POS_SAVED];
		
		for (int i=0; i < Player.NUM_POS_SAVED; ++i)
		{
			headSpriteObjects[i] = Instantiate(headObject, headObject.transform.position, headObject.transform.rotation) as GameObject;
			bodySpriteObjects[i] = Instantiate(bodyObject, bodyObject.transform.position, bodyObject.transform.rotation) as GameObject;
		}
		
		player.SpriteControl.setSprites(headSpriteObjects, bodySpriteObjects);
	}
	
	/// <summary>
	/// Places the pod in sprite space relative to the room: x is room.x * 288 + 1740 minus the x
	/// scroll, y is the negation of room.y * 288 + 96 minus the y scroll. The 24 is written as a
	/// literal rather than tileSize.
	/// </summary>
	public void addEscapePod(tilePos room)
	{
		Vector3 podPos = new Vector3();
		podPos.x = room.x * 12 * 24 + 1740.0f - totalScrollPix.x;
		podPos.y = -(room.y * 12 * 24 + 24 * 4 - totalScrollPix.y);
		podPos.z = -0.5f;
		
		Instantiate(escapePodPrefab, podPos, new Quaternion(0, 0, 0, 0));
	}
	
	/// <summary>
	/// Predicates for List.RemoveAll; each returns the object's own removal flag, collectMe in the
	/// coin case.
	/// </summary>
	public static bool isSparkDead(LavaSpark spark)
	{
		return spark.killMe;
	}
	
	public static bool isDustDead(DustCloud dust)
	{
		return dust.killMe;
	}
	
	public static bool isBombDead(Bomb bomb)
	{
		return bomb.killMe;
	}
	
	public static bool isCoinDead(Coin coin)
	{
		return coin.collectMe;
	}
	
	/// <summary>
	/// Registers the mission catalogue with MM in level order, adding each mission only when
	/// isMissionComplete reports its name as not done. Several components on one mission combine
	/// their conditions, such as a timer with a coin count. Start calls it once, after mm exists
	/// and spriteManager.TileSize is set.
	/// </summary>
	public void setMissions()
	{
		// missionLevel tags every Mission built until it is reassigned, so the blocks below fall
		// into levels 1 to 9.
		int missionLevel = 1;
		string missionName;
		
		missionName = "Get 50";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Collect 50 grubies.", MissionIcon.MISSION_ICON_GRUBY, missionLevel);
			mission.addComponent(new GrubyMissionComponent(50, -1, -1));
			MM.addNewMission(mission);
		}
		
		missionName = "Lava Avoider 1";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Have a close call with lava 2 times.", MissionIcon.MISSION_ICON_NEAR_MISS, missionLevel);
			mission.addComponent(new LavaMissionComponent(3, 2, MM));
			MM.addNewMission(mission);
		}
		
		missionName = "80 Meters";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Reach 80 meters.", MissionIcon.MISSION_ICON_RUN, missionLevel);
			// The distance goals here match the distance counter, which grows by one per scoring
			// room entered.
			mission.addComponent(new DistanceMissionComponent(80, -1));
			MM.addNewMission(mission);
		}
		
		missionName = "Time Dash 0";
		if (!MM.isMissionComplete(missionName))
		{
			// Timed coin goals pair a TimerMissionComponent with a GrubyMissionComponent on the
			// same mission.
			Mission mission = new Mission(missionName, "Collect 20 grubies in 30 seconds.", MissionIcon.MISSION_ICON_TIME, missionLevel);
			mission.addComponent(new TimerMissionComponent(-1, 30));
			mission.addComponent(new GrubyMissionComponent(20, -1, -1));
			MM.addNewMission(mission);
		}
		
		missionName = "Cave No Revive";
		if (!MM.isMissionComplete(missionName))
		{
			// The area numbers passed here line up with the description text (1 Mine, 2 Cave, 3
			// Spaceship, 4 Temple, 5 Warp World), the same values as mapManager.CurArea and the
			// numDeathsInArea index.
			Mission mission = new Mission(missionName, "Get to the Cave without reviving.", MissionIcon.MISSION_ICON_AREA, missionLevel);
			mission.addComponent(new ReviveMissionComponent(-1, 0));
			mission.addComponent(new AreaMissionComponent(2, false));
			MM.addNewMission(mission);
		}
		
		missionName = "Worm Bomber 1";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Bomb the Worm.", MissionIcon.MISSION_ICON_MISC, missionLevel);
			// BOMBS_EATEN matches the name of the bombsEaten counter, which the bomb loop in
			// Update raises when the worm touches a bomb and resetGame zeroes.
			mission.addComponent(new SingleValueMissionComponent(1, -1, SingleValueMissionComponent.Type.BOMBS_EATEN, false));
			MM.addNewMission(mission);
		}
		
		missionLevel = 2;
		
		missionName = "Get 40 Mine";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Collect 40 grubies in the Mine.", MissionIcon.MISSION_ICON_GRUBY, missionLevel);
			mission.addComponent(new GrubyMissionComponent(40, -1, 1));
			MM.addNewMission(mission);
		}
		
		missionName = "125 Meters";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Reach 125 meters.", MissionIcon.MISSION_ICON_RUN, missionLevel);
			mission.addComponent(new DistanceMissionComponent(125, -1));
			MM.addNewMission(mission);
		}
		
		missionName = "Air Time 1";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Stay in the air for 3 seconds.", MissionIcon.MISSION_ICON_MISC, missionLevel);
			mission.addComponent(new AirTimeMissionComponent(3.0f, -1.0f, true));
			MM.addNewMission(mission);
		}
		
		missionName = "Worm Runner 1";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Run close to the Worm for 5 seconds.", MissionIcon.MISSION_ICON_NEAR_MISS, missionLevel);
			// 13 * spriteManager.TileSize is 312 pixels at the tileSize of 24 that Start assigns
			// before calling setMissions.
			mission.addComponent(new WormDistanceMissionComponent(13 * spriteManager.TileSize, 5.0f, MM));
			MM.addNewMission(mission);
		}
		
		missionName = "Pinata 0";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Break open a giant gruby.", MissionIcon.MISSION_ICON_GRUBY, missionLevel);
			// GIANT_COINS_SMASHED matches giantCoinsSmashed, raised once per burst in
			// breakOpenGiantCoin.
			mission.addComponent(new SingleValueMissionComponent(1, -1, SingleValueMissionComponent.Type.GIANT_COINS_SMASHED, false));
			MM.addNewMission(mission);
		}
		
		missionName = "Freeze Blocks 1";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Freeze 100 blocks with ice touch.", MissionIcon.MISSION_ICON_MISC, missionLevel);
			mission.addComponent(new SingleValueMissionComponent(100, -1, SingleValueMissionComponent.Type.BLOCKS_FROZEN, true));
			MM.addNewMission(mission);
		}
		
		missionName = "Revive";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Revive once.", MissionIcon.MISSION_ICON_REVIVE, missionLevel);
			mission.addComponent(new ReviveMissionComponent(1, -1));
			MM.addNewMission(mission);
		}
		
		missionName = "Survivor 1";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Survive for 80 seconds.", MissionIcon.MISSION_ICON_TIME, missionLevel);
			mission.addComponent(new TimerMissionComponent(80, -1));
			MM.addNewMission(mission);
		}
		
		// From here each Mission is built at level 3 until the next reassignment.
		missionLevel = 3;
		
		missionName = "Revive 2";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Revive twice.", MissionIcon.MISSION_ICON_REVIVE, missionLevel);
			mission.addComponent(new ReviveMissionComponent(2, -1));
			MM.addNewMission(mission);
		}
		
		missionName = "200 Meters";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Run 200 meters.", MissionIcon.MISSION_ICON_RUN, missionLevel);
			mission.addComponent(new DistanceMissionComponent(200, -1));
			MM.addNewMission(mission);
		}
		
		missionName = "Worm Bomber 2";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Bomb the Worm twice.", MissionIcon.MISSION_ICON_MISC, missionLevel);
			mission.addComponent(new SingleValueMissionComponent(2, -1, SingleValueMissionComponent.Type.BOMBS_EATEN, false));
			MM.addNewMission(mission);
		}
		
		missionName = "Worm Runner 2";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Run close to the Worm for 8 seconds.", MissionIcon.MISSION_ICON_NEAR_MISS, missionLevel);
			mission.addComponent(new WormDistanceMissionComponent(13 * spriteManager.TileSize, 8.0f, MM));
			MM.addNewMission(mission);
		}
		
		missionName = "Lava Avoider 2";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Have a close call with lava 4 times.", MissionIcon.MISSION_ICON_NEAR_MISS, missionLevel);
			mission.addComponent(new LavaMissionComponent(3, 4, MM));
			MM.addNewMission(mission);
		}
		
		missionName = "No Grubies Cave";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Get to the Cave with less than 15 grubies. No warps.", MissionIcon.MISSION_ICON_AREA, missionLevel);
			mission.addComponent(new GrubyMissionComponent(-1, 15, -1));
			mission.addComponent(new AreaMissionComponent(2, false));
			// NUM_WARPS_USED matches numWarpsUsed, raised once per warp in Update and zeroed each
			// round.
			mission.addComponent(new SingleValueMissionComponent(-1, 0, SingleValueMissionComponent.Type.NUM_WARPS_USED, true));
			MM.addNewMission(mission);
		}
		
		missionName = "Get 100 Cave";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Collect 100 grubies in the Cave.", MissionIcon.MISSION_ICON_GRUBY, missionLevel);
			mission.addComponent(new GrubyMissionComponent(100, -1, 2));
			MM.addNewMission(mission);
		}
		
		missionName = "Time Dash 1";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Collect 20 grubies in 20 seconds.", MissionIcon.MISSION_ICON_TIME, missionLevel);
			mission.addComponent(new TimerMissionComponent(-1, 20));
			mission.addComponent(new GrubyMissionComponent(20, -1, -1));
			MM.addNewMission(mission);
		}
		
		missionName = "Speed Cave";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Get to the Cave in under 45 seconds. No warps.", MissionIcon.MISSION_ICON_TIME, missionLevel);
			mission.addComponent(new TimerMissionComponent(-1, 45));
			mission.addComponent(new AreaMissionComponent(2, false));
			mission.addComponent(new SingleValueMissionComponent(-1, 0, SingleValueMissionComponent.Type.NUM_WARPS_USED, true));
			MM.addNewMission(mission);
		}
		
		missionName = "Pinata 1";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Break open 2 giant grubies.", MissionIcon.MISSION_ICON_GRUBY, missionLevel);
			mission.addComponent(new SingleValueMissionComponent(2, -1, SingleValueMissionComponent.Type.GIANT_COINS_SMASHED, false));
			MM.addNewMission(mission);
		}
		
		missionName = "Follow The Leader 2";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Have grubies follow you for 5 seconds", MissionIcon.MISSION_ICON_MISC, missionLevel);
			mission.addComponent(new MagnetizedGrubyMissionComponent(1, 5.0f, true));
			MM.addNewMission(mission);
		}
		
		missionLevel = 4;
		
		missionName = "Magnet 1";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Collect 70 grubies using the magnet.", MissionIcon.MISSION_ICON_MISC, missionLevel);
			mission.addComponent(new SingleValueMissionComponent(70, -1, SingleValueMissionComponent.Type.MAGNET_COINS_ACTIVATED, false));
			MM.addNewMission(mission);
		}
		
		missionName = "Air Time 2";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Stay in the air for 5 seconds.", MissionIcon.MISSION_ICON_MISC, missionLevel);
			mission.addComponent(new AirTimeMissionComponent(5.0f, -1.0f, true));
			MM.addNewMission(mission);
		}
		
		missionName = "One Life 1";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Get 200 grubies without reviving.", MissionIcon.MISSION_ICON_GRUBY, missionLevel);
			mission.addComponent(new GrubyMissionComponent(200, -1, -1));
			mission.addComponent(new ReviveMissionComponent(-1, 0));
			MM.addNewMission(mission);
		}
		
		missionName = "Worm Runner 3";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Run close to the Worm for 12 seconds.", MissionIcon.MISSION_ICON_NEAR_MISS, missionLevel);
			mission.addComponent(new WormDistanceMissionComponent(13 * spriteManager.TileSize, 12.0f, MM));
			MM.addNewMission(mission);
		}
		
		missionName = "Spaceship No Revive";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Get to the Spaceship without reviving. No warps.", MissionIcon.MISSION_ICON_AREA, missionLevel);
			mission.addComponent(new ReviveMissionComponent(-1, 0));
			mission.addComponent(new AreaMissionComponent(3, false));
			mission.addComponent(new SingleValueMissionComponent(-1, 0, SingleValueMissionComponent.Type.NUM_WARPS_USED, true));
			MM.addNewMission(mission);
		}
		
		missionName = "Get 125 Cave";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Collect 125 grubies in the Cave.", MissionIcon.MISSION_ICON_GRUBY, missionLevel);
			mission.addComponent(new GrubyMissionComponent(125, -1, 2));
			MM.addNewMission(mission);
		}
		
		missionName = "Bouncer 1";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Bounce on bounce-shrooms 8 times.", MissionIcon.MISSION_ICON_MISC, missionLevel);
			mission.addComponent(new SingleValueMissionComponent(8, -1, SingleValueMissionComponent.Type.NUM_BOUNCES, false));
			MM.addNewMission(mission);
		}
		
		missionName = "Cave Dash";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Collect 50 grubies in 30 seconds in the Cave.", MissionIcon.MISSION_ICON_TIME, missionLevel);
			// These timed area missions pass the area as a third TimerMissionComponent argument,
			// alongside the matching GrubyMissionComponent area.
			mission.addComponent(new TimerMissionComponent(-1, 30, 2));
			mission.addComponent(new GrubyMissionComponent(50, -1, 2));
			MM.addNewMission(mission);
		}
		
		missionName = "Conveyor 1";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Run backwards on a conveyor belt for 2 seconds.", MissionIcon.MISSION_ICON_MISC, missionLevel);
			mission.addComponent(new SingleFloatValueMissionComponent(2.0f, -1.0f, SingleFloatValueMissionComponent.Type.OPPOSE_CONVEYORS, true));
			MM.addNewMission(mission);
		}
		
		missionName = "Survivor 2";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Survive for 120 seconds.", MissionIcon.MISSION_ICON_TIME, missionLevel);
			mission.addComponent(new TimerMissionComponent(120, -1));
			MM.addNewMission(mission);
		}
		
		missionName = "Lava Avoider 3";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Have a close call with lava 5 times.", MissionIcon.MISSION_ICON_NEAR_MISS, missionLevel);
			mission.addComponent(new LavaMissionComponent(3, 5, MM));
			MM.addNewMission(mission);
		}
		
		missionName = "Cave Dash 2";
		if (!MM.isMissionComplete(missionName))
		{
			// Completing an area is expressed as two area components: the area itself with true
			// and the next area number with false.
			Mission mission = new Mission(missionName, "Complete the Cave in uner 90 seconds.", MissionIcon.MISSION_ICON_TIME, missionLevel);
			mission.addComponent(new TimerMissionComponent(-1, 90, 2));
			mission.addComponent(new AreaMissionComponent(2, true));
			mission.addComponent(new AreaMissionComponent(3, false));
			MM.addNewMission(mission);
		}
		
		missionLevel = 5;
		
		missionName = "Bouncer 2";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Bounce on bounce-shrooms 12 times.", MissionIcon.MISSION_ICON_MISC, missionLevel);
			mission.addComponent(new SingleValueMissionComponent(12, -1, SingleValueMissionComponent.Type.NUM_BOUNCES, false));
			MM.addNewMission(mission);
		}
		
		missionName = "One Life 2";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Get 250 grubies without reviving.", MissionIcon.MISSION_ICON_GRUBY, missionLevel);
			mission.addComponent(new GrubyMissionComponent(250, -1, -1));
			mission.addComponent(new ReviveMissionComponent(-1, 0));
			MM.addNewMission(mission);
		}
		
		missionName = "Pinata 2";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Break open 3 giant grubies.", MissionIcon.MISSION_ICON_GRUBY, missionLevel);
			mission.addComponent(new SingleValueMissionComponent(3, -1, SingleValueMissionComponent.Type.GIANT_COINS_SMASHED, false));
			MM.addNewMission(mission);
		}
		
		missionName = "Time Dash 2";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Collect 30 grubies in 20 seconds.", MissionIcon.MISSION_ICON_TIME, missionLevel);
			mission.addComponent(new TimerMissionComponent(-1, 20));
			mission.addComponent(new GrubyMissionComponent(30, -1, -1));
			MM.addNewMission(mission);
		}
		
		missionName = "Get 150 Spaceship";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Collect 150 grubies in the Spaceship.", MissionIcon.MISSION_ICON_GRUBY, missionLevel);
			mission.addComponent(new GrubyMissionComponent(150, -1, 3));
			MM.addNewMission(mission);
		}
		
		missionName = "Follow The Leader 3";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Have grubies follow you for 7 seconds.", MissionIcon.MISSION_ICON_MISC, missionLevel);
			mission.addComponent(new MagnetizedGrubyMissionComponent(1, 7.0f, true));
			MM.addNewMission(mission);
		}
		
		missionName = "Blue Blood 1";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Collect 8 blue grubies.", MissionIcon.MISSION_ICON_GRUBY, missionLevel);
			// BLUE_COINS_COLLECTED matches blueCoinsCollected, raised in Update when a collected
			// coin's value equals blueCoinValue.
			mission.addComponent(new SingleValueMissionComponent(8, -1, SingleValueMissionComponent.Type.BLUE_COINS_COLLECTED, false));
			MM.addNewMission(mission);
		}
		
		missionName = "Conveyor 2";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Run backwards on a conveyor belt for 3 seconds.", MissionIcon.MISSION_ICON_MISC, missionLevel);
			mission.addComponent(new SingleFloatValueMissionComponent(3.0f, -1.0f, SingleFloatValueMissionComponent.Type.OPPOSE_CONVEYORS, true));
			MM.addNewMission(mission);
		}
		
		missionName = "Lava Avoider 4";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Have a close call with lava 6 times.", MissionIcon.MISSION_ICON_NEAR_MISS, missionLevel);
			mission.addComponent(new LavaMissionComponent(3, 6, MM));
			MM.addNewMission(mission);
		}
		
		missionName = "Worm Runner 4";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Run close to the worm for 16 seconds.", MissionIcon.MISSION_ICON_NEAR_MISS, missionLevel);
			mission.addComponent(new WormDistanceMissionComponent(13 * spriteManager.TileSize, 16.0f, MM));
			MM.addNewMission(mission);
		}
		
		missionName = "300 Meters";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Run 300 meters.", MissionIcon.MISSION_ICON_RUN, missionLevel);
			mission.addComponent(new DistanceMissionComponent(300, -1));
			MM.addNewMission(mission);
		}
		
		missionName = "Avoid Cave 1";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Collect less than 50 grubies in the Cave.", MissionIcon.MISSION_ICON_AREA, missionLevel);
			mission.addComponent(new GrubyMissionComponent(-1, 50, 2));
			mission.addComponent(new AreaMissionComponent(2, true));
			mission.addComponent(new AreaMissionComponent(3, false));
			MM.addNewMission(mission);
		}
		
		missionName = "Get 60 Mine";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Collect 60 grubies in the Mine", MissionIcon.MISSION_ICON_GRUBY, missionLevel);
			mission.addComponent(new GrubyMissionComponent(60, -1, 1));
			MM.addNewMission(mission);
		}
		
		missionName = "Speed Spaceship";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Get to the Spaceship in under 110 seconds. No warps.", MissionIcon.MISSION_ICON_TIME, missionLevel);
			mission.addComponent(new TimerMissionComponent(-1, 110));
			mission.addComponent(new AreaMissionComponent(3, false));
			mission.addComponent(new SingleValueMissionComponent(-1, 0, SingleValueMissionComponent.Type.NUM_WARPS_USED, true));
			MM.addNewMission(mission);
		}
		
		missionLevel = 6;
		
		missionName = "Get 200 Spaceship";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Collect 200 grubies in the Spaceship.", MissionIcon.MISSION_ICON_GRUBY, missionLevel);
			mission.addComponent(new GrubyMissionComponent(200, -1, 3));
			MM.addNewMission(mission);
		}
		
		missionName = "Air Time 3";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Stay in the air for 7 seconds.", MissionIcon.MISSION_ICON_MISC, missionLevel);
			mission.addComponent(new AirTimeMissionComponent(7.0f, -1.0f, true));
			MM.addNewMission(mission);
		}
		
		missionName = "Revive 3";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Revive thrice.", MissionIcon.MISSION_ICON_REVIVE, missionLevel);
			mission.addComponent(new ReviveMissionComponent(3, -1));
			MM.addNewMission(mission);
		}
		
		missionName = "Get 500";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Collect 500 grubies.", MissionIcon.MISSION_ICON_GRUBY, missionLevel);
			mission.addComponent(new GrubyMissionComponent(500, -1, -1));
			MM.addNewMission(mission);
		}
		
		missionName = "Blue Blood 2";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Collect 12 blue grubies.", MissionIcon.MISSION_ICON_GRUBY, missionLevel);
			mission.addComponent(new SingleValueMissionComponent(12, -1, SingleValueMissionComponent.Type.BLUE_COINS_COLLECTED, false));
			MM.addNewMission(mission);
		}
		
		missionName = "Spaceship Dash";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Complete the Spaceship in under 115 seconds.", MissionIcon.MISSION_ICON_TIME, missionLevel);
			mission.addComponent(new TimerMissionComponent(-1, 115, 3));
			mission.addComponent(new AreaMissionComponent(3, true));
			mission.addComponent(new AreaMissionComponent(4, false));
			MM.addNewMission(mission);
		}
		
		missionName = "Holo 2";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Dissapate 40 Hologram blocks.", MissionIcon.MISSION_ICON_MISC, missionLevel);
			mission.addComponent(new SingleValueMissionComponent(40, -1, SingleValueMissionComponent.Type.HOLOGRAMS_DESTROYED, false));
			MM.addNewMission(mission);
		}
		
		missionName = "Pinata 3";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Break open 4 giant grubies.", MissionIcon.MISSION_ICON_GRUBY, missionLevel);
			mission.addComponent(new SingleValueMissionComponent(4, -1, SingleValueMissionComponent.Type.GIANT_COINS_SMASHED, false));
			MM.addNewMission(mission);
		}
		
		missionName = "Temple 1 Revive";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Get to the Temple with 1 revive. No warps.", MissionIcon.MISSION_ICON_AREA, missionLevel);
			mission.addComponent(new ReviveMissionComponent(-1, 1));
			mission.addComponent(new AreaMissionComponent(4, false));
			mission.addComponent(new SingleValueMissionComponent(-1, 0, SingleValueMissionComponent.Type.NUM_WARPS_USED, true));
			MM.addNewMission(mission);
		}
		
		missionName = "Magnet 2";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Collect 150 grubies using the magnet.", MissionIcon.MISSION_ICON_MISC, missionLevel);
			mission.addComponent(new SingleValueMissionComponent(150, -1, SingleValueMissionComponent.Type.MAGNET_COINS_ACTIVATED, false));
			MM.addNewMission(mission);
		}
		
		missionName = "Worm Runner 5";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Run close to the worm for 20 seconds.", MissionIcon.MISSION_ICON_NEAR_MISS, missionLevel);
			mission.addComponent(new WormDistanceMissionComponent(13 * spriteManager.TileSize, 20.0f, MM));
			MM.addNewMission(mission);
		}
		
		missionName = "No Grubies 2";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Get to the Spaceship with less than 100 grubies. No warps.", MissionIcon.MISSION_ICON_AREA, missionLevel);
			mission.addComponent(new GrubyMissionComponent(-1, 100, -1));
			mission.addComponent(new AreaMissionComponent(3, false));
			mission.addComponent(new SingleValueMissionComponent(-1, 0, SingleValueMissionComponent.Type.NUM_WARPS_USED, true));
			MM.addNewMission(mission);
		}
		
		missionName = "Freeze Blocks 2";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Freeze 200 blocks with the ice touch.", MissionIcon.MISSION_ICON_MISC, missionLevel);
			mission.addComponent(new SingleValueMissionComponent(200, -1, SingleValueMissionComponent.Type.BLOCKS_FROZEN, true));
			MM.addNewMission(mission);
		}
		
		missionName = "Lava Avoider 5";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Have a close call with lava 7 times.", MissionIcon.MISSION_ICON_NEAR_MISS, missionLevel);
			mission.addComponent(new LavaMissionComponent(3, 7, MM));
			MM.addNewMission(mission);
		}
		
		missionName = "Survivor 3";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Survive for 200 seconds.", MissionIcon.MISSION_ICON_TIME, missionLevel);
			mission.addComponent(new TimerMissionComponent(200, -1));
			MM.addNewMission(mission);
		}
		
		missionName = "Conveyor 3";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Run backwards on a conveyor belt for 5 seconds.", MissionIcon.MISSION_ICON_MISC, missionLevel);
			mission.addComponent(new SingleFloatValueMissionComponent(5.0f, -1.0f, SingleFloatValueMissionComponent.Type.OPPOSE_CONVEYORS, true));
			MM.addNewMission(mission);
		}
		
		missionLevel = 7;
		
		missionName = "No Grubies 3";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Get to the Temple with less than 150 grubies. No warps.", MissionIcon.MISSION_ICON_AREA, missionLevel);
			mission.addComponent(new GrubyMissionComponent(-1, 150, -1));
			mission.addComponent(new AreaMissionComponent(4, false));
			mission.addComponent(new SingleValueMissionComponent(-1, 0, SingleValueMissionComponent.Type.NUM_WARPS_USED, true));
			MM.addNewMission(mission);
		}
		
		missionName = "Follow The Leader 4";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Have grubies follow you for 9 seconds.", MissionIcon.MISSION_ICON_MISC, missionLevel);
			mission.addComponent(new MagnetizedGrubyMissionComponent(1, 9.0f, true));
			MM.addNewMission(mission);
		}
		
		missionName = "Blue Blood 3";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Collect 15 blue grubies.", MissionIcon.MISSION_ICON_GRUBY, missionLevel);
			mission.addComponent(new SingleValueMissionComponent(15, -1, SingleValueMissionComponent.Type.BLUE_COINS_COLLECTED, false));
			MM.addNewMission(mission);
		}
		
		missionName = "Get 550";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Collect 550 grubies.", MissionIcon.MISSION_ICON_GRUBY, missionLevel);
			mission.addComponent(new GrubyMissionComponent(550, -1, -1));
			MM.addNewMission(mission);
		}
		
		missionName = "Conveyor 4";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Run backwards on a conveyor for 7 seconds.", MissionIcon.MISSION_ICON_MISC, missionLevel);
			mission.addComponent(new SingleFloatValueMissionComponent(7.0f, -1.0f, SingleFloatValueMissionComponent.Type.OPPOSE_CONVEYORS, true));
			MM.addNewMission(mission);
		}
		
		missionName = "Get 200 Temple";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Collect 200 grubies in the Temple.", MissionIcon.MISSION_ICON_GRUBY, missionLevel);
			mission.addComponent(new GrubyMissionComponent(200, -1, 4));
			MM.addNewMission(mission);
		}
		
		missionName = "Get 300 Spaceship";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Collect 300 grubies in the Spaceship.", MissionIcon.MISSION_ICON_GRUBY, missionLevel);
			mission.addComponent(new GrubyMissionComponent(300, -1, 3));
			MM.addNewMission(mission);
		}
		
		missionName = "Warp World";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Reach the Warp World. No warps.", MissionIcon.MISSION_ICON_AREA, missionLevel);
			mission.addComponent(new AreaMissionComponent(5, false));
			// The Warp World missions pass 1 rather than 0 as the second NUM_WARPS_USED argument.
			mission.addComponent(new SingleValueMissionComponent(-1, 1, SingleValueMissionComponent.Type.NUM_WARPS_USED, true));
			MM.addNewMission(mission);
		}
		
		missionName = "Magnet 3";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Collect 200 grubies using the magnet.", MissionIcon.MISSION_ICON_MISC, missionLevel);
			mission.addComponent(new SingleValueMissionComponent(200, -1, SingleValueMissionComponent.Type.MAGNET_COINS_ACTIVATED, false));
			MM.addNewMission(mission);
		}
		
		missionName = "Time Dash 3";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Collect 100 grubies in 40 seconds.", MissionIcon.MISSION_ICON_TIME, missionLevel);
			mission.addComponent(new TimerMissionComponent(-1, 40));
			mission.addComponent(new GrubyMissionComponent(100, -1, -1));
			MM.addNewMission(mission);
		}
		
		missionName = "Lava Avoider 6";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Have a close call with lava 8 times.", MissionIcon.MISSION_ICON_NEAR_MISS, missionLevel);
			mission.addComponent(new LavaMissionComponent(3, 8, MM));
			MM.addNewMission(mission);
		}
		
		missionName = "Worm Runner 6";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Run close to the worm for 25 seconds.", MissionIcon.MISSION_ICON_NEAR_MISS, missionLevel);
			mission.addComponent(new WormDistanceMissionComponent(13 * spriteManager.TileSize, 25.0f, MM));
			MM.addNewMission(mission);
		}
		
		missionName = "Speed Run 1";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Run 200 meters in under 110 seconds.", MissionIcon.MISSION_ICON_TIME, missionLevel);
			mission.addComponent(new TimerMissionComponent(-1, 110));
			mission.addComponent(new DistanceMissionComponent(200, -1));
			MM.addNewMission(mission);
		}
		
		missionName = "Holo 3";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Dissapate 60 hologram blocks.", MissionIcon.MISSION_ICON_MISC, missionLevel);
			mission.addComponent(new SingleValueMissionComponent(60, -1, SingleValueMissionComponent.Type.HOLOGRAMS_DESTROYED, false));
			MM.addNewMission(mission);
		}
		
		missionName = "Pinata 4";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Break open 5 giant grubies.", MissionIcon.MISSION_ICON_GRUBY, missionLevel);
			mission.addComponent(new SingleValueMissionComponent(5, -1, SingleValueMissionComponent.Type.GIANT_COINS_SMASHED, false));
			MM.addNewMission(mission);
		}
		
		missionName = "Avoid Spaceship 1";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Collect less than 70 grubies in the Spaceship.", MissionIcon.MISSION_ICON_AREA, missionLevel);
			mission.addComponent(new GrubyMissionComponent(-1, 70, 3));
			mission.addComponent(new AreaMissionComponent(3, true));
			mission.addComponent(new AreaMissionComponent(4, false));
			MM.addNewMission(mission);
		}
		
		missionName = "Chicken 2";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Stand still for 5 seconds.", MissionIcon.MISSION_ICON_MISC, missionLevel);
			mission.addComponent(new SingleFloatValueMissionComponent(5.0f, -1.0f, SingleFloatValueMissionComponent.Type.STANDING_STILL, true));
			MM.addNewMission(mission);
		}
		
		missionName = "Survivor 4";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Survive for 240 seconds.", MissionIcon.MISSION_ICON_TIME, missionLevel);
			mission.addComponent(new TimerMissionComponent(240, -1));
			MM.addNewMission(mission);
		}
		
		missionLevel = 8;
		
		missionName = "Blue Blood 4";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Collect 20 blue grubies.", MissionIcon.MISSION_ICON_GRUBY, missionLevel);
			mission.addComponent(new SingleValueMissionComponent(20, -1, SingleValueMissionComponent.Type.BLUE_COINS_COLLECTED, false));
			MM.addNewMission(mission);
		}
		
		missionName = "Holo 4";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Dissapate 80 hologram blocks.", MissionIcon.MISSION_ICON_MISC, missionLevel);
			mission.addComponent(new SingleValueMissionComponent(80, -1, SingleValueMissionComponent.Type.HOLOGRAMS_DESTROYED, false));
			MM.addNewMission(mission);
		}
		
		missionName = "Get 300 Warp World";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Collect 300 grubies in the Warp World.", MissionIcon.MISSION_ICON_GRUBY, missionLevel);
			mission.addComponent(new GrubyMissionComponent(300, -1, 5));
			MM.addNewMission(mission);
		}
		
		missionName = "Temple No Revive";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Get to the Temple without reviving. No warps.", MissionIcon.MISSION_ICON_AREA, missionLevel);
			mission.addComponent(new ReviveMissionComponent(-1, 0));
			mission.addComponent(new AreaMissionComponent(4, false));
			mission.addComponent(new SingleValueMissionComponent(-1, 0, SingleValueMissionComponent.Type.NUM_WARPS_USED, true));
			MM.addNewMission(mission);
		}
		
		missionName = "Get 650";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Collect 650 grubies.", MissionIcon.MISSION_ICON_GRUBY, missionLevel);
			mission.addComponent(new GrubyMissionComponent(650, -1, -1));
			MM.addNewMission(mission);
		}
		
		missionName = "Worm Runner 7";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Run close to the worm for 30 seconds.", MissionIcon.MISSION_ICON_NEAR_MISS, missionLevel);
			mission.addComponent(new WormDistanceMissionComponent(13 * spriteManager.TileSize, 30.0f, MM));
			MM.addNewMission(mission);
		}
		
		missionName = "Freeze Blocks 3";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Freeze 400 blocks with ice touch.", MissionIcon.MISSION_ICON_MISC, missionLevel);
			mission.addComponent(new SingleValueMissionComponent(400, -1, SingleValueMissionComponent.Type.BLOCKS_FROZEN, true));
			MM.addNewMission(mission);
		}
		
		missionName = "Lava Avoider 7";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Have a close call with lava 9 times.", MissionIcon.MISSION_ICON_NEAR_MISS, missionLevel);
			mission.addComponent(new LavaMissionComponent(3, 9, MM));
			MM.addNewMission(mission);
		}
		
		missionName = "400 Meters";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Reach 400 meters.", MissionIcon.MISSION_ICON_RUN, missionLevel);
			mission.addComponent(new DistanceMissionComponent(400, -1));
			MM.addNewMission(mission);
		}
		
		missionName = "Get 400 Temple";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Collect 400 grubies in the Temple.", MissionIcon.MISSION_ICON_GRUBY, missionLevel);
			mission.addComponent(new GrubyMissionComponent(400, -1, 4));
			MM.addNewMission(mission);
		}
		
		missionName = "Speed Run 2";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Run 250 meters in under 130 seconds.", MissionIcon.MISSION_ICON_TIME, missionLevel);
			mission.addComponent(new TimerMissionComponent(-1, 130));
			mission.addComponent(new DistanceMissionComponent(250, -1));
			MM.addNewMission(mission);
		}
		
		missionName = "Time Dash 4";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Collect 150 grubies in 50 seconds", MissionIcon.MISSION_ICON_TIME, missionLevel);
			mission.addComponent(new TimerMissionComponent(-1, 50));
			mission.addComponent(new GrubyMissionComponent(150, -1, -1));
			MM.addNewMission(mission);
		}
		
		missionName = "Magnet 4";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Collect 250 grubies using the magnet.", MissionIcon.MISSION_ICON_MISC, missionLevel);
			mission.addComponent(new SingleValueMissionComponent(250, -1, SingleValueMissionComponent.Type.MAGNET_COINS_ACTIVATED, false));
			MM.addNewMission(mission);
		}
		
		missionName = "Conveyor 5";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Run backwards on a conveyor for 8 seconds.", MissionIcon.MISSION_ICON_MISC, missionLevel);
			mission.addComponent(new SingleFloatValueMissionComponent(8.0f, -1.0f, SingleFloatValueMissionComponent.Type.OPPOSE_CONVEYORS, true));
			MM.addNewMission(mission);
		}
		
		missionName = "Die Variety 2";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Die by lava and spikes in one run.", MissionIcon.MISSION_ICON_NEAR_MISS, missionLevel);
			mission.addComponent(new SingleValueMissionComponent(1, -1, SingleValueMissionComponent.Type.NUM_LAVA_DEATH, false));
			mission.addComponent(new SingleValueMissionComponent(1, -1, SingleValueMissionComponent.Type.NUM_SPIKE_DEATH, false));
			// Hint text is turned off for the die-variety missions.
			mission.ShowHintText = false;
			MM.addNewMission(mission);
		}
		
		missionName = "Chicken 3";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Stand still for 7 seconds.", MissionIcon.MISSION_ICON_MISC, missionLevel);
			mission.addComponent(new SingleFloatValueMissionComponent(7.0f, -1.0f, SingleFloatValueMissionComponent.Type.STANDING_STILL, true));
			MM.addNewMission(mission);
		}
		
		missionName = "Follow The Leader 5";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Have grubies follow you for 10 seconds.", MissionIcon.MISSION_ICON_MISC, missionLevel);
			mission.addComponent(new MagnetizedGrubyMissionComponent(1, 10.0f, true));
			MM.addNewMission(mission);
		}
		
		missionName = "Avoid Cave 2";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Collect less than 40 grubies in the Cave.", MissionIcon.MISSION_ICON_AREA, missionLevel);
			mission.addComponent(new GrubyMissionComponent(-1, 40, 2));
			mission.addComponent(new AreaMissionComponent(2, true));
			mission.addComponent(new AreaMissionComponent(3, false));
			MM.addNewMission(mission);
		}
		
		missionName = "One Life 3";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Collect 400 grubies without reviving.", MissionIcon.MISSION_ICON_GRUBY, missionLevel);
			mission.addComponent(new GrubyMissionComponent(400, -1, -1));
			mission.addComponent(new ReviveMissionComponent(-1, 0));
			MM.addNewMission(mission);
		}
		
		missionName = "Die Variety 3";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Die in the Mine, Cave, Spaceship, and Temple in a single run.", MissionIcon.MISSION_ICON_NEAR_MISS, missionLevel);
			// The four DEATHS types name the same areas, 1 to 4, that killPlayer counts in
			// numDeathsInArea.
			mission.addComponent(new SingleValueMissionComponent(1, -1, SingleValueMissionComponent.Type.DEATHS_MINE, false));
			mission.addComponent(new SingleValueMissionComponent(1, -1, SingleValueMissionComponent.Type.DEATHS_ASTEROID, false));
			mission.addComponent(new SingleValueMissionComponent(1, -1, SingleValueMissionComponent.Type.DEATHS_SPACESHIP, false));
			mission.addComponent(new SingleValueMissionComponent(1, -1, SingleValueMissionComponent.Type.DEATHS_TEMPLE, false));
			mission.ShowHintText = false;
			MM.addNewMission(mission);
		}
		
		missionLevel = 9;
		
		missionName = "Speed Run 3";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Run 300 meters in under 150 seconds.", MissionIcon.MISSION_ICON_TIME, missionLevel);
			mission.addComponent(new TimerMissionComponent(-1, 150));
			mission.addComponent(new DistanceMissionComponent(300, -1));
			MM.addNewMission(mission);
		}
		
		missionName = "Time Dash 5";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Collect 180 grubies in 60 seconds.", MissionIcon.MISSION_ICON_TIME, missionLevel);
			mission.addComponent(new TimerMissionComponent(-1, 60));
			mission.addComponent(new GrubyMissionComponent(180, -1, -1));
			MM.addNewMission(mission);
		}
		
		missionName = "Blue Blood 5";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Collect 30 blue grubies.", MissionIcon.MISSION_ICON_GRUBY, missionLevel);
			mission.addComponent(new SingleValueMissionComponent(30, -1, SingleValueMissionComponent.Type.BLUE_COINS_COLLECTED, false));
			MM.addNewMission(mission);
		}
		
		missionName = "Warp World Revive";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Get to the Warp World using 1 revive or less. No warps.", MissionIcon.MISSION_ICON_AREA, missionLevel);
			mission.addComponent(new ReviveMissionComponent(-1, 1));
			mission.addComponent(new AreaMissionComponent(5, false));
			mission.addComponent(new SingleValueMissionComponent(-1, 1, SingleValueMissionComponent.Type.NUM_WARPS_USED, true));
			MM.addNewMission(mission);
		}
		
		missionName = "650 Meters";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Reach 650 meters.", MissionIcon.MISSION_ICON_RUN, missionLevel);
			mission.addComponent(new DistanceMissionComponent(650, -1));
			MM.addNewMission(mission);
		}
		
		missionName = "Get 850";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Collect 850 grubies.", MissionIcon.MISSION_ICON_GRUBY, missionLevel);
			mission.addComponent(new GrubyMissionComponent(850, -1, -1));
			MM.addNewMission(mission);
		}
		
		missionName = "One Life 4";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Collect 500 grubies without reviving.", MissionIcon.MISSION_ICON_GRUBY, missionLevel);
			mission.addComponent(new GrubyMissionComponent(500, -1, -1));
			mission.addComponent(new ReviveMissionComponent(-1, 0));
			MM.addNewMission(mission);
		}
		
		missionName = "Die Variety 4";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Die by lava, spikes and Worm in one run.", MissionIcon.MISSION_ICON_NEAR_MISS, missionLevel);
			mission.addComponent(new SingleValueMissionComponent(1, -1, SingleValueMissionComponent.Type.NUM_LAVA_DEATH, false));
			mission.addComponent(new SingleValueMissionComponent(1, -1, SingleValueMissionComponent.Type.NUM_SPIKE_DEATH, false));
			mission.addComponent(new SingleValueMissionComponent(1, -1, SingleValueMissionComponent.Type.NUM_WORM_DEATH, false));
			mission.ShowHintText = false;
			MM.addNewMission(mission);
		}
		
		missionName = "Follow The Leader 6";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Have grubies follow you for 15 seconds.", MissionIcon.MISSION_ICON_MISC, missionLevel);
			mission.addComponent(new MagnetizedGrubyMissionComponent(1, 15.0f, true));
			MM.addNewMission(mission);
		}
		
		missionName = "Temple Dash";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Complete the Temple in under 130 seconds.", MissionIcon.MISSION_ICON_TIME, missionLevel);
			mission.addComponent(new TimerMissionComponent(-1, 130, 4));
			mission.addComponent(new AreaMissionComponent(4, true));
			mission.addComponent(new AreaMissionComponent(5, false));
			MM.addNewMission(mission);
		}
		
		missionName = "Worm Runner 8";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Run close to the worm for 40 seconds.", MissionIcon.MISSION_ICON_NEAR_MISS, missionLevel);
			mission.addComponent(new WormDistanceMissionComponent(13 * spriteManager.TileSize, 40.0f, MM));
			MM.addNewMission(mission);
		}
		
		missionName = "Lava Avoider 8";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Have a close call with lava 10 times.", MissionIcon.MISSION_ICON_NEAR_MISS, missionLevel);
			mission.addComponent(new LavaMissionComponent(3, 10, MM));
			MM.addNewMission(mission);
		}
		
		missionName = "Spit Out";
		if (!MM.isMissionComplete(missionName))
		{
			Mission mission = new Mission(missionName, "Get spat out 6 times in one run.", MissionIcon.MISSION_ICON_NEAR_MISS, missionLevel);
			// NUM_TIMES_SPAT_OUT matches numTimesSpatOut, raised on each skunk-juice spit-out in
			// Update and on each revive after a worm death.
			mission.addComponent(new SingleValueMissionComponent(6, -1, SingleValueMissionComponent.Type.NUM_TIMES_SPAT_OUT, false));
			MM.addNewMission(mission);
		}
	}
}
