using UnityEngine;

/// <summary>
/// A flying coin, pooled by GameManager: pulled by the magnet, burst out of a giant coin, or
/// flying from the screen centre to the HUD counter. Positions are world units (y up, scroll
/// already taken off). It homes in on the target given to update and sets collectMe on arrival.
/// </summary>
public class Coin
{
	/// <summary>
	/// Type 1 is gold (worth 1), type 2 blue (worth blueCoinValue). NUM_TYPES counts the types, so
	/// a type's slot in Player.CoinsCollectedThisUpdate is type - 1.
	/// </summary>
	public enum CoinType
	{
		GOLD = 1,
		BLUE = 2,
		NUM_TYPES = 2
	}
	
	private GameObject spriteObject;
	public int type;
	public bool collectMe;
	/// <summary>
	/// While above 0 the coin only flies on its own velocity and can't be collected.
	/// </summary>
	public float ignorePlayerTimer;
	
	private Vector2 pos;
	private Vector2 vel;
	private float z;
	private float homingSpeed;
	private float collectDist;
	
	// HUD coins sit in front of the HUD, world coins in front of the tiles.
	private const float HUD_Z = -10f;
	private const float WORLD_Z = -1f;
	// Fraction of the way the velocity turns toward the target each second.
	private const float TURN_RATE = 8f;
	
	public GameObject SpriteObject
	{
		get { return spriteObject; }
		set { spriteObject = value; }
	}
	
	/// <summary>
	/// Starts the coin afresh at (x, y): no velocity, no ignore time, not collected. A collected
	/// magnet coin is set up again as a HUD coin, so every bit of state is reset here.
	/// </summary>
	public void setup(float x, float y, int _type, bool isHudCoin, int tileSize)
	{
		pos = new Vector2(x, y);
		vel = new Vector2(0, 0);
		type = _type;
		collectMe = false;
		ignorePlayerTimer = 0.0f;
		z = isHudCoin ? HUD_Z : WORLD_Z;
		
		// With 24-pixel tiles: 960 pixels a second, collected within 12 pixels.
		homingSpeed = tileSize * 40f;
		collectDist = tileSize * 0.5f;
		
		tk2dSprite sprite = spriteObject.GetComponent<tk2dSprite>();
		sprite.spriteId = sprite.GetSpriteIdByName(type == (int)CoinType.GOLD ? "COIN_0" : "COIN_BLUE_0");
		
		draw();
	}
	
	public void setVel(float x, float y)
	{
		vel = new Vector2(x, y);
	}
	
	/// <summary>
	/// Flies on, steering toward target once ignorePlayerTimer has run out. The coin is collected
	/// when it is within collectDist of the target or would pass it this step.
	/// </summary>
	public void update(Vector2 target, float dt)
	{
		if (ignorePlayerTimer > 0.0f)
		{
			ignorePlayerTimer -= dt;
		}
		else
		{
			Vector2 toTarget = target - pos;
			float dist = toTarget.magnitude;
			
			if (dist <= Mathf.Max(collectDist, vel.magnitude * dt))
			{
				pos = target;
				collectMe = true;
			}
			else
			{
				toTarget.Normalize();
				float turn = Mathf.Min(1.0f, TURN_RATE * dt);
				vel = vel * (1.0f - turn) + toTarget * (homingSpeed * turn);
			}
		}
		
		if (!collectMe)
		{
			pos += vel * dt;
		}
		
		draw();
	}
	
	private void draw()
	{
		spriteObject.transform.position = new Vector3(pos.x, pos.y, z);
	}
}
