/*
 * Holds one animation's per-frame body and head sprite IDs, its frame count, its seconds per frame
 * and its head offset.
 */
using UnityEngine;

public class SpriteAnim  {
	
	public int[] spriteBodyIds;
	
	public int[] spriteHeadIds;
	
	public Vector2 headOffset;
	
	public int numFrames;
	
	public float frameTime;
	
	public SpriteAnim( tk2dSprite sampleBodySprite, tk2dSprite sampleHeadSprite, string name, int _numFrames, float _frameTime, float xOffset, float yOffset ) {
		this.numFrames = _numFrames;
		this.frameTime = _frameTime;
		this.headOffset = new Vector2( xOffset, yOffset );
		
		this.spriteBodyIds = new int[this.numFrames];
		this.spriteHeadIds = new int[this.numFrames];
		
		for ( int i = 0; i < this.numFrames; i++ ) {
			// Frame i is looked up as name plus i, e.g. RUN_0 to RUN_7 for 8 frames, in each
			// sprite's collection.
			string spriteName = name + i;
			this.spriteBodyIds[i] = sampleBodySprite.GetSpriteIdByName( spriteName );
			this.spriteHeadIds[i] = sampleHeadSprite.GetSpriteIdByName( spriteName );
		}
	}
}
