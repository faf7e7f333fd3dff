using UnityEngine;

/// <summary>
/// A dropped bomb waiting for the worm to eat it. pos is in grid pixels (y down), so it compares
/// straight with the worm. When its fuse runs out it sets killMe and removes its own sprite;
/// GameManager drops it from the list and destroys the sprite itself only when the worm eats it.
/// </summary>
public class Bomb
{
	public Vector2 pos;
	public bool killMe;
	public GameObject spriteObject;
	
	private GameSprite sprite;
	private int tileSize;
	private float fuseTimer;
	
	private const float FUSE_TIME = 8.0f;
	
	/// <summary>
	/// spriteObject is a GameSprite; it is tagged "bomb" so resetGame can clear every bomb sprite.
	/// </summary>
	public void setup(float x, float y, int _tileSize, GameObject _spriteObject)
	{
		pos = new Vector2(x, y);
		tileSize = _tileSize;
		spriteObject = _spriteObject;
		spriteObject.tag = "bomb";
		killMe = false;
		fuseTimer = FUSE_TIME;
		
		sprite = spriteObject.GetComponent<GameSprite>();
		sprite.setSprite("BOMB");
	}
	
	public void update(Deque<Deque<Tile>> grid, Vector2 totalScrollPix)
	{
		sprite.setPos(pos - totalScrollPix);
		
		fuseTimer -= Time.deltaTime;
		if (fuseTimer <= 0.0f)
		{
			killMe = true;
			Object.Destroy(spriteObject);
		}
	}
	
	/// <summary>
	/// Follows the world when it shifts by a room, as Worm.scroll does.
	/// </summary>
	public void scroll(int xDir, int yDir)
	{
		pos.x += xDir * tileSize * 12;
		pos.y += yDir * tileSize * 12;
	}
}
