using UnityEngine;

/// <summary>
/// Draws the worm, on the scene object "wormSprites": the head at Worm.Pos turned to DisplayAngle
/// and animated by its State, and body sprites laid along Worm.Segments every BODY_SPACING
/// segments. Worm positions are pixels (y down); on screen they are pixel - scroll, y negated.
/// </summary>
public class WormSpriteControl : MonoBehaviour
{
	public enum State { NORM, BITE, MOUTHCLOSED, CHEWING, DAZED, SPITTING, BURP }
	
	public tk2dSprite headSprite;
	public GameObject bodySpritePrefab;
	
	/// <summary>
	/// The head's frame in the current state. BITE holds its last frame (3), which is what tells
	/// Worm to close the mouth; the other states loop.
	/// </summary>
	[System.NonSerialized]
	public int curFrame;
	
	/// <summary>
	/// Worm writes its 7 crumble points here every update.
	/// </summary>
	[System.NonSerialized]
	public tilePos[] testTiles;
	
	// Head frames per state, in State order, named "WORM_HEAD_<STATE>_<frame>".
	private static readonly int[] NUM_FRAMES = { 1, 4, 1, 2, 2, 1, 2 };
	private const float FRAME_TIME = 0.1f;
	private const int BODY_SPACING = 10;
	
	private Worm worm;
	private WormSpriteAnim[] anims;
	private tk2dSprite[] bodySprites;
	private State curState;
	private float frameTimer;
	
	/// <summary>
	/// Loads the head animations and makes one body sprite for every BODY_SPACING segments.
	/// </summary>
	public void setup(Worm _worm)
	{
		worm = _worm;
		testTiles = new tilePos[7];
		
		anims = new WormSpriteAnim[NUM_FRAMES.Length];
		for (int i = 0; i < anims.Length; i++)
		{
			anims[i] = new WormSpriteAnim(headSprite, "WORM_HEAD_" + (State)i + "_", NUM_FRAMES[i], FRAME_TIME);
		}
		
		// Segments 10, 20 ... 180 with 190 segments.
		bodySprites = new tk2dSprite[(Worm.NUM_SEGMENT - 1) / BODY_SPACING];
		for (int i = 0; i < bodySprites.Length; i++)
		{
			GameObject obj = Instantiate(bodySpritePrefab, new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0)) as GameObject;
			obj.transform.parent = transform;
			bodySprites[i] = obj.GetComponent<tk2dSprite>();
		}
		
		curState = State.NORM;
		curFrame = 0;
		frameTimer = 0.0f;
	}
	
	public void update(Vector2 totalScrollPix, State state)
	{
		WormSpriteAnim anim = anims[(int)state];
		
		if (state != curState)
		{
			curState = state;
			curFrame = 0;
			frameTimer = 0.0f;
		}
		else
		{
			frameTimer += Time.deltaTime;
			if (frameTimer >= anim.frameTime)
			{
				frameTimer -= anim.frameTime;
				curFrame++;
				if (curFrame >= anim.numFrames)
				{
					curFrame = (state == State.BITE ? anim.numFrames - 1 : 0);
				}
			}
		}
		
		headSprite.spriteId = anim.spriteIds[curFrame];
		float z = headSprite.transform.position.z;
		place(headSprite.transform, worm.Pos, worm.DisplayAngle, totalScrollPix, z);
		
		// Each body sprite sits a little further back than the one before it.
		segmentInfo[] segments = worm.Segments;
		for (int i = 0; i < bodySprites.Length; i++)
		{
			segmentInfo segment = segments[(i + 1) * BODY_SPACING];
			place(bodySprites[i].transform, segment.pos, segment.angle, totalScrollPix, z + 0.01f * (i + 1));
		}
	}
	
	/// <summary>
	/// The worm's angles are measured with y down, so they turn the other way on screen.
	/// </summary>
	private void place(Transform t, Vector2 pos, float angle, Vector2 totalScrollPix, float z)
	{
		t.position = new Vector3(pos.x - totalScrollPix.x, -(pos.y - totalScrollPix.y), z);
		t.localEulerAngles = new Vector3(0, 0, -angle * Mathf.Rad2Deg);
	}
}
