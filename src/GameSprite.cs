/*
 * Wraps a tk2dSprite to set its frame, tint and placement in y-down coordinates: each setPos
 * overload negates y and uses the depth stored by setZ.
 */
using UnityEngine;

public class GameSprite : MonoBehaviour {

	public tk2dSprite sprite;
	/// <summary>
	/// Depth for every setPos; changing it moves nothing until the next setPos.
	/// </summary>
	float z = -1f;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void setZ(float _z)
	{
		z = _z;
	}

	public void setCol(Color col)
	{
		sprite.color = col;
	}
	
	public void setSprite(int spriteID)
	{
		sprite.spriteId = spriteID;
	}

	public void setSprite(string name)
	{
		sprite.spriteId = sprite.GetSpriteIdByName(name);
	}
	
	public void setPos(float x,float y)
	{
		transform.position = new Vector3(x,-y,z);
	}

	public void setPos(Vector2 newPos)
	{
		transform.position = new Vector3(newPos.x, -newPos.y, z);
	}

	//sets rotational angle too
	public void setPos(float x,float y,float angle)
	{
		transform.position = new Vector3(x,-y, z);
		 // Converts radians to degrees, negated to match the flipped y; e.g. 1.5708 becomes about
		 // -90.
		 float eulerAngle = -angle * 57.2957795f;
		transform.localEulerAngles = new Vector3(0, 0, eulerAngle);
	}

	public void setPos(Vector2 newPos, float angle)
	{
		transform.position = new Vector3(newPos.x,-newPos.y, z);
		float eulerAngle = -angle * 57.2957795f;
		transform.localEulerAngles = new Vector3(0, 0, eulerAngle);
	}
	




}
