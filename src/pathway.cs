/*
 * Builds short chains of 12x12-tile rooms that can be dropped into a procedural level as
 * connecting pieces. Each room sits at an offset from a start room, and each chain has an entrance
 * side and an exit side, numbered 0 up, 1 right, 2 down, 3 left. setup records which hazards are
 * enabled and then calls the virtual typeSetup, where each subclass generates its rooms. A caller
 * tests a start cell with checkCanFit against a room map indexed 0 to 23 and its tile grid, can
 * stamp an item with setItem, and commits with addToGrid, which writes tiles and room flags and
 * returns the cell the next piece must enter.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Base template for a generated piece. It holds the room list and placement rules, and the
/// subclasses below fill in the rooms.
/// </summary>
public class Pathway
{
	/// <summary>
	/// When true, addToGrid's transition-tunnel pass spreads area changes two rooms above and below
	/// instead of one.
	/// </summary>
	public bool iPad;
	public int tileSize;
	
	/// <summary>
	/// Side of rooms[0] the piece is entered through, and side of the last room it leaves through.
	/// In both cases 0 moves y down by one room, 1 moves x up, 2 moves y up and 3 moves x down.
	/// </summary>
	public int entranceDir;
	public int exitDir;
	/// <summary>
	/// Every room's relativeX/relativeY is an offset in room cells from the start cell passed to
	/// checkCanFit and addToGrid. The entrance checks read rooms[0] as the room at the start cell,
	/// and the exit is taken from the last room.
	/// </summary>
	public List<Room> rooms;
	
	public int exitRoomID;
	public bool hasCoins;
	public bool usingIce;
	public bool usingBouncers;
	public bool usingHologram;
	public bool usingSpikes;
	public bool usingNaniteCloud;
	public bool usingConveyorBelt;
	
	public bool usignSpikes;
	
	public int areaNum;
	
	
	public bool isTransitionTunnel;
	public bool hasGravityFlip;
	
	public bool hasDarkness;
	
	public bool flagsAlreadySet;
	/// <summary>
	/// Minimum number of edge columns or rows where both sides are open (type &lt;= 0) for
	/// checkCanFit to accept the entrance. setup sets it to 2 before calling typeSetup, so a
	/// subclass that raises it there keeps its value.
	/// </summary>
	public int overlapNeeded;
	
	
	
	/// <summary>
	/// Tile-space bounds compared against gx+x and the shifted y in addToGrid's transition pass.
	/// Only tiles outside this rectangle get their area shifted in rows above and below.
	/// </summary>
	public int gridStartX;
	public int gridStartY;
	
	public int gridEndX;
	public int gridEndY;
	
	public Pathway()
	{
	}
	
	/// <summary>
	/// rooms is only created when null. A second setup call therefore keeps the old rooms, and
	/// typeSetup appends to them. hasCoins is rolled at 30% here and may be rerolled by a subclass.
	/// </summary>
	public void setup(bool _usingIce, bool _usingBouncers, bool _usingHologram, bool _usingNaniteCloud, bool _usingConveyorBelt, bool _usingSpikes, int _areaNum, bool _iPad, int _tileSize)
	{
		if(rooms == null)
		{
			rooms = new List<Room>();
		}
		
		hasCoins = UnityEngine.Random.value < 0.3f;
		
		iPad = _iPad;
		tileSize = _tileSize;
		
		usingIce = _usingIce;
		usingBouncers = _usingBouncers;
		usingHologram = _usingHologram;
		usingNaniteCloud = _usingNaniteCloud;
		usingConveyorBelt = _usingConveyorBelt;
		usingSpikes = _usingSpikes;
		
		areaNum = _areaNum;
		
		isTransitionTunnel = false;
		hasGravityFlip = false;
		hasDarkness = false;
		
		// Feature flags and overlapNeeded are reset before typeSetup, so the values a subclass
		// sets in typeSetup are the ones that stick.
		overlapNeeded = 2;
		flagsAlreadySet = false;
		
		typeSetup();
	}

	
	public virtual void typeSetup()
	{
	}
	
	public virtual void setArea(int _areaNum)
	{
	}
	
	/// <summary>
	/// Returns true only if four tests pass. The entrance must line up with open tiles next to it.
	/// Every room and the exit cell must sit at least borderWidth cells inside the map and on cells
	/// flagged neither used nor on screen. Finally, open cells must lead from the exit cell to the
	/// map's outer ring.
	/// </summary>
	public bool checkCanFit(Deque<Deque<Tile>> grid, Deque<Deque<RoomTile>> roomGrid, int startRoomX, int startRoomY)
	{
		// Counts edge positions where the entrance edge of rooms[0] and the facing edge of the
		// neighbouring room's tiles are both open. For example, with entranceDir 0, start (5,7)
		// and i=3, tile (3,0) of rooms[0] is compared with grid[63][83], the bottom row of the
		// room above.
		int totalAlignedBlocks = 0;
		
		if(entranceDir == 0)
		{
			for(int i = 0; i < 12; i++)
			{
				if(rooms[0].grid[i,0].type <= 0 && grid[startRoomX*12 + i][(startRoomY-1)*12 + 12 - 1].type <= 0)
				{
					totalAlignedBlocks++;
				}
			}
		}
		
		if(entranceDir == 1)
		{
			for(int i = 0; i < 12; i++)
			{
				if(rooms[0].grid[11,i].type <= 0 && grid[(startRoomX+1)*12][startRoomY*12 + i].type <= 0)
				{
					totalAlignedBlocks++;
				}
			}
		}
		
		if(entranceDir == 2)
		{
			for(int i = 0; i < 12; i++)
			{
				if(rooms[0].grid[i,11].type <= 0 && grid[startRoomX*12 + i][(startRoomY+1)*12].type <= 0)
				{
					totalAlignedBlocks++;
				}
			}
		}
		
		if(entranceDir == 3)
		{
			for(int i = 0; i < 12; i++)
			{
				if(rooms[0].grid[0,i].type <= 0 && grid[(startRoomX-1)*12 + 12 - 1][startRoomY*12 + i].type <= 0)
				{
					totalAlignedBlocks++;
				}
			}
		}
		
		// With the default overlapNeeded of 2, a single open pair is not enough and the piece is
		// rejected before any room cells are examined.
		if(totalAlignedBlocks < overlapNeeded)
		{
			return false;
		}
	
	
	
		// set the grid relative to room
		int borderWidth = 2;
		// The bounds check comes before the flag lookup, so roomGrid is only indexed with values
		// from 2 to 21.
		for(int i = 0; i < rooms.Count; i++)
		{
			int x = startRoomX + rooms[i].relativeX;
			int y = startRoomY + rooms[i].relativeY;
			if((x < borderWidth)
				|| (x >= 24 - borderWidth)
				|| (y < borderWidth)
				|| (y >= 24 - borderWidth))
			{
				return false;
			}
			if((roomGrid[x][y].checkHasFlag(RoomMapInfoFlags.ROOM_USED)) || (roomGrid[x][y].checkHasFlag(RoomMapInfoFlags.ROOM_ON_SCREEN)))
			{
				return false;
			}
		}
		
		
		// room coords
		int rx = startRoomX + rooms[rooms.Count-1].relativeX;
		// Steps from the last room to its neighbour on exitDir. This is the same cell addToGrid
		// returns as the exit.
		int ry = startRoomY + rooms[rooms.Count-1].relativeY;
		if(exitDir == 0)
		{
			ry--;
		}
		if(exitDir == 1)
		{
			rx+=1;
		}
		if(exitDir == 2)
		{
			ry+=1;
		}
		if(exitDir == 3)
		{
			rx-=1;
		}
		
		
		if((roomGrid[rx][ry].checkHasFlag(RoomMapInfoFlags.ROOM_USED)) || (roomGrid[rx][ry].checkHasFlag(RoomMapInfoFlags.ROOM_ON_SCREEN)))
		{
			return false;
		}
		if((rx < borderWidth)
			|| (rx >= 24 - borderWidth)
			|| (ry < borderWidth)
			|| (ry >= 24 - borderWidth))
		{
			return false;
		}

		
		// Check if map receives flood
		bool[,] alreadyChecked = new bool[24,24];
		// Marks every cell as unvisited, then marks the piece's own cells as visited so the search
		// cannot pass through them.
		for(int x = 0; x < 24; x++)
		{
			for(int y = 0; y < 24; y++)
			{
				alreadyChecked[x,y] = false;
			}
		}
		
		for(int i = 0; i < rooms.Count; i++)
		{
			alreadyChecked[startRoomX + rooms[i].relativeX, startRoomY + rooms[i].relativeY] = true;
		}
		
		
		// Depth-first search over room cells using a list as a stack. A cell is only marked when
		// it is popped, so it can be pushed more than once before its first visit.
		List<tilePos> tiles = new List<tilePos>();
		
		tilePos pos = new tilePos(rx,ry);
		tiles.Add(pos);
		
		bool receivedFlood = false;
		
		while(receivedFlood == false && tiles.Count > 0)
		{
			tilePos tpos = tiles[tiles.Count-1];
			tiles.RemoveAt(tiles.Count-1);
			alreadyChecked[tpos.x,tpos.y] = true;
			
			bool shouldCheck = true;
		
			// Used or on-screen cells block the search. Only free cells can spread.
			if(roomGrid[tpos.x][tpos.y].checkHasFlag(RoomMapInfoFlags.ROOM_USED) || roomGrid[tpos.x][tpos.y].checkHasFlag(RoomMapInfoFlags.ROOM_ON_SCREEN))
			{
				shouldCheck = false;
			}
			
			if(shouldCheck)
			{
				// Reaching column or row 0 or 23 ends the search as a success. Cells on that ring
				// never expand, so the neighbour lookups below always stay inside 0 to 23.
				if(tpos.x == 0 || tpos.x == 23 || tpos.y == 0 || tpos.y == 23)
				{
					receivedFlood = true;
				}
				else
				{
					tilePos up = new tilePos(tpos);
					up.y--;
					if(!alreadyChecked[up.x, up.y])
					{
						tiles.Add(up);
					}
					
					tilePos down = new tilePos(tpos);
					down.y++;
					if(!alreadyChecked[down.x, down.y])
					{
						tiles.Add(down);
					}
					
					tilePos left = new tilePos(tpos);
					left.x--;
					if(!alreadyChecked[left.x, left.y])
					{
						tiles.Add(left);
					}
					
					tilePos right = new tilePos(tpos);
					right.x++;
					if(!alreadyChecked[right.x, right.y])
					{
						tiles.Add(right);
					}
				}
			}
			
			
		}

		// An exit cell boxed in by used cells and the piece itself reaches no edge, and the piece
		// is rejected.
		if(receivedFlood == false)
		{
			return false;
		}
		
		
		return true;
	}
	
	public tilePos addToGrid(Deque<Deque<Tile>> grid, Deque<Deque<RoomTile>> roomGrid, int startRoomX, int startRoomY, bool markExplored)
	{
		// Convenience overload for callers that don't need the bounding box. Its ref results are
		// discarded.
		tilePos throwawayTopLeftRoom = new tilePos();
		tilePos throwawayBottomRightRoom = new tilePos();
		
		return addToGrid(grid, roomGrid, startRoomX, startRoomY, markExplored, ref throwawayTopLeftRoom, ref throwawayBottomRightRoom);
	}
	
	/// <summary>
	/// Copies every room into the tile grid at (start + relative) * 12, filters disabled hazards
	/// and sets areas, writes the room flags into roomGrid, and returns the exit cell. topLeft and
	/// bottomRight come back as the smallest and largest room-cell coordinates the piece covers,
	/// starting from the start cell.
	/// </summary>
	public tilePos addToGrid(Deque<Deque<Tile>> grid, Deque<Deque<RoomTile>> roomGrid, int startRoomX, int startRoomY, bool markExplored, ref tilePos topLeft, ref tilePos bottomRight)
	{
		// Runs first so that the exit flags computed from the room chain are already in
		// rooms[i].mapFlags when they are copied into roomGrid below.
		setRoomFlags();
	
		topLeft = new tilePos(startRoomX, startRoomY);
		bottomRight = new tilePos(startRoomX, startRoomY);
		
		for(int i = 0; i < rooms.Count; i++)
		{
			int gx = (startRoomX + rooms[i].relativeX) * 12;
			int gy = (startRoomY + rooms[i].relativeY) * 12;
			
			topLeft.x = Mathf.Min(startRoomX + rooms[i].relativeX, topLeft.x);
			topLeft.y = Mathf.Min(startRoomY + rooms[i].relativeY, topLeft.y);
			
			bottomRight.x = Mathf.Max(startRoomX + rooms[i].relativeX, bottomRight.x);
			bottomRight.y = Mathf.Max(startRoomY + rooms[i].relativeY, bottomRight.y);
			
			for(int x = 0; x < 12; x++)
			{
				for(int y = 0; y < 12; y++)
				{
					// A tile is left as it was only when it already holds a type from 1 to
					// MAX_ROOM_ENEMY_TILE and the room tile is ROOM_BG_NORMAL. In every other case
					// the room tile overwrites it.
					if(grid[gx+x][gy+y].type <= 0 || grid[gx+x][gy+y].type > Constants.MAX_ROOM_ENEMY_TILE || rooms[i].grid[x, y].type != Constants.ROOM_BG_NORMAL) //ignore background
					{
						grid[gx+x][gy+y].copy(rooms[i].grid[x, y]);
					}
					
					// Filtering reads the grid after the copy, so tiles that kept their old value
					// are filtered too. Ice, holograms, cloud spawners and conveyors become
					// ROOM_BG_NORMAL, while bouncers and spikes become TILE_NONE.
					if(grid[gx+x][gy+y].type == Constants.TILE_ICE && !usingIce)
					{
						grid[gx+x][gy+y].type = Constants.ROOM_BG_NORMAL;
					}
					if(grid[gx+x][gy+y].type == Constants.TILE_BOUNCE && !usingBouncers)
					{
						grid[gx+x][gy+y].type = Constants.TILE_NONE;
					}
					if(grid[gx+x][gy+y].type == Constants.TILE_X && !usingHologram)
					{
						grid[gx+x][gy+y].type = Constants.ROOM_BG_NORMAL;
					}
					if(grid[gx+x][gy+y].type == Constants.ENEMY_CLOUD_SPAWNER && !usingNaniteCloud)
					{
						grid[gx+x][gy+y].type = Constants.ROOM_BG_NORMAL;
					}
					if(grid[gx+x][gy+y].type == Constants.TILE_CONVEYERBELT && !usingConveyorBelt)
					{
						grid[gx+x][gy+y].type = Constants.ROOM_BG_NORMAL;
					}
					if(grid[gx+x][gy+y].type == Constants.TILE_SPIKE && !usingSpikes)
					{
						grid[gx+x][gy+y].type = Constants.TILE_NONE;
					}
					
					
					// Any tile that ends up filled loses its coin.
					if(grid[gx+x][gy+y].type != Constants.TILE_NONE && grid[gx+x][gy+y].hasCoin > 0) // remove coin if filled
					{
						grid[gx+x][gy+y].removeCoin();
					}
					
					
					// A room can pin an area per tile through useGivenArea. All other tiles take
					// the piece's areaNum.
					if(!rooms[i].useGivenArea[x,y])
					{
						grid[gx+x][gy+y].area = (byte)areaNum;
					}
					else
					{
						grid[gx+x][gy+y].area = rooms[i].grid[x, y].area;
					}
					
					grid[gx+x][gy+y].hasBgSprite = false;
					
					
					
					// transition tunnels
					int boundsForTransitionTunnel = 5;
					// The room cell this tile belongs to. It equals the start cell plus rooms[i]'s
					// offset.
					tilePos roomPosition = new tilePos((gx+x)/12, (gy+y)/12);
					// Only rooms 0 to 5 of a transition tunnel are affected, and cells currently
					// on screen are left alone.
					if(isTransitionTunnel && i <= boundsForTransitionTunnel && (roomGrid[roomPosition.x][roomPosition.y].checkHasFlag(RoomMapInfoFlags.ROOM_ON_SCREEN) == false))
					{
						// The chance grows with distance along the tunnel and is squared. For i=2
						// and x=6 it is (24+6)/60 = 0.5, squared 0.25. For i=0 and x=0 it is 0.
						// For i=5 and x=11 it is 71/60, which squared is about 1.4, so the roll
						// always succeeds.
						float proportionOfWarp = (float)((i*12)+x) / (boundsForTransitionTunnel*12);
						proportionOfWarp = Mathf.Max(0, proportionOfWarp);
						proportionOfWarp = Mathf.Pow(proportionOfWarp, 2);
						
					
						// Bumps the tile to the next area, or to a random area when it is already
						// on the last one.
						if(Random.value < proportionOfWarp)
						{
							if(grid[gx+x][gy+y].area + 1 < Constants.AREA_COUNT)
							{
								grid[gx+x][gy+y].area ++;
							}
							else
							{
								grid[gx+x][gy+y].area = (byte)Random.Range(0, Constants.AREA_COUNT);
							}
						}
						
						// Walks whole rooms above and below (bg of ±1, or ±2 on iPad). Rows at or
						// past GRIDSIZE are skipped.
						int minOrMax = iPad ? 2 : 1;
						for(int bg = -minOrMax; bg <= minOrMax; bg ++)
						{
							if(bg == 0)
							{
								continue;
							}
							if(gy+y + 12*bg >= Constants.GRIDSIZE)
							{
								continue;
							}
							
							if((gx+x <= gridStartX || gx+x >= gridEndX
								|| gy+y + 12*bg <= gridStartY || gy+y + 12*bg >= gridEndY)) // not in pathway room
							{
								if(Random.value < proportionOfWarp)
								{
									// The neighbouring room is only altered if it isn't used. It
									// either jumps five areas or moves up one, and the jump is
									// more likely while proportionOfWarp is small.
									if((roomGrid[roomPosition.x][roomPosition.y+bg].checkHasFlag(RoomMapInfoFlags.ROOM_USED) == false))
									{
										if(areaNum < (Constants.AREA_COUNT-1))
										{
											if(Random.value < 1-proportionOfWarp)
											{
												grid[gx+x][gy+y + 12*bg].area += 5;
											}
											else
											{
												grid[gx+x][gy+y + 12*bg].area ++;
											}
										}
										else
										{
											grid[gx+x][gy+y + 12*bg].area = (byte)Random.Range(0, Constants.AREA_COUNT);
										}
									}
								}
							}
						}
						
						int gridModXYParallax = 4;
						// Every fourth tile in both x and y is forced to areaNum in rooms 0 to 2.
						// In later rooms it takes the next area, or a random area when areaNum is
						// the last.
						if(x%gridModXYParallax == 0 && y%gridModXYParallax == 0)
						{
							if(areaNum < (Constants.AREA_COUNT - 1))
							{
								grid[gx+x][gy+y].area = (i < 3) ? (byte)areaNum : (byte)(areaNum + 1);
							}
							else
							{
								grid[gx+x][gy+y].area = (i < 3) ? (byte)areaNum : (byte)Random.Range(0, Constants.AREA_COUNT);
							}
							
							// Overrides the column at the left edge of room 3 with areaNum+5 on
							// those same grid points.
							if(x == 0 && i == 3)
							{
								grid[gx+x][gy+y].area = (byte)(areaNum+5);
							}
						}
					}
					
				}
			}
			
			// Plain assignment, so whatever flags the cell held are replaced by the room's own
			// flags before the gravity, darkness and explored bits are added.
			roomGrid[startRoomX + rooms[i].relativeX][startRoomY + rooms[i].relativeY].mapInfo = rooms[i].mapFlags;
			roomGrid[startRoomX + rooms[i].relativeX][startRoomY + rooms[i].relativeY].gameInfo = rooms[i].gameInfoFlags;
			
			if(hasGravityFlip)
			{
				roomGrid[startRoomX + rooms[i].relativeX][startRoomY + rooms[i].relativeY].gameInfo |= RoomGameInfoFlags.ROOM_FLIP_GRAV;
			}
			if(hasDarkness)
			{
				roomGrid[startRoomX + rooms[i].relativeX][startRoomY + rooms[i].relativeY].gameInfo |= RoomGameInfoFlags.ROOM_IS_DARK;
			}
			
			
			if(markExplored)
			{
				roomGrid[startRoomX + rooms[i].relativeX][startRoomY + rooms[i].relativeY].mapInfo |= RoomMapInfoFlags.ROOM_EXPLORED;
			}
		}
		
		// The neighbour of the last room on exitDir, matching the cell checkCanFit tested.
		tilePos exit = new tilePos(startRoomX + rooms[rooms.Count-1].relativeX, startRoomY + rooms[rooms.Count-1].relativeY);
		if(exitDir == 0)
		{
			exit.y--;
		}
		if(exitDir == 1)
		{
			exit.x++;
		}
		if(exitDir == 2)
		{
			exit.y++;
		}
		if(exitDir == 3)
		{
			exit.x--;
		}
		
		// Points back toward the piece. For example, exitDir 1 gives dir 3, so the next piece's
		// entrance faces this exit.
		exit.dir = (byte)((exitDir + 2) % 4);
		
		
		return exit;
	}
	
	/// <summary>
	/// Searches room-to-room connections from rooms[0] to the last room. Each room on the chain
	/// that was found gets the ROOM_EXIT_* flag for the side leading to the next room, and the last
	/// room gets the flag for exitDir. It returns immediately when flagsAlreadySet is true or when
	/// there are no rooms.
	/// </summary>
	public void setRoomFlags()
	{
		if(flagsAlreadySet)
		{
			return;
		}
		if(rooms.Count < 1)
		{
			return;
		}
		
		// Each tilePos here holds a room index in x and, in y, the index in orderVisited of the
		// room it was reached from. The start entry (0,-1) is room 0 with no parent.
		List<tilePos> tiles = new List<tilePos>();
		List<tilePos> orderVisited = new List<tilePos>();
		
		tilePos pos = new tilePos(0, -1);
		tiles.Add(pos);
		
		bool receivedFlood = false;
		
		// The stack pops from the end, so the walk is depth-first and ends as soon as the last
		// room is visited.
		while(tiles.Count > 0 && !receivedFlood)
		{
			tilePos tpos = tiles[tiles.Count-1];
			int t = tpos.x;
			tiles.RemoveAt(tiles.Count-1);
			
			bool shouldCheck = true;
			// Linear scan that skips rooms already in orderVisited, matched by room index.
			for(int i = 0; i < orderVisited.Count; i++)
			{
				if(tpos.x == orderVisited[i].x)
				{
					shouldCheck = false;
					break;
				}
			}
			
			if(shouldCheck)
			{
				orderVisited.Add(tpos);
			
				if(t == rooms.Count - 1)
				{
					receivedFlood = true;
				}
				
				// A side counts as passable if any of its 12 edge tiles is open (type <= 0).
				// Whether the neighbour's facing edge is open is not checked.
				bool[] canTravel = new bool[4];
				for(int i = 0; i < 4; i++)
				{
					canTravel[i] = false;
				}
				for(int x = 0; x < 12; x++)
				{
					if(rooms[t].grid[x, 0].type <= 0)
					{
						canTravel[0] = true;
					}
				}
				for(int y = 0; y < 12; y++)
				{
					if(rooms[t].grid[11, y].type <= 0)
					{
						canTravel[1] = true;
					}
				}
				for(int x = 0; x < 12; x++)
				{
					if(rooms[t].grid[x, 11].type <= 0)
					{
						canTravel[2] = true;
					}
				}
				for(int y = 0; y < 12; y++)
				{
					if(rooms[t].grid[0, y].type <= 0)
					{
						canTravel[3] = true;
					}
				}
				
				if(canTravel[0])
				{
					for(int i = 0; i < rooms.Count; i++)
					{
						if(rooms[i].relativeX == rooms[t].relativeX
							&& rooms[i].relativeY == rooms[t].relativeY - 1)
						{
							// The neighbour is found by relative position, and only the first
							// match is pushed. Its parent is the current room, whose index is the
							// last slot of orderVisited.
							tilePos newPos = new tilePos(i, orderVisited.Count-1);
							tiles.Add(newPos);
							
							break;
						}
					}
				}
				
				if(canTravel[1])
				{
					for(int i = 0; i < rooms.Count; i++)
					{
						if(rooms[i].relativeX == rooms[t].relativeX + 1
							&& rooms[i].relativeY == rooms[t].relativeY)
						{
							tilePos newPos = new tilePos(i, orderVisited.Count-1);
							tiles.Add(newPos);
							
							break;
						}
					}
				}
				
				if(canTravel[2])
				{
					for(int i = 0; i < rooms.Count; i++)
					{
						if(rooms[i].relativeX == rooms[t].relativeX
							&& rooms[i].relativeY == rooms[t].relativeY + 1)
						{
							tilePos newPos = new tilePos(i, orderVisited.Count-1);
							tiles.Add(newPos);
							
							break;
						}
					}
				}
				
				if(canTravel[3])
				{
					for(int i = 0; i < rooms.Count; i++)
					{
						if(rooms[i].relativeX == rooms[t].relativeX - 1
							&& rooms[i].relativeY == rooms[t].relativeY)
						{
							tilePos newPos = new tilePos(i, orderVisited.Count-1);
							tiles.Add(newPos);
							
							break;
						}
					}
				}
			}
			
			
			
			
		}
		
		List<tilePos> shortestPath = new List<tilePos>();
		
		// Follows parent indices back from the final visited entry to index 0, which is always
		// room 0. If the last room was never reached, the chain leads to whichever room was
		// visited last. The list is filled in reverse, exit end first.
		int index = orderVisited.Count-1;
		
		while(index != 0)
		{
			shortestPath.Add(orderVisited[index]);
			index = orderVisited[index].y;
		}
		shortestPath.Add(orderVisited[index]);
		
		
		// Walks from the room-0 end toward the exit and flags each room with the side facing the
		// next room. For example, rooms at (0,0), (1,0) and (1,1) give room 0 EXIT_RIGHT and room
		// 1 EXIT_BOTTOM.
		for(int i = shortestPath.Count-1; i > 0; i--)
		{
			tilePos pos1 = new tilePos(rooms[shortestPath[i].x].relativeX, rooms[shortestPath[i].x].relativeY);
			
			tilePos pos2 = new tilePos(rooms[shortestPath[i-1].x].relativeX, rooms[shortestPath[i-1].x].relativeY);
			
			int direction = -1;
			
			if(pos2.x == pos1.x
				&& pos2.y == pos1.y - 1)
			{
				direction = 0;
			}
			if(pos2.x == pos1.x + 1
				&& pos2.y == pos1.y)
			{
				direction = 1;
			}
			if(pos2.x == pos1.x
				&& pos2.y == pos1.y + 1)
			{
				direction = 2;
			}
			if(pos2.x == pos1.x - 1
				&& pos2.y == pos1.y)
			{
				direction = 3;
			}
			
			if(direction == 0)
			{
				rooms[shortestPath[i].x].mapFlags |= RoomMapInfoFlags.ROOM_EXIT_UP;
			}
			if(direction == 1)
			{
				rooms[shortestPath[i].x].mapFlags |= RoomMapInfoFlags.ROOM_EXIT_RIGHT;
			}
			if(direction == 2)
			{
				rooms[shortestPath[i].x].mapFlags |= RoomMapInfoFlags.ROOM_EXIT_BOTTOM;
			}
			if(direction == 3)
			{
				rooms[shortestPath[i].x].mapFlags |= RoomMapInfoFlags.ROOM_EXIT_LEFT;
			}
		}
		
		// The last room has no successor in the chain, so its flag comes from exitDir.
		if(exitDir == 0)
		{
			rooms[rooms.Count-1].mapFlags |= RoomMapInfoFlags.ROOM_EXIT_UP;
		}
		if(exitDir == 1)
		{
			rooms[rooms.Count-1].mapFlags |= RoomMapInfoFlags.ROOM_EXIT_RIGHT;
		}
		if(exitDir == 2)
		{
			rooms[rooms.Count-1].mapFlags |= RoomMapInfoFlags.ROOM_EXIT_BOTTOM;
		}
		if(exitDir == 3)
		{
			rooms[rooms.Count-1].mapFlags |= RoomMapInfoFlags.ROOM_EXIT_LEFT;
		}
	}
	
	/// <summary>
	/// Replaces every ALERT_UPGRADE tile in the rooms with itemID. Only the room templates change,
	/// so this must run before addToGrid copies them into the grid.
	/// </summary>
	public void setItem(int itemID)
	{
		for(int i = 0; i < rooms.Count; i++)
		{
			for(int x = 0; x < 12; x++)
			{
				for(int y = 0; y < 12; y++)
				{
					if(rooms[i].grid[x,y].type == Constants.ALERT_UPGRADE)
					{
						rooms[i].grid[x,y].type = (sbyte)itemID;
					}
				}
			}
		}
	}
	
}

// Different path configurations

public class BlocksInTheWay : Pathway
{
	public BlocksInTheWay() : base()
	{
	}
	
	/// <summary>
	/// Random walk of 4 to 8 rooms; each step picks a side that is neither the entry side nor an
	/// occupied cell, weighted toward turns (non-up sides count twice) and toward cells next to
	/// existing rooms. If no side is free the walk stops early and exits into the free cell it
	/// stands on.
	/// </summary>
	public override void typeSetup()
	{
		// Integer Random.Range excludes its maximum, so there are 4 to 8 rooms.
		int roomCount = UnityEngine.Random.Range(4, 9);
		
		entranceDir = UnityEngine.Random.Range(0, 4);
		// currentDir is always the side of the current room that faces where the walk came from.
		// For room 0 this is the entrance side.
		int currentDir = entranceDir;
		
		tilePos currentRoomPos = new tilePos(0, 0);
		
		
		for(int i = 0; i < roomCount; i++)
		{
			Room newBlock = new Room(currentRoomPos.x, currentRoomPos.y);
			
			// Rerolled for every room, so the coin decision for each room is independent of
			// setup's roll.
			hasCoins = UnityEngine.Random.value < 0.3f;
			
			List<int> possibleExits = new List<int>();
			// Each free side gets one entry, a second if it isn't up, and one more for every
			// existing room beside the target cell. For example, a free right cell with one room
			// next to it gets 3 entries, while a free, isolated up cell gets 1.
			for(int d = 0; d < 4; d++)
			{
				// test if we should add to list
				bool addToList = true;
				if(d == currentDir)
				{
					addToList = false;
				}
				
				tilePos nextRoomPos = currentRoomPos;
				if(d == 0)
				{
					nextRoomPos.y--;
				}
				if(d == 1)
				{
					nextRoomPos.x++;
				}
				if(d == 2)
				{
					nextRoomPos.y++;
				}
				if(d == 3)
				{
					nextRoomPos.x--;
				}
				for(int j = 0; j < rooms.Count; j++)
				{
					if(rooms[j].relativeX == nextRoomPos.x && rooms[j].relativeY == nextRoomPos.y)
					{
						addToList = false;
					}
				}
				if(addToList)
				{
					possibleExits.Add(d);
					
					if(d != 0)
					{
						possibleExits.Add(d); // add more for turns
					}
					
					// add more for neighbouring rooms
					for(int j = 0; j < rooms.Count; j++)
					{
						if(rooms[j].relativeX == nextRoomPos.x+1 && rooms[j].relativeY == nextRoomPos.y)
						{
							possibleExits.Add(d);
						}
						if(rooms[j].relativeX == nextRoomPos.x-1 && rooms[j].relativeY == nextRoomPos.y)
						{
							possibleExits.Add(d);
						}
						if(rooms[j].relativeX == nextRoomPos.x && rooms[j].relativeY == nextRoomPos.y+1)
						{
							possibleExits.Add(d);
						}
						if(rooms[j].relativeX == nextRoomPos.x && rooms[j].relativeY == nextRoomPos.y-1)
						{
							possibleExits.Add(d);
						}
					}
				}
			}
			
			// Only reachable after the first room, because the first room has no neighbours and
			// three free sides.
			if(possibleExits.Count == 0)
			{
				break;
			}
			
			int nextDir = possibleExits[UnityEngine.Random.Range(0, possibleExits.Count)];
			
			
			newBlock.setWallsFromEntranceExit(currentDir, nextDir);
			
			
			
			// One or two solid squares with sides of 2 to 5 are dropped anywhere in the room.
			int randomBlocks = UnityEngine.Random.Range(1, 3);
			for(int j = 0; j < randomBlocks; j++)
			{
				int size = UnityEngine.Random.Range(2, 6);
				
				newBlock.setRect(UnityEngine.Random.Range(0, 12), UnityEngine.Random.Range(0, 12), size, size, Constants.ROOM_BG_NORMAL);
			}
			
			for(int j = 0; j < 4; j++)
			{
				if(j != nextDir && j != currentDir)
				{
					int randomBlockDir = UnityEngine.Random.Range(1, 3);
					
					for(int k = 0; k < randomBlockDir; k++)
					{
						// X and y are limited to 0 to 9 and then pinned to the wall of the closed
						// side, so each 3x3 block lies against that wall.
						int randX = UnityEngine.Random.Range(0,10);
						int randY = UnityEngine.Random.Range(0,10);
						if(j == 0)
						{
							randY = 0;
						}
						if(j == 1)
						{
							randX = 9;
						}
						if(j == 2)
						{
							randY = 9;
						}
						if(j == 3)
						{
							randX = 0;
						}
						
						newBlock.setRect(randX, randY, 3, 3, Constants.ROOM_BG_NORMAL);
					}
				}
			}
			
			
			// These clearings run after every block is placed, so the centre and the corridor to
			// each used door are always open regardless of the random blocks.
			newBlock.setRect(5, 5, 2, 2, 0); // always so easy to get through
			
			if(currentDir == 0 || nextDir == 0)
			{
				newBlock.setRect(4, 0, 4, 6, 0); // by door
			}
			if(currentDir == 1 || nextDir == 1)
			{
				newBlock.setRect(6, 4, 6, 4, 0);
			}
			if(currentDir == 2 || nextDir == 2)
			{
				newBlock.setRect(4, 6, 4, 6, 0);
			}
			if(currentDir == 3 || nextDir == 3)
			{
				newBlock.setRect(0, 4, 6, 4, 0);
			}
			
			
			// Clears ten tiles along the entrance edge of the first room, so checkCanFit's overlap
			// count there can succeed.
			if(i == 0)
			{
				if(entranceDir == 0)
				{
					newBlock.setRect(1, 0, 10, 1, 0); // by door
				}
				if(entranceDir == 1)
				{
					newBlock.setRect(11, 1, 1, 10, 0);
				}
				if(entranceDir == 2)
				{
					newBlock.setRect(1, 11, 10, 1, 0);
				}
				if(entranceDir == 3)
				{
					newBlock.setRect(0, 1, 1, 10, 0);
				}
			}
			// The room for the last planned step also opens its full exit edge. When the walk
			// stops early, this block is never reached.
			if(i == roomCount-1)
			{
				if(nextDir == 0)
				{
					newBlock.setRect(1, 0, 10, 1, 0);
				}
				if(nextDir == 1)
				{
					newBlock.setRect(11, 1, 1, 10, 0);
				}
				if(nextDir == 2)
				{
					newBlock.setRect(1, 11, 10, 1, 0);
				}
				if(nextDir == 3)
				{
					newBlock.setRect(0, 1, 1, 10, 0);
				}
			}
			
			
			// 80% of the time a five-tile line of coins runs toward the entry or exit door.
			// Otherwise 3 to 11 coins are scattered within tiles 1 to 10.
			if(hasCoins)
			{
				if(UnityEngine.Random.value < 0.8f)
				{
					int locationCoinGo = (UnityEngine.Random.value < 0.5f)? currentDir: nextDir;
					
					if(locationCoinGo == 0)
					{
						newBlock.setRect(6, 1, 1, 5, Constants.TILE_COIN);
					}
					if(locationCoinGo == 1)
					{
						newBlock.setRect(6, 6, 5, 1, Constants.TILE_COIN);
					}
					if(locationCoinGo == 2)
					{
						newBlock.setRect(5, 5, 1, 5, Constants.TILE_COIN);
					}
					if(locationCoinGo == 3)
					{
						newBlock.setRect(1, 6, 5, 1, Constants.TILE_COIN);
					}
				}
				else
				{
					int coinCount = UnityEngine.Random.Range(3, 12);
					for(int k = 0; k < coinCount; k++)
					{
						newBlock.setTile(UnityEngine.Random.Range(1, 11), UnityEngine.Random.Range(1, 11), Constants.TILE_COIN);
					}
				}
			}
			
			
			rooms.Add(newBlock);
			
			if(nextDir == 0)
			{
				currentRoomPos.y-=1;
			}
			if(nextDir == 1)
			{
				currentRoomPos.x+=1;
			}
			if(nextDir == 2)
			{
				currentRoomPos.y+=1;
			}
			if(nextDir == 3)
			{
				currentRoomPos.x-=1;
			}
			
			// The next room is entered from the side opposite the one just left. After the loop,
			// exitDir is derived back from this value.
			currentDir = (nextDir + 2) % 4;
		}
		
		// exit
		exitDir = (currentDir + 2) % 4;
	}
}


/// <summary>
/// Horizontal corridor of rooms entered from the left or right and left through the opposite side.
/// </summary>
public class BombHall : Pathway
{
	public BombHall() : base()
	{
	}
	
	public override void typeSetup()
	{
		entranceDir = (UnityEngine.Random.value < 0.5f)? 1: 3;
		exitDir = (entranceDir + 2) % 4;
		
		// Entering from the left (3) lays rooms toward +x, and entering from the right lays them
		// toward -x.
		int shift = (entranceDir == 3)? 1: -1;
		
		// Random.Range(1,2) on integers always returns 1, so there are always two rooms.
		int times = UnityEngine.Random.Range(1,2) * 2;
		for(int i = 0; i < times; i ++)
		{
			Room block = new Room(i * shift, 0);
			
			
			block.setWallsFromEntranceExit(entranceDir, exitDir);
			
			
			// box in sides
			if(entranceDir != 0 && exitDir != 0)
			{
				// Entrance and exit are always left and right here, so only the first two of these
				// four conditions hold. Rows 1 and 10 become walls, leaving the corridor between
				// them.
				block.setRect(0, 1, 12, 1, Constants.ROOM_BG_NORMAL);
			}
			if(entranceDir != 1 && exitDir != 1)
			{
				block.setRect(10, 0, 1, 12, Constants.ROOM_BG_NORMAL);
			}
			if(entranceDir != 2 && exitDir != 2)
			{
				block.setRect(0, 10, 12, 1, Constants.ROOM_BG_NORMAL);
			}
			if(entranceDir != 3 && exitDir != 3)
			{
				block.setRect(1, 0, 1, 12, Constants.ROOM_BG_NORMAL);
			}
			
			
			// 30% chance of a full row of coins through the middle at row 5.
			if(UnityEngine.Random.value < 0.3f)
			{
				block.setRect(0, 5, 12, 1, Constants.TILE_COIN);
			}
			
			// Even-indexed rooms get a solid block at the bottom middle and an ENEMY_SPIKE_SHORT
			// tile at (5,4) above it.
			if(i%2 == 0)
			{
				block.setRect(4, 7, 4, 6, Constants.ROOM_BG_NORMAL);
				
				block.setTile(5, 4, Constants.ENEMY_SPIKE_SHORT);
			}
			
			
			rooms.Add(block);
		}
		
	}
}


/// <summary>
/// Single room that turns a corner. Its exit is 90 degrees from its entrance, and its two closed
/// sides get cave-like rubble.
/// </summary>
public class CaveCorner : Pathway
{
	public CaveCorner() : base()
	{
	}
	
	public override void typeSetup()
	{
		// Set after setup's default of 2, so this piece needs three open pairs at its entrance.
		overlapNeeded = 3;
		
		entranceDir = UnityEngine.Random.Range(0, 4);
		// Adding 1 or 3 before the modulo turns clockwise or counter-clockwise. For example,
		// entrance 3 gives exit 0 or 2.
		exitDir = (UnityEngine.Random.value < 0.5f)? (entranceDir + 1): (entranceDir + 3);
		exitDir = exitDir % 4;
		
		Room block = new Room(0, 0);
		
		
		
		
		block.setWallsFromEntranceExit(entranceDir, exitDir);
		
		
		// caves
		
		int minCaves = 10;
		int maxCaves = 20;
		
		int minSize = 2;
		int maxSize = 4;
		
		
		// For each side that is neither door, 10 to 19 squares of size 2 or 3 are scattered within
		// three tiles of that edge. A solid line is then drawn one tile in from the edge.
		if(entranceDir != 0 && exitDir != 0)
		{
			int randCaves = UnityEngine.Random.Range(minCaves, maxCaves);
			
			for(int j = 0; j < randCaves; j++)
			{
				int size = UnityEngine.Random.Range(minSize, maxSize);
				int x = UnityEngine.Random.Range(0, 12-size);
				int y = UnityEngine.Random.Range(0, 3);
				block.setRect(x, y, size, size, Constants.ROOM_BG_NORMAL);
			}
			
			block.setRect(1, 1, 12, 1, Constants.ROOM_BG_NORMAL);
		}
		
		if(entranceDir != 2 && exitDir != 2)
		{
			int randCaves = UnityEngine.Random.Range(minCaves, maxCaves);
			
			for(int j = 0; j < randCaves; j++)
			{
				int size = UnityEngine.Random.Range(minSize, maxSize);
				int x = UnityEngine.Random.Range(0, 12-size);
				// For size 2 the range is 9 to 9. For size 3 min equals max, and Unity returns
				// min, so every bottom cave starts at row 9.
				int y = UnityEngine.Random.Range(12-3, 12-size);
				block.setRect(x, y, size, size, Constants.ROOM_BG_NORMAL);
			}
			
			block.setRect(1, 10, 12, 1, Constants.ROOM_BG_NORMAL);
		}
		
		if(entranceDir != 1 && exitDir != 1)
		{
			int randCaves = UnityEngine.Random.Range(minCaves, maxCaves);
			
			for(int j = 0; j < randCaves; j++)
			{
				int size = UnityEngine.Random.Range(minSize, maxSize);
				int x = UnityEngine.Random.Range(12-3, 12-size);
				int y = UnityEngine.Random.Range(0, 12-size);
				block.setRect(x, y, size, size, Constants.ROOM_BG_NORMAL);
			}
			
			block.setRect(10, 0, 1, 12, Constants.ROOM_BG_NORMAL);
		}
		
		if(entranceDir != 3 && exitDir != 3)
		{
			int randCaves = UnityEngine.Random.Range(minCaves, maxCaves);
			
			for(int j = 0; j < randCaves; j++)
			{
				int size = UnityEngine.Random.Range(minSize, maxSize);
				int x = UnityEngine.Random.Range(0, 3);
				int y = UnityEngine.Random.Range(0, 12-size);
				block.setRect(x, y, size, size, Constants.ROOM_BG_NORMAL);
			}
			
			block.setRect(1, 0, 1, 12, Constants.ROOM_BG_NORMAL);
		}
		
		
		// coin
		if(hasCoins)
		{
			// The coin centre (5,5) moves one tile toward each door. The coins then form either a
			// plus or a 3x3 ring with an empty middle.
			if(UnityEngine.Random.value < 0.8f)
			{
				int cx = 5;
				int cy = 5;
				if(entranceDir == 0 || exitDir == 0)
				{
					cy--;
				}
				if(entranceDir == 1 || exitDir == 1)
				{
					cx++;
				}
				if(entranceDir == 2 || exitDir == 2)
				{
					cy++;
				}
				if(entranceDir == 3 || exitDir == 3)
				{
					cx--;
				}
				
				if(UnityEngine.Random.value > 0.5f)
				{
					block.setRect(cx, cy-1, 1, 3, Constants.TILE_COIN);
					block.setRect(cx-1, cy, 3, 1, Constants.TILE_COIN);
				}
				else
				{
					block.setRect(cx-1, cy-1, 3, 3, Constants.TILE_COIN);
					block.setTile(cx, cy, Constants.TILE_NONE);
				}
			}
			else
			{
				// When coins are on but the 80% roll fails, a single ENEMY_COIN_SLOW is placed at
				// the centre instead.
				block.setTile(5, 5, Constants.ENEMY_COIN_SLOW);
			}
		}
		
		
		// smooth caves
		for(int x = 1; x < 11; x++)
		{
			// Interior empty tiles with at least three solid neighbours among the four around them
			// become type 1. This is a single pass, so tiles filled earlier in it count as walls
			// for later ones.
			for(int y = 1; y < 11; y++)
			{
				if(block.grid[x,y].type == Constants.TILE_NONE)
				{
					int hitWall = 0;
					
					if(block.grid[x-1,y].type > 0)
					{
						hitWall++;
					}
					if(block.grid[x+1,y].type > 0)
					{
						hitWall++;
					}
					if(block.grid[x,y-1].type > 0)
					{
						hitWall++;
					}
					if(block.grid[x,y+1].type > 0)
					{
						hitWall++;
					}
					
					if(hitWall >= 3)
					{
						block.setTile(x,y, 1);
					}
				}
			}
		}
		
		
		rooms.Add(block);
	}
}

/// <summary>
/// Horizontal run of 2 to 7 rooms, each with a one-tile-wide pillar at column 6 to jump over.
/// </summary>
public class Hurdles : Pathway
{
	public Hurdles() : base()
	{
	}
	
	public override void typeSetup()
	{
		overlapNeeded = 3;
	
		bool goLeft = (UnityEngine.Random.value < 0.5f);
		bool cutOut = (UnityEngine.Random.value < 0.5f);
	
		// When goLeft is true, the entrance is the left side and rooms are placed at x = i,
		// extending rightward.
		entranceDir = (goLeft)? 3: 1;
		exitDir = (entranceDir + 2) % 4;
		
		hasCoins = (UnityEngine.Random.value < 0.5f);
		
		// width is the pillar's thickness and also the tile type passed to setRect, so pillars are
		// type 1.
		int width = 1;
		// How many rows above the pillar top the coin sits, fixed for the whole piece.
		int heightCoins = UnityEngine.Random.Range(2, 5);
		
		int pastX = -1;
		
		int times = UnityEngine.Random.Range(2, 8);
		for(int i = 0; i < times; i ++)
		{
			int mult = goLeft? i: -i;
			Room block = new Room(mult, 0);
			
			block.setWallsFromEntranceExit(entranceDir, exitDir);
			
			
			int height = UnityEngine.Random.Range(0, 8);
			
			// The pillar fills rows 11-height to 10. For example, height 4 fills rows 7 to 10, and
			// height 0 places nothing.
			block.setRect(12/2, 12-height-width, width, height, width);
			if(cutOut)
			{
				// The upper pillar has height 6-height starting at row 0. Height 4 gives rows 0
				// and 1, leaving a gap at rows 2 to 6, and heights of 6 or more give no upper
				// part.
				block.setRect(12/2, 0, width, 12-height-(12/2), width);
			}
			
			// 30% chance of a one-tile step on row 10, right beside the pillar on one side.
			if(UnityEngine.Random.value < 0.3f)
			{
				int jump = (UnityEngine.Random.value < 0.5)? 12/2-1: 12/2+1;
				block.setTile(jump, 10, Constants.ROOM_BG_NORMAL);
			}
			
			if(hasCoins)
			{
				// Despite its name, x is a row. For example, height 4 with heightCoins 3 gives row
				// 5, two above the pillar top, and the clamp keeps it between 1 and 9.
				int x = Mathf.Clamp((12-height-heightCoins), 1, 12-1-2);
				
				block.setTile(12/2, x, Constants.TILE_COIN);
				
				// From the second room on, a coin at column 0, two rows above the previous room's
				// coin, bridges the two hurdles.
				if(pastX != -1)
				{
					block.setTile(0, Mathf.Max(1, pastX-2), Constants.TILE_COIN);

				}
				
				pastX = x;
			}
			
			
			// Integer Random.Range(0,1) always returns 0, so this loop never runs.
			int spikes = UnityEngine.Random.Range(0, 1);
			for(int j = 0; j < spikes; j++)
			{
				int locX = UnityEngine.Random.Range(0, 12);
				
				if(locX != 12/2)
				{
					block.setTile(locX, 1, Constants.ROOM_BG_NORMAL);
				}
			}
			
			
			
			
			rooms.Add(block);
		}
	}
}

/// <summary>
/// Single horizontal room holding one upgrade pickup that setItem later turns into a specific item.
/// </summary>
public class ItemRoom : Pathway
{
	public ItemRoom() : base()
	{
	}
	
	public override void typeSetup()
	{
		overlapNeeded = 3;
		
		entranceDir = (UnityEngine.Random.value < 0.5f)? 3: 1;
		exitDir = (entranceDir + 2) % 4;
		
		Room block = new Room(0, 0);
		
		block.setWallsFromEntranceExit(entranceDir, exitDir);
		
		
		// Four-tile platform on row 6, columns 4 to 7, with single tiles under both ends.
		block.setRect(4, 6, 4, 1, Constants.ROOM_BG_NORMAL);
		block.setTile(4, 7, Constants.ROOM_BG_NORMAL); // ledge
		block.setTile(7, 7, Constants.ROOM_BG_NORMAL); // ledge
		
		// Placeholder that setItem replaces with the chosen item ID.
		block.setTile(5, 4, Constants.ALERT_UPGRADE);
		
		
		// Zero to five solid tiles on row 1 at random columns. A repeated column just sets the
		// same tile again.
		int times = UnityEngine.Random.Range(0, 6);
		for(int i = 0; i < times; i ++)
		{
			block.setTile(UnityEngine.Random.Range(0, 12), 1, Constants.ROOM_BG_NORMAL);
		}
		
		
		
		rooms.Add(block);
	}
}
