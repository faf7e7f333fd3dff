/*
 * Animates the player's body and head sprites each frame from an animation state, flipping,
 * rotating and placing them in pixel-rounded screen space, and drives a drill sprite and extra
 * copies used as afterimages. setSprites must run before update because it parents the sprites and
 * builds one SpriteAnim per state. setDrillSprite must also run first, since update reads the
 * drill object on every call. Index 0 of each sprite array is the visible player; higher indexes
 * are copies that update shows, places or hides depending on the player's items. Frame and last
 * state persist between calls, so scrollUpdate can redraw without advancing time.
 */
using UnityEngine;

public class PlayerSpriteControl  {
	public enum State {
		RUN,
		IDLE,
		IDLE_ALT,
		
		FALLING,
		HANG,
		CLIMB,
		
		JUMP,
		JUMP_TOP,
		JET_FULL,
		JET_EMPTY,
		
		LAND,
		
		DRILLING,
		
		LAVA_DEATH,
		SPIKE_DEATH,
		
		/// <summary>
		/// NUM_STATES sizes spriteAnims and, when passed to update, means keep the previous state.
		/// </summary>
		NUM_STATES
	}
	
	private GameObject spriteHolder;
	
	/// <summary>
	/// Slot 0 is the main sprite; slots 1 and up are copies.
	/// </summary>
	public GameObject[] playerHeadSpriteObject = new GameObject[Player.NUM_POS_SAVED];
	private tk2dSprite[] playerHeadSprite = new tk2dSprite[Player.NUM_POS_SAVED];
	
	public GameObject[] playerBodySpriteObject = new GameObject[Player.NUM_POS_SAVED];
	private tk2dSprite[] playerBodySprite = new tk2dSprite[Player.NUM_POS_SAVED];
	
	private Vector3 bodyPos;
	public Vector3 BodyPos {
		get{ return this.bodyPos; } set{ this.bodyPos = value; }
	}
	
	private Vector3 headPos;
	public Vector3 HeadPos {
		get{ return this.headPos; } set{ this.headPos = value; }
	}
	
	/// <summary>
	/// When update receives a state different from this one, it resets the frame and the timer.
	/// </summary>
	private State prevFrameState;
	public State PrevFrameState {
		get{ return this.prevFrameState; } set{ this.prevFrameState = value; }
	}
	private int curFrame;
	public int CurFrame {
		get{ return this.curFrame; } set{ this.curFrame = value; }
	}
	/// <summary>
	/// Seconds accumulated toward the current frame; it resets to zero whenever a frame advances.
	/// </summary>
	private float frameTimer;
	
	private float prevFrameAngle;
	
	//=========
	// DRILL
	
	private GameObject drillSpriteObject;
	private tk2dSprite drillSprite;
	
	/// <summary>
	/// Frame IDs for DRILL_0 to DRILL_3, looked up in setDrillSprite.
	/// </summary>
	private int[] drillSpriteIds = new int[4];
	
	//=========
	
	private SpriteAnim[] spriteAnims = new SpriteAnim[(int)State.NUM_STATES];
	
	public void setup() {
	}
	
	public void setSprites( GameObject[] _playerHeadSpriteObject, GameObject[] _playerBodySpriteObject ) {
		this.spriteHolder = GameObject.Find( "playerSprites" );
		
		// Copies the passed objects, reparents them under the scene object named playerSprites and
		// caches their tk2dSprite components; both arrays need at least Player.NUM_POS_SAVED
		// entries.
		for ( int i = 0; i < Player.NUM_POS_SAVED; i++ ) {
			this.playerBodySpriteObject[i] = _playerBodySpriteObject[i];
			this.playerHeadSpriteObject[i] = _playerHeadSpriteObject[i];
			this.playerBodySpriteObject[i].transform.parent = this.spriteHolder.transform;
			this.playerHeadSpriteObject[i].transform.parent = this.spriteHolder.transform;
			
			this.playerBodySprite[i] = this.playerBodySpriteObject[i].GetComponent<tk2dSprite>();
			this.playerHeadSprite[i] = this.playerHeadSpriteObject[i].GetComponent<tk2dSprite>();
			
			//ensure z uniqueness
			this.playerBodySpriteObject[i].transform.position = 
				new Vector3( this.playerBodySpriteObject[i].transform.position.x, this.playerBodySpriteObject[i].transform.position.y, this.playerBodySpriteObject[i].transform.position.z + 0.001f*i );
			// Slot i is pushed 0.001 times i further along z than where it started, e.g. slot 3 by
			// 0.003, for both body and head.
			this.playerHeadSpriteObject[i].transform.position =
				new Vector3( this.playerHeadSpriteObject[i].transform.position.x, this.playerHeadSpriteObject[i].transform.position.y, this.playerHeadSpriteObject[i].transform.position.z + 0.001f*i );
			
			//  deactivate other player sprites
			if ( i > 0 ) {
				this.playerBodySpriteObject[i].SetActive( false );
				this.playerHeadSpriteObject[i].SetActive( false );
			}
		}
		
		//NOTE *0.5 to go from 512 to 256 sprite size
		this.spriteAnims[(int)State.RUN] 		= new SpriteAnim( this.playerBodySprite[0], this.playerHeadSprite[0],	"RUN_", 	8, 0.1f, 13f, 29f );
		this.spriteAnims[(int)State.IDLE] 		= new SpriteAnim( this.playerBodySprite[0], this.playerHeadSprite[0],	"IDLE_", 	4, 0.1f, 11f, 36f );
		this.spriteAnims[(int)State.IDLE_ALT] 	= new SpriteAnim( this.playerBodySprite[0], this.playerHeadSprite[0],	"IDLE_ALT_",4, 0.1f, 11f, 36f );
		this.spriteAnims[(int)State.FALLING] 	= new SpriteAnim( this.playerBodySprite[0], this.playerHeadSprite[0],	"FALLING_", 3, 0.1f, 22f, 18f );
		this.spriteAnims[(int)State.HANG]		= new SpriteAnim( this.playerBodySprite[0], this.playerHeadSprite[0],	"HANG_", 	1, 0.1f, -23f, 17f );
		this.spriteAnims[(int)State.CLIMB] 		= new SpriteAnim( this.playerBodySprite[0], this.playerHeadSprite[0],	"CLIMB_", 	4, 0.08f, -13f, 49f );
		this.spriteAnims[(int)State.JUMP] 		= new SpriteAnim( this.playerBodySprite[0], this.playerHeadSprite[0],	"JUMP_", 	3, 0.08f, 14f, 50f );
		this.spriteAnims[(int)State.JUMP_TOP] 	= new SpriteAnim( this.playerBodySprite[0], this.playerHeadSprite[0],	"JUMP_TOP_",1, 0.1f, 14f, 39f );
		this.spriteAnims[(int)State.JET_FULL] 	= new SpriteAnim( this.playerBodySprite[0], this.playerHeadSprite[0],	"JET_FULL_",4, 0.04f, 45f, 59f );
		this.spriteAnims[(int)State.JET_EMPTY] 	= new SpriteAnim( this.playerBodySprite[0], this.playerHeadSprite[0],	"JET_EMPTY_",4, 0.04f, 46f, 56f );
		this.spriteAnims[(int)State.LAND] 		= new SpriteAnim( this.playerBodySprite[0], this.playerHeadSprite[0],	"LAND_", 	4, 0.1f, 22f, 18f );
		
		this.spriteAnims[(int)State.DRILLING] 	= new SpriteAnim( this.playerBodySprite[0], this.playerHeadSprite[0],	"DRILLING_", 4, 0.05f, 7f, -18f );
		
		this.spriteAnims[(int)State.LAVA_DEATH] = new SpriteAnim( this.playerBodySprite[0], this.playerHeadSprite[0],	"LAVA_DEATH_", 6, 0.08f, -9f, 16f );
		this.spriteAnims[(int)State.SPIKE_DEATH]= new SpriteAnim( this.playerBodySprite[0], this.playerHeadSprite[0],	"SPIKE_DEATH_", 6, 0.08f, -21f, 22f );
		
		// Every State before NUM_STATES must have an entry by this point, since the loop
		// dereferences each one.
		for ( int i = 0; i < (int)State.NUM_STATES; i++ ) {
			this.spriteAnims[i].headOffset *= 0.5f;
		}
	}
	
	public void setDrillSprite( GameObject _drillSpriteObject ) {
		this.drillSpriteObject = _drillSpriteObject;
		
		// The drill starts hidden at the origin, 0.01 beyond the main body's z.
		this.drillSpriteObject.transform.position = new Vector3(0,0, this.playerBodySpriteObject[0].transform.position.z + 0.01f );
		this.drillSpriteObject.SetActive( false );
		
		this.drillSpriteObject.name = "drillSprite";
		this.drillSprite = this.drillSpriteObject.GetComponent<tk2dSprite>();
		
		for ( int i = 0; i < this.drillSpriteIds.Length; i++ ) {
			// These IDs come from the drill sprite's own collection.
			this.drillSpriteIds[i] = this.drillSprite.GetSpriteIdByName( "DRILL_"+i.ToString() );
		}
	}
	
	public void update( State curState, Player player, float deltaTime, Vector2 totalScrollPix, bool loopAnimation ) {
		if ( curState == State.NUM_STATES ) {
			//keep the sprite from previous frame
			curState = this.prevFrameState;
		}
		
		// Switching state restarts the new animation at frame 0 with an empty timer.
		if ( this.prevFrameState != curState ) {
			this.frameTimer = 0f;
			this.curFrame = 0;
		}
		
		// At most one frame advances per call and leftover time is dropped: with frameTime 0.1 and
		// deltaTime 0.25 the frame moves once and the timer restarts at 0.
		this.frameTimer += deltaTime;
		if ( this.frameTimer >= this.spriteAnims[(int)curState].frameTime ) {
			this.frameTimer = 0f;
			this.curFrame ++;
			// Past the last frame a looping animation wraps to frame 0 and a non-looping one holds
			// its last frame, e.g. LAND stays on frame 3.
			if ( this.curFrame == this.spriteAnims[(int)curState].numFrames ) {
				if ( loopAnimation ) {
					this.curFrame = 0;
				} else {
					this.curFrame = this.spriteAnims[(int)curState].numFrames - 1;
				}
			}
		}
		this.playerBodySprite[0].spriteId = this.spriteAnims[(int)curState].spriteBodyIds[ this.curFrame ];
		this.playerHeadSprite[0].spriteId = this.spriteAnims[(int)curState].spriteHeadIds[ this.curFrame ];
		
		//------------
		
		float xScale = 1f;
		// Moving left mirrors both sprites horizontally; zero velocity counts as facing right.
		if ( player.Vel.x < 0f ) {
			xScale = -1f;
		}
		
		float yScale = 1f;
		// Gravity flip mirrors the sprites vertically, except while drilling.
		if ( player.GravityFlip && !player.IsDrilling ) {
			yScale = -1f;
		}
		
		Vector2 headOffset = 
			new Vector2(
				this.spriteAnims[(int)curState].headOffset.x,
				this.spriteAnims[(int)curState].headOffset.y );
		Vector3 bodyAngle = new Vector3(0f, 0f, 0f);
		
		// Facing right uses the negated sprite angle, facing left the angle itself.
		float playerAngle = player.Vel.x>=0f ? -player.SpriteAngle : player.SpriteAngle;
		if ( playerAngle != 0f ) {
			// When tilted, the head sits at the offset's length along a base direction of 3π/4
			// facing left or π/4 facing right, plus the tilt, turned a further quarter turn under
			// gravity flip. For example, RUN's halved offset (6.5, 14.5) has length about 15.9, so
			// facing right with a tiny tilt the head lands near (11.2, 11.2).
			float angle = playerAngle + 3f*Mathf.PI/4f;
			if ( player.Vel.x >= 0f ) {
				angle = playerAngle + Mathf.PI/4f;
			}
			if ( player.GravityFlip ) {
				if ( player.Vel.x >= 0f ) {
					angle -= Mathf.PI/2f;
				} else {
					angle += Mathf.PI/2f;
				}
			}
			headOffset.x = Mathf.Cos(angle) * this.spriteAnims[(int)curState].headOffset.magnitude;
			headOffset.y = Mathf.Sin(angle) * this.spriteAnims[(int)curState].headOffset.magnitude;
			
			// The body keeps its current x and y Euler angles and rotates about z by the tilt in
			// degrees.
			bodyAngle.x = this.playerBodySpriteObject[0].transform.eulerAngles.x;
			bodyAngle.y = this.playerBodySpriteObject[0].transform.eulerAngles.y;
			bodyAngle.z = playerAngle * Mathf.Rad2Deg;
		}
		
		// Screen x subtracts the scroll and screen y adds it, because the positions below use
		// -Pos.y: Pos (100, 50) with scroll (20, 30) gives (80, -20).
		Vector2 scrollOffset;
		scrollOffset.x = -totalScrollPix.x;
		scrollOffset.y = totalScrollPix.y;
		
		// ======
		// DRILL
		
		Vector3 randomOffset = new Vector3( 0f,0f,0f );
		Vector2 rotationOffset = new Vector2( 0f,0f );
		
		// While drilling, the body angle comes from DrillAngle less a quarter turn, replacing the
		// tilt computed above.
		if ( player.IsDrilling ) {
			playerAngle = player.DrillAngle - Mathf.PI/2f;
			float drillAngle = playerAngle;
			
			int shakeRange = 5;
			// Random.Range with int arguments excludes the maximum, so each shake axis is a whole
			// number from -5 to 4.
			randomOffset.x += Random.Range( -shakeRange, shakeRange );
			randomOffset.y += Random.Range( -shakeRange, shakeRange );
			
			// For DrillAngle exactly 0, and below for angles within 0.1π of π, the head offset (x,
			// y) becomes (-y, -x).
			if ( player.DrillAngle == 0 ) {
				// FUU ACCIDENT, need to swap head offest to position for downward angle
				headOffset *= -1;
				float swap = headOffset.x;
				headOffset.x = headOffset.y;
				headOffset.y = swap;
			}
			if ( player.DrillAngle > 3.6f*Mathf.PI/4f && player.DrillAngle < 4.4f*Mathf.PI/4f ) {
				// FUUU accident x2
				// do the same process
				headOffset *= -1;
				float swap = headOffset.x;
				headOffset.x = headOffset.y;
				headOffset.y = swap;
			}
			// Within 0.05π of π/2, and within 0.1 radians of -π/2, the drill and body turn a
			// further half turn; the -π/2 case also negates the head offset.
			if ( player.DrillAngle > 1.8f*Mathf.PI/4f && player.DrillAngle < 2.2f*Mathf.PI/4f ) {
				drillAngle += Mathf.PI;
				playerAngle += Mathf.PI;
			}
			if ( player.DrillAngle > -Mathf.PI/2f - 0.1f && player.DrillAngle < -Mathf.PI/2f + 0.1f ) {
				headOffset *= -1f;
				drillAngle += Mathf.PI;
				playerAngle += Mathf.PI;
			}
			
			// The body is pushed 2.7 tiles from the drill along the body angle less a quarter
			// turn, plus the shake, e.g. 43.2 pixels for 16-pixel tiles; the drill itself stays at
			// the player position plus the shake.
			float drillOffset = player.TileSize*2.7f;
			
			rotationOffset.x = Mathf.Cos( playerAngle-Mathf.PI/2f ) * drillOffset + randomOffset.x;
			rotationOffset.y = Mathf.Sin( playerAngle-Mathf.PI/2f ) * drillOffset + randomOffset.y;
			
			if ( drillSpriteObject.active == false ) {
				drillSpriteObject.SetActive( true );
			}
			
			// Only frames 0 to 3 have drill art; a higher frame keeps the drill's last ID.
			if ( this.curFrame < this.drillSpriteIds.Length ) {
				drillSprite.spriteId = this.drillSpriteIds[curFrame];
			}
			
			Vector3 pos;
			pos.x = Mathf.Round(player.Pos.x + scrollOffset.x + randomOffset.x);
			pos.y = Mathf.Round(-player.Pos.y + scrollOffset.y + randomOffset.y);
			pos.z = drillSpriteObject.transform.position.z;
			drillSpriteObject.transform.position = pos;
			
			drillSpriteObject.transform.eulerAngles = new Vector3(
					drillSpriteObject.transform.eulerAngles.x,
					drillSpriteObject.transform.eulerAngles.y,
					drillAngle*Mathf.Rad2Deg
				);
			
			bodyAngle.x = this.playerBodySpriteObject[0].transform.eulerAngles.x;
			bodyAngle.y = this.playerBodySpriteObject[0].transform.eulerAngles.y;
			bodyAngle.z = playerAngle * Mathf.Rad2Deg;
		}
		
		// ======
		
		this.playerBodySpriteObject[0].transform.eulerAngles = bodyAngle;
		this.playerBodySpriteObject[0].transform.localScale = new Vector3(xScale, yScale, 1f );
		this.playerHeadSpriteObject[0].transform.localScale = new Vector3(xScale, yScale, 1f );
		
		//Hack pixel position round off correction
		this.bodyPos.x = Mathf.Round(player.Pos.x + scrollOffset.x + rotationOffset.x);
		this.bodyPos.y = Mathf.Round(-player.Pos.y + scrollOffset.y + rotationOffset.y);
		this.bodyPos.z = this.playerBodySpriteObject[0].transform.position.z;
		// During invincibility every even frame shifts the sprite 1000 pixels right to hide it,
		// which gives a flicker; BodyPos then returns the shifted value too.
		if ( player.InvincibleTimer > 0f && Time.frameCount%2 == 0 ) {
			//Hide for flicker
			this.bodyPos.x += 1000f;
		}
		this.playerBodySpriteObject[0].transform.position = this.bodyPos;
		
		// The scales are already applied at this point; for a tilted, flipped sprite the head
		// offset was rotated with the flip built in, so its y is not mirrored again when placing
		// the head, and the copies below use the same value.
		if ( yScale == -1f && playerAngle != 0f ) {
			yScale = 1f;
		}
		//Hack pixel position round off correction
		this.headPos.x = Mathf.Round(player.Pos.x + headOffset.x*xScale + scrollOffset.x + rotationOffset.x);
		this.headPos.y = Mathf.Round(-player.Pos.y + headOffset.y*yScale + scrollOffset.y + rotationOffset.y);
		this.headPos.z = this.playerHeadSpriteObject[0].transform.position.z;
		if ( player.InvincibleTimer > 0f && Time.frameCount%2 == 0 ) {
			//Hide for flicker
			this.headPos.x += 1000f;
		}
		this.playerHeadSpriteObject[0].transform.position = this.headPos;
		
		// Slot 2 being inactive marks the first frame of the effect, so this needs at least three
		// slots.
		if ( player.HasSlowSpice ) {
			if ( this.playerBodySpriteObject[2].active == false ) {
				//first frame
				for ( int i = 1; i < Player.NUM_POS_SAVED; i++ ) {
					this.playerBodySpriteObject[i].SetActive( true );
					this.playerHeadSpriteObject[i].SetActive( true );
				}
			}
			
			for ( int i = 1; i < Player.NUM_POS_SAVED; i++ ) {
				this.playerBodySpriteObject[i].transform.eulerAngles = this.playerBodySpriteObject[0].transform.eulerAngles;
				this.playerBodySpriteObject[i].transform.localScale = this.playerBodySpriteObject[0].transform.localScale;
				this.playerHeadSpriteObject[i].transform.localScale = this.playerHeadSpriteObject[0].transform.localScale;
				
				this.playerBodySprite[i].spriteId = this.spriteAnims[(int)curState].spriteBodyIds[ this.curFrame ];
				this.playerHeadSprite[i].spriteId = this.spriteAnims[(int)curState].spriteHeadIds[ this.curFrame ];
				
				Vector3 oldPos;
				// Each copy shows the main frame, rotation and scale at a saved past position,
				// without the drill shake or rotation offset, and is tinted translucent blue.
				oldPos.x = Mathf.Round(player.OldPos[i].x + scrollOffset.x);
				oldPos.y = Mathf.Round(-player.OldPos[i].y + scrollOffset.y);
				oldPos.z = this.playerBodySpriteObject[i].transform.position.z;
				this.playerBodySpriteObject[i].transform.position = oldPos;
				
				Vector3 oldHeadPos;
				oldHeadPos.x = Mathf.Round(player.OldPos[i].x + headOffset.x*xScale + scrollOffset.x);
				oldHeadPos.y = Mathf.Round(-player.OldPos[i].y + headOffset.y*yScale + scrollOffset.y);
				oldHeadPos.z = this.playerHeadSpriteObject[i].transform.position.z;
				this.playerHeadSpriteObject[i].transform.position = oldHeadPos;
				
				Color newCol = new Color( 0.11f, 0.11f, 1, 0.4f );
				this.playerBodySprite[i].color = newCol;
				this.playerHeadSprite[i].color = newCol;
				
			}
			
		}
		
		// This block runs after the trail block, so with both items slot 1 becomes the wiggling
		// copy and slots 2 and up are hidden.
		if ( player.HasCoffee ) {
			if ( this.playerBodySpriteObject[1].active == false ) {
				// first frame
				this.playerBodySpriteObject[1].SetActive( true );
				this.playerHeadSpriteObject[1].SetActive( true );
				
				//put behind main character
				this.playerBodySpriteObject[1].transform.position = this.playerBodySpriteObject[0].transform.position + new Vector3( 0,0,-1 );
				this.playerHeadSpriteObject[1].transform.position = this.playerHeadSpriteObject[0].transform.position + new Vector3( 0,0,-1 );
			}
			
			this.playerBodySpriteObject[1].transform.eulerAngles = this.playerBodySpriteObject[0].transform.eulerAngles;
			this.playerBodySpriteObject[1].transform.localScale = this.playerBodySpriteObject[0].transform.localScale;
			this.playerHeadSpriteObject[1].transform.localScale = this.playerHeadSpriteObject[0].transform.localScale;
			
			this.playerBodySprite[1].spriteId = this.spriteAnims[(int)curState].spriteBodyIds[ this.curFrame ];
			this.playerHeadSprite[1].spriteId = this.spriteAnims[(int)curState].spriteHeadIds[ this.curFrame ];
			
			// wiggle depending on advanced coffee
			int wiggleRange = 6;
			if ( player.HasCoffeeAdvanced ) {
				wiggleRange += 2;
			}
			// Integer Random.Range gives a jitter from -6 to 5 pixels per axis, or -8 to 7 with
			// the advanced item, redrawn every frame.
			float lagDistX = Random.Range( -wiggleRange, wiggleRange );
			float lagDistY = Random.Range( -wiggleRange, wiggleRange );
			
			Vector3 lagPos;
			lagPos.x = Mathf.Round(player.Pos.x + scrollOffset.x + lagDistX);
			lagPos.y = Mathf.Round(-player.Pos.y + scrollOffset.y + lagDistY);
			lagPos.z = this.playerBodySpriteObject[1].transform.position.z;
			this.playerBodySpriteObject[1].transform.position = lagPos;
			
			Vector3 lagHeadPos;
			lagHeadPos.x = Mathf.Round(player.Pos.x + headOffset.x*xScale + scrollOffset.x + lagDistX);
			lagHeadPos.y = Mathf.Round(-player.Pos.y + headOffset.y*yScale + scrollOffset.y + lagDistY);
			lagHeadPos.z = this.playerHeadSpriteObject[1].transform.position.z;
			this.playerHeadSpriteObject[1].transform.position = lagHeadPos;
			
			Color newCol = new Color( 1, 1, 1, 0.6f );
			this.playerBodySprite[1].color = newCol;
			this.playerHeadSprite[1].color = newCol;
			
			if ( this.playerBodySpriteObject[2].active ) {
				for ( int i = 2; i < Player.NUM_POS_SAVED; i++ ) {
					this.playerBodySpriteObject[i].SetActive( false );
					this.playerHeadSpriteObject[i].SetActive( false );
				}
			}
		}
		
		// With neither item, all copies are hidden once, keyed on slot 1 being active.
		if ( player.HasSlowSpice == false && player.HasCoffee == false ) {
			if ( this.playerBodySpriteObject[1].active == true ) {
				for ( int i = 1; i < Player.NUM_POS_SAVED; i++ ) {
					this.playerBodySpriteObject[i].SetActive( false );
					this.playerHeadSpriteObject[i].SetActive( false );
				}
			}
		}
		
		// The drill sprite is hidden as soon as drilling stops.
		if ( player.IsDrilling == false && drillSpriteObject.active == true ) {
			drillSpriteObject.SetActive( false );
		}
		
		// This is stored after the NUM_STATES override, so the next call compares against the
		// state actually drawn.
		this.prevFrameState = curState;
		
		this.prevFrameAngle = playerAngle;
	}
	
	public void scrollUpdate( Player player, Vector2 totalScrollPix ) {
		// Redraws at the current state with zero elapsed time, so a scroll moves the sprites
		// without adding time to the animation.
		this.update( this.prevFrameState, player, 0f, totalScrollPix, true );
	}
	
	/// <summary>
	/// This changes the shared SpriteAnim, so the new duration applies to every later play of that
	/// state.
	/// </summary>
	public void setFrameTime( State animId, float newDuration ) {
		this.spriteAnims[ (int)animId ].frameTime = newDuration;
	}
	
	public int getTotalFrames( State animId ) {
		return this.spriteAnims[(int)animId].numFrames;
	}
	
	/// <summary>
	/// Toggles the main sprite and every copy, but not the drill sprite.
	/// </summary>
	public void setSpritesActive( bool active ) {
		for ( int i = 0; i < Player.NUM_POS_SAVED; i++ ) {
			this.playerBodySpriteObject[i].SetActive( active );
			this.playerHeadSpriteObject[i].SetActive( active );
		}
	}
}
