using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The runner. Pos is the body's centre in game pixels (y grows downward, scroll not taken off)
/// and Vel is in pixels per second. The body is a box with a PlayerNode on each corner and in the
/// middle of each side, clockwise from the top left, so side d (0 up, 1 right, 2 down, 3 left)
/// holds nodes 2d, 2d+1 and 2d+2. The nodes are closer together than a tile is wide, so every tile
/// the box overlaps holds a node. Tiles above 0 are solid, and so is everything off the grid.
/// Swipes arrive through accelerate (0..7 clockwise from up); keys and gamepad are read in update
/// and give the same eight directions. On the ground a side direction sets the run, the
/// direction away from the floor jumps and the one toward it stops; on a wall the player slides,
/// a jump pushes off and a drop lets go; in the air a direction boosts and spends
/// MovePowerPercent, which touching the ground or a wall fills again.
/// </summary>
public class Player
{
	public const int NUM_NODES = 8;
	public const int NUM_POS_SAVED = 4;
	
	// Sizes in tiles, speeds in tiles per second, accelerations in tiles per second squared; all
	// are scaled by TileSize.
	private const float HALF_WIDTH = 0.4f;
	private const float HALF_HEIGHT = 0.85f;
	private const float GRAVITY = 70f;
	private const float MAX_FALL_SPEED = 30f;
	private const float RUN_SPEED = 20f;
	private const float RUN_ACCEL = 100f;
	private const float AIR_ACCEL = 40f;
	private const float ICE_ACCEL = 10f;
	private const float JUMP_SPEED = 30f;
	private const float JUMP_TOP_SPEED = 3f;
	private const float WALL_JUMP_SIDE_SPEED = 12.5f;
	private const float WALL_SLIDE_SPEED = 5f;
	private const float CLIMB_SPEED = 10f;
	private const float BOOST_SPEED = 30f;
	private const float BOUNCE_SPEED = 40f;
	private const float CONVEYOR_SPEED = 8f;
	private const float BLACK_HOLE_PULL = 100f;
	private const float BLACK_HOLE_RANGE = 12f;
	private const float DRILL_SPEED = 15f;
	private const int DRILL_RADIUS = 2;
	private const float SKUNK_SPEED = 30f;
	private const float SKUNK_DISTANCE = 2f;
	private const float ITEM_DISTANCE = 1.5f;
	
	// Factors and seconds.
	private const float BOOST_COST = 0.25f;
	private const float SPRING_SHOES_JUMP = 1.25f;
	private const float COFFEE_SPEED = 1.3f;
	private const float COFFEE_ADVANCED_SPEED = 1.5f;
	private const float ICE_ADVANCED_SPEED = 1.6f;
	private const float NANITE_SPEED = 0.5f;
	private const float NANITE_DRAG = 3f;
	private const float DRILL_TIME = 4f;
	private const float DRILL_COIN_CHANCE = 0.02f;
	private const float REVIVE_INVINCIBLE_TIME = 2f;
	private const float SKUNK_INVINCIBLE_TIME = 1f;
	private const float JET_TIME = 0.16f;
	private const float LAND_TIME = 0.2f;
	private const float IDLE_ALT_TIME = 3f;
	private const float OLD_POS_TIME = 0.05f;
	private const float FOOTSTEP_TIME = 0.3f;
	private const float SILENT_FOOTSTEPS = 9999f;
	private const float STICK_MIN = 0.8f;
	
	// Direction d (0..7, clockwise from up) as a step on screen; side s (0..3) is direction 2s.
	private static readonly int[] DIR_X = { 0, 1, 1, 1, 0, -1, -1, -1 };
	private static readonly int[] DIR_Y = { -1, -1, 0, 1, 1, 1, 0, -1 };
	// Node i sits at (NODE_X, NODE_Y) half sizes from the centre.
	private static readonly int[] NODE_X = { -1, 0, 1, 1, 1, 0, -1, -1 };
	private static readonly int[] NODE_Y = { -1, -1, -1, 0, 1, 1, 1, 0 };
	
	private SoundManager SM;
	private List<DustCloud> dust;
	private AchievementManager AM;
	private tilePos startRoom;
	
	private Vector2 pos;
	private Vector2 vel;
	// Pull from applyBlackHoleForce, spent in the next update, and how far its hole is.
	private Vector2 pull;
	private float pullDist = float.MaxValue;
	// Carried along by a conveyor touched last update.
	private Vector2 carry;
	// -1 left, 1 right, 0 standing.
	private int runDir;
	private bool onGround;
	// Side of a wall touched, -1 left or 1 right, 0 none.
	private int wallSide;
	private bool wallIsIce;
	private bool onIce;
	private bool climbing;
	private bool inNaniteCloud;
	private int floorConveyorDir;
	private int prevHeld;
	private float jetTimer;
	private bool jetEmpty;
	private float landTimer;
	private float oldPosTimer;
	private PlayerSpriteControl.State deathState;
	
	public int warpToArea = -1;
	
	public Vector2 Pos
	{
		get { return this.pos; }
		set { this.pos = value; }
	}
	
	public Vector2 Vel
	{
		get { return this.vel; }
		set { this.vel = value; }
	}
	
	public int WarpToArea
	{
		get { return this.warpToArea; }
	}
	
	public tilePos CurRoom { get; private set; }
	public tilePos PrevRoom { get; private set; }
	public tilePos CurTile { get; private set; }
	public int TileSize { get; set; }
	public bool IPad1 { get; set; }
	public bool ShowDebug { get; set; }
	public PlayerSpriteControl SpriteControl { get; private set; }
	public PlayerNode[] Nodes { get; private set; }
	public GameSprite[] PlayerNodeSprites { get; set; }
	public Vector2[] OldPos { get; private set; }
	public int[] CoinsCollectedThisUpdate { get; private set; }
	public bool UsingGamepadOrKeyboard { get; set; }
	public float MovePowerPercent { get; set; }
	public bool GravityFlip { get; private set; }
	/// <summary>
	/// Tilt of the body for the sprite; the runner stays upright, so it is 0.
	/// </summary>
	public float SpriteAngle { get; private set; }
	public bool IsDrilling { get; set; }
	public float DrillAngle { get; set; }
	public float DrillTimer { get; private set; }
	public tilePos SpawnDrillCoin { get; private set; }
	public float InvincibleTimer { get; set; }
	public bool IsParalyzed { get; set; }
	public bool HasBeenOutsideWormStunCircle { get; set; }
	public bool KillFromLava { get; set; }
	public bool KillFromSpikes { get; set; }
	public bool IsDying { get; private set; }
	public bool IsDoneDying { get; private set; }
	public string DeathCause { get; set; }
	public bool JustBounced { get; set; }
	
	public bool HasGasTank { get; set; }
	public bool HasGasTankAdvanced { get; set; }
	public bool HasIceTouch { get; set; }
	public bool HasIceTouchAdvanced { get; set; }
	public bool HasSlowSpice { get; set; }
	public bool HasSlowSpiceAdvanced { get; set; }
	public bool HasSpringShoes { get; set; }
	public bool HasSpringShoesAdvanced { get; set; }
	public bool HasBlock2Coin { get; set; }
	public bool HasBlock2CoinAdvanced { get; set; }
	public bool HasCoinMagnet { get; set; }
	public bool HasSkunkJuice { get; set; }
	public bool HasCoffee { get; set; }
	public bool HasCoffeeAdvanced { get; set; }
	
	// Counters for the missions, for this run.
	public int NumBounces { get; private set; }
	public int NumBlocksFrozen { get; private set; }
	public int NumHologramsDestroyed { get; private set; }
	/// <summary>
	/// Seconds in the air without a break; 0 while touching the ground or a wall.
	/// </summary>
	public float AirTime { get; private set; }
	/// <summary>
	/// Seconds standing still on the ground without a break.
	/// </summary>
	public float StandingStillTime { get; private set; }
	/// <summary>
	/// Seconds running against a floor conveyor's direction without a break.
	/// </summary>
	public float OpposeConveyorTime { get; private set; }
	
	public void setup( tilePos _startRoom, SoundManager _SM, List<DustCloud> _dust, AchievementManager _AM )
	{
		this.startRoom = _startRoom;
		this.SM = _SM;
		this.dust = _dust;
		this.AM = _AM;
		
		this.Nodes = new PlayerNode[NUM_NODES];
		for ( int i = 0; i < NUM_NODES; i++ )
		{
			this.Nodes[i] = new PlayerNode();
			this.Nodes[i].setup( this.pos, NODE_X[i] * HALF_WIDTH * this.TileSize, NODE_Y[i] * HALF_HEIGHT * this.TileSize, this.TileSize, this.SM );
		}
		this.OldPos = new Vector2[NUM_POS_SAVED];
		this.CoinsCollectedThisUpdate = new int[(int)Coin.CoinType.NUM_TYPES];
		this.SpriteControl = new PlayerSpriteControl();
	}
	
	/// <summary>
	/// Starts a run in the middle of the start room, standing still with full fuel and no items.
	/// </summary>
	public void reset()
	{
		this.pos = new Vector2( (this.startRoom.x * 12 + 6) * this.TileSize, (this.startRoom.y * 12 + 6) * this.TileSize );
		this.vel = new Vector2();
		this.pull = new Vector2();
		this.pullDist = float.MaxValue;
		this.carry = new Vector2();
		this.runDir = 0;
		this.onGround = false;
		this.wallSide = 0;
		this.climbing = false;
		this.inNaniteCloud = false;
		this.jetTimer = 0f;
		this.landTimer = 0f;
		this.MovePowerPercent = 1f;
		this.warpToArea = -1;
		this.DeathCause = "";
		this.IsDying = false;
		this.IsDoneDying = false;
		this.IsParalyzed = false;
		this.IsDrilling = false;
		this.DrillTimer = 0f;
		this.SpawnDrillCoin = new tilePos( -1, -1 );
		this.InvincibleTimer = 0f;
		this.KillFromLava = false;
		this.KillFromSpikes = false;
		this.JustBounced = false;
		this.GravityFlip = false;
		this.HasBeenOutsideWormStunCircle = true;
		this.HasGasTank = this.HasGasTankAdvanced = this.HasIceTouch = this.HasIceTouchAdvanced = false;
		this.HasSlowSpice = this.HasSlowSpiceAdvanced = this.HasSpringShoes = this.HasSpringShoesAdvanced = false;
		this.HasBlock2Coin = this.HasBlock2CoinAdvanced = this.HasCoinMagnet = this.HasSkunkJuice = false;
		this.HasCoffee = this.HasCoffeeAdvanced = false;
		this.NumBounces = this.NumBlocksFrozen = this.NumHologramsDestroyed = 0;
		this.AirTime = this.StandingStillTime = this.OpposeConveyorTime = 0f;
		for ( int i = 0; i < this.CoinsCollectedThisUpdate.Length; i++ )
		{
			this.CoinsCollectedThisUpdate[i] = 0;
		}
		for ( int i = 0; i < NUM_POS_SAVED; i++ )
		{
			this.OldPos[i] = this.pos;
		}
		this.findTiles();
		this.PrevRoom = this.CurRoom;
	}
	
	/// <summary>
	/// The world moved by one room: everything kept in grid coordinates moves with it, so the
	/// player stays in the same place on screen.
	/// </summary>
	public void scroll( int xPix, int yPix, Vector2 totalScrollPix )
	{
		Vector2 shift = new Vector2( xPix, yPix );
		this.pos += shift;
		for ( int i = 0; i < NUM_POS_SAVED; i++ )
		{
			this.OldPos[i] += shift;
		}
		for ( int i = 0; i < NUM_NODES; i++ )
		{
			this.Nodes[i].pos += shift;
		}
		int roomPix = this.TileSize * 12;
		this.PrevRoom = new tilePos( this.PrevRoom.x + xPix / roomPix, this.PrevRoom.y + yPix / roomPix );
		this.findTiles();
		this.SpriteControl.scrollUpdate( this, totalScrollPix );
	}
	
	public void update( Deque<Deque<Tile>> grid, Deque<Deque<RoomTile>> roomGrid, float deltaTime, Vector2 totalScrollPix )
	{
		this.PrevRoom = this.CurRoom;
		bool active = !this.IsParalyzed && !this.IsDying;
		if ( active )
		{
			Vector2 startPos = this.pos;
			bool wasOnGround = this.onGround;
			float fallSpeed = this.vel.y * this.gravitySign();
			
			this.readInput();
			if ( this.IsDrilling )
			{
				this.drill( grid, deltaTime );
			}
			else
			{
				this.move( grid, deltaTime );
			}
			this.touchTiles( grid );
			
			if ( this.onGround && !wasOnGround && fallSpeed > MAX_FALL_SPEED * this.TileSize * 0.5f )
			{
				this.landTimer = LAND_TIME;
			}
			this.AirTime = ( this.onGround || this.wallSide != 0 ) ? 0f : this.AirTime + deltaTime;
			this.StandingStillTime = ( this.onGround && (this.pos - startPos).magnitude < 0.1f ) ? this.StandingStillTime + deltaTime : 0f;
			bool opposing = this.onGround && this.floorConveyorDir >= 0 && this.runDir != 0 && this.runDir == -DIR_X[2 * this.floorConveyorDir];
			this.OpposeConveyorTime = opposing ? this.OpposeConveyorTime + deltaTime : 0f;
		}
		else
		{
			this.AirTime = this.StandingStillTime = this.OpposeConveyorTime = 0f;
		}
		
		this.findTiles();
		this.GravityFlip = roomGrid[this.CurRoom.x][this.CurRoom.y].checkHasFlag( RoomGameInfoFlags.ROOM_FLIP_GRAV ) && !this.HasSlowSpiceAdvanced;
		
		this.InvincibleTimer = Mathf.Max( 0f, this.InvincibleTimer - deltaTime );
		this.jetTimer -= deltaTime;
		this.landTimer -= deltaTime;
		this.oldPosTimer += deltaTime;
		if ( this.oldPosTimer >= OLD_POS_TIME )
		{
			this.oldPosTimer = 0f;
			for ( int i = NUM_POS_SAVED - 1; i > 0; i-- )
			{
				this.OldPos[i] = this.OldPos[i - 1];
			}
		}
		this.OldPos[0] = this.pos;
		
		bool running = active && this.onGround && Mathf.Abs( this.vel.x ) > 1f;
		this.SM.timeBetweenFootsteps = running ? FOOTSTEP_TIME / this.speedFactor() : SILENT_FOOTSTEPS;
		
		PlayerSpriteControl.State state = this.pickState();
		this.SpriteControl.update( state, this, deltaTime, totalScrollPix, !this.IsDying );
		this.IsDoneDying = this.IsDying && this.SpriteControl.CurFrame == this.SpriteControl.getTotalFrames( state ) - 1;
	}
	
	/// <summary>
	/// A swipe or key press in direction dir, 0..7 clockwise from up on screen.
	/// </summary>
	public void accelerate( int dir )
	{
		if ( this.IsParalyzed || this.IsDying || this.IsDrilling )
		{
			return;
		}
		int dx = DIR_X[dir];
		// Above 0 the direction leads away from the floor, below 0 toward it.
		float up = -DIR_Y[dir] * this.gravitySign();
		if ( this.onGround )
		{
			if ( dx != 0 )
			{
				this.runDir = dx;
			}
			if ( up > 0f )
			{
				this.vel.y = -this.gravitySign() * this.jumpSpeed();
				if ( dx != 0 )
				{
					this.vel.x = dx * this.runSpeed();
				}
				this.onGround = false;
			}
			else if ( up < 0f )
			{
				this.runDir = 0;
			}
		}
		else if ( this.wallSide != 0 )
		{
			if ( up > 0f )
			{
				this.vel = new Vector2( -this.wallSide * WALL_JUMP_SIDE_SPEED * this.TileSize, -this.gravitySign() * this.jumpSpeed() );
				this.runDir = -this.wallSide;
			}
			else if ( up < 0f )
			{
				this.runDir = 0;
			}
			else if ( dx == -this.wallSide )
			{
				this.runDir = dx;
				this.vel.x = dx * this.runSpeed();
			}
		}
		else if ( this.MovePowerPercent > 0f )
		{
			this.MovePowerPercent = Mathf.Max( 0f, this.MovePowerPercent - BOOST_COST );
			Vector2 boost = new Vector2( dx, DIR_Y[dir] );
			boost.Normalize();
			boost = boost * BOOST_SPEED * this.TileSize * this.speedFactor();
			if ( dx == 0 )
			{
				this.vel.y = boost.y;
			}
			else
			{
				this.vel = boost;
				this.runDir = dx;
			}
			this.jetTimer = JET_TIME;
			this.jetEmpty = false;
		}
		else
		{
			this.jetTimer = JET_TIME;
			this.jetEmpty = true;
		}
	}
	
	/// <summary>
	/// Launches the player along angle (radians, y down), as off a stunned worm.
	/// </summary>
	public void jump( float angle )
	{
		this.vel = new Vector2( Mathf.Cos( angle ), Mathf.Sin( angle ) ) * this.jumpSpeed();
		this.onGround = false;
	}
	
	public void startDrilling()
	{
		this.IsDrilling = true;
		this.DrillTimer = DRILL_TIME;
		this.SM.playDrill( true );
	}
	
	public void startDeath( string cause )
	{
		this.IsDying = true;
		this.DeathCause = cause;
		this.vel = new Vector2();
		this.deathState = cause == "lava" ? PlayerSpriteControl.State.LAVA_DEATH : PlayerSpriteControl.State.SPIKE_DEATH;
	}
	
	/// <summary>
	/// Brings the player back with a short invincibility, bouncing up out of the hazard unless the
	/// worm has just spat the player out. afterDeath is true when the death ran its course (the
	/// revive screen), and the sprites are shown again.
	/// </summary>
	public void revive( bool afterDeath )
	{
		this.IsDying = false;
		this.IsDoneDying = false;
		this.KillFromLava = false;
		this.KillFromSpikes = false;
		this.IsParalyzed = false;
		this.InvincibleTimer = REVIVE_INVINCIBLE_TIME;
		if ( this.DeathCause != "worm" )
		{
			this.vel = new Vector2( 0f, -this.gravitySign() * this.jumpSpeed() );
		}
		if ( afterDeath )
		{
			this.setSpritesActive( true );
		}
	}
	
	/// <summary>
	/// The worm throws the player out of its mouth, forward along its heading.
	/// </summary>
	public void startSkunkJuice( float wormAngle, Vector2 wormPos )
	{
		Vector2 dir = new Vector2( Mathf.Cos( wormAngle ), Mathf.Sin( wormAngle ) );
		this.pos = wormPos + dir * SKUNK_DISTANCE * this.TileSize;
		this.vel = dir * SKUNK_SPEED * this.TileSize;
		this.IsParalyzed = false;
		this.InvincibleTimer = SKUNK_INVINCIBLE_TIME;
		this.setSpritesActive( true );
	}
	
	public void setSpritesActive( bool active )
	{
		this.SpriteControl.setSpritesActive( active );
	}
	
	/// <summary>
	/// Drops every item effect and puts the music back to normal speed. Drilling goes on: it ends
	/// when GameManager finds a way out.
	/// </summary>
	public void clearItemEffects()
	{
		this.HasGasTank = this.HasGasTankAdvanced = this.HasIceTouch = this.HasIceTouchAdvanced = false;
		this.HasSlowSpice = this.HasSlowSpiceAdvanced = this.HasSpringShoes = this.HasSpringShoesAdvanced = false;
		this.HasBlock2Coin = this.HasBlock2CoinAdvanced = this.HasCoinMagnet = this.HasSkunkJuice = false;
		this.HasCoffee = this.HasCoffeeAdvanced = false;
		this.SM.setTargetMusicSpeed( 1f );
	}
	
	/// <summary>
	/// A black hole at (x, y) in game pixels pulls the player during the next update; of several in
	/// one frame the nearest pulls. One that leads to an area (warpArea 0 or more, a warp point)
	/// sends the player there on reaching it; -1 only pulls (the escape pod).
	/// </summary>
	public void applyBlackHoleForce( float x, float y, int warpArea )
	{
		Vector2 toHole = new Vector2( x, y ) - this.pos;
		float dist = toHole.magnitude;
		if ( dist < BLACK_HOLE_RANGE * this.TileSize && dist < this.pullDist )
		{
			this.pullDist = dist;
			toHole.Normalize();
			this.pull = toHole * BLACK_HOLE_PULL * this.TileSize;
		}
		if ( warpArea >= 0 && dist < this.TileSize )
		{
			this.warpToArea = warpArea;
		}
	}
	
	/// <summary>
	/// center is in sprite space, as SpriteControl.BodyPos is.
	/// </summary>
	public bool checkItemDistance( Vector2 center )
	{
		if ( this.IsDying || this.IsParalyzed )
		{
			return false;
		}
		Vector2 body = new Vector2( this.SpriteControl.BodyPos.x, this.SpriteControl.BodyPos.y );
		return Vector2.Distance( body, center ) < ITEM_DISTANCE * this.TileSize;
	}
	
	/// <summary>
	/// Keys and gamepad, read as InputHelper reads them. A new press acts like a swipe in the
	/// direction held; holding a side direction keeps the run going that way.
	/// </summary>
	private void readInput()
	{
		bool pad = GameManager.useGamePad;
		bool dpad = pad && !GameManager.useXboxMapping;
		float horz = pad ? Input.GetAxis( "Horizontal" ) : 0f;
		float vert = pad ? Input.GetAxis( "Vertical" ) : 0f;
		bool up = Input.GetKey( KeyCode.UpArrow ) || Input.GetKey( KeyCode.W ) || vert > STICK_MIN || ( dpad && Input.GetKey( "joystick button 4" ) );
		bool right = Input.GetKey( KeyCode.RightArrow ) || Input.GetKey( KeyCode.D ) || horz > STICK_MIN || ( dpad && Input.GetKey( "joystick button 5" ) );
		bool down = Input.GetKey( KeyCode.DownArrow ) || Input.GetKey( KeyCode.S ) || vert < -STICK_MIN || ( dpad && Input.GetKey( "joystick button 6" ) );
		bool left = Input.GetKey( KeyCode.LeftArrow ) || Input.GetKey( KeyCode.A ) || horz < -STICK_MIN || ( dpad && Input.GetKey( "joystick button 7" ) );
		bool jumpButton = pad && Input.GetKey( GameManager.useXboxMapping ? "joystick button 0" : "joystick button 14" );
		
		int held = ( up ? 1 : 0 ) | ( right ? 2 : 0 ) | ( down ? 4 : 0 ) | ( left ? 8 : 0 ) | ( jumpButton ? 16 : 0 );
		int pressed = held & ~this.prevHeld;
		this.prevHeld = held;
		if ( held == 0 )
		{
			return;
		}
		this.UsingGamepadOrKeyboard = true;
		
		int x = ( right ? 1 : 0 ) - ( left ? 1 : 0 );
		if ( x != 0 )
		{
			this.runDir = x;
		}
		// The jump button jumps away from the floor, whichever way gravity points.
		int y = ( pressed & 16 ) != 0 ? -(int)this.gravitySign() : ( down ? 1 : 0 ) - ( up ? 1 : 0 );
		if ( ( pressed & 21 ) != 0 && y != 0 )
		{
			this.accelerate( this.dirIndex( x, y ) );
		}
		else if ( ( pressed & 10 ) != 0 && x != 0 && ( this.onGround || this.wallSide != 0 ) )
		{
			this.accelerate( this.dirIndex( x, 0 ) );
		}
	}
	
	private int dirIndex( int x, int y )
	{
		for ( int i = 0; i < 8; i++ )
		{
			if ( DIR_X[i] == x && DIR_Y[i] == y )
			{
				return i;
			}
		}
		return 0;
	}
	
	/// <summary>
	/// Run, air steering, gravity, wall slide and ledge climb, then the move through the grid.
	/// </summary>
	private void move( Deque<Deque<Tile>> grid, float deltaTime )
	{
		float ts = this.TileSize;
		float g = this.gravitySign();
		float speed = this.runSpeed();
		if ( this.onGround )
		{
			float target = this.runDir * speed;
			float accel = RUN_ACCEL;
			if ( this.onIce )
			{
				// No friction: without a run the slide keeps its speed.
				accel = ICE_ACCEL;
				target = this.runDir == 0 ? this.vel.x : target * ( this.HasIceTouchAdvanced ? ICE_ADVANCED_SPEED : 1f );
			}
			this.vel.x = Mathf.Clamp( target, this.vel.x - accel * ts * deltaTime, this.vel.x + accel * ts * deltaTime );
		}
		else if ( this.runDir != 0 && this.vel.x * this.runDir < speed )
		{
			this.vel.x = Mathf.Clamp( this.runDir * speed, this.vel.x - AIR_ACCEL * ts * deltaTime, this.vel.x + AIR_ACCEL * ts * deltaTime );
		}
		
		this.vel.y += g * GRAVITY * ts * deltaTime;
		if ( this.wallSide != 0 && this.wallSide == this.runDir && !this.wallIsIce )
		{
			this.vel.y = g * Mathf.Min( this.vel.y * g, WALL_SLIDE_SPEED * ts );
		}
		if ( this.climbing )
		{
			this.vel.y = -g * Mathf.Max( -this.vel.y * g, CLIMB_SPEED * ts );
			this.vel.x = this.runDir * speed;
		}
		this.vel.y = g * Mathf.Min( this.vel.y * g, MAX_FALL_SPEED * ts );
		if ( this.inNaniteCloud )
		{
			this.vel *= Mathf.Max( 0f, 1f - NANITE_DRAG * deltaTime );
		}
		this.vel += this.pull * deltaTime;
		this.pull = new Vector2();
		this.pullDist = float.MaxValue;
		if ( this.carry.y != 0f )
		{
			this.vel.y = 0f;
		}
		
		// Steps of at most a quarter tile, x first, so nothing is passed through.
		Vector2 delta = ( this.vel + this.carry ) * deltaTime;
		int steps = Mathf.Max( 1, (int)Mathf.Ceil( Mathf.Max( Mathf.Abs( delta.x ), Mathf.Abs( delta.y ) ) / ( ts * 0.25f ) ) );
		delta = delta * ( 1f / steps );
		for ( int i = 0; i < steps; i++ )
		{
			if ( delta.x != 0f && this.moveAxis( grid, delta.x, delta.x > 0f ? 1 : 3 ) )
			{
				delta.x = 0f;
				this.vel.x = 0f;
			}
			if ( delta.y != 0f && this.moveAxis( grid, delta.y, delta.y > 0f ? 2 : 0 ) )
			{
				delta.y = 0f;
				this.vel.y = 0f;
			}
		}
	}
	
	/// <summary>
	/// Moves by amount along the axis of side, stopping flush against the first solid tile the
	/// three nodes of that side run into. It backs off by a pixel at most, so a node deeper in
	/// rock only blocks. Returns true when blocked.
	/// </summary>
	private bool moveAxis( Deque<Deque<Tile>> grid, float amount, int side )
	{
		bool horizontal = side % 2 == 1;
		Vector2 newPos = this.pos;
		if ( horizontal )
		{
			newPos.x += amount;
		}
		else
		{
			newPos.y += amount;
		}
		bool blocked = false;
		float ts = this.TileSize;
		for ( int k = 0; k < 3; k++ )
		{
			PlayerNode node = this.Nodes[(2 * side + k) % NUM_NODES];
			node.update( newPos, grid );
			if ( !node.isClear )
			{
				blocked = true;
				float p = horizontal ? node.pos.x : node.pos.y;
				float offset = horizontal ? node.distFromCenter.x : node.distFromCenter.y;
				// Just short of the near edge of the tile hit.
				float edge = amount > 0f ? Mathf.Floor( p / ts ) * ts - 0.01f : ( Mathf.Floor( p / ts ) + 1f ) * ts + 0.01f;
				float stop = edge - offset;
				if ( horizontal )
				{
					newPos.x = amount > 0f ? Mathf.Clamp( stop, this.pos.x - 1f, newPos.x ) : Mathf.Clamp( stop, newPos.x, this.pos.x + 1f );
				}
				else
				{
					newPos.y = amount > 0f ? Mathf.Clamp( stop, this.pos.y - 1f, newPos.y ) : Mathf.Clamp( stop, newPos.y, this.pos.y + 1f );
				}
			}
		}
		this.pos = newPos;
		return blocked;
	}
	
	/// <summary>
	/// Probes one pixel out of each side for solid contact and what is touched there, then checks
	/// the tiles the nodes are in. Sets the contact state the next update moves with, and the
	/// kills, coins, warp, bounces and counters.
	/// </summary>
	private void touchTiles( Deque<Deque<Tile>> grid )
	{
		float g = this.gravitySign();
		int floor = g > 0f ? 2 : 0;
		int contact = 0;
		int ice = 0;
		int headClear = 0;
		bool bounced = false;
		tilePos bounceTile = new tilePos();
		this.carry = new Vector2();
		this.floorConveyorDir = -1;
		for ( int i = 0; i < NUM_NODES; i++ )
		{
			this.Nodes[i].touchingLava = false;
			this.Nodes[i].touchingSpikes = false;
			this.Nodes[i].touchingNaniteCloud = false;
			this.Nodes[i].onConveyor = false;
		}
		
		for ( int side = 0; side < 4; side++ )
		{
			Vector2 probe = this.pos + new Vector2( DIR_X[2 * side], DIR_Y[2 * side] );
			for ( int k = 0; k < 3; k++ )
			{
				int i = (2 * side + k) % NUM_NODES;
				PlayerNode node = this.Nodes[i];
				node.turnOffSpecialFlags();
				node.update( probe, grid );
				if ( !node.isClear )
				{
					contact |= 1 << side;
					this.freeze( grid, node.curTile );
				}
				else if ( NODE_Y[i] == -g )
				{
					headClear |= 1 << side;
				}
				if ( node.onIce )
				{
					ice |= 1 << side;
				}
				if ( node.onBouncer && side == floor )
				{
					bounced = true;
					bounceTile = node.bouncerHit;
				}
				if ( node.touchedHologram )
				{
					node.touchedHologram = false;
					this.NumHologramsDestroyed++;
				}
				this.touch( grid, node );
				// A conveyor carries along its belt, so only across the side it is touched on.
				if ( node.onConveyor && node.conveyorDir % 2 != side % 2 )
				{
					this.carry = new Vector2( DIR_X[2 * node.conveyorDir], DIR_Y[2 * node.conveyorDir] ) * CONVEYOR_SPEED * this.TileSize;
					if ( side == floor )
					{
						this.floorConveyorDir = node.conveyorDir;
					}
				}
			}
		}
		
		this.onGround = ( contact & (1 << floor) ) != 0;
		bool touchRight = ( contact & 2 ) != 0;
		bool touchLeft = ( contact & 8 ) != 0;
		this.wallSide = ( touchRight && this.runDir != -1 ) ? 1 : ( touchLeft ? -1 : ( touchRight ? 1 : 0 ) );
		int wall = this.wallSide == 1 ? 1 : 3;
		this.wallIsIce = ( ice & (1 << wall) ) != 0;
		this.onIce = ( ice & (1 << floor) ) != 0;
		// Only the lower part of the side is blocked: a ledge to climb onto.
		this.climbing = this.wallSide != 0 && this.wallSide == this.runDir && ( headClear & (1 << wall) ) != 0;
		if ( this.onGround || this.wallSide != 0 )
		{
			this.MovePowerPercent = 1f;
		}
		
		// A bouncer under the feet launches the player away from the floor.
		if ( bounced )
		{
			this.vel.y = -g * BOUNCE_SPEED * this.TileSize;
			this.onGround = false;
			Tile bouncer = grid[bounceTile.x][bounceTile.y];
			if ( bouncer.type == 52 )
			{
				bouncer.type = 53;
				bouncer.checkSprite = true;
			}
			this.JustBounced = true;
			this.NumBounces++;
		}
		
		bool lava = false;
		bool spikes = false;
		this.inNaniteCloud = false;
		for ( int i = 0; i < NUM_NODES; i++ )
		{
			PlayerNode node = this.Nodes[i];
			node.update( this.pos, grid );
			this.touch( grid, node );
			this.collect( this.tileAt( grid, node.pos ) );
			lava |= node.touchingLava;
			spikes |= node.touchingSpikes;
			this.inNaniteCloud |= node.touchingNaniteCloud;
		}
		this.collect( this.tileAt( grid, this.pos ) );
		
		bool safe = this.InvincibleTimer > 0f || this.IsDrilling;
		this.KillFromLava = lava && !safe;
		this.KillFromSpikes = spikes && !safe;
	}
	
	/// <summary>
	/// What a node touches in its tile. Spring Shoes Advanced stomps spikes flat, and Coffee
	/// Advanced breaks nanite clouds.
	/// </summary>
	private void touch( Deque<Deque<Tile>> grid, PlayerNode node )
	{
		Tile tile = this.tileAt( grid, node.pos );
		if ( tile == null )
		{
			return;
		}
		if ( ( this.HasSpringShoesAdvanced && tile.type == -50 ) || ( this.HasCoffeeAdvanced && tile.type == -51 ) )
		{
			tile.type = 0;
			tile.checkSprite = true;
		}
		node.checkTouching( grid, 0f, 0f );
	}
	
	/// <summary>
	/// With Ice Touch, plain rock that is touched turns to ice.
	/// </summary>
	private void freeze( Deque<Deque<Tile>> grid, tilePos at )
	{
		if ( !this.HasIceTouch || at.x < 0 || at.y < 0 || at.x >= Constants.GRIDSIZE || at.y >= Constants.GRIDSIZE )
		{
			return;
		}
		Tile tile = grid[at.x][at.y];
		if ( tile.type > 0 && tile.type < 50 )
		{
			tile.type = 51;
			tile.checkSprite = true;
			this.NumBlocksFrozen++;
		}
	}
	
	private void collect( Tile tile )
	{
		if ( tile == null )
		{
			return;
		}
		if ( tile.hasCoin > 0 )
		{
			this.CoinsCollectedThisUpdate[tile.hasCoin - 1]++;
			tile.hasCoin = 0;
			tile.checkSprite = true;
			this.SM.playCoinGet();
		}
	}
	
	/// <summary>
	/// Drills along DrillAngle through everything, crumbling the rock around the drill head; now
	/// and then a crumbled tile is offered as SpawnDrillCoin.
	/// </summary>
	private void drill( Deque<Deque<Tile>> grid, float deltaTime )
	{
		this.DrillTimer -= deltaTime;
		this.vel = new Vector2( Mathf.Cos( this.DrillAngle ), Mathf.Sin( this.DrillAngle ) ) * DRILL_SPEED * this.TileSize;
		this.pos += this.vel * deltaTime;
		this.SpawnDrillCoin = new tilePos( -1, -1 );
		int cx = (int)( this.pos.x / this.TileSize );
		int cy = (int)( this.pos.y / this.TileSize );
		for ( int x = cx - DRILL_RADIUS; x <= cx + DRILL_RADIUS; x++ )
		{
			for ( int y = cy - DRILL_RADIUS; y <= cy + DRILL_RADIUS; y++ )
			{
				if ( x < 0 || y < 0 || x >= Constants.GRIDSIZE || y >= Constants.GRIDSIZE || (x - cx) * (x - cx) + (y - cy) * (y - cy) > DRILL_RADIUS * DRILL_RADIUS )
				{
					continue;
				}
				if ( grid[x][y].type > 0 )
				{
					grid[x][y].crumble( 0 );
					if ( Random.value < DRILL_COIN_CHANCE )
					{
						this.SpawnDrillCoin = new tilePos( x, y );
					}
				}
			}
		}
	}
	
	private PlayerSpriteControl.State pickState()
	{
		if ( this.IsDying )
		{
			return this.deathState;
		}
		if ( this.IsParalyzed )
		{
			return PlayerSpriteControl.State.NUM_STATES;
		}
		if ( this.IsDrilling )
		{
			return PlayerSpriteControl.State.DRILLING;
		}
		if ( this.jetTimer > 0f )
		{
			return this.jetEmpty ? PlayerSpriteControl.State.JET_EMPTY : PlayerSpriteControl.State.JET_FULL;
		}
		if ( this.onGround )
		{
			if ( Mathf.Abs( this.vel.x ) > 1f )
			{
				return PlayerSpriteControl.State.RUN;
			}
			if ( this.landTimer > 0f )
			{
				return PlayerSpriteControl.State.LAND;
			}
			return this.StandingStillTime > IDLE_ALT_TIME ? PlayerSpriteControl.State.IDLE_ALT : PlayerSpriteControl.State.IDLE;
		}
		if ( this.climbing )
		{
			return PlayerSpriteControl.State.CLIMB;
		}
		if ( this.wallSide != 0 && this.wallSide == this.runDir )
		{
			return PlayerSpriteControl.State.HANG;
		}
		float rise = -this.vel.y * this.gravitySign();
		if ( rise > JUMP_TOP_SPEED * this.TileSize )
		{
			return PlayerSpriteControl.State.JUMP;
		}
		return rise > -JUMP_TOP_SPEED * this.TileSize ? PlayerSpriteControl.State.JUMP_TOP : PlayerSpriteControl.State.FALLING;
	}
	
	private void findTiles()
	{
		this.CurTile = new tilePos( (int)( this.pos.x / this.TileSize ), (int)( this.pos.y / this.TileSize ) );
		this.CurRoom = new tilePos( this.CurTile.x / 12, this.CurTile.y / 12 );
	}
	
	private Tile tileAt( Deque<Deque<Tile>> grid, Vector2 at )
	{
		int x = (int)( at.x / this.TileSize );
		int y = (int)( at.y / this.TileSize );
		if ( at.x < 0f || at.y < 0f || x >= Constants.GRIDSIZE || y >= Constants.GRIDSIZE )
		{
			return null;
		}
		return grid[x][y];
	}
	
	private float gravitySign()
	{
		return this.GravityFlip ? -1f : 1f;
	}
	
	private float speedFactor()
	{
		float factor = this.HasCoffee ? ( this.HasCoffeeAdvanced ? COFFEE_ADVANCED_SPEED : COFFEE_SPEED ) : 1f;
		return this.inNaniteCloud && !this.HasCoffeeAdvanced ? factor * NANITE_SPEED : factor;
	}
	
	private float runSpeed()
	{
		return RUN_SPEED * this.TileSize * this.speedFactor();
	}
	
	private float jumpSpeed()
	{
		return JUMP_SPEED * this.TileSize * ( this.HasSpringShoes ? SPRING_SHOES_JUMP : 1f );
	}
}
