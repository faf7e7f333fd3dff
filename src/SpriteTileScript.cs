using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One pooled sprite of the tile map, beside its tk2dSprite on spriteTilePrefab. SpriteManager
/// places it from grid coordinates: world = pixel - scroll with y negated, at the tile's centre
/// (at the centre of the 4x4-tile block for a background). Animated tiles loop on the shared
/// clock, so tiles of a kind stay in step; a crumbling tile plays its frames once and then
/// reports IsDoneCrumbling.
/// </summary>
public class SpriteTileScript : MonoBehaviour
{
	public enum BackgroundType { DARK_ROOM, NORM }
	
	public enum BorderSide { CEILING, FLOOR, ICE, LAVA, NANITE, WALL }
	
	/// <summary>
	/// Pixels per tile (SpriteManager never passes it).
	/// </summary>
	public int tileSize = 24;
	
	[System.NonSerialized]
	public tk2dSprite sprite;
	
	private tilePos gridPos;
	private bool isBackground;
	private bool isCrumble;
	private bool isDoneCrumbling;
	private LinkedListNode<SpriteTileScript> node;
	
	private Vector2 drawPos;
	private float z;
	
	private int[] frames;
	private float frameTime;
	private float animStart;
	private bool playOnce;
	
	// Borders overlap their tile, so they sit just in front of it. Arrows and the gravity-flip
	// pattern sit on the background, and the darkness covers both.
	private const float BORDER_Z = -0.1f;
	private const float BG_OVERLAY_Z = SpriteManager.backgroundZ - 0.05f;
	private const float DARK_ROOM_Z = SpriteManager.backgroundZ - 0.2f;
	private static readonly Vector3 HIDDEN_POS = new Vector3(-100000f, -100000f, 0f);
	
	void Awake()
	{
		sprite = GetComponent<tk2dSprite>();
	}
	
	void Update()
	{
		if (frames != null)
		{
			showFrame();
		}
	}
	
	private void showFrame()
	{
		int frame = (int)((Time.time - animStart) / frameTime);
		
		if (playOnce && frame >= frames.Length)
		{
			frame = frames.Length - 1;
			isDoneCrumbling = true;
		}
		
		sprite.spriteId = frames[frame % frames.Length];
	}
	
	public void setNode()
	{
		node = new LinkedListNode<SpriteTileScript>(this);
	}
	
	/// <summary>
	/// Clears everything a previous use left: flips, rotation, z, colour, animation, crumbling,
	/// the background flag and the dark-room tag.
	/// </summary>
	public void reset()
	{
		isBackground = false;
		isCrumble = false;
		isDoneCrumbling = false;
		frames = null;
		z = 0.0f;
		
		Vector3 scale = transform.localScale;
		transform.localScale = new Vector3(Mathf.Abs(scale.x), Mathf.Abs(scale.y), scale.z);
		transform.localEulerAngles = new Vector3(0, 0, 0);
		sprite.color = new Color(1, 1, 1, 1);
		gameObject.tag = "Untagged";
	}
	
	public void deactivate()
	{
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Hides the sprite but keeps its GameObject active, so it is cheap to reuse.
	/// </summary>
	public void setInnactive()
	{
		frames = null;
		transform.position = HIDDEN_POS;
	}
	
	/// <summary>
	/// The world moved by (x, y) rooms; the sprite stays where it is on screen, so only the grid
	/// cell that owns it moves, by 12 tiles a room.
	/// </summary>
	public void scroll(int x, int y)
	{
		gridPos = new tilePos(gridPos.x + x * 12, gridPos.y + y * 12);
	}
	
	public void setPos(int x, int y, Vector2 totalScrollPix)
	{
		gridPos = new tilePos(x, y);
		
		float half = (isBackground ? SpriteManager.BACKGROUND_TILE_SIZE : 1) * tileSize * 0.5f;
		place(x * tileSize + half, y * tileSize + half, totalScrollPix);
	}
	
	/// <summary>
	/// (px, py) is the border's centre in pixels; the sprite still belongs to tile (x, y).
	/// </summary>
	public void setBorderPos(int x, int y, int px, int py, BorderSide side, Vector2 totalScrollPix)
	{
		gridPos = new tilePos(x, y);
		z = BORDER_Z;
		place(px, py, totalScrollPix);
	}
	
	/// <summary>
	/// Moves the room's arrow to the room centre (px, py) and turns it; the arrow keeps the grid
	/// cell given by setPos and counts as background.
	/// </summary>
	public void setBgArrowPos(int px, int py, float rot, Vector2 totalScrollPix)
	{
		isBackground = true;
		z = BG_OVERLAY_Z;
		setRotation(rot);
		place(px, py, totalScrollPix);
	}
	
	/// <summary>
	/// A dark-room overlay is tagged "darkRoom", so GameManager can fade it with setColor.
	/// </summary>
	public void setBgSpriteId(int id, BackgroundType type)
	{
		isBackground = true;
		sprite.spriteId = id;
		
		if (type == BackgroundType.DARK_ROOM)
		{
			gameObject.tag = "darkRoom";
			z = DARK_ROOM_Z;
		}
		else
		{
			z = SpriteManager.backgroundZ;
		}
	}
	
	public void setGravFlipBackground(int[] ids, float _frameTime)
	{
		isBackground = true;
		z = BG_OVERLAY_Z;
		setAnimatedSprite(ids, _frameTime);
	}
	
	public void setSpriteId(int id)
	{
		sprite.spriteId = id;
	}
	
	/// <summary>
	/// Crumbling tile types (-20 to -17) play their frames once from now; the rest loop.
	/// </summary>
	public void setAnimatedSprite(int[] ids, float _frameTime, int tileType)
	{
		frames = ids;
		frameTime = _frameTime;
		playOnce = tileType >= -20 && tileType < -16;
		animStart = playOnce ? Time.time : 0.0f;
		showFrame();
	}
	
	public void setAnimatedSprite(int[] ids, float _frameTime)
	{
		setAnimatedSprite(ids, _frameTime, 0);
	}
	
	public void setCrumble()
	{
		isCrumble = true;
	}
	
	/// <summary>
	/// Radians, counter-clockwise on screen.
	/// </summary>
	public void setRotation(float rot)
	{
		transform.localEulerAngles = new Vector3(0, 0, rot * Mathf.Rad2Deg);
	}
	
	public void flipHorz()
	{
		Vector3 scale = transform.localScale;
		transform.localScale = new Vector3(-scale.x, scale.y, scale.z);
	}
	
	public void flipVert()
	{
		Vector3 scale = transform.localScale;
		transform.localScale = new Vector3(scale.x, -scale.y, scale.z);
	}
	
	public void setZ(float _z)
	{
		z = _z;
		transform.position = new Vector3(drawPos.x, drawPos.y, z);
	}
	
	public void setColor(Color color)
	{
		sprite.color = color;
	}
	
	private void place(float px, float py, Vector2 totalScrollPix)
	{
		drawPos = new Vector2(px - totalScrollPix.x, -(py - totalScrollPix.y));
		transform.position = new Vector3(drawPos.x, drawPos.y, z);
	}
	
	public tilePos GridPos
	{
		get { return gridPos; }
	}
	
	public bool IsBackground
	{
		get { return isBackground; }
	}
	
	public bool IsCrumble
	{
		get { return isCrumble; }
	}
	
	public bool IsDoneCrumbling
	{
		get { return isDoneCrumbling; }
	}
	
	public LinkedListNode<SpriteTileScript> Node
	{
		get { return node; }
	}
}
