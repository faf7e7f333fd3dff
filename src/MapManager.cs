/*
 * Builds the level map room by room. It keeps a pool of randomly drawn pathway pieces, weighted by
 * per-area ticket tables, and places one at the current open room whenever the player comes near.
 * addPathway chooses what to place in a fixed priority: intro room, first room, transition room,
 * emergency room, and only then a fitting pooled pathway; after that it refills the pool through
 * createPathway. startAdvanceArea walks the player's path for free space to hold a tunnel or warp
 * room and wipes the rooms that are no longer needed, while advanceArea and flashTransition switch
 * curArea and retag the tiles. setup must run once before reset, and reset must run before any
 * placement.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapManager{

	int tileSize;
	/// <summary>
	/// Room coordinate where the next pathway is attached; its dir must match a pathway's
	/// entranceDir for that pathway to fit there.
	/// </summary>
	tilePos openRoom = new tilePos();
	tilePos startRoom = new tilePos();
	bool iPad;

	/// <summary>
	/// Pool of generated but unplaced pathways, oldest first, capped at maxPathwayListSize by
	/// dropping from the front.
	/// </summary>
	List<Pathway> newPathways = new List<Pathway>();
	/// <summary>
	/// Fixed set of 12 fallback rooms, one for each ordered pair of different directions; these are
	/// reused and never removed when placed.
	/// </summary>
	List<Pathway> emergencyPathways = new List<Pathway>();
	/// <summary>
	/// Weights indexed [area, slot]: slot 0 is the item room and slots 1 to 12 are the area's
	/// pathway kinds; a slot weighted 0 can never be drawn.
	/// </summary>
	float[,] pathwayTickets = new float[5,13];
	/// <summary>
	/// Per-area sum of one row of pathwayTickets, computed once in setup and used as the upper
	/// bound of the random draw in createPathway.
	/// </summary>
	float[] totalPathwayTickets = new float[5];
	
	int distToSpawnNewPathway;
	int maxPathwayListSize;

	bool hasBeatenGame;
	bool firstRoom = false;
	bool placeNewItemsFromStore = false;
	bool showIntroRoom = false;
	
	bool[] itemsUnlocked = new bool[10];
	bool[] itemsDoubleFreq = new bool[10];
	bool[] itemsAdvanced = new bool[10];

	// ticket amounts
	float itemRoomStartingTickets;
	float itemRoomTicketIncrease;

	// goofy
	bool failedLastFrame = false;
	bool useEmergencyPathways = false;
	bool pathwayFound = false;
	/// <summary>
	/// Room returned by the piece placed during the current addPathway call; it is copied into
	/// openRoom only when pathwayFound is set.
	/// </summary>
	tilePos newOpenRoom;

	/// <summary>
	/// Index into the item selection list of the last item placed, used to avoid picking the same
	/// index twice in a row.
	/// </summary>
	int lastItemUsed;

	bool usingIce = false;
	bool usingBouncers = false;
	bool justUnlockedBouncers = false;
	bool usingHologram = false;
	bool justUnlockedHolograms = false;
	bool usingNaniteCloud = false;
	bool justUnlockedNaniteCloud = false;
	bool usingConveyorBelt = false;
	bool justUnlockedConveyor = false;
	bool usingSpikes = false;
	bool justUnlockedSpikes = false;
	UnlockManager unlockManager;

	bool justUnlockedGravity = false;
	bool usingGravityFlip = false;
	bool gravityFlipOn = false;
	float chanceOfStartingGravityFlip;
	/// <summary>
	/// Number of pathways the current gravity flip stretch lasts; gravFlipCounter counts placed
	/// pathways toward it.
	/// </summary>
	int gravFlipCount = 0;
	int gravFlipCounter = 0;
	int minGravFlipCount;
	int maxGravFlipCount;

	bool justUnlockedDarkArea = false;
	bool usingDarkArea = false;
	bool darkAreaOn = false;
	float chanceOfStartingDarkArea;
	/// <summary>
	/// Same length and counter scheme as the gravity flip fields, applied to darkness.
	/// </summary>
	int darkAreaCount = 0;
	int darkAreaCounter = 0;
	int minDarkAreaCount;
	int maxDarkAreaCount;

	int startArea;
	int curArea;

	bool switchingAreas = false;
	
	/// <summary>
	/// Room position of a pending transition tunnel, or (-1,-1) when there is none; scroll only
	/// moves it while x is not -1.
	/// </summary>
	tilePos transitionRoom = new tilePos();

	// loops
	int gameLoops = 0;
	bool placeTransitionRoom = false;
	int transitionRoomDir = 0;

	/// <summary>
	/// Which of the three warps are available, copied from infoHolder in setup and handed to the
	/// start room.
	/// </summary>
	bool[] activeWarps = new bool[3];

	// grid
	int gridStartX;
	int gridStartY;
	int gridEndX;
	int gridEndY;

	bool introDone;

	/// <summary>
	/// Matches the second dimension of pathwayTickets and is used as the bound when the totals are
	/// summed.
	/// </summary>
	static int NUM_PATHWAYS = 13;

	/// <summary>
	/// One list per area 0 to 4; addLargeGroundTiles indexes these by tile area modulo 5, so area 0
	/// keeps its empty lists.
	/// </summary>
	List<LargeGroundTile>[] largeGroundTiles = new List<LargeGroundTile>[5];
	List<LargeBackgroundTile>[] largeBackgroundTiles = new List<LargeBackgroundTile>[5];

	AchievementManager AM;
	GameManager gm;
	SpriteManager spriteManager;
	InfoHolder infoHolder;

	//--------------------------------------------

	public void setup(tilePos _startRoom,bool _iPad,AchievementManager _AM,SpriteManager _spriteManager,GameManager _gm,UnlockManager _unlockManager){

		// Looks up the scene object by name, so setup needs an object called infoHolder that
		// carries an InfoHolder component.
		infoHolder = GameObject.Find ("infoHolder").GetComponent<InfoHolder>();

		unlockManager = _unlockManager;

		startRoom = _startRoom;
		iPad = _iPad;
		AM = _AM;
		gm = _gm;
		spriteManager = _spriteManager;

		distToSpawnNewPathway = 8;
		maxPathwayListSize = 150;
		itemRoomStartingTickets = 0.35f;
		itemRoomTicketIncrease = 0.0075f;
		startArea = 1;
		showIntroRoom = false;

		introDone = true;
		
		// Warp availability is read only here, so warps activated later do not reach the start
		// room until setup runs again.
		for(int i=0;i<3;i++){
			activeWarps[i] = infoHolder.WarpInfo[i].active;
		}

		// MINE

		float f = 0.5f;

		// Each area's slot 0 starts at itemRoomStartingTickets and is reset to it again after
		// every item room is drawn.
		pathwayTickets[1,0] = itemRoomStartingTickets;
		pathwayTickets[1,1] = 4*f;
		pathwayTickets[1,2] = 9*f;
		pathwayTickets[1,3] = 4*f;
		pathwayTickets[1,4] = 4*f;
		pathwayTickets[1,5] = 4*f;
		pathwayTickets[1,6] = 1*f;
		pathwayTickets[1,7] = 1.5f*f;
		pathwayTickets[1,8] = 2*f;
		pathwayTickets[1,9] = 0;
		pathwayTickets[1,10] = 0;
		pathwayTickets[1,11] = 0;
		pathwayTickets[1,12] = 0;

		float f2 = 0.8f;
		
		pathwayTickets[2,0] = itemRoomStartingTickets;
		pathwayTickets[2,1] = f2*0;
		pathwayTickets[2,2] = f2*0.7f;
		pathwayTickets[2,3] = f2*1;
		pathwayTickets[2,4] = f2*0;
		pathwayTickets[2,5] = f2*2;
		pathwayTickets[2,6] = f2*0.5f;
		pathwayTickets[2,7] = f2*3;
		pathwayTickets[2,8] = f2*0.5f;
		pathwayTickets[2,9] = f2*1;
		pathwayTickets[2,10] = f2*3;
		pathwayTickets[2,11] = f2*4;
		pathwayTickets[2,12] = f2*1;

		// CYBER

		float f3 = 1.36f;
		
		pathwayTickets[3,0] = itemRoomStartingTickets;
		pathwayTickets[3,1] = f3*2;
		pathwayTickets[3,2] = f3*1.5f;
		pathwayTickets[3,3] = f3*1;
		pathwayTickets[3,4] = f3*1;
		pathwayTickets[3,5] = f3*0.3f;
		pathwayTickets[3,6] = f3*1;
		pathwayTickets[3,7] = f3*0.5f;
		pathwayTickets[3,8] = f3*1;
		pathwayTickets[3,9] = f3*0.5f;
		pathwayTickets[3,10] = f3*0.75f;
		pathwayTickets[3,11] = f3*1.5f;
		pathwayTickets[3,12] = 0;

		// TEMPLE

		float f4 = 1.8f;
		
		pathwayTickets[4,0] = itemRoomStartingTickets;
		pathwayTickets[4,1] = f4*0.5f;
		pathwayTickets[4,2] = f4*0.5f;
		pathwayTickets[4,3] = f4*1.5f;
		pathwayTickets[4,4] = f4*0.5f;
		pathwayTickets[4,5] = f4*0.25f;
		pathwayTickets[4,6] = f4*1;
		pathwayTickets[4,7] = f4*1;
		pathwayTickets[4,8] = f4*0.5f;
		pathwayTickets[4,9] = f4*0.5f;
		pathwayTickets[4,10] = f4*0.4f;
		pathwayTickets[4,11] = f4*0.25f;
		pathwayTickets[4,12] = f4*1;


		//-----------------------------

		for(int a=0;a<5;a++){
			totalPathwayTickets[a] = 0;
			for(int b=0;b<NUM_PATHWAYS;b++){
				totalPathwayTickets[a]+=pathwayTickets[a,b];
			}
		}

		//--------------------------

		float bigTicket = 0.001f;
		
		for(int a=0;a<5;a++){
			largeGroundTiles[a] = new List<LargeGroundTile>();
			largeBackgroundTiles[a] = new List<LargeBackgroundTile>();
		}

		// mine
		
		largeGroundTiles[1].Add(new LargeGroundTile(2,2,bigTicket*0.2f,3));
		largeGroundTiles[1].Add(new LargeGroundTile(1,1,bigTicket*1f,4));
		largeGroundTiles[1].Add(new LargeGroundTile(4,1,bigTicket*0.6f,5));
		largeGroundTiles[1].Add(new LargeGroundTile(3,2,bigTicket*0.2f,6));
		largeGroundTiles[1].Add(new LargeGroundTile(4,4,bigTicket*0.03f,7));
		largeGroundTiles[1].Add(new LargeGroundTile(2,4,bigTicket*0.6f,8));
		largeGroundTiles[1].Add(new LargeGroundTile(1,3,bigTicket*0.6f,9));
		largeGroundTiles[1].Add(new LargeGroundTile(3,3,bigTicket*0.03f,10));
		largeGroundTiles[1].Add(new LargeGroundTile(3,3,bigTicket*0.03f,11));
		largeGroundTiles[1].Add(new LargeGroundTile(2,2,bigTicket*0.2f,12));

		largeGroundTiles[2].Add(new LargeGroundTile(4,3,bigTicket*0.05f,16));
		largeGroundTiles[2].Add(new LargeGroundTile(4,3,bigTicket*0.05f,17));
		largeGroundTiles[2].Add(new LargeGroundTile(3,2,bigTicket*0.4f,13));
		largeGroundTiles[2].Add(new LargeGroundTile(2,2,bigTicket*0.4f,18));
		largeGroundTiles[2].Add(new LargeGroundTile(1,2,bigTicket*1f,14));
		largeGroundTiles[2].Add(new LargeGroundTile(2,2,bigTicket*1f,15));

		// cyber
		
		largeGroundTiles[3].Add(new LargeGroundTile(1,4,bigTicket*1f,19));
		largeGroundTiles[3].Add(new LargeGroundTile(2,2,bigTicket*1f,20));

		// temple

		largeGroundTiles[4].Add(new LargeGroundTile(3,3,bigTicket*0.5f,21));
		largeGroundTiles[4].Add(new LargeGroundTile(4,4,bigTicket*0.5f,22));
		largeGroundTiles[4].Add(new LargeGroundTile(3,2,bigTicket*1f,23));
		
		largeGroundTiles[4].Add(new LargeGroundTile(2,2,bigTicket*1f,24));
		largeGroundTiles[4].Add(new LargeGroundTile(2,2,bigTicket*1f,25));
		//--------------------------------------------------

		largeBackgroundTiles[1].Add(new LadderBackground());
		largeBackgroundTiles[1].Add(new StringOfLights());

		//-----------------------------------

		chanceOfStartingGravityFlip = 0.010f;
		minGravFlipCount = 2;
		maxGravFlipCount = 6;

		//-----------------------------------

		chanceOfStartingDarkArea = 0.007f;
		minDarkAreaCount = 10;
		maxDarkAreaCount = 18;

		//--------------------------

		justUnlockedGravity = false;
		justUnlockedDarkArea = false;
		justUnlockedHolograms = false;
		justUnlockedConveyor = false;
		justUnlockedBouncers = false;
		justUnlockedSpikes = false;

		//------------------------------------------

		for(int x=0;x<4;x++){
			for(int y=0;y<4;y++){
				if(x!=y){
					EmergencyRoom emergencyRoom = new EmergencyRoom();
					emergencyRoom.setup(usingIce,usingBouncers,usingHologram,usingNaniteCloud,usingConveyorBelt,usingSpikes,0,iPad,tileSize);
					emergencyRoom.setDir(x,y);

					emergencyPathways.Add(emergencyRoom);
				}
			}
		}

	}

	/// <summary>
	/// Starts a new run. It reloads item and feature unlocks, resets the per-run state, moves
	/// openRoom back to startRoom and fills the pathway pool. The pool is left empty when the intro
	/// room is shown, because addIntroRoom clears introDone and so stops pool refills.
	/// </summary>
	public void reset(bool _placeNewItemsFromStore){
		for(int i=0;i<10;i++){
			itemsUnlocked[i] = infoHolder.ItemInfo[i].active;
			itemsDoubleFreq[i] = infoHolder.ItemInfo[i].frequencyActive;
			itemsAdvanced[i] = infoHolder.ItemInfo[i].advancedActive;
		}

		usingConveyorBelt = unlockManager.Unlocks[0].unlocked;
		usingBouncers = unlockManager.Unlocks[1].unlocked;
		usingHologram = unlockManager.Unlocks[2].unlocked;
		usingNaniteCloud = unlockManager.Unlocks[3].unlocked;
		usingDarkArea = unlockManager.Unlocks[4].unlocked;
		usingGravityFlip = unlockManager.Unlocks[5].unlocked;
		usingSpikes = unlockManager.SpikesUnlock.unlocked;

		//--------

		firstRoom = true;
		placeNewItemsFromStore = _placeNewItemsFromStore;

		gravityFlipOn = false;
		// A freshly unlocked gravity flip is forced on for the first pathways; addStandardPathway
		// skips counting the first one while justUnlockedGravity is still set.
		if(justUnlockedGravity){
			gravityFlipOn = true;
			gravFlipCounter = 0;
			gravFlipCount = minGravFlipCount;
		}
		
		darkAreaOn = false;
		if(justUnlockedDarkArea){
			darkAreaOn = true;
			darkAreaCounter = 0;
			darkAreaCount = minDarkAreaCount;
		}

		// Copies startRoom so later changes to openRoom do not alter the stored start position.
		openRoom = new tilePos(startRoom);
		
		transitionRoom.set(-1,-1);

		// Area 0 is used only while the intro room is shown; createPathway turns area 0 into
		// EmptyRoom pieces.
		curArea = showIntroRoom?0:startArea;

		pathwayTickets[curArea,0] = itemRoomStartingTickets;

		switchingAreas = false;

		newPathways.Clear();

		// add initial pathways
		if(!showIntroRoom){
			// Pre-fills 100 candidates so the first placements have many shapes and entrance
			// directions to choose from.
			for(int i=0;i<100;i++){
				createPathway();
			}
		}

		failedLastFrame = false;
		useEmergencyPathways = false;
		placeTransitionRoom = false; // for looping
		introDone = true;

		gameLoops = 0;
	}

	//------------------------------------------------------------

	public bool checkIfPathwayIsNeeded(int playerRoomX,int playerRoomY,Deque<Deque<Tile>> grid,Deque<Deque<RoomTile>> roomGrid){
		// Distance is Euclidean, in room units. For example, an open room at (10,10) and a player
		// at (4,10) are 6 apart, which is below 8, so a pathway is added. No pathway is added
		// while an area switch is in progress.
		if(Vector2.Distance(new Vector2(openRoom.x,openRoom.y),new Vector2(playerRoomX,playerRoomY))<distToSpawnNewPathway && !switchingAreas){
			// Clears the open-room flags before placing, so the old attachment point is no longer
			// offered as open.
			roomGrid[openRoom.x][openRoom.y].mapInfo&= ~RoomMapInfoFlags.OPEN_ROOM_FOR_LARGE_TILE;	// mark current one as not open
			roomGrid[openRoom.x][openRoom.y].mapInfo&= ~RoomMapInfoFlags.ROOM_OPEN_UP; // mark current one as not open
			return addPathway(grid,roomGrid);
		}
		return false;
	}

	//-----------------------------------

	public bool addPathway(Deque<Deque<Tile>> grid,Deque<Deque<RoomTile>> roomGrid){

		newOpenRoom = new tilePos();
		pathwayFound = false;

		// The room grid is 24 by 24, so an open room outside 0 to 23 cannot take a piece.
		if(openRoom.x<0 || openRoom.x>=24 || openRoom.y<0 || openRoom.y>=24){
			return false;
		}

		if(showIntroRoom){
			addIntroRoom(grid,roomGrid);
		}else if(firstRoom){
			addFirstRoom(grid,roomGrid);
		}else if(placeTransitionRoom){
			addTransitionRoom(grid,roomGrid);
		}else if(useEmergencyPathways){
			addEmergencyRoom(grid,roomGrid);
		}else{
			addStandardPathway(grid,roomGrid);

			// With the extra createPathway call below, a failed attempt adds two candidates;
			// addStandardPathway then checks only those two on the next call.
			if(!pathwayFound && introDone){
				// did not find a room, so mark the newest one to unlock it
				failedLastFrame = true;
				createPathway();
			}
		}

		// On failure openRoom stays put, so the next call retries from the same attachment point.
		if(pathwayFound){
			openRoom = new tilePos(newOpenRoom);
			failedLastFrame = false;
		}

		if(introDone){
			createPathway();
		}

		return pathwayFound;

	}

	//---------

	public void addIntroRoom(Deque<Deque<Tile>> grid,Deque<Deque<RoomTile>> roomGrid){
		introDone = false;
		openRoom.x-=11;
		Vector2 spawnPos = new Vector2(openRoom.x*12*tileSize,openRoom.y*12*tileSize+12*1.6f);
		IntroRoom introRoom = new IntroRoom();
		introRoom.setup(usingIce,usingBouncers,usingHologram,usingNaniteCloud,usingConveyorBelt,usingSpikes,curArea,iPad,tileSize);

		tilePos startRoom;startRoom = new tilePos();
		tilePos endRoom;endRoom = new tilePos();

		newOpenRoom = introRoom.addToGrid(grid,roomGrid,openRoom.x,openRoom.y,true,ref startRoom,ref endRoom);
		addLargeGroundTiles(grid,roomGrid,startRoom.x,endRoom.x,startRoom.y,endRoom.y);

		pathwayFound = true;
		showIntroRoom = false;
		firstRoom = false;

		for(int i=0;i<introRoom.introTextPos.Count;i++){
			gm.spawnIntroText(introRoom.introText[i],introRoom.introTextPos[i]+spawnPos,false);
		}
	}
	
	//---------

	public void addFirstRoom(Deque<Deque<Tile>> grid,Deque<Deque<RoomTile>> roomGrid){

		firstRoom = false;

		StartRoom startRoom = new StartRoom();
		for(int i=0;i<3;i++){
			startRoom.activeWarps[i] = activeWarps[i];
		}

		startRoom.setup(usingIce,usingBouncers,usingHologram,usingNaniteCloud,usingConveyorBelt,usingSpikes,curArea,iPad,tileSize);
		
		if(infoHolder.ItemJustUnlocked!=-1 && placeNewItemsFromStore){
			// Items use the same -100 offset here as in createPathway's setItem call;
			// ItemJustUnlocked is set back to -1 so the item is added only once.
			startRoom.addItem(-100+infoHolder.ItemJustUnlocked);
			infoHolder.ItemJustUnlocked = -1;
		}

		if(justUnlockedBouncers){
			startRoom.addBouncers();
			justUnlockedBouncers = false;
		}
		
		if(justUnlockedHolograms){
			startRoom.addHolograms();
			justUnlockedHolograms = false;
		}
		
		if(justUnlockedConveyor){
			startRoom.addConveyorBelt();
			justUnlockedConveyor = false;
		}

		if(justUnlockedNaniteCloud){
			startRoom.addNaniteCloud();
			justUnlockedNaniteCloud = false;
		}

		if(justUnlockedSpikes){
			startRoom.addSpikes();
			justUnlockedSpikes = false;
		}

		tilePos sRoom;sRoom = new tilePos();
		tilePos eRoom;eRoom = new tilePos();

		newOpenRoom = startRoom.addToGrid(grid,roomGrid,openRoom.x,openRoom.y,true,ref sRoom,ref eRoom);
		addLargeGroundTiles(grid,roomGrid,sRoom.x,eRoom.x,sRoom.y,eRoom.y);

		//---------- spawn best distance intro text

		Vector2 spawnPos = new Vector2();
		// Worked example: for newOpenRoom.x = 10 this gives 2880 - 480 = 2400. It shifts left by a
		// further 288 when warp 1 or 2 is active, and by 288 again when warp 2 is active, ending
		// at 1824.
		spawnPos.x = (newOpenRoom.x*24*12)-12*40;
		if(activeWarps[1] || activeWarps[2]){
			spawnPos.x -= 24*12;
		}
		if(activeWarps[2]){
			spawnPos.x -= 24*12;
		}
		spawnPos.y = (newOpenRoom.y*24*12)+12*15;
		
		gm.spawnIntroText("Best Distance:",spawnPos,true);
		gm.spawnIntroText(gm.BestDistances[0].ToString()+"m",spawnPos+new Vector2(0,12*2.4f),true);

		//------
		
		pathwayFound = true;
	}

	//---------
	
	public void addTransitionRoom(Deque<Deque<Tile>> grid,Deque<Deque<RoomTile>> roomGrid){
		placeTransitionRoom = false;
		
		// Area 5 uses the final transition room built with area 4 tiles; area 1 also gets coins
		// added.
		if(curArea!=5){
			TransitionRoom transitionRoom = new TransitionRoom();

			transitionRoom.setup(usingIce,usingBouncers,usingHologram,usingNaniteCloud,usingConveyorBelt,usingSpikes,curArea,iPad,tileSize);
			if(curArea==1){
				transitionRoom.addGitanCoins();
			}
			newOpenRoom = transitionRoom.addToGrid(grid,roomGrid,openRoom.x,openRoom.y,true);
		}else{
			
			FinalTransitionRoom transitionRoom = new FinalTransitionRoom();
			
			transitionRoom.setup(usingIce,usingBouncers,usingHologram,usingNaniteCloud,usingConveyorBelt,usingSpikes,4,iPad,tileSize);
			newOpenRoom = transitionRoom.addToGrid(grid,roomGrid,openRoom.x,openRoom.y,true);
		}
		pathwayFound = true;
	}
	
	/// <summary>
	/// Scans all 12 emergency rooms once, in circular order from a random start, and places the
	/// first one whose entrance matches openRoom.dir and that fits. Gravity flip is switched off
	/// for emergency rooms.
	/// </summary>
	public void addEmergencyRoom(Deque<Deque<Tile>> grid,Deque<Deque<RoomTile>> roomGrid){
		int startIndex = Random.Range(0,emergencyPathways.Count);
		for(int i=0;i<emergencyPathways.Count;i++){
			int emIndex = (i+startIndex)%emergencyPathways.Count;
			if(openRoom.dir == emergencyPathways[emIndex].entranceDir && emergencyPathways[emIndex].checkCanFit(grid,roomGrid,openRoom.x,openRoom.y)){

				int areaType = curArea;

				// Area 5 has no ticket row of its own, so a random area from 1 to 4 is used
				// instead (the upper bound is exclusive).
				if(areaType==5){
					areaType = Random.Range(1,5);
				}
				emergencyPathways[emIndex].setArea(areaType);
				
				gravityFlipOn = false;
				emergencyPathways[emIndex].hasGravityFlip = gravityFlipOn;


				tilePos startRoom;startRoom = new tilePos();
				tilePos endRoom;endRoom = new tilePos();
				
				newOpenRoom = emergencyPathways[emIndex].addToGrid(grid,roomGrid,openRoom.x,openRoom.y,false,ref startRoom,ref endRoom);
				addLargeGroundTiles(grid,roomGrid,startRoom.x,endRoom.x,startRoom.y,endRoom.y);
				pathwayFound=  true;
				
				break;
			}
		}
	}

	//----------

	public void addStandardPathway(Deque<Deque<Tile>> grid,Deque<Deque<RoomTile>> roomGrid){
		// if last failed, check maybe the newest 2 pathways
		int startIndex = 0;
		if(failedLastFrame){
			startIndex = Mathf.Max(0,newPathways.Count-2);
		}
		for(int j=startIndex;j<newPathways.Count;j++){
			if(openRoom.dir == newPathways[j].entranceDir && newPathways[j].checkCanFit(grid,roomGrid,openRoom.x,openRoom.y)){
				if(!gravityFlipOn && usingGravityFlip && Random.value<chanceOfStartingGravityFlip){
					gravityFlipOn = true;
					gravFlipCounter = 0;
					gravFlipCount = Random.Range(minGravFlipCount,maxGravFlipCount);
				}
				if(gravityFlipOn && !justUnlockedGravity){
					// Worked example: with a count of 3, the counter reaches 1, 2 and 3 on three
					// placed pathways with the flip on, and the fourth placement sets it to 4,
					// which turns the flip off.
					if(++gravFlipCounter>gravFlipCount){
						gravityFlipOn = false;
					}
				}
				
				if(!darkAreaOn && usingDarkArea && Random.value<chanceOfStartingDarkArea){
					darkAreaOn = true;
					darkAreaCounter = 0;
					darkAreaCount = Random.Range(minDarkAreaCount,maxDarkAreaCount);
				}
				if(darkAreaOn){
					if(++darkAreaCounter>darkAreaCount){
						darkAreaOn = false;
					}
				}
				
				newPathways[j].hasGravityFlip = gravityFlipOn;
				// Cleared only after the first placed pathway, so the forced stretch from reset
				// skips one count.
				justUnlockedGravity = false;
				newPathways[j].hasDarkness = darkAreaOn;
				justUnlockedDarkArea = false;

				//----------

				tilePos startRoom;startRoom = new tilePos();
				tilePos endRoom;endRoom = new tilePos();

				newOpenRoom = newPathways[j].addToGrid(grid,roomGrid,openRoom.x,openRoom.y,false,ref startRoom,ref endRoom);
				newPathways[j] = null;
				// Removing inside the loop is safe because the loop exits right after with break.
				newPathways.RemoveAt(j);

				addLargeGroundTiles(grid,roomGrid,startRoom.x,endRoom.x,startRoom.y,endRoom.y);

				pathwayFound = true;

				break;
			}
		}
	}

	//-------

	public void addLargeGroundTiles(Deque<Deque<Tile>> grid,Deque<Deque<RoomTile>> roomGrid,int startX,int endX,int startY,int endY){
		int offset = 1;
		startX = Mathf.Max(0,startX-offset);
		endX = Mathf.Min(23,endX+offset);
		startY = Mathf.Max(0,startY-offset);
		endY = Mathf.Min(23,endY+offset);
		
		for(int x=startX;x<=endX;x++){
			for(int y=startY;y<=endY;y++){
				if(!roomGrid[x][y].checkHasFlag(RoomMapInfoFlags.ROOM_HAS_LARGE_TILES)){
					// The area is read from the room's top-left tile; modulo 5 keeps it within the
					// five lists, and area 5 is forced to the area 4 lists.
					int roomArea = grid[x*12][y*12].area%5;
					if(curArea==5){
						roomArea = 4;
					}
					for(int _x=x*12;_x<x*12+12;_x++){
						for(int _y=y*12;_y<y*12+12;_y++){
							for(int k=0;k<largeGroundTiles[roomArea].Count;k++){
								largeGroundTiles[roomArea][k].checkCanFit(grid,_x,_y);
							}
							for(int j=0;j<largeBackgroundTiles[roomArea].Count;j++){
								largeBackgroundTiles[roomArea][j].checkCanFit(grid,_x,_y);
							}
						}
					}
					roomGrid[x][y].mapInfo |= RoomMapInfoFlags.ROOM_HAS_LARGE_TILES;
				}
			}
		}
	}

	//-------------------

	public void createPathway(){

		Pathway pathway = null;

		int areaType = curArea;

		if(areaType==5){
			// Area 5 draws its pieces from a random area between 1 and 4.
			areaType = Random.Range(1,5);
		}

		float randT = Random.Range(0f,totalPathwayTickets[areaType]);

		pathwayTickets[areaType,0]+=itemRoomTicketIncrease;
		
		bool hasItem = false;
		
		randT-=pathwayTickets[areaType,0];// item room
		// Worked example for area 1 at randT = 3.0. The item weight is now 0.3575, giving 2.6425,
		// which does not match. Subtracting 2 gives 0.6425, again no match. Subtracting 4.5 gives
		// -3.8575, which lies in (-4.5, 0], so slot 2 (SimpleHall) is chosen.
		if(randT<=0 && randT>-pathwayTickets[areaType,0]){
			if(areaType==1){
				pathway = new MineItemRoom();
			}
			if(areaType==2){
				pathway = new ItemRoom();
			}
			if(areaType==3){
				pathway = new CyberItemRoom();
			}
			if(areaType==4){
				pathway = new TempleItemRoom();
			}
			hasItem = true;
			pathwayTickets[areaType,0] = itemRoomStartingTickets; // reset back to abseuilt value
		}
		randT-=pathwayTickets[areaType,1];// stair
		if(randT<=0 && randT>-pathwayTickets[areaType,1]){
			if(areaType==1){
				pathway = new MineStair();
			}
			if(areaType==2){
				pathway = new BombHall();
			}
			if(areaType==3){
				pathway = new CyberCorner();
			}
			if(areaType==4){
				pathway = new TempleHurdles();
			}
		}
		randT-=pathwayTickets[areaType,2];// straight
		if(randT<=0 && randT>-pathwayTickets[areaType,2]){
			if(areaType==1){
				pathway = new SimpleHall();
			}
			if(areaType==2){
				pathway = new Hurdles();
			}
			if(areaType==3){
				pathway = new WindingCyberPath();
			}
			if(areaType==4){
				pathway = new TightSlide();
			}
		}
		randT-=pathwayTickets[areaType,3];
		if(randT<=0 && randT>-pathwayTickets[areaType,3]){
			if(areaType==1){
				pathway = new CrawlSpace();
			}
			if(areaType==2){
				pathway = new Telephone();
			}
			if(areaType==3){
				pathway = new SCurve();
			}
			if(areaType==4){
				pathway = new TempleCorner();
			}
		}
		randT-=pathwayTickets[areaType,4];
		if(randT<=0 && randT>-pathwayTickets[areaType,4]){
			if(areaType==1){
				pathway = new ElevatorShaft();
			}
			if(areaType==2){
				pathway = new BlocksInTheWay();
			}
			if(areaType==3){
				pathway = new PlungerRoom();
			}
			if(areaType==4){
				pathway = new StairCase();
			}
		}
		randT-=pathwayTickets[areaType,5];// corner
		if(randT<=0 && randT>-pathwayTickets[areaType,5]){
			if(areaType==1){
				pathway = new WideCorner();
			}
			if(areaType==2){
				pathway = new Ramp();
			}
			if(areaType==3){
				pathway = new Rupee();
			}
			if(areaType==4){
				pathway = new AztecSpiral();
			}
		}
		randT-=pathwayTickets[areaType,6];
		if(randT<=0 && randT>-pathwayTickets[areaType,6]){
			if(areaType==1){
				pathway = new BigMine();
			}
			if(areaType==2){
				pathway = new LavaPit();
			}
			if(areaType==3){
				pathway = new CellPath();
			}
			if(areaType==4){
				pathway = new TightPath();
			}
		}
		randT-=pathwayTickets[areaType,7];// pillar
		if(randT<=0 && randT>-pathwayTickets[areaType,7]){
			if(areaType==1){
				pathway = new LavaMine();
			}
			if(areaType==2){
				pathway = new CaveCorner();
			}
			if(areaType==3){
				pathway = new StarField();
			}
			if(areaType==4){
				pathway = new BigPillarRoom();
			}
		}
		randT-=pathwayTickets[areaType,8];
		if(randT<=0 && randT>-pathwayTickets[areaType,8]){
			if(areaType==1){
				pathway = new ConveyorShaft();
			}
			if(areaType==2){
				pathway = new SkinnyLadder();
			}
			if(areaType==3){
				pathway = new BoxHall();
			}
			if(areaType==4){
				pathway = new HourGlass();
			}
		}
		randT-=pathwayTickets[areaType,9];
		if(randT<=0 && randT>-pathwayTickets[areaType,9]){
			if(areaType==2){
				pathway = new Spike();
			}
			if(areaType==3){
				pathway = new NoiseRoom();
			}
			if(areaType==4){
				pathway = new GrooveHall();
			}
		}
		randT-=pathwayTickets[areaType,10];
		if(randT<=0 && randT>-pathwayTickets[areaType,10]){
			if(areaType==2){
				pathway = new TightCorner();
			}
			if(areaType==3){
				pathway = new LongCorner();
			}
			if(areaType==4){
				pathway = new LavaTrap();
			}
		}
		randT-=pathwayTickets[areaType,11];
		if(randT<=0 && randT>-pathwayTickets[areaType,11]){
			if(areaType==2){
				pathway = new StraightCave();
			}
			if(areaType==3){
				pathway = new PitHall();
			}
			if(areaType==4){
				pathway = new TightSpiral();
			}
		}
		randT-=pathwayTickets[areaType,12];
		if(randT<=0 && randT>-pathwayTickets[areaType,12]){
			if(areaType==2){
				pathway = new LavaPit2();
			}
			if(areaType==4){
				pathway = new LavaCore();
			}
		}
		// In area 0 the total is 0 and randT ends below zero without matching any slot, so this
		// default gives the intro area filler pieces.
		if(areaType == 0){
			// intitial room, just fill the grid
			pathway = new EmptyRoom();
		}

		// If randT stays above zero, no slot matched and nothing is added to the pool.
		if(randT>0){
			// didnt match one
			return;
		}

		pathway.setup(usingIce,usingBouncers,usingHologram,usingNaniteCloud,usingConveyorBelt,usingSpikes,areaType,iPad,tileSize);
		if(hasItem){
			List<int> itemsSelect = new List<int>();

			// Doubled-frequency items are listed twice, so they are picked twice as often. For
			// example, with items 0 and 3 unlocked and item 3 doubled, the list is [0,3,3].
			for(int i=0;i<10;i++){
				if(itemsUnlocked[i]){
					itemsSelect.Add(i);
					if(itemsDoubleFreq[i]){
						itemsSelect.Add(i);
					}
				}
			}

			if(itemsSelect.Count>0){
				int itemType = Random.Range(0,itemsSelect.Count);
				// The same index is moved on by one, wrapping around. This compares list indices,
				// not item numbers.
				if(itemType == lastItemUsed){
					itemType = (itemType+1)%itemsSelect.Count;
				}
				pathway.setItem(-100+itemsSelect[itemType]);
				lastItemUsed = itemType;
			}
		}
		
		newPathways.Add(pathway);
		
		// Drops the oldest candidates so the pool never holds more than 150.
		while(newPathways.Count>maxPathwayListSize){
			newPathways[0] = null;
			newPathways.RemoveAt(0);
		}

		//---------------------------------------
	}

	/// <summary>
	/// Makes room for the next area. It follows the room exits from the player's room (checking up,
	/// then right, bottom and left) until it finds free space, places a transition tunnel (or, from
	/// area 4 on, a temple warp room) there, and wipes every room that is neither on screen nor on
	/// the walked path. If a dead end is reached before any space is found, it returns without
	/// placing anything.
	/// </summary>
	public void startAdvanceArea(Deque<Deque<Tile>> grid,Deque<Deque<RoomTile>> roomGrid,Player player){
		if(switchingAreas){
			return;
		}

		if(curArea < 4){

			// Set before the search so checkIfPathwayIsNeeded stops placing pieces; it is reset
			// below if the walk hits a dead end.
			switchingAreas = true;
			
			bool spaceFound = false;
			
			tilePos curCheckRoom = player.CurRoom;
			int enterDir = -1;

			List<tilePos> checkedRooms = new List<tilePos>();

			while(!spaceFound){
				
				checkedRooms.Add(curCheckRoom);

				// The four neighbours of a ROOM_HAS_STRANGE_PATH room are also recorded, so they
				// survive the wipe and are excluded from the space search.
				if(roomGrid[curCheckRoom.x][curCheckRoom.y].checkHasFlag(RoomGameInfoFlags.ROOM_HAS_STRANGE_PATH)){
					if(curCheckRoom.x>0){
						tilePos newRoom = new tilePos(curCheckRoom.x-1,curCheckRoom.y);
						checkedRooms.Add(newRoom);
					}
					if(curCheckRoom.x<23){
						tilePos newRoom = new tilePos(curCheckRoom.x+1,curCheckRoom.y);
						checkedRooms.Add(newRoom);
					}
					if(curCheckRoom.y>0){
						tilePos newRoom = new tilePos(curCheckRoom.x,curCheckRoom.y-1);
						checkedRooms.Add(newRoom);
					}
					if(curCheckRoom.y<23){
						tilePos newRoom = new tilePos(curCheckRoom.x,curCheckRoom.y+1);
						checkedRooms.Add(newRoom);
					}
				}
				
				int squeezeWidth = 6;

				// Needs squeezeWidth+2 = 8 free rooms to the right, and x below 17 keeps x+7
				// within 23. It is skipped when the room was entered by a move to the left.
				if(curCheckRoom.x<24-squeezeWidth-1 && enterDir!=1){
					bool thisSpaceFound = true;
					for(int i=0;i<squeezeWidth+2;i++){
						if(roomGrid[curCheckRoom.x+i][curCheckRoom.y].checkHasFlag(RoomMapInfoFlags.ROOM_ON_SCREEN)){
							thisSpaceFound = false;
							break;
						}
						tilePos newTile = new tilePos(curCheckRoom.x+i,curCheckRoom.y);
						// Skips the first entry and the last two when looking for earlier visits.
						for(int j=1;j<checkedRooms.Count-2;j++){
							if(checkedRooms[j]==newTile){
								thisSpaceFound = false;	// its been checked before, so spoce not found
								break;
							}
						}
					}
					if(thisSpaceFound){
						// Opens the shared wall toward the room the walk came from, setting the
						// inner ten tiles of that edge row or column to type 0. enterDir 3 means
						// the walk moved right, 0 that it moved down, and 2 that it moved up.
						if(enterDir==3){
							int xx = curCheckRoom.x*12-1;
							for(int yy = curCheckRoom.y*12+1;yy<curCheckRoom.y*12+12-1;yy++){
								grid[xx][yy].type = 0;
							}
						}
						if(enterDir==0){
							int yy = curCheckRoom.y*12-1;
							for(int xx = curCheckRoom.x*12+1;xx<curCheckRoom.x*12+12-1;xx++){
								grid[xx][yy].type = 0;
							}
						}
						if(enterDir==2){
							int yy = curCheckRoom.y*12+12;
							for(int xx = curCheckRoom.x*12+1;xx<curCheckRoom.x*12+12-1;xx++){
								grid[xx][yy].type = 0;
							}
						}
						
						TransitionTunnel tunnel = new TransitionTunnel();
						tunnel.setEntrance(enterDir,squeezeWidth);
						tunnel.setup(usingIce,usingBouncers,usingHologram,usingNaniteCloud,usingConveyorBelt,usingSpikes,curArea,iPad,tileSize);
						
						tunnel.gridStartX = gridStartX;
						tunnel.gridEndX = gridEndX;
						tunnel.gridStartY = gridStartY;
						tunnel.gridEndY = gridEndY;
						
						spaceFound = true;
						
						// Wipes every room that is off screen and not on the checked path,
						// clearing both its flags and its tiles so the tunnel and the new area
						// start on an empty map.
						for(int x=0;x<24;x++){
							for(int y=0;y<24;y++){
								bool replaceWithEmptyRoom = true;

								if(roomGrid[x][y].checkHasFlag(RoomMapInfoFlags.ROOM_ON_SCREEN)){
									  replaceWithEmptyRoom = false;
								}
								if(replaceWithEmptyRoom){
									for(int i=0;i<checkedRooms.Count;i++){
										if(checkedRooms[i].x == x){
											if(checkedRooms[i].y == y){
												replaceWithEmptyRoom = false;
												break;
											}
										}
									}
								}
								if(replaceWithEmptyRoom){
									roomGrid[x][y].mapInfo = RoomMapInfoFlags.NONE;
									roomGrid[x][y].gameInfo = RoomGameInfoFlags.NONE;
									for(int xx=x*12;xx<x*12+12;xx++){
										for(int yy=y*12;yy<y*12+12;yy++){
											grid[xx][yy].clear();
										}
									}
								}
							}
						}
						
						tilePos sRoom;sRoom = new tilePos();
						tilePos eRoom;eRoom = new tilePos();
						
						// The tunnel's exit becomes the new attachment point, so pathway placement
						// continues from the tunnel's far end.
						openRoom = tunnel.addToGrid(grid,roomGrid,curCheckRoom.x,curCheckRoom.y,false,ref sRoom,ref eRoom);

						transitionRoom.x = curCheckRoom.x+3;
						transitionRoom.y = curCheckRoom.y;
					}
				}
				
				if(!spaceFound){
					if(roomGrid[curCheckRoom.x][curCheckRoom.y].checkHasFlag(RoomMapInfoFlags.ROOM_EXIT_UP)){
						curCheckRoom.y--;
						enterDir = 2;
					}else if(roomGrid[curCheckRoom.x][curCheckRoom.y].checkHasFlag(RoomMapInfoFlags.ROOM_EXIT_RIGHT)){
						curCheckRoom.x++;
						enterDir = 3;
					}else if(roomGrid[curCheckRoom.x][curCheckRoom.y].checkHasFlag(RoomMapInfoFlags.ROOM_EXIT_BOTTOM)){
						curCheckRoom.y++;
						enterDir = 0;
					}else if(roomGrid[curCheckRoom.x][curCheckRoom.y].checkHasFlag(RoomMapInfoFlags.ROOM_EXIT_LEFT)){
						curCheckRoom.x--;
						enterDir = 1;
					}else{
						switchingAreas = false;
						return;
					}
				}
			}

		}else{
			// final room

			bool spaceFound = false;

			tilePos curCheckRoom = new tilePos(player.CurRoom);
			int enterDir = -1;

			List<tilePos> checkedRooms = new List<tilePos>();
			
			while(!spaceFound){

				checkedRooms.Add(new tilePos(curCheckRoom));

				int squeezeWidth = 7;

				// Area 4 and above: the warp room needs 7 free rooms to the right on both the
				// current row and the row above. It is tried only when the room was entered by a
				// move to the right.
				if(enterDir==3 && curCheckRoom.x<24-squeezeWidth && curCheckRoom.y>0){
					bool thisSpaceFound = true;
					for(int i=0;i<squeezeWidth;i++){
						for(int j=-1;j<1;j++){
							if(roomGrid[curCheckRoom.x+i][curCheckRoom.y+j].checkHasFlag(RoomMapInfoFlags.ROOM_ON_SCREEN) || 
								roomGrid[curCheckRoom.x+i][curCheckRoom.y+j].checkHasFlag(RoomGameInfoFlags.ROOM_HAS_STRANGE_PATH)){
								thisSpaceFound = false;
							}
						}
					}

					if(thisSpaceFound){

						int spaceStartX = curCheckRoom.x;
						int spaceEndX = curCheckRoom.x+squeezeWidth;
						int spaceStartY = curCheckRoom.y-1;
						int spaceEndY = curCheckRoom.y;

						// Leaves out the last entry, which is the current room itself, when
						// testing whether the walk already passed through the space.
						for(int i=0;i<checkedRooms.Count-1;i++){
							if(checkedRooms[i].x>=spaceStartX && checkedRooms[i].x<=spaceEndX){
								if(checkedRooms[i].y>=spaceStartY && checkedRooms[i].y<=spaceEndY){
									thisSpaceFound = false;
									break;
								}
							}
						}
					}

					if(thisSpaceFound){
						TempleWarpRoom warpRoom = new TempleWarpRoom();

						// From area 4 the warp leads to area 5; from area 5 it leads back to area
						// 1.
						warpRoom.warpTarget = (curArea==4)?5:1;

						int areaType = 4;
						warpRoom.setup(usingIce,usingBouncers,usingHologram,usingNaniteCloud,usingConveyorBelt,usingSpikes,areaType,iPad,tileSize);

						if(curArea==5 && !HasBeatenGame){
							warpRoom.setEscapePod();
							gm.addEscapePod(curCheckRoom);
						}

						spaceFound = true;
						switchingAreas = true;
						
						for(int x=0;x<24;x++){
							for(int y=0;y<24;y++){
								
								bool replaceWithEmptyRoom = true;
								
								if(roomGrid[x][y].checkHasFlag(RoomMapInfoFlags.ROOM_ON_SCREEN)){
									replaceWithEmptyRoom = false;
								}
								if(roomGrid[x][y].checkHasFlag(RoomGameInfoFlags.ROOM_HAS_STRANGE_PATH)){
									replaceWithEmptyRoom = false;
								}
								if(replaceWithEmptyRoom){
									for(int i=0;i<checkedRooms.Count;i++){
										if(checkedRooms[i].x == x){
											if(checkedRooms[i].y == y){
												replaceWithEmptyRoom = false;
												break;
											}
										}
									}
								}
								
								if(replaceWithEmptyRoom){
									roomGrid[x][y].mapInfo = RoomMapInfoFlags.NONE;
									roomGrid[x][y].gameInfo = RoomGameInfoFlags.NONE;
									for(int xx=x*12;xx<x*12+12;xx++){
										for(int yy=y*12;yy<y*12+12;yy++){
											grid[xx][yy].clear();
										}
									}
								}
							}
						}
						
						tilePos sRoom;sRoom = new tilePos();
						tilePos eRoom;eRoom = new tilePos();

						openRoom = warpRoom.addToGrid(grid,roomGrid,curCheckRoom.x,curCheckRoom.y,false,ref sRoom,ref eRoom);
					}
				}

				if(!spaceFound){
					if(roomGrid[curCheckRoom.x][curCheckRoom.y].checkHasFlag(RoomMapInfoFlags.ROOM_EXIT_UP)){
						curCheckRoom.y--;
						enterDir = 2;
					}else if(roomGrid[curCheckRoom.x][curCheckRoom.y].checkHasFlag(RoomMapInfoFlags.ROOM_EXIT_RIGHT)){
						curCheckRoom.x++;
						enterDir = 3;
					}else if(roomGrid[curCheckRoom.x][curCheckRoom.y].checkHasFlag(RoomMapInfoFlags.ROOM_EXIT_BOTTOM)){
						curCheckRoom.y++;
						enterDir = 0;
					}else if(roomGrid[curCheckRoom.x][curCheckRoom.y].checkHasFlag(RoomMapInfoFlags.ROOM_EXIT_LEFT)){
						curCheckRoom.x--;
						enterDir = 1;
					}else{
						// A dead end here leaves switchingAreas untouched, since this branch sets
						// it only after space is found.
						return;
					}
				}
				
			}
		}

	}

	//----

	public void advanceArea(Deque<Deque<Tile>> grid,Deque<Deque<RoomTile>> roomGrid,bool replaceOnScreenTiles){
		curArea++;



		for(int i=0;i<newPathways.Count;i++){
			newPathways[i] = null;
		}
		newPathways.Clear();

		// pathwayTickets has rows 0 to 4 only, so area 5 has no item weight to reset.
		if(curArea<5){
			pathwayTickets[curArea,0] = itemRoomStartingTickets;
		}

		//----

		for(int ix=0;ix<24;ix++){
			for(int iy=0;iy<24;iy++){

				// choose random area

				int randomArea = Random.Range(0,5);

				if(!roomGrid[ix][iy].checkHasFlag(RoomMapInfoFlags.ROOM_ON_SCREEN) || replaceOnScreenTiles){
					for(int x=ix*12;x<ix*12+12;x++){
						for(int y=iy*12;y<iy*12+12;y++){
							
							if(curArea<5){
								grid[x][y].area = (byte)(curArea);
							}else{
								grid[x][y].area = (byte)(randomArea);
							}
						}
					}
				}
			}
		}
		switchingAreas = false;
		transitionRoom.set(-1,-1);
	}

	/// <summary>
	/// Jumps straight to newAreaNum. It sets curArea one lower so advanceArea's increment lands on
	/// newAreaNum, then clears both grids and moves the player to the centre of the start room.
	/// Finally it requests a transition room and places it at once through addPathway.
	/// </summary>
	public void flashTransition(Deque<Deque<Tile>> grid,Deque<Deque<RoomTile>> roomGrid,Player player,Worm worm,int newAreaNum){
		
		curArea = newAreaNum-1;
		advanceArea(grid,roomGrid,true);
		
		for(int ix=0;ix<24;ix++){
			for(int iy=0;iy<24;iy++){
				roomGrid[ix][iy].clear();
			}
		}
		
		for(int x=0;x<288;x++){
			for(int y=0;y<288;y++){
				grid[x][y].clear();
			}
		}
		
		openRoom = new tilePos(startRoom);

		// Centre of the start room in world units. For example, with tileSize 10 and startRoom
		// (5,5), this gives 600 + 60 = 660 on each axis.
		player.Pos = new Vector2((startRoom.x*12*tileSize)+(12*tileSize*0.5f),(startRoom.y*12*tileSize)+(12*tileSize*0.5f));
		worm.reset(false);

		placeTransitionRoom = true;

		if(Mathf.Abs(player.Vel.x) > Mathf.Abs(player.Vel.y)){
			if(player.Vel.x>0){
				transitionRoomDir = 1;
			}else{
				transitionRoomDir = 3;
			}
		}else{
			if(player.Vel.y>0){
				transitionRoomDir = 2;
			}else{
				transitionRoomDir = 0;
			}
		}
		transitionRoomDir = 1;

		gravityFlipOn = false;

		addPathway(grid,roomGrid);

		spriteManager.reset();

		// Reaching area 1 again counts as completing one loop of the game.
		if(curArea==1){
			gameLoops++;
		}
	}

	//-----------------

	public bool canScroll(int xDir,int yDir){
		int newX = openRoom.x+xDir;
		int newY = openRoom.y+yDir;

		int roomOffset = 2;
		
		if(yDir==-1 && newY<roomOffset){
			return false;
		}
		if(yDir==1 && newY>=24-roomOffset){
			return false;
		}
		if(xDir==-1 && newX<roomOffset){
			return false;
		}
		if(xDir==1 && newX>=24-roomOffset){
			return false;
		}
		return true;
	}

	/// <summary>
	/// Shifts openRoom and any pending transition room by the same room offset, so their positions
	/// relative to each other stay fixed; the -1 sentinel is left unchanged.
	/// </summary>
	public void scroll(int xDir,int yDir){
		openRoom.x+=xDir;
		openRoom.y+=yDir;
		
		if(transitionRoom.x!=-1){
			transitionRoom.x+=xDir;
			transitionRoom.y+=yDir;
		}
	}

	//-------------

	public int TileSize{
		get{return tileSize;}
		set{tileSize = value;}
	}

	public tilePos OpenRoom{
		get{return openRoom;}
		set{openRoom = value;}
	}
	public tilePos StartRoom{
		get{return startRoom;}
		set{startRoom = value;}
	}
	
	public bool PlaceNewItemsFromStore{
		get{return placeNewItemsFromStore;}
		set{placeNewItemsFromStore = value;}
	}
	
	public bool[] ItemsUnlocked{
		get{return itemsUnlocked;}
		set{itemsUnlocked = value;}
	}
	public bool[] ItemsDoubleFreq{
		get{return itemsDoubleFreq;}
		set{itemsDoubleFreq = value;}
	}
	public bool[] ItemsAdvanced{
		get{return itemsAdvanced;}
		set{itemsAdvanced = value;}
	}

	public int LastItemUsed{get{return lastItemUsed;}set{lastItemUsed = value;}}
	
	public int CurArea{get{return curArea;}set{curArea = value;}}
	public tilePos TransitionRoom{get{return transitionRoom;}set{transitionRoom = value;}}

	public int GridStartX{get{return gridStartX;}set{gridStartX = value;}}
	public int GridStartY{get{return gridStartY;}set{gridStartY = value;}}
	public int GridEndX{get{return gridEndX;}set{gridEndX = value;}}
	public int GridEndY{get{return gridEndY;}set{gridEndY = value;}}

	public bool IntroDone{get{return introDone;}set{introDone = value;}}
	public bool HasBeatenGame{get{return hasBeatenGame;}set{hasBeatenGame = value;}}
	public bool FirstRoom{get{return firstRoom;}set{firstRoom = value;}}
	public bool ShowIntroRoom{get{return showIntroRoom;}set{showIntroRoom = value;}}
	public bool PlaceTransitionRoom{get{return placeTransitionRoom;}set{placeTransitionRoom = value;}}
	public bool UseEmergencyPathways{get{return useEmergencyPathways;}set{useEmergencyPathways = value;}}

	public bool UsingIce{get{return usingIce;}set{usingIce = value;}}

	public bool UsingBouncers{get{return usingBouncers;}set{usingBouncers = value;}}
	public bool JustUnlockedBouncers{get{return justUnlockedBouncers;}set{justUnlockedBouncers = value;}}
	public bool UsingHologram{get{return usingHologram;}set{usingHologram = value;}}
	public bool JustUnlockedHolograms{get{return justUnlockedHolograms;}set{justUnlockedHolograms = value;}}
	public bool UsingNaniteCloud{get{return usingNaniteCloud;}set{usingNaniteCloud = value;}}
	public bool JustUnlockedNaniteCloud{get{return justUnlockedNaniteCloud;}set{justUnlockedNaniteCloud = value;}}
	public bool UsingConveyorBelt{get{return usingConveyorBelt;}set{usingConveyorBelt = value;}}
	public bool JustUnlockedConveyor{get{return justUnlockedConveyor;}set{justUnlockedConveyor = value;}}
	public bool UsingSpikes{get{return usingSpikes;}set{usingSpikes = value;}}
	public bool JustUnlockedSpikes{get{return justUnlockedSpikes;}set{justUnlockedSpikes = value;}}

	public bool JustUnlockedGravity{get{return justUnlockedGravity;}set{justUnlockedGravity = value;}}
	public bool UsingGravityFlip{get{return usingGravityFlip;}set{usingGravityFlip = value;}}
	public bool GravityFlipOn{get{return gravityFlipOn;}set{gravityFlipOn = value;}}

	public bool UsingDarkArea{get{return usingDarkArea;}set{usingDarkArea = value;}}
	public bool DarkAreaOn{get{return darkAreaOn;}set{darkAreaOn = value;}}
	public bool JustUnlockedDarkArea{get{return justUnlockedDarkArea;}set{justUnlockedDarkArea = value;}}
}
