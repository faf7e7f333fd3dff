using UnityEngine;

/// <summary>
/// One piece of confetti on confettiPrefab: it starts somewhere in a tile, flies up, falls back
/// under gravity and destroys itself when its time is up.
/// </summary>
public class Confetti : MonoBehaviour
{
	private Vector2 vel;
	private float gravity;
	private float lifeTimer;
	
	private const float CONFETTI_Z = -2f;
	
	/// <summary>
	/// (x, y) is the tile's bottom-left corner in pixels, y down, with the scroll already taken
	/// off; y is negated here for the world.
	/// </summary>
	public void setup(int x, int y, int tileSize)
	{
		transform.position = new Vector3(x + Random.value * tileSize, -y + Random.value * tileSize, CONFETTI_Z);
		
		// With 24-pixel tiles: up to 240 pixels a second sideways, 240 to 600 up, falling at 1440.
		vel = new Vector2(Random.Range(-10f, 10f) * tileSize, Random.Range(10f, 25f) * tileSize);
		gravity = tileSize * 60f;
		lifeTimer = Random.Range(1.0f, 2.0f);
	}
	
	void Update()
	{
		vel.y -= gravity * Time.deltaTime;
		transform.position += new Vector3(vel.x, vel.y, 0) * Time.deltaTime;
		
		lifeTimer -= Time.deltaTime;
		if (lifeTimer <= 0.0f)
		{
			Destroy(gameObject);
		}
	}
}
