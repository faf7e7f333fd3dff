/*
 * Builds the room layouts for several Pathway subclasses, each of which fills the inherited rooms
 * list in typeSetup with Room objects placed on a grid of relative room coordinates and sets
 * entranceDir and exitDir, with sides numbered 0 to 3. Walls come either from explicit four-flag
 * setWalls calls or from setWallsFromEntranceExit, and tiles are then filled or carved with
 * setRect and setTile. Several classes have extra methods that edit rooms by their position
 * counted from the end of the list, so these only work after typeSetup has run and depend on the
 * order in which it added rooms. TransitionTunnel reverses this: setEntrance must run before
 * typeSetup because it creates the list that typeSetup appends to.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class EmergencyRoom : Pathway
{
	public EmergencyRoom ()
	{
	}

	public override void typeSetup() {
		// Both sides start at 0 until setDir replaces them; the single room has checkSprite set on
		// every tile.
		entranceDir = 0;
        exitDir = 0;

        Room room0 = new Room(0, 0);
        for (int x = 0; x < tileMapWidth; ++x) {
            for (int y = 0; y < tileMapHeight; ++y) {
                room0.grid[x, y].checkSprite = true;
            }
        }
        rooms.Add(room0);
	}

    /// <summary>
    /// Replaces the directions and reapplies the walls of the single room. setArea reads these
    /// fields too, so calling setDir before setArea lets the EMERALD rotation and the SAPPHIRE side
    /// checks use the final sides.
    /// </summary>
    public void setDir(int _entranceDir, int _exitDir) {
        entranceDir = _entranceDir;
        exitDir = _exitDir;
        rooms[0].setWallsFromEntranceExit(entranceDir, exitDir);
    }

	/// <summary>
	/// Rebuilds the room for an area: clears it, reapplies the walls, adds area-specific terrain,
	/// then repaints every TERRAIN tile with the area colour, which is teal unless the area is
	/// LIMESTONE.
	/// </summary>
	public override void setArea(int _areaNum) {
		areaNum = _areaNum;

		int color = Room.COLOR_TEAL;

		rooms[0].setRect(0, 0, tileMapWidth, tileMapHeight, TileType.EMPTY); //Clear terrain
		rooms[0].setWallsFromEntranceExit(entranceDir, exitDir);

		//Area Decoration
		if (areaNum == (int)Area.LIMESTONE) {
			color = Room.COLOR_REDORANGE;
			
		} else if (areaNum == (int)Area.SAPPHIRE) {
            // Patches only go along sides that are neither entrance nor exit: side 0 puts them in
            // row 1 and side 2 in row 10. Integer Random.Range excludes its maximum, so each side
            // gets 2 to 8 patches at x from 1 to tileMapWidth-2; repeated x values land on the
            // same tile, so fewer may show.
            if (entranceDir != 0 && exitDir != 0) {
                int terrainPatches = UnityEngine.Random.Range(2, 9);
                for (int i = 0; i < terrainPatches; ++i) {
                    rooms[0].setTile(UnityEngine.Random.Range(1, tileMapWidth - 1), 1, TileType.TERRAIN);
                }
            }
            if (entranceDir != 2 && exitDir != 2) {
                int terrainPatches = UnityEngine.Random.Range(2, 9);
                for (int i = 0; i < terrainPatches; ++i) {
                    rooms[0].setTile(UnityEngine.Random.Range(1, tileMapWidth - 1), 10, TileType.TERRAIN);
                }
            }
		} else if (areaNum == (int)Area.CITRINE) {
			// ringWidth is 2, 4 or 6. For 6 the outer square covers 3 to 8 both ways around the
			// centre 6 and the inner square covers 4 to 7; if type2 is EMPTY the result is a
			// one-tile ring, otherwise it is a solid 6 by 6 block.
			int ringWidth = UnityEngine.Random.Range(1,4) * 2;
            int type1 = TileType.TERRAIN;
            int type2 = UnityEngine.Random.value < 0.5f ? TileType.TERRAIN : TileType.EMPTY;
			rooms[0].setRect(6-(ringWidth/2), 6-(ringWidth/2), ringWidth, ringWidth, type1);
			rooms[0].setRect(6-((ringWidth-2)/2), 6-((ringWidth-2)/2), ringWidth-2, ringWidth-2, type2);
			
		} else if (areaNum == (int)Area.EMERALD) {
            rooms[0].setRect(0, 0, tileMapWidth, tileMapHeight, TileType.EMPTY); //Clear terrain

            // A pillar 4 to 10 tiles tall and 3 to 6 wide, centred near column 6 and reaching the
            // last row; for width 5, x = 4 and it spans columns 4 to 8.
            int height = UnityEngine.Random.Range(4, 11);
            int width = UnityEngine.Random.Range(3, 7);
            int type = TileType.TERRAIN;
            int x = 6-(width/2); 
            int y = tileMapHeight - height; 
            rooms[0].setRect(x, y, width, height, type);
            //Stairs
            rooms[0].setRect(x-2, y, 2, 1, type);
            rooms[0].setTile(x-2, y+1, type);
            rooms[0].setRect(x+width, y, 2, 1, type);
            rooms[0].setTile(x+width+1, y+1, type);

            //Spikes on the side
            if (usingSpikes && UnityEngine.Random.value < 0.1f) {
                // Spikes run down both pillar faces from two rows below the top for height-3 rows,
                // on roughly one room in ten when spikes are enabled.
                rooms[0].setSpikes(x-1, y+2, 1, height-3, 3);
                rooms[0].setSpikes(x+width, y+2, 1, height-3, 1);
            }

            //Coins on top
            if (hasCoins) {
                // The coin row sits one row above the pillar top and spans from the outer end of
                // one ledge to the other, width+4 tiles.
                rooms[0].setRect(x-2, y-1, width+4, 1, TileType.COIN);
            }

            //Rotate until the side the structure stands on is free of the entrance and exit
            int baseDir = 2;
            // Each clockwise turn moves the pillar's base to the next side, so baseDir advances
            // with it. Only two sides can be taken, so the loop stops after at most two turns:
            // entrance 2 and exit 3 gives two turns and a base on side 0.
            while (entranceDir == baseDir || exitDir == baseDir) {
                rooms[0].rotateClockwise();
                baseDir = (baseDir + 1) % 4;
            }

            // Walls are reapplied after the turns so the openings follow entranceDir and exitDir.
            rooms[0].setWallsFromEntranceExit(entranceDir, exitDir);
		}

        // Only tiles that are still TERRAIN are recoloured, so coins and empty tiles keep their
        // types; the tile type field is an sbyte, hence the cast.
        for (int x = 0; x < tileMapWidth; ++x) {
            for (int y = 0; y < tileMapHeight; ++y) {
                if (rooms[0].grid[x, y].type == TileType.TERRAIN) {
                    rooms[0].grid[x, y].type = (sbyte)color;
                }
            }
        }
	}
}



public class EmptyRoom : Pathway
{
	public EmptyRoom ()
	{
	}
	
	public override void typeSetup() {
        // Picks a random side from 0 to 3 and puts the exit two sides further round, so entrance 1
        // gives exit 3 and entrance 3 gives exit 1.
        entranceDir = UnityEngine.Random.Range(0, 4);
        exitDir = (entranceDir + 2) % 4;

		Room room0 = new Room(0, 0);
        room0.setWallsFromEntranceExit(entranceDir, exitDir);
		rooms.Add(room0);
	}
}



public class FinalTransitionRoom : Pathway
{
	public FinalTransitionRoom ()
	{
	}
	
	public override void typeSetup() {
		exitDir = 1;
		entranceDir = 3;
		
		Room room0 = new Room(0, 0);
		// This differs from the corridor rooms only in its fourth flag; the two rooms that follow,
		// at x 1 and 2, take their walls from entrance 3 and exit 1.
		room0.setWalls(true, false, true, true);
		rooms.Add(room0);

        int roomCount = 2;
		for(int i = 0; i < roomCount; ++i) {
			Room room = new Room(1+i, 0);
			room.setWallsFromEntranceExit(entranceDir, exitDir);
			rooms.Add(room);
		}
		
	}
}



public class IntroRoom : Pathway
{
	
	public IntroRoom ()
	{
	}

	/// <summary>
	/// Parallel lists that are filled only through addText, so the string at index i belongs with
	/// the position at the same index, given in world units derived from room coordinates.
	/// </summary>
	public List<Vector2> introTextPos = new List<Vector2>();
	public List<String> introText = new List<String>();

	public void addText(string text, float x, float y) {
		introText.Add(text);
		Vector2 tpos = new Vector2(x, y);
		introTextPos.Add(tpos);
	}
	
	/// <summary>
	/// Lays out the tutorial level as a fixed chain of rooms, moving a room cursor cPos from (-1,
	/// 0) as each section is placed. Text positions multiply the room coordinate by tileMapWidth
	/// (tileMapHeight for y) and tileSize, then add a tile offset; the room at x 0 therefore puts
	/// its text at tileSize*6. At the end every room loses ROOM_ENABLE_SCORE.
	/// </summary>
	public override void typeSetup() {
		entranceDir = 3;
		exitDir = 1;

		tilePos cPos = new tilePos(-1, 0);
		GameManager gm = GameObject.Find("gameManager").GetComponent<GameManager>();
		bool useGP = GameManager.useGamePad;
		// Any platform other than Android counts as having keys; the gamepad wording takes
		// priority over the keyboard wording.
		bool useKeys = Application.platform != RuntimePlatform.Android;

		//Move
		int startRoomX = 6;
		// Rooms at x -1 to 5 on row 0; only the first one has its fourth wall flag set.
		for(int i = -1; i < startRoomX; ++i) {
			Room room = new Room(i, 0);
			room.setWalls(true, false, true, i == -1);

			if (i == 0) { //Move text
				addText("Hi Zeke.", i*tileSize*tileMapWidth + tileSize*6, tileSize*4.8f);
				// The frame height follows the text: two instruction lines need 8 rows, while the
				// single touch line needs 6.
				int yCount = 6;
				if (useGP) {
					addText("Joystick or Swipe", i*tileSize*tileMapWidth + tileSize*6, tileSize*6.87f);
					addText("To move.", i*tileSize*tileMapWidth + tileSize*6, tileSize*8.94f);
					yCount = 8;
				} else if (useKeys) {
					addText("Arrows or Swipe", i*tileSize*tileMapWidth + tileSize*6, tileSize*6.87f);
					addText("To move.", i*tileSize*tileMapWidth + tileSize*6, tileSize*8.94f);
					yCount = 8;
				} else {
					addText("Swipe to move.", i*tileSize*tileMapWidth + tileSize*6, tileSize*6.87f);
				}
				
				//Tutorial frame
				room.placeTutorialFrame(0, 2, tileMapWidth, yCount);
			}
			if (i == 1) { //Colors
				// Fills a 7 by 7 block at tiles x 1 to 7 and y 2 to 8, passing each tile its
				// offset within the block.
				for (int x = 0; x < 7; ++x) {
					for (int y = 0; y < 7; ++y) {
						//Cycle between all the tool colors
						room.setTile(x+1, y+2, TileType.COLOR_CYCLE, x, y);
					}
				}
			}
			if (i == 2) { //Blockade
				//Tutorial frame
				room.placeTutorialFrame(3, 2, 10, 6);
			}
			if (i == 3) { //Welcome text
				addText("Welcome to Deep Dig", i*tileSize*tileMapWidth-tileSize*0.5f, tileSize*4.8f);
				addText("Corp. Company Training", i*tileSize*tileMapWidth-tileSize*0.5f, tileSize*6.8f);
				
				//Tutorial frame
				room.placeTutorialFrame(-1, 2, 9, 6);
			}
			
			rooms.Add(room);
		}
		
		//Angle up
		cPos.x += startRoomX;
		// Each pass adds an upper room on the cursor row and a lower room one row down; the lower
		// room is solid from row 5 down, and in the second pass it also gets a block at columns 4
		// to 11.
		for(int i = 0; i < 2; ++i) {
			Room room = new Room(cPos.x+i, cPos.y);
            room.setWalls(true, false, false, false);

            if (i == 0){ //End of drop
                room.setTile(tileMapWidth - 1, tileMapHeight - 1);
            }
			if (i == 1) { //Angled slope
				room.setTile(0, tileMapHeight - 1);
                room.setRect(4, tileMapHeight - 1, 8, 1);
			}
			if (i == 0) { 
				room.setTile(8, 5, -36, 1, 0);
				room.placeTutorialFrame(6, 8, 5, 4);
			}
			rooms.Add(room);
			Room room2 = new Room(cPos.x+i, cPos.y+1);
			room2.setWalls(false, i == 1, true, i == 0);
            room2.setRect(0, 5, tileMapWidth, tileMapHeight);

			if (i == 0) { //End of drop
				room2.setTile(11, 0);
			}
			if (i == 1) { //Angled slope
				room2.setTile(0, 0);
				room2.setRect(4, 0, 8, tileMapHeight);
			}
			
			rooms.Add(room2);
			
		}
		
		string jumpString = "Jump";
		// With a gamepad, the jump prompt becomes the button letter for the active mapping;
		// otherwise it stays "Jump".
		if (useGP) {
			if (GameManager.useXboxMapping) {
				jumpString = "A";
			} else {
				jumpString = "X";
			}
		}
        addText(jumpString, cPos.x*tileMapWidth*tileSize + tileSize*8.5f, cPos.y*tileMapHeight*tileSize + tileSize*10.9f);
		
		cPos.x += 2;
		
		Room room3 = new Room(cPos.x, cPos.y);
        room3.setWalls(true, false, true, false);
		rooms.Add(room3);
		
		cPos.x++;
		
		//Straight drop, big box corner left first
		int cornerBoxSize = 2;
		// A corner room with a solid top row, a 2-wide wall down the right side and a 2-tile stub
		// at the bottom left, leading into the shaft below.
		Room room4 = new Room(cPos.x, cPos.y);

        room4.setRect(0, 0, tileMapWidth, 1);
        room4.setRect(0, tileMapHeight-1, cornerBoxSize, 1);
		room4.setRect(tileMapWidth-cornerBoxSize,0, cornerBoxSize, tileMapHeight);
		rooms.Add(room4);
		cPos.y++;
		
		int verticalRoomCount = 3;
		// Three rooms stacked below the corner, each with 2-column walls on both sides, form the
		// drop shaft.
		for(int i = 0; i < verticalRoomCount; ++i) {
			Room room = new Room(cPos.x, cPos.y+i);
			room.setRect(0, 0, cornerBoxSize, tileMapHeight);
			room.setRect(tileMapWidth-cornerBoxSize,0, cornerBoxSize, tileMapHeight);
			
			if (i == 0) { //Drop text
				addText("Drop", cPos.x*tileMapWidth*tileSize + tileSize*6.5f, cPos.y*tileMapHeight*tileSize + tileSize*9.9f);
				//Tutorial frame
				room.setTile(6, 4, -36, 2, 0);
				room.placeTutorialFrame(4, 7, 5, 4);
			}
			
			rooms.Add(room);
		}
		
		cPos.y += verticalRoomCount;
		
		Room room5 = new Room(cPos.x, cPos.y);
		room5.setRect(0, 0, cornerBoxSize, tileMapHeight);
		room5.setRect(tileMapWidth-cornerBoxSize,0, cornerBoxSize, 1);
		room5.setRect(cornerBoxSize, tileMapHeight-1, tileMapWidth, 1, TileType.EMPTY);
		room5.placeTutorialFrame(6, 5, 12, 6);
		rooms.Add(room5);
		
		cPos.x++;
		
		Room room6 = new Room(cPos.x, cPos.y);
		room6.setWalls(false, true, false, false);
		room6.setRect(0, 0, 3, 1);
        room6.setRect(tileMapWidth-3, 0, 3, 1);
		room6.setRect(0, tileMapHeight-1, tileMapWidth-2, 1, TileType.EMPTY);
        room6.placeTutorialFrame(-1, 5, 7, 6);
		rooms.Add(room6);
		
		// Two rooms on the next row down, each solid from row 3; room7 sits one column left of the
		// cursor, under room5, and keeps a 2-wide left wall, while room8 keeps a 1-wide right
		// wall.
		Room room7 = new Room(cPos.x-1, cPos.y+1);
        room7.setRect(0, 0, tileMapWidth, tileMapHeight, TileType.EMPTY);
		room7.setRect(0, 0, cornerBoxSize, tileMapHeight);
		room7.setRect(0, 3, tileMapWidth, tileMapHeight-3);
		rooms.Add(room7);
		
		Room room8 = new Room(cPos.x, cPos.y+1);
        room8.setRect(0, 0, tileMapWidth, tileMapHeight, TileType.EMPTY);
		room8.setRect(tileMapWidth-1, 0, 1, tileMapHeight);
		room8.setRect(0, 3, tileMapWidth, tileMapHeight-3);
		rooms.Add(room8);
		
		//Boost hi/lo
		Room room9 = new Room(cPos.x, cPos.y-1);
		room9.setRect(0, 0, 3, tileMapHeight);
		room9.setRect(0, 0, tileMapWidth, 1);
        room9.setRect(tileMapWidth - 3, tileMapHeight - 1, 3, 1);
		room9.setRect(8, 0, 4, 1, TileType.EMPTY);
		room9.placeTutorialFrame(9, 1, 4, 8);
		rooms.Add(room9);
		
		Room room10 = new Room(cPos.x+1, cPos.y-1);
		room10.setWalls(true, false, true, false);
		room10.setRect(0, 0, tileMapWidth, 1, TileType.EMPTY);
		room10.placeTutorialFrame(-1, 1, 13, 8);
		rooms.Add(room10);
		
		string swipeString = "Swipe in the air";
		// Players with a gamepad or keys are told to jump in the air; touch players are told to
		// swipe.
		if (useGP || useKeys) {
			swipeString = "Jump in the air";
		}
        addText(swipeString, cPos.x*tileMapWidth*tileSize, cPos.y*tileMapHeight*tileSize + tileSize*7.8f);
        addText("to boost.", cPos.x*tileMapWidth*tileSize, cPos.y*tileMapHeight*tileSize + tileSize*9.8f);
        addText("Boost fuel refills", (cPos.x+1)*tileMapWidth*tileSize + tileSize*4.5f, (cPos.y-1)*tileMapHeight*tileSize + tileSize*3.8f);
        addText("when you touch the", (cPos.x+1)*tileMapWidth*tileSize + tileSize*4.5f, (cPos.y-1)*tileMapHeight*tileSize + tileSize*5.8f);
        addText("ground or walls.", (cPos.x+1)*tileMapWidth*tileSize + tileSize*4.5f, (cPos.y-1)*tileMapHeight*tileSize + tileSize*7.8f);

		// The cursor moves up to the boost row and two columns right, past room10.
		cPos.y--;
		cPos.x += 2;
		
		int cpY = 4;
		int narrowWidth = 5;
		// Four solid rooms stacked upward from the cursor row, each with a narrowWidth column
		// carved from x = tileMapWidth-6, which leaves one solid column at the right edge. The
		// bottom room also opens leftward toward room10, and the top room clears its right column
		// to join the hall.
		for(int i = 0; i < cpY; ++i) {
			Room r = new Room(cPos.x, cPos.y-i);
			r.setRect(0, 0, tileMapWidth, tileMapHeight);

			int tempY = -1; //Cave opening off the top and bottom
            if (i == cpY) {
                tempY = 0;
            }
            int tempY2 = -1;
            if (i == 0 || i == cpY) {
                tempY2 = 0;
            }
			r.setRect(tileMapWidth-narrowWidth-1, tempY, narrowWidth, tileMapHeight-tempY2, TileType.EMPTY);
			if (i == 0) { 
				r.setRect(0, 1, tileMapWidth-narrowWidth-3, tileMapHeight-2, TileType.EMPTY);
                r.setRect(0, tileMapHeight-4, tileMapWidth-1, 3, TileType.EMPTY);
                r.setTile(0, 0);
                r.setTile(tileMapWidth-4, tileMapHeight-4, -37, 0, 0);
				r.setTile(tileMapWidth-4, 2, -36, 3, 1);
			}
			if (i == 1) { 
				r.setTile(tileMapWidth-4, tileMapHeight-5, -36, 1, 0);
				r.setTile(tileMapWidth-4, 1, -36, 3, 1);
			}
			if (i == 2) { 
				r.setTile(tileMapWidth-4, tileMapHeight-6, -36, 1, 0);
			}
			if (i == cpY-1) { 
				r.setRect(tileMapWidth-1, 1, 1, tileMapHeight-2, TileType.EMPTY);
			}
			
			rooms.Add(r);
		}
		
		//Wall jump room
		Room wallJumpRoom = new Room(cPos.x+1, cPos.y);
		wallJumpRoom.setRect(0, 0, tileMapWidth, tileMapHeight);

		//Wall jump room COIN SECTION
		for (int x = 1; x <= 4; ++x) {
			for (int y = 1; y <= 5; ++y) {
				wallJumpRoom.setTile(x, y, -34, 1, 1);
			}
		}
        addText("Wall", (cPos.x+1)*tileMapWidth*tileSize + tileSize*3, cPos.y*tileMapHeight*tileSize + tileSize*3.3f);
        addText("Jump", (cPos.x+1)*tileMapWidth*tileSize + tileSize*3, cPos.y*tileMapHeight*tileSize + tileSize*5.3f);
		
		rooms.Add(wallJumpRoom);
		cPos.x++;
		
		// The cursor rises 3 rows to the top shaft room's row and has already moved right past the
		// shaft, so the hall starts just right of the opening cleared in that room.
		cPos.y -= cpY-1;
		int hallLength = 9;
		int checkpointDis = 1;
		int introEndDis = hallLength-4;
		// Nine corridor rooms: a three-step mound at checkpointDis 1, text in rooms 0, 3 and 5,
		// and the ROOM_INTRO_END flag at introEndDis 5.
		for(int i = 0; i < hallLength; ++i) {
			Room room = new Room(cPos.x+i, cPos.y);
			room.setWalls(true, false, true, false);
			
			if (i == checkpointDis) {
				// The steps are 8, 6 and 4 tiles wide, each one row higher and one tile further in
				// on both sides.
				room.setRect(3, tileMapHeight-2, 8, 1);
				room.setRect(4, tileMapHeight-3, 6, 1);
				room.setRect(5, tileMapHeight-4, 4, 1);
				room.setTile(6, 4, -96);
			}
			if (i == introEndDis) {
				room.gameInfoFlags |= RoomGameInfoFlags.ROOM_INTRO_END;
			}
			if (i == 0) { //Touch items to collect them
				addText("Touch items to", cPos.x*tileMapWidth*tileSize + tileSize*6, cPos.y*tileMapHeight*tileSize + tileSize*4.8f);
				addText("collect them", cPos.x*tileMapWidth*tileSize + tileSize*6, cPos.y*tileMapHeight*tileSize + tileSize*6.8f);
				
				//Tutorial frame
				room.placeTutorialFrame(0, 2, tileMapWidth, 6);
			}
			if (i == checkpointDis + 2) {
				addText("Good luck!", (cPos.x+i)*tileMapWidth*tileSize + tileSize*6.5f, cPos.y*tileMapHeight*tileSize + tileSize*5.8f);
				
				//Tutorial frame
				room.placeTutorialFrame(2, 3, 9, 4);
			}
			if (i == introEndDis) {
				addText("And watch out", (cPos.x+i)*tileMapWidth*tileSize + tileSize*6, cPos.y*tileMapHeight*tileSize + tileSize*4.8f);
				addText("for the worm.", (cPos.x+i)*tileMapWidth*tileSize + tileSize*6, cPos.y*tileMapHeight*tileSize + tileSize*6.8f);
				
				//Tutorial frame
				room.placeTutorialFrame(0, 2, tileMapWidth, 6);
			}
			
			rooms.Add(room);
		}
		
		//After the checkpoints are all set, remove the game actions
		for (int i = 0; i < rooms.Count; ++i) {
			rooms[i].gameInfoFlags &= ~RoomGameInfoFlags.ROOM_ENABLE_SCORE;
		}
	}
}



public class StartRoom : Pathway
{
	/// <summary>
	/// One flag per warp shaft, in the order SAPPHIRE, CITRINE, EMERALD. They must be set before
	/// typeSetup, which reads them to size the corridor and add the shafts.
	/// </summary>
	public bool[] activeWarps = new bool[3];
	
	public StartRoom ()
	{
	}
	
	public override void typeSetup() {
		entranceDir = 3;
		exitDir = 1;

		Room beginRoom = new Room(-4, 0);
		beginRoom.setWalls(true, false, true, true);
		rooms.Add(beginRoom);
		
		// With no extra warps the corridor reaches x 1; warp 1 extends it to x 2 and warp 2 to x
		// 3, so every shaft has a corridor room above it.
		int roomCount = 2;
		if (activeWarps[1]) {
			roomCount = 3;
		}
		if (activeWarps[2]) {
			roomCount = 4;
		}

		int checkpointIndex = 1;
		// beginRoom is at index 0 and the room at x i lands at index i+4, so checkpointIndex+4, +5
		// and +6 below address the rooms at x 1, 2 and 3.
		for(int i = -3; i < roomCount; ++i) {
			Room room = new Room(i, 0);
			room.setWalls(true, false, true, false);
			
			if (i == checkpointIndex) {
				room.placeTutorialFrame(0, 5, 8, 4);
				room.gameInfoFlags &= ~RoomGameInfoFlags.ROOM_ENABLE_SCORE;
			}
			
			rooms.Add(room);
		}
		
		if (activeWarps[0]) {
			// Each floor gap lines up with the shaft carved below it: columns 6 to 8 over
			// SAPPHIRE, 4 to 6 over CITRINE, and 2 to 4 over EMERALD.
			rooms[checkpointIndex+4].setRect(6, tileMapHeight-1, 3, 1, TileType.EMPTY);
		}
		if (activeWarps[1]) {
			rooms[checkpointIndex+5].setRect(4, tileMapHeight-1, 3, 1, TileType.EMPTY);
		}
		if (activeWarps[2]) {
			rooms[checkpointIndex+6].setRect(2, tileMapHeight-1, 3, 1, TileType.EMPTY);
		}

		// Shaft rooms on rows 1 to 3 under x 1, 2 and 3; each is solid with a 3-wide column
		// cleared, and the room on row 2 holds the warp point on the shaft's centre column.
		for (int y = 1; y <= 3; ++y) {
			if (activeWarps[0]) {
				Room roomColor1 = new Room(1, y);
				roomColor1.setRect(0, 0, tileMapWidth, tileMapHeight);
				roomColor1.setRect(6, 0, 3, tileMapHeight, TileType.EMPTY);
				if (y == 2) {
					roomColor1.setWarpPoint(7, tileMapHeight-3, (int)Area.SAPPHIRE);
				}
				// The loop names are swapped: x walks rows and yGrid is the column, as grid is
				// indexed [x, y] elsewhere. Columns 4 to 10 are tagged, which is the shaft plus
				// two columns on each side, and useGivenArea marks them.
				for (int x = 0; x < tileMapHeight; ++x) {
					for (int yGrid = 4; yGrid <= 10; ++yGrid) {
						roomColor1.grid[yGrid, x].area = (int)Area.SAPPHIRE;
						roomColor1.useGivenArea[yGrid, x] = true;
					}
				}
				rooms.Add(roomColor1);
			}
			
			if (activeWarps[1]) {
				Room roomColor2 = new Room(2, y);
                roomColor2.setRect(0, 0, tileMapWidth, tileMapHeight);
                roomColor2.setRect(4, 0, 3, tileMapHeight, TileType.EMPTY);
				if (y == 2) {
					roomColor2.setWarpPoint(5, tileMapHeight-3, (int)Area.CITRINE);
				}
				for (int x = 0; x < tileMapHeight; ++x) {
					for (int yGrid = 2; yGrid <= 8; ++yGrid) {
						roomColor2.grid[yGrid, x].area = (int)Area.CITRINE;
						roomColor2.useGivenArea[yGrid, x] = true;
					}
				}
				rooms.Add(roomColor2);
			}

			if (activeWarps[2]) {
				Room roomColor3 = new Room(3, y);
                roomColor3.setRect(0, 0, tileMapWidth, tileMapHeight);
                roomColor3.setRect(2, 0, 3, tileMapHeight, TileType.EMPTY);
				if (y == 2) {
					roomColor3.setWarpPoint(3, tileMapHeight-3, (int)Area.EMERALD);
				}
				for (int x = 0; x < tileMapHeight; ++x) {
					// Columns 0 to 6 are tagged: the shaft at 2 to 4 and its borders.
					roomColor3.grid[0, x].area = (int)Area.EMERALD;
					roomColor3.useGivenArea[0, x] = true;
					roomColor3.grid[1, x].area = (int)Area.EMERALD;
					roomColor3.useGivenArea[1, x] = true;
					roomColor3.grid[2, x].area = (int)Area.EMERALD;
					roomColor3.useGivenArea[2, x] = true;
					roomColor3.grid[3, x].area = (int)Area.EMERALD;
					roomColor3.useGivenArea[3, x] = true;
					roomColor3.grid[4, x].area = (int)Area.EMERALD;
					roomColor3.useGivenArea[4, x] = true;
					roomColor3.grid[5, x].area = (int)Area.EMERALD;
					roomColor3.useGivenArea[5, x] = true;
					roomColor3.grid[6, x].area = (int)Area.EMERALD;
					roomColor3.useGivenArea[6, x] = true;
				}
				rooms.Add(roomColor3);
			}
		}

		// endRoom is added last, so addItem and the other add methods, which edit rooms[Count-1],
		// all change this room and must run after typeSetup. Its raised block covers the bottom
		// two rows from x 1, across tileMapWidth-4 tiles.
		Room endRoom = new Room(roomCount, 0);
		endRoom.setWalls(true, false, true, false);
		endRoom.setRect(1, tileMapHeight-2, tileMapWidth-4, 2);
		rooms.Add(endRoom);
	}
	
	public void addItem(int itemID) {
		rooms[rooms.Count - 1].setTile(3, 6, itemID);
	}

	public void addHolograms() {
		rooms[rooms.Count - 1].setRect(tileMapWidth-2, 1, 1, tileMapHeight-2, TileType.SCREEN);
	}

	public void addBouncers() {
		rooms[rooms.Count - 1].setTile(8, 9, TileType.PLAYER_BOUNCER);
	}
	public void addSpikes() {
		// The spikes lie in the row just above endRoom's raised block and cover the same span.
		rooms[rooms.Count - 1].setSpikes(1, tileMapHeight-3, tileMapWidth-4, 1, 0);
	}

	public void addConveyorBelt() {
		// Only rooms on row 0 get the belt, so the shaft rooms below are left alone.
		for (int i = 0; i < rooms.Count; ++i) {
			if (rooms[i].relativeY == 0) {
				rooms[i].setConveyor(0, tileMapHeight-2, tileMapHeight, 1, 1);
			}
		}
	}

	public void addNaniteCloud() {
		rooms[rooms.Count - 1].setRect(3, 1, 6, tileMapHeight-3, TileType.PLAYER_INVINCIBILITY);
	}
}



public class TempleWarpRoom : Pathway
{
	/// <summary>
	/// Passed to the warp point in leftExitRoom during typeSetup, so it must be set before that
	/// call.
	/// </summary>
	public int warpTarget;
	public TempleWarpRoom ()
	{
	}

	
	public override void typeSetup() {
		entranceDir = 3;
		exitDir = 1;

		//Entrance room
		Room room = new Room(0, 0);
		room.setWallsFromEntranceExit(entranceDir, exitDir);
		// Columns 0 to 2 are cleared after the fill, leaving the block from column 3 in rows 1 to
		// 5.
		room.setRect(3, 1, tileMapWidth-2, 5);
		room.setRect(0, 0, 3, tileMapHeight, TileType.EMPTY);
		rooms.Add(room);

		//Non-interactive rooms
		int roomCount = 4;
		for(int i = 0; i < roomCount; ++i) {
			Room roomb = new Room(1+i, 0);
			roomb.setWallsFromEntranceExit(entranceDir, exitDir);
			roomb.setRect(0, 1, tileMapWidth, 5);
			rooms.Add(roomb);
		}
		
		//Teleport rooms
		Room rightEmptyRoom = new Room(1+roomCount, -1);
		rightEmptyRoom.setRect(0, 0, tileMapWidth, tileMapHeight, TileType.EMPTY);
		rightEmptyRoom.setWalls(true, false, false, true);
		
		Room rightExitRoom = new Room(1+roomCount, 0);
		rightExitRoom.setRect(0, 0, tileMapWidth, tileMapHeight, TileType.EMPTY);
		rightExitRoom.setWalls(false, false, true, true);
		
		Room leftEmptyRoom = new Room(2+roomCount, -1);
		leftEmptyRoom.setRect(0, 0, tileMapWidth, tileMapHeight, TileType.EMPTY);
		leftEmptyRoom.setWalls(true, true, false, false);
		
		Room leftExitRoom = new Room(2+roomCount, 0);
		leftExitRoom.setRect(0, 0, tileMapWidth, tileMapHeight, TileType.EMPTY);
		leftExitRoom.setWalls(false, true, true, false);
		leftExitRoom.setWarpPoint(0, 0, warpTarget);
		
		rightEmptyRoom.setRect(0, 1, tileMapWidth, 1);
		leftEmptyRoom.setRect(0, 1, tileMapWidth, 1);

		int checkSize = 6;
		rightExitRoom.setRect(0, 6, 2, tileMapHeight-7, TileType.EMPTY);
		// With checkSize 6 these loops build staircases. rightEmptyRoom gets right-aligned runs in
		// rows 2 to 7 that shrink from 6 tiles to 1, and leftEmptyRoom gets left-aligned runs from
		// 7 to 2. The exit rooms get runs that grow downward from row tileMapHeight-7: 1 to 6
		// tiles on the right and 2 to 7 on the left.
		for (int i = 0; i < checkSize; ++i) {
			rightEmptyRoom.setRect(tileMapWidth-checkSize+i, 2+i, checkSize-i, 1);
			leftEmptyRoom.setRect(0, 2+i, checkSize-i+1, 1);
			rightExitRoom.setRect(tileMapWidth-1-i, tileMapHeight-1-checkSize+i, i+1, 1);
			leftExitRoom.setRect(0, tileMapHeight-1-checkSize+i, i+2, 1);
		}
		
		// This order makes the exit rooms the fourth- and third-last entries, which setEscapePod
		// indexes, and makes the four teleport rooms the last four.
		rooms.Add(rightExitRoom);
		rooms.Add(leftExitRoom);
		rooms.Add(rightEmptyRoom);
		rooms.Add(leftEmptyRoom);

		for (int i = 0; i < rooms.Count; ++i) {
			rooms[i].mapFlags |= RoomMapInfoFlags.ROOM_USED;
		}

		//After the checkpoints are all set, remove the game actions
		for (int i = rooms.Count - 4; i < rooms.Count; ++i) {
			rooms[i].gameInfoFlags &= ~RoomGameInfoFlags.ROOM_ENABLE_SCORE;
		}
	}

	/// <summary>
	/// Depends on the add order in typeSetup: Count-4 is rightExitRoom and Count-3 is leftExitRoom.
	/// </summary>
	public void setEscapePod() {
		int podThick = 2;
		rooms[rooms.Count - 4].setRect(2, 0, tileMapHeight-2, tileMapWidth-podThick-2, TileType.EMPTY);
		rooms[rooms.Count - 3].setRect(0, 0, tileMapHeight-2, tileMapWidth-podThick-2, TileType.EMPTY);
	}
}



public class TransitionRoom : Pathway
{
	public int xDir;
	public int yDir;

	public TransitionRoom ()
	{
	}

	public override void typeSetup() {
		exitDir = 1;
		entranceDir = 3;

		int upRooms = 2;
		// Two solid rooms on rows 0 and -1 with a shaft at columns 4 to 6; the fill uses
		// tileMapWidth for the height as well as the width.
		for(int i = 0; i < upRooms; ++i) {
			Room room = new Room(0, -i);
			room.setRect(0, 0, tileMapWidth, tileMapWidth);
			room.setRect(4, 0, 3, tileMapWidth, TileType.EMPTY); //Fun shaft

			rooms.Add(room);
		}

		// Below the shaft, room0 sits on row 1, followed by two corridor rooms at x 1 and 2 on the
		// same row.
		Room room0 = new Room(0, 1);
		room0.setWallsFromEntranceExit(0, 1);
		rooms.Add(room0);

		int roomCount = 2;
		for(int i = 0; i < roomCount; ++i) {
			Room room = new Room(1+i, 1);
			room.setWallsFromEntranceExit(3, 1);
			rooms.Add(room);
		}
	}

	public void addGitanCoins() {
		// Count-2 and Count-1 are the two corridor rooms added last in typeSetup; each gets three
		// coins.
		rooms[rooms.Count-2].setTile(2, tileMapHeight-5, TileType.FINAL_BOSS_COIN);
		rooms[rooms.Count-2].setTile(5, 5, TileType.FINAL_BOSS_COIN);
		rooms[rooms.Count-2].setTile(8, 3, TileType.FINAL_BOSS_COIN);
		
		rooms[rooms.Count-1].setTile(0, 3, TileType.FINAL_BOSS_COIN);
		rooms[rooms.Count-1].setTile(3, 5, TileType.FINAL_BOSS_COIN);
		rooms[rooms.Count-1].setTile(6, tileMapHeight-5, TileType.FINAL_BOSS_COIN);
	}
}



public class TransitionTunnel : Pathway
{
	public int length;

	public TransitionTunnel ()
	{
	}

	/// <summary>
	/// Must be called before typeSetup: it stores length and replaces rooms with a new list that
	/// holds only the first room, so calling it afterwards would drop the tunnel rooms.
	/// </summary>
	public void setEntrance(int dir, int _length) {
		entranceDir = dir;
		exitDir = 1;
		length = _length;

		Room r = new Room(0, 0);
		r.setWallsFromEntranceExit(entranceDir, 1);
		rooms = new List<Room>();
		rooms.Add(r);
	}

	public override void typeSetup() {
		// Appends length rooms at x 1 to length; with length 0 the tunnel is just the first room.
		for (int i = 0; i < length; ++i) {
			Room r = new Room(1+i, 0);
			r.setWallsFromEntranceExit(3, exitDir);
			rooms.Add(r);
		}
		isTransitionTunnel = true;
	}
}
