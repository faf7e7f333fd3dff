/*
 * Follows one point held at a fixed offset from a moving centre, maps it to a grid tile and raises
 * flags from tile types. setup fixes the offset, update recomputes the point and tile, and
 * checkTouching probes an extra offset. Flags are only set to true here; setup clears the hazard
 * flags and turnOffSpecialFlags clears onIce and onBouncer.
 */
using UnityEngine;

public class PlayerNode  {
	
	public int tileSize;
	
	public Vector2 distFromCenter;
	
	public tilePos lastTile;
	
	public Vector2 pos;
	
	public tilePos curTile;
	
	public bool isClear;
	
	public bool touchingLava;
	
	public bool touchingSpikes;
	
	public int spikeDir;
	
	public bool touchingNaniteCloud;
	
	public bool onIce;
	
	public bool onBouncer;
	
	public tilePos bouncerHit;
	
	public bool onConveyor;
	
	public int conveyorDir;
	
	public bool touchedHologram;
	
	private SoundManager SM;
	
	public void setup( Vector2 center, float xDist, float yDist, int _tileSize, SoundManager _SM ) {
		this.tileSize = _tileSize;
		this.distFromCenter.x = xDist;
		this.distFromCenter.y = yDist;
		this.SM = _SM;
		
		this.pos = center + this.distFromCenter;
		// The tile index casts each coordinate to int and then divides by tileSize, e.g. 37.9 with
		// tileSize 16 gives 37/16 = 2.
		this.lastTile = new tilePos( (int)this.pos.x/this.tileSize, (int)this.pos.y/this.tileSize );
		
		this.isClear = false;
		this.touchingLava = false;
		this.touchingSpikes = false;
		this.touchingNaniteCloud = false;
		
		this.touchedHologram = false;
	}
	
	public void update( Vector2 center, Deque<Deque<Tile>> grid ) {
		this.pos = center + this.distFromCenter;
		this.curTile = new tilePos( (int)this.pos.x/this.tileSize, (int)this.pos.y/this.tileSize );
		
		// Outside indexes 0 to 287 on either axis the point counts as blocked and no tile is read.
		if ( (int)this.pos.x/this.tileSize < 0 || this.curTile.x >= 288
				|| (int)this.pos.y/this.tileSize < 0 || this.curTile.y >= 288 ) {
			this.isClear = false;
		} else {
			Tile curTile = grid[ this.curTile.x ][ this.curTile.y ];
			// Types of zero or below count as clear, including -50 and -51.
			this.isClear = (curTile.type <= 0);
			
			if ( curTile.type == 51 ) {
				this.onIce = true;
			}
			
			if ( curTile.type == 52 || curTile.type == 53 ) {
				this.onBouncer = true;
				this.bouncerHit = this.curTile;
			}
			
			// Type 54 is rewritten to 55 with largeTileCol 255 before the flag is raised and the
			// sound plays.
			if ( curTile.type == 54 ) {
				curTile.type = 55;
				curTile.largeTileCol = 255;
				this.touchedHologram = true;
				SM.playHologram();
			}
		}
	}
	
	public void checkTouching( Deque<Deque<Tile>> grid, float xOffset, float yOffset ) {
		Vector2 pos = this.pos;
		pos.x += xOffset;
		pos.y += yOffset;
		tilePos checkTile = new tilePos( (int)pos.x/this.tileSize, (int)pos.y/this.tileSize );
		// The probed tile must lie inside the grid; spike and conveyor hits also copy largeTileCol
		// as their direction.
		if ( grid[ checkTile.x ][ checkTile.y ].type == 50 ) {
			this.touchingLava = true;
		}
		if ( grid[ checkTile.x ][ checkTile.y ].type == -50 ) {
			this.touchingSpikes = true;
			this.spikeDir = grid[ checkTile.x ][ checkTile.y ].largeTileCol;
		}
		if ( grid[ checkTile.x ][ checkTile.y ].type == 56 ) {
			this.onConveyor = true;
			this.conveyorDir = grid[ checkTile.x ][ checkTile.y ].largeTileCol;
		}
		if ( grid[ checkTile.x ][ checkTile.y ].type == -51 ) {
			this.touchingNaniteCloud = true;
		}
	}
	
	public bool checkIfClear() {
		return this.isClear;
	}
	
	public void turnOffSpecialFlags() {
		this.onIce = false;
		this.onBouncer = false;
	}
}
