/*
 * Animates a death caption. Over slamTime the scale moves from startScale to endScale, eased by
 * raising the time fraction to the power curve, while the z rotation sways between -12 and -4
 * degrees and the position follows the anchor. With curve 2, half of slamTime gives a fraction of
 * 0.25.
 */
using UnityEngine;

public class DeathText : MonoBehaviour
{

	public float slamTime;
	float slamTimer;
	public float curve;
	public float startScale;
	public float endScale;
	public tk2dSprite sprite;
	GameObject anchorObject;
	
	void Start ()
	{
		slamTimer = 0;
	}

	void Update ()
	{
		slamTimer += Time.deltaTime;

		float scaleFrac = slamTimer / slamTime;
		scaleFrac = Mathf.Min(scaleFrac, 1);
		scaleFrac = Mathf.Pow(scaleFrac, curve);

		float scaleVal = scaleFrac * endScale + (1 - scaleFrac) * startScale;
		
		float angle = Mathf.Sin(Time.time) * 4f - 8;
		transform.localScale = new Vector3(scaleVal, scaleVal, 1);
		Vector3 newEulers = new Vector3(0,0,0);
		newEulers.x = transform.eulerAngles.x;
		newEulers.y = transform.eulerAngles.y;
		newEulers.z = angle;
		transform.eulerAngles = newEulers;
		
		// setAnchor must be called before the first Update reads anchorObject.
		transform.position = anchorObject.transform.position;
	}
	
	public void setAnchor(GameObject _anchorObject)
	{
		anchorObject = _anchorObject;
	}
	
	/// <summary>
	/// A death name with no match leaves the sprite unchanged.
	/// </summary>
	public void setSprite(string death)
	{
		if(death == "worm")
			sprite.spriteId = sprite.GetSpriteIdByName("DEATH_TEXT_CONSUMED");
		if(death == "lava")
			sprite.spriteId = sprite.GetSpriteIdByName("DEATH_TEXT_BURNED");
		if(death == "spikes")
			sprite.spriteId = sprite.GetSpriteIdByName("DEATH_TEXT_IMPALED");
		if(death == "suicide")
			sprite.spriteId = sprite.GetSpriteIdByName("DEATH_TEXT_SUICIDE");
		if(death == "escape")
			sprite.spriteId = sprite.GetSpriteIdByName("DEATH_TEXT_ESCAPED");
	}
	
}
