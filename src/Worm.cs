using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Chases the player through a grid of 12x12-tile rooms by steering toward the centre of the next
/// room in roomPath. The head moves in steps of at most 4 pixels, and a trail of 190 segment
/// records drives the body.
/// </summary>
public class Worm {
	
	/// <summary>
	/// Rooms still to visit, in order. Index 0 becomes the next goal. addRoomToPath skips
	/// duplicates, so a room appears here at most once.
	/// </summary>
	private List<tilePos> roomPath = new List<tilePos>();
	//number of points along the body of the worm for testing collision with dirt
	private const int NUM_CRUMBLE_POINTS = 3;
	private const int NUM_SUCTION_POINTS = 4; 
	//number of pixels per tile
	private int tileSize;
	//adjusts the speed so it looks the same on retinal and non-retinal screens
	//thus the worm isn't faster/slower on retinal devices
	private float retinaAdjust;
	
	/// <summary>
	/// Pixel centre of the room the head is steering toward. Room (x, y) maps to (x*12*tileSize +
	/// 6*tileSize, y*12*tileSize + 6*tileSize).
	/// </summary>
	private Vector2 goal;
	//the previous goal - only used for determining if a room shouldn't be added to the 
	//roomPath because it has already been added.
	private Vector2 prevGoal;
	private bool needNewGoal;
	
	private tilePos curRoom;
	private tilePos startRoom;
	/// <summary>
	/// Seven points around the head, one per cutAngle/cutDist pair in update(). Only the first
	/// three break dirt. All seven can push the player.
	/// </summary>
	private Vector2[] crumblePoints = new Vector2[7];
	
	//worm head variables
	private Vector2 pos;
	private float speed;
	private float movingUpSpeedReduction; //0.75
	
	private float angle; //the angle that the worm is moving
	private float displayAngle;
	
	//SPEED BONUS
	//point bonuses are applied outside Worm.cs
	//current speed bonus
	private float curSpeedBonus;
	//get this many bonuses
	private float speedBonusIncrease;
	
	
    //collision variables
	private float hitBallSize; //when coming in contact with the player a circle with this radius is used
	private float dirtHitBallSize; //for dirt - this usually needs to be larger
	private float hitBallDist; //center of hit ball is this distance in front of the center of the worm
	private float stunnedBallSize; //smaller ball used when the worm is stunned
	
	private Rect hitBoxDirt;
	private Rect hitBoxPlayer;

	private int maxRoomsBehind; //starts speed bonus when there are more than this many rooms behind the worm
	private int catchUpBoost; //speeds up the worm to catch up to player.  This is a multiplier.
	private bool catchingUp;
	private float veryCloseSpeedReduction;
	private float maxRoomsFromSpeedReduction;
	
	private float stunnedTimer; //stunned, it flattens and doesn't move
	//worm is moved back along its body and it can't chase the player for this
	//many seconds
	private float recoilTimer; //smacked in face, it recoils and moves back; can't chase player
	private float recoilAngle;
	//remembers position and body angles to calculate movement of body segments
	public const int NUM_SEGMENT = 190;
	private segmentInfo[] segments = new segmentInfo[NUM_SEGMENT];
	//counts the moves so the segments only shift every second move
	private int segmentMoves; 
	private float distanceTraveled;
	//when the Worm catches the player, hold it for eatingTimer so the player can experience a horrible death
	//you should be sent to game over when this gets to 0.
	private float eatingTimer;
	private bool doneEating; //true when the worm has eaten the player
	private bool ateBomb;
	
	
	private float nextTeasingBiteMinTime = 0.5f;
	private float nextTeasingBiteMaxTime = 4;
	//get faster when using keyboard/gamepad
	private float gamepadOrKeyboardSpeedIncrease = 1.3f;
	
	//worm sprite control variables (animation)
	private WormSpriteControl spriteControl;
	private Player player;
	private SoundManager SM;
	private WormSpriteControl.State curHeadSprite;
	
	private float burpTime;
	private float burpTimer;
	private bool teasingBite;
	private float minTeaseBiteDistance;
	private float nextTeasingBiteTimer;
	private float closedMouthTime;
	private float closedMouthTimer;
	private bool lockAngle;
	
	
	//shake the device when the player gets too close!
	public float shakeAmount;
	
	
	//setup/reset functions
	public void setup(tilePos _startRoom, Player _player, SoundManager _SM) {
		//give some slack so the player can see what is coming at ya...
		startRoom = new tilePos(_startRoom);
		// Starts four rooms to the left of the given room. reset() then queues the three rooms to
		// its right, so the worm has a run-in before it reaches the start room.
		startRoom.x-=4;
		
		player = _player;
		SM = _SM;
		//the more tiles-per-room you have, the larger the tiles in the game will be, but the worm will also
		//appear larger.  This adjusts for that so the resolution looks the same.
		retinaAdjust = tileSize / 24f;
		
		speed = 325 * retinaAdjust;
		movingUpSpeedReduction = 0.75f;
		
		maxRoomsBehind = 3;
		catchUpBoost = 2;
		
		speedBonusIncrease = 0.25f;
		
		// With tileSize 24 this is 12*24*0.7 = 201.6 pixels, so the dirt ball is 241.92 and the
		// stunned ball is 115.2.
		hitBallSize = 12 * tileSize * 0.7f;
		dirtHitBallSize = hitBallSize * 1.2f;
		hitBallDist = 150 * retinaAdjust;
		
		
		hitBoxDirt.width = 10 * tileSize;
		hitBoxDirt.height = 10 * tileSize;
		hitBoxPlayer.width = 12 * tileSize; //12 tiles is the worm's size
		hitBoxPlayer.height = 12 * tileSize;
		
		stunnedBallSize = 12 * tileSize * 0.4f;
		
		//find the controller used to control the whole worm
		GameObject wormSpriteControlObject = GameObject.Find("wormSprites");
		spriteControl = wormSpriteControlObject.GetComponent<WormSpriteControl>();
		spriteControl.setup(this);
		
		burpTime = 1f;
		curHeadSprite = WormSpriteControl.State.NORM;
		closedMouthTime = 0.3f;
		
		// Stored squared so it can be compared with distSquared without a square root. With
		// retinaAdjust 1 it is 200^2 = 40000.
		minTeaseBiteDistance = Mathf.Pow(200 * retinaAdjust,2);
		
		// The first teasing bite waits the full maximum time. Later waits are random within [min,
		// max].
		nextTeasingBiteTimer = nextTeasingBiteMaxTime;
	}
	
	//can be started all over again (new game, lost game, restart (after [p]ausing))
	public void reset(bool newGame) {
		
		//the middle of the start room
		pos = new Vector2(startRoom.x * 12 * tileSize + (12 * tileSize) / 2, 
						  startRoom.y * 12 * tileSize + (12 * tileSize) / 2);
		
		goal = pos;
		prevGoal = goal;
		needNewGoal = true;
		
		//reset the path the worm will follow
		roomPath.Clear();
		// These three rooms lie in a straight line to the right, which gives the worm its first
		// goals before the player's rooms are queued.
		for (int i = 1; i <= 3; i++) {
			tilePos roomCoord = new tilePos(startRoom.x + i, startRoom.y);
			roomPath.Add(roomCoord);
		}
		
		angle = 0.0f;
		
		distanceTraveled = 0;
		
		//stunned variables
		stunnedTimer = 0;
		recoilTimer = 0;
		catchingUp = false;
		
		
		//segments/body snake movement variables
		segmentMoves = 0;
		
		eatingTimer = 0;
		doneEating = false;
		burpTimer = 0;
		
		ateBomb = false;
		
		
		//setup the body variables - so there is nothing left on the worm from the previous game
		for (int i = 0; i < 190; i++) {
			segments[i].pos = pos;
			segments[i].angle = angle;
		}
		
		curHeadSprite = WormSpriteControl.State.NORM;
		teasingBite = false;
		
		lockAngle = false;

		if(newGame)
		{
			//speed bonus
			curSpeedBonus = 1;
		}
			
		shakeAmount = 0;
	}
	
	//setters and getters section
	public int TileSize {
		get { return this.tileSize; }
		set { this.tileSize = value; }
	}

	public float RetinaAdjust {
		get { return this.retinaAdjust; }
		set { this.retinaAdjust = value; }
	}
	
	
	
	
	public List<tilePos> RoomPath {
		get { return this.roomPath; }
		set { this.roomPath = value; }
	}
	
	public Vector2 Goal {
		get { return this.goal; }
		set { this.goal = value; }
	}

	public Vector2 PrevGoal {
		get { return this.prevGoal; }
		set { this.prevGoal = value; }
	}

	public bool NeedNewGoal {
		get { return this.needNewGoal; }
		set { this.needNewGoal = value; }
	}

	public tilePos CurRoom {
		get { return this.curRoom; }
		set { this.curRoom = value; }
	}

	public tilePos StartRoom {
		get { return this.startRoom; }
		set { this.startRoom = value; }
	}

	public Vector2 Pos {
		get { return this.pos; }
		set { this.pos = value; }
	}


	public float Speed {
		get { return this.speed; }
		set { this.speed = value; }
	}

	public float MovingUpSpeedReduction {
		get { return this.movingUpSpeedReduction; }
		set { this.movingUpSpeedReduction = value; }
	}



	public float Angle {
		get { return this.angle; }
		set { this.angle = value; }
	}
	
	public float DisplayAngle {
		get { return this.displayAngle; }
		set { this.displayAngle = value; }
	}
	

	public float CurSpeedBonus {
		get { return this.curSpeedBonus; }
		set { this.curSpeedBonus = value; }
	}
	public float SpeedBonusIncrease {
		get { return this.speedBonusIncrease; }
		set { this.speedBonusIncrease = value; }
	}



	public float HitBallSize {
		get { return this.hitBallSize; }
		set { this.hitBallSize = value; }
	}

	public float DirtHitBallSize {
		get { return this.dirtHitBallSize; }
		set { this.dirtHitBallSize = value; }
	}

	public float HitBallDist {
		get { return this.hitBallDist; }
		set { this.hitBallDist = value; }
	}

	public float StunnedBallSize {
		get { return this.stunnedBallSize; }
		set { this.stunnedBallSize = value; }
	}



	public Rect HitBoxDirt {
		get { return this.hitBoxDirt; }
		set { this.hitBoxDirt = value; }
	}
	public Rect HitBoxPlayer {
		get { return this.hitBoxPlayer; }
		set { this.hitBoxPlayer = value; }
	}
	
	public Vector2[] CrumblePoints {
		get { return this.crumblePoints; }
		set { this.crumblePoints = value; }
	}

	public int MaxRoomsBehind {
		get { return this.maxRoomsBehind; }
		set { this.maxRoomsBehind = value; }
	}

	public int CatchUpBoost {
		get { return this.catchUpBoost; }
		set { this.catchUpBoost = value; }
	}

	public bool CatchingUp {
		get { return this.catchingUp; }
		set { this.catchingUp = value; }
	}

	public float VeryCloseSpeedReduction {
		get { return this.veryCloseSpeedReduction; }
		set { this.veryCloseSpeedReduction = value; }
	}

	public float MaxRoomsFromSpeedReduction {
		get { return this.maxRoomsFromSpeedReduction; }
		set { this.maxRoomsFromSpeedReduction = value; }
	}



	public float StunnedTimer {
		get { return this.stunnedTimer; }
		set { this.stunnedTimer = value; }
	}

	public float RecoilTimer {
		get { return this.recoilTimer; }
		set { this.recoilTimer = value; }
	}

	public float RecoilAngle {
		get { return this.recoilAngle; }
		set { this.recoilAngle = value; }
	}
	
	public segmentInfo[] Segments {
		get { return this.segments; }
		set { this.segments = value; }
	}

	public int SegmentMoves {
		get { return this.segmentMoves; }
		set { this.segmentMoves = value; }
	}

	public float DistanceTraveled {
		get { return this.distanceTraveled; }
		set { this.distanceTraveled = value; }
	}



	public float EatingTimer {
		get { return this.eatingTimer; }
		set { this.eatingTimer = value; }
	}

	public bool DoneEating {
		get { return this.doneEating; }
		set { this.doneEating = value; }
	}
	
	public bool AteBomb {
		get {return ateBomb; }
		set { ateBomb = value; }
	}
	
	
	
	

	//the sprite control

	public WormSpriteControl SpriteControl {
		get { return this.spriteControl; }
		set { this.spriteControl = value; }
	}
	
	public Player Player {
		get { return this.player; }
		set { this.player = value; }
	}


	public float BurpTime {
		get {return this.burpTime; }
		set {this.burpTime = value; }
	}
	
	public float BurpTimer {
		get {return this.burpTimer; }
		set {this.burpTimer = value; }
	}

	public bool TeasingBite {
		get {return this.teasingBite; }
		set { this.teasingBite = value; }
	}

	public float MinTeaseBiteDistance {
		get {return this.minTeaseBiteDistance; }
		set { this.minTeaseBiteDistance = value; }
	}

	public float NextTeasingBiteMinTime {
		get {return this.nextTeasingBiteMinTime; }
		set { this.nextTeasingBiteMinTime = value; }
	}
	public float NextTeasingBiteMaxTime {
		get {return this.nextTeasingBiteMaxTime; }
		set { this.nextTeasingBiteMaxTime = value; }
	}
	
	public float NextTeasingBiteTimer {
		get {return this.nextTeasingBiteTimer; }
		set { this.nextTeasingBiteTimer = value; }
	}

	public float ClosedMouthTime {
		get {return this.closedMouthTime; }
		set { this.closedMouthTime = value; }
	}
	public float ClosedMouthTimer {
		get {return this.closedMouthTimer; }
		set { this.closedMouthTimer = value; }
	}

	public bool LockAngle {
		get {return this.lockAngle;}
		set {this.lockAngle = value; }
	}
	
	
	public float ShakeAmount {
		get {return this.shakeAmount; }
		set {this.shakeAmount = value; }
	}
	

	//main update loop
	//changes the direction of the worm if it's at the end of a room
	public void update(Deque<Deque<Tile>> grid, Deque<Deque<RoomTile>> roomGrid, string gameState,
		int gridStartX, int gridStartY, int gridEndX, int gridEndY, Vector2 totalScrollPix)
	{
		//SPEED CONTROL
		//move every frame, but move a smaller distance for greater precision
		
		
		float moveDist = speed * curSpeedBonus * Time.deltaTime; 
		
		if(player.UsingGamepadOrKeyboard)
			moveDist *= gamepadOrKeyboardSpeedIncrease;
		
		//move faster if it's far behind the player
		if (roomPath.Count > maxRoomsBehind && stunnedTimer <= 0 && recoilTimer <= 0) {
			moveDist *= catchUpBoost;
			catchingUp = true;
		} else {
			catchingUp = false;
		}
		
		//don't update the angle so often if we aren't going to get caught up
		bool closeToPlayer = Vector2.Distance(player.Pos, pos) < 150f;
		
		int numUpdateFrames = 10;
		// Near the player, or when locked, the heading is only changed at goal switches. Elsewhere
		// it is re-aimed every 10th frame.
		if(!lockAngle && !closeToPlayer && Time.frameCount % numUpdateFrames == 0)
		{
			angle = Mathf.Atan2(goal.y - pos.y, goal.x - pos.x);
		}
	
		//approximate our curvature when moving - not actual angle position though
		float maxMoveDist = 4; //in pixels
		// Splits the frame's distance into equal steps of at most 4 px. Example: 13 px gives 4
		// steps of 3.25 px. When moveDist is 0 this is 0 steps, and the loop is skipped, so the
		// division by zero is never used.
		int maxMoves = (int) Mathf.Ceil(moveDist / maxMoveDist);
		
		float incrDist = moveDist / maxMoves;
		
		
		//move in small steps
		for (int move = 0; move < maxMoves; move++) {
			//HEAD/POS UPDATE
			if (stunnedTimer <= 0 && recoilTimer <= 0 && eatingTimer <= 0 && burpTimer <= 0)
			{
				pos.x += incrDist * Mathf.Cos(angle);
				pos.y += incrDist * Mathf.Sin(angle);
				distanceTraveled += incrDist;
			}
		
			// Counts as arriving when within 1.2 steps of the goal. The head snaps onto the goal
			// only when another room is queued, so with an empty path it keeps drifting on its
			// heading.
			if (BasicInfo.distSquared(goal, pos) < Mathf.Pow(incrDist*1.2f, 2)) {
				if (roomPath.Count > 0){
					pos = goal;	
				}
				needNewGoal = true;
			}
			
		
			//GOAL UPDATE
			if (needNewGoal && roomPath.Count > 0) {
				needNewGoal = false;
				tilePos newRoom = roomPath[0];
				roomPath.RemoveAt(0);
				
				float newX = newRoom.x * 12 * tileSize + (12 * tileSize) / 2;
				float newY = newRoom.y * 12 * tileSize + (12 * tileSize) / 2;
				
				prevGoal = goal;
				goal = new Vector2(newX, newY);
					
				if(!lockAngle)
					angle = Mathf.Atan2(goal.y - pos.y, goal.x - pos.x);
			}
			
			//set the display angle so the worm can adjust its angle gradually instead of 
			//just flipping it
			
			float lerpSpeed = 0.90f;
			//the angle to look at
			float tmpAngle = displayAngle;
			//see if adding or subtracting an entire circle is closer
			if (Mathf.Abs(displayAngle + 2 * Mathf.PI - angle) < Mathf.Abs(displayAngle - angle))
				tmpAngle = displayAngle + 2 * Mathf.PI;
			if (Mathf.Abs(displayAngle - 2 * Mathf.PI - angle) < Mathf.Abs(displayAngle - angle))
				tmpAngle = displayAngle - 2 * Mathf.PI;
			
			
			// Keeps 90% of the old display angle each step, so it closes 10% of the gap per step.
			displayAngle = lerpSpeed * tmpAngle + (1 - lerpSpeed) * angle;
			
			
			//starts all the way out front at the head, and moves one segment over for every
			//second move
			segmentMoves++;
			
			// Shifts the trail on every second step and never while frozen, so the body spacing
			// follows the distance moved rather than the frame time.
			if (segmentMoves % 2 == 0 && stunnedTimer <= 0 && recoilTimer <= 0 && eatingTimer <= 0 && burpTimer <= 0)
			{
				// Copies from the tail toward the head, so each record is moved before it is
				// overwritten.
				for (int i = 189; i > 0; i--) {
					segments[i] = segments[i-1];
				}
				segments[0].pos = pos;
				segments[0].wasCatchingUp = roomPath.Count > maxRoomsBehind;
				
				
				
				float adjAngle = angle;
				//figure out if we need to be an extra 2 pi ahead or behind the segment so that we are lerping
				//within 2 pi range no matter what
				if (Mathf.Abs(angle + 2 * Mathf.PI - segments[1].angle) < Mathf.Abs(adjAngle - segments[1].angle))
					adjAngle = angle + 2 * Mathf.PI;
				if (Mathf.Abs(angle - 2 * Mathf.PI - segments[1].angle) < Mathf.Abs(adjAngle - segments[1].angle))
					adjAngle = angle - 2 * Mathf.PI;
				
				// Segment 0 turns 10% of the way toward the heading, then is wrapped back into
				// [-π, π] so later ±2π comparisons stay valid.
				segments[0].angle = lerpSpeed * segments[1].angle + (1 - lerpSpeed) * adjAngle;
				
				//bring the angle back into range (-PI, PI)
				while (segments[0].angle < -Mathf.PI)
					segments[0].angle += 2 * Mathf.PI;
				while (segments[0].angle > Mathf.PI)
					segments[0].angle -= 2 * Mathf.PI;
			}



		
		}
		
		//hit detection and destroying dirt squares
		//update the hit dirt box
		hitBoxDirt.x = pos.x - hitBoxDirt.width / 2;
		hitBoxDirt.y = pos.y - hitBoxDirt.height / 2;
		hitBoxPlayer.x = pos.x - hitBoxPlayer.width / 2;
		hitBoxPlayer.y = pos.y - hitBoxPlayer.height / 2;
		
		
		//figure out which tiles the worms head is over
		int outerX = (int) Mathf.Max(0, (segments[0].pos.x - (hitBoxDirt.width + 2) / 2) / tileSize);
		int outerY = (int) Mathf.Max(0, (segments[0].pos.y - (hitBoxDirt.height + 2) / 2) / tileSize);
		int outerW = (int) Mathf.Min(287, (segments[0].pos.x + (hitBoxDirt.width + 2) / 2) / tileSize);
		int outerH = (int) Mathf.Min(287, (segments[0].pos.y + (hitBoxDirt.height + 2) / 2) / tileSize);
		
		
		// curTile is the room holding the current tile. It is advanced when i or j lands on a
		// multiple of 12, and its row starts over for each column.
		tilePos curTile = new tilePos(outerX / 12, outerY / 12);

		
		// Copies the crumble points from the previous frame, because they are recomputed further
		// down.
		for (int c = 0; c < 7; c++) {
			spriteControl.testTiles[c] = new tilePos((int) crumblePoints[c].x, 
				(int) crumblePoints[c].y);
		}

		//cut into dirt 
		for (int i = outerX; i <= outerW; i++) {
			if (i % 12 == 0 )
				curTile.x = i / 12;
			curTile.y = outerY / 12;
			for (int j = outerY; j <= outerH; j++) {
				if( j % 12 == 0 )
					curTile.y = j / 12;
			
				// Turns tiles into one of two carved types, chosen at random. The type check keeps
				// already-carved tiles from being re-rolled. A carved tile also loses its coin and
				// background sprite.
				if (isTouching(i * tileSize + tileSize / 2, j * tileSize + tileSize / 2, dirtHitBallSize, hitBoxDirt) && 
					grid[i][j].type != 60 && grid[i][j].type != -15) {
					grid[i][j].type = Random.value < 0.5 ? (sbyte) 60 : (sbyte) -15;
					grid[i][j].checkSprite = true;
					grid[i][j].hasBgSprite = false;
					grid[i][j].hasCoin = 0;
					
					// In the "game" state, rooms that are not yet explored always get type -15.
					if(!roomGrid[curTile.x][curTile.y].checkHasFlag(RoomMapInfoFlags.ROOM_EXPLORED) && gameState == "game")
						grid[i][j].type = -15;
				}
				
				// While recoiling, every tile that passes the test with the smaller ball is
				// cleared to type 0.
				if (recoilTimer > 0 && isTouching(i * tileSize + tileSize / 2, j * tileSize + tileSize / 2, hitBallSize, hitBoxDirt)) {
					grid[i][j].type = 0;
					grid[i][j].checkSprite = true;
				}
			}
		}
		
		//cuts into dirt next to head so worm doesn't get stuck
		float cutDist = 115 * retinaAdjust;
		float cutAngle = 1.1938052f + segments[0].angle;
		crumblePoints[0].x = pos.x + Mathf.Cos(cutAngle) * cutDist;
		crumblePoints[0].y = pos.y + Mathf.Sin(cutAngle) * cutDist;
	
		cutDist = 120 * retinaAdjust;
		cutAngle = -1.1309735f + segments[0].angle;
		crumblePoints[1].x = pos.x + Mathf.Cos(cutAngle) * cutDist;
		crumblePoints[1].y = pos.y + Mathf.Sin(cutAngle) * cutDist;
		
		cutDist = 110 * retinaAdjust;
		cutAngle = -0.9110619f + segments[0].angle;
		crumblePoints[2].x = pos.x + Mathf.Cos(cutAngle) * cutDist;
		crumblePoints[2].y = pos.y + Mathf.Sin(cutAngle) * cutDist;
		
		cutDist = 150 * retinaAdjust;
		cutAngle = 1.0995574f + segments[0].angle;
		crumblePoints[3].x = pos.x + Mathf.Cos(cutAngle) * cutDist;
		crumblePoints[3].y = pos.y + Mathf.Sin(cutAngle) * cutDist;
	
		cutDist = 135 * retinaAdjust;
		cutAngle = 1.2566371f + segments[0].angle;
		crumblePoints[4].x = pos.x + Mathf.Cos(cutAngle) * cutDist;
		crumblePoints[4].y = pos.y + Mathf.Sin(cutAngle) * cutDist;
		
		cutDist = 155 * retinaAdjust;
		cutAngle = -1.0210176f + segments[0].angle;
		crumblePoints[5].x = pos.x + Mathf.Cos(cutAngle) * cutDist;
		crumblePoints[5].y = pos.y + Mathf.Sin(cutAngle) * cutDist;
		
		cutDist = 175 * retinaAdjust;
		cutAngle = -0.81681406f + segments[0].angle;
		crumblePoints[6].x = pos.x + Mathf.Cos(cutAngle) * cutDist;
		crumblePoints[6].y = pos.y + Mathf.Sin(cutAngle) * cutDist;
	
		
		//cut the dirt from the cutPoints
		for (int i = 0; i < 7; i++) {
			// Truncation toward zero maps small negative coordinates to tile 0, so the bounds
			// check below only rejects points at -tileSize or less.
			int tmpX = (int) (crumblePoints[i].x / tileSize);
			int tmpY = (int) (crumblePoints[i].y / tileSize);
			
			//crumble the 3 center segments so worm always moves forward
			if (tmpX >= 0 && tmpX < 288 && tmpY >= 0 && tmpY < 288 && i < 3 && grid[tmpX][tmpY].type > 0) {
				if(tmpX >= gridStartX && tmpX <= gridEndX && tmpY >= gridStartY && tmpY <= gridEndY)
					grid[tmpX][tmpY].crumble(0);
				else
					grid[tmpX][tmpY].type = 0;
			}
			
			
			//push the player away if the point is on the player's tile
			if (player.CurTile.x == tmpX && player.CurTile.y == tmpY) {
				// Push direction: away from the head's centre toward the player, plus the unit
				// vector opposite the worm's heading. The sum is not normalised, so it can be up
				// to 2x appleForce.
				Vector2 dir = player.Pos - pos;
				dir.Normalize();
				
				dir.x += Mathf.Cos(angle + Mathf.PI);
				dir.y += Mathf.Sin(angle + Mathf.PI);
				
				float appleForce = 170 * retinaAdjust;
				player.Vel += dir * appleForce;
				// The continue skips the recoilAngle update, so recoilAngle only takes the heading
				// when a point is off the player's tile.
				continue;
			} 
			
			recoilAngle = angle;
		
		}
		
		//update recoil timer
	
		if(recoilTimer > 0)
		{
			// While recoiling, the head steps two records back along its own trail each frame. The
			// last record is duplicated into the tail.
			int stopCatchUp = 2;	
			for(int i = 0; i < stopCatchUp; i++)
			{			
				//move the head back along the body
				pos = segments[0].pos;
				for (int j = 0; j < 189; j++) {
					segments[j] = segments[j + 1];
				}
			}
			
			recoilTimer -= Time.deltaTime;
			if(recoilTimer <= 0)
			{
				// When the recoil ends, the next step picks a new goal and the head shows DAZED.
				needNewGoal = true;
				curHeadSprite = WormSpriteControl.State.DAZED;
			}
		}
		
		//update stunnedTime
		if(stunnedTimer > 0)
		{
			stunnedTimer -= Time.deltaTime;
			
			if(stunnedTimer <= 0)
				curHeadSprite = WormSpriteControl.State.NORM;
		}
		
		//update burp timer
		if(burpTimer > 0)
		{
			burpTimer -= Time.deltaTime;
			
			if(burpTimer <= 0)
				curHeadSprite = WormSpriteControl.State.NORM;
		}
		
		//update eating timer
		if(eatingTimer > 0)
		{
			eatingTimer -= Time.deltaTime;
			
			if(eatingTimer <= 0)
				doneEating = true;
			
			//stick the player to his head if he is eaten, and not bombed
			if(!ateBomb)
			{
				float facePush = 0.85f;
				// Moves the player 15% of the remaining gap toward the head each frame, so it
				// converges onto the head without snapping.
				player.Pos = facePush * player.Pos + (1-facePush) * pos;
			}
			
			
		}
		
		//randomly bite to tease the player
		//only in the normal state and when the player is far enough away
		
		if(curHeadSprite == WormSpriteControl.State.NORM && BasicInfo.distSquared(pos,player.Pos) > minTeaseBiteDistance)
		{
			nextTeasingBiteTimer -= Time.deltaTime;
			
			if(nextTeasingBiteTimer <= 0)
			{
				startBiteAnimation(true);
				nextTeasingBiteTimer = Random.Range(nextTeasingBiteMinTime, nextTeasingBiteMaxTime);
			}
		}
		
		//automatically close the mouth after the biting animation reaches its last frame
		
		if(curHeadSprite == WormSpriteControl.State.BITE && spriteControl.curFrame == 3)
		{
			closedMouthTimer = closedMouthTime;
			curHeadSprite = WormSpriteControl.State.MOUTHCLOSED;
		}
		
		if(curHeadSprite == WormSpriteControl.State.MOUTHCLOSED)
		{
			closedMouthTimer -= Time.deltaTime;
			
			if(closedMouthTimer <= 0)
			{
				if(teasingBite)
					curHeadSprite = WormSpriteControl.State.NORM;
				else
					curHeadSprite = WormSpriteControl.State.CHEWING;
					
				teasingBite = false;
			}
				
		}
		
		
		setShakeAmount();
		
		
		//UPDATE WORM SPRITES
		spriteControl.update(totalScrollPix, curHeadSprite);
		// The chewing sound runs only for a real bite, never for a tease.
		SM.wormIsChewing = (curHeadSprite == WormSpriteControl.State.CHEWING && !teasingBite);
	}
	
	/// <summary>
	/// Queues a room for the worm to visit. Returns false and leaves the path unchanged when the
	/// room is the current goal, the previous goal, or already queued. The comparison is an exact
	/// float equality against the room-centre formula.
	/// </summary>
	public bool addRoomToPath(int x, int y) {
		//don't add this room to the list if it's already the immediate destination
		//of if the worm just came from the room
		if (x * 12 * tileSize + (12 * tileSize) / 2 == goal.x && 
			y * 12 * tileSize + (12 * tileSize) / 2 == goal.y)
			return false;
		if (x * 12 * tileSize + (12 * tileSize) / 2 == prevGoal.x && 
			y * 12 * tileSize + (12 * tileSize) / 2 == prevGoal.y)
			return false;
		
		for (int i = 0; i < roomPath.Count; i++) {
			if (roomPath[i].x == x) {
				//won't add room if the room is already in the path
				
				if (roomPath[i].y == y) {
					return false;
				}
			}
			
		}
		
		
		tilePos roomCoord = new tilePos(x, y);
		roomPath.Add(roomCoord);
		
		return true;
	}
	
	
	//move to other room
	public void scroll(int xDir, int yDir) {
		pos.x += xDir * tileSize * 12;
		pos.y += yDir * tileSize * 12;
		goal.x += xDir * tileSize * 12;
		goal.y += yDir * tileSize * 12;
		prevGoal.x += xDir * tileSize * 12;
		prevGoal.y += yDir * tileSize * 12;
	
		for (int i = 0; i < roomPath.Count; i++) {
			roomPath[i] = new tilePos(roomPath[i].x + xDir, roomPath[i].y + yDir);
		}
		
		for (int i = 0; i < 190; i++) {
			segments[i].pos.x += xDir * tileSize * 12;
			segments[i].pos.y += yDir * tileSize * 12;
		}
		
		//update the hit dirt box
		hitBoxDirt.x = pos.x - hitBoxDirt.width / 2;
		hitBoxDirt.y = pos.y - hitBoxDirt.height / 2;
		hitBoxPlayer.x = pos.x - hitBoxPlayer.width / 2;
		hitBoxPlayer.y = pos.y - hitBoxPlayer.height / 2;
		
		for (int i = 0; i < 7; i++) {
			crumblePoints[i].x += xDir * tileSize * 12;
			crumblePoints[i].y += yDir * tileSize * 12;
		}
	}

	
	/// <summary>
	/// Returns true only when (x, y) is inside hitBox and farther than ballSize from a point
	/// hitBallDist ahead of the head along segments[0].angle.
	/// </summary>
	public bool isTouching(float x, float y, float ballSize, Rect hitBox) {
		int tmpX = (int) (pos.x + Mathf.Cos(segments[0].angle) * hitBallDist);
		int tmpY = (int) (pos.y + Mathf.Sin(segments[0].angle) * hitBallDist);
		
		if (hitBox.Contains(new Vector2(x, y)) && 
			BasicInfo.distSquared(x, y, tmpX, tmpY) > Mathf.Pow(ballSize, 2)) {
			return true;
		}
		
		return false;
	}
	
	//with the default hit box
	public bool isTouching(float x, float y) {
		return isTouching(x, y, hitBallSize, hitBoxPlayer);
	}
	
	public void stun(float time) {
		stunnedTimer = time;
		curHeadSprite = WormSpriteControl.State.DAZED;
	}

	//move the worm backwards for a short time
	public void recoil(float time) {
		recoilTimer = time;
		curHeadSprite = WormSpriteControl.State.SPITTING;
	}

	/// <summary>
	/// Starts the eat timer with a real bite and crumbles dirt within stunnedBallSize of the head.
	/// It indexes grid ±checkSize tiles around the head with no bounds check, so the head must sit
	/// at least that far from the grid edge.
	/// </summary>
	public void setEating(float time, Deque<Deque<Tile>> grid) {
		eatingTimer = time;
		startBiteAnimation(false);
		
		//YUM
		tilePos curTile = new tilePos((int) pos.x / tileSize, (int) pos.y / tileSize);
		// Example: 115.2/24 = 4, plus 1, checks a 5-tile radius.
		int checkSize = (int) (stunnedBallSize / tileSize) + 1;
		int xStart = curTile.x - checkSize, xEnd = curTile.x + checkSize;
		int yStart = curTile.y - checkSize, yEnd = curTile.y + checkSize;
		
		for (int i = xStart; i <= xEnd; i++) {
			for (int j = yStart; j <= yEnd; j++) {
				if (grid[i][j].type > 0 && grid[i][j].type != 60) {
					Vector2 tileCenter = new Vector2(i * tileSize + tileSize / 2, 
													 j * tileSize + tileSize / 2);
					
					if (BasicInfo.distSquared(tileCenter, pos) < Mathf.Pow(stunnedBallSize, 2))
						grid[i][j].crumble(0);
				}
			}
		}
		
		
		//make the player invisible 
		if(!ateBomb)
			player.setSpritesActive(false);
	}
	
	public void setShakeAmount()
	{
		// Scales linearly from maxShakeAmount at 400 px down to 0 at 1200 px, with retinaAdjust at
		// 1. Shaking is turned off while stunned or eating.
		float dist = Mathf.Sqrt(BasicInfo.distSquared(pos,player.Pos));
		
		float maxDist = 1200 * retinaAdjust; 
		float minDist = 400 * retinaAdjust; //defines worst case
		float maxShakeAmount = 5f * retinaAdjust; //worst case
		
		shakeAmount = BasicInfo.map(dist, minDist, maxDist, maxShakeAmount, 0, false);
		
		if(stunnedTimer > 0 || eatingTimer > 0)
		{
			shakeAmount = 0;
		}
	}
	
	public void startBiteAnimation(bool tease)
	{
		teasingBite = tease;
		curHeadSprite = WormSpriteControl.State.BITE;
		// Sound 9 plays for a teasing bite and sound 7 for a real one.
		int sound = teasingBite ? 9 : 7;
		SM.playWormSound(sound);
	}
	public void startBurpAnimation(bool longBurp)
	{
		
		// A long burp lasts twice as long. While burpTimer runs, the head and body do not move.
		burpTimer = burpTime;
		if(longBurp)
			burpTimer *= 2;
		
		 curHeadSprite = WormSpriteControl.State.BURP;
		 SM.playWormBelch();
	}	

	//adds to the speed bonus
	public void addSpeedBonus()
	{
		// Added to the multiplier linearly. Example: after two bonuses, 1 + 2*0.25 = 1.5x speed.
		curSpeedBonus += speedBonusIncrease;
	}

}
