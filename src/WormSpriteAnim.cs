/// <summary>
/// Holds one worm animation's sprite ids and frame time, resolving each id by name on a tk2dSprite.
/// </summary>
public class WormSpriteAnim
{
	public int[] spriteIds;
	public int numFrames;
	public float frameTime;
	
	public WormSpriteAnim(tk2dSprite sampleSprite, string name, int _numFrames, float _frameTime)
	{
		numFrames = _numFrames;
		frameTime = _frameTime;
		spriteIds = new int[numFrames];
		
		for (int i = 0; i < numFrames; i++) {
			// Frame names are the base name plus index: base "x" with three frames looks up "x0",
			// "x1", "x2".
			string nameToUse = name+i;
			spriteIds[i] = sampleSprite.GetSpriteIdByName(nameToUse);
		}
	}
	
	public WormSpriteAnim(tk2dSprite sampleSprite, string name)
	{
		// A still frame uses the name unchanged, without an index.
		numFrames = 1;
		frameTime = 1;
		spriteIds = new int[1];
		
		spriteIds[0] = sampleSprite.GetSpriteIdByName(name);
	}
}
