/*
 * Draws the in-run HUD: jump-power bars that drop in and bounce, an animated coin icon, coin and
 * distance text, a translucent box and a pause button, all placed relative to anchor objects.
 * setup must run first, since it creates the sprites and looks up the sprite ids that reset and
 * update use. update is called by the owner each frame; it animates everything and reruns the
 * placement once, shortly after reset.
 */
using UnityEngine;


public class HUDscript : MonoBehaviour {
	
	GameManager gm;
	public GameObject anchorLeft;
	public GameObject anchorRight;
	public GameObject anchorCenter;
	float gameStartTime;
	float hudDropTime=0;
	public static int NUM_JUMP_BARS = 11;
	public static int NUM_JUMP_BAR_LEVELS = 4;
	/// <summary>
	/// Bar i's frame comes from jumpBarNormIds (four levels, level 0 drawn for empty bars) or,
	/// while the player has a gas tank, from the five jumpBarGasTankIds.
	/// </summary>
	GameSprite[] jumpBarSprites = new GameSprite[NUM_JUMP_BARS];
	int[] jumpBarNormIds = new int[NUM_JUMP_BAR_LEVELS];
	int[] jumpBarGasTankIds = new int[NUM_JUMP_BAR_LEVELS+1];

	Vector2[] jumpBarsPos = new Vector2[NUM_JUMP_BARS];
	Vector2[] jumpBarsEndPos = new Vector2[NUM_JUMP_BARS];
	Vector2[] jumpBarsVel = new Vector2[NUM_JUMP_BARS];
	bool[] jumpBarsDone = new bool[NUM_JUMP_BARS];

	/// <summary>
	/// Added to each falling bar's y velocity once per update call, so the fall speeds up per
	/// frame, not per second.
	/// </summary>
	float jumpBarsAccel = 0.4f;
	float jumpBarX = -10.0f;
	float jumpBarStartY = -20.0f;

	GameSprite coinSprite;
	Vector2 coinPos;

	public Vector2 coinPosOffset;

	GameSprite fadeBoxSprite;

	public Vector2 fadeBoxOffset;

	public Vector3 grubyTextPos;
	public Vector3 distanceTextPos;
	
	public tk2dTextMesh grubyTextSprite;
	public tk2dTextMesh distanceTextSprite;

	public GameObject pauseButtonSprite;
	public Vector3 pauseButtonOffset;

	public Texture flashPic;


	float coinAnimationLength=0.6f;
	int[] coinSpriteIds = new int[6];


	//for reseting mobile platforms
	bool needsMobileReset;
	/// <summary>
	/// reset sets this to 3 and update decrements it on each call, so the anchor-relative placement
	/// is repeated once, on the third update call after reset.
	/// </summary>
	int mobileResetTimer;



	public void setup(GameManager _gm, GameObject gameSpritePrefab)
	{
		gm = _gm;

		//loop through jump bar init
		for(int i=0; i<jumpBarSprites.Length; i++)
		{
			GameObject spriteObj = Instantiate(gameSpritePrefab, new Vector3(0,0,0), new Quaternion(0,0,0,0)) as GameObject;
			spriteObj.name = "hudJumpBar";
			spriteObj.layer = LayerMask.NameToLayer("GUI");
			spriteObj.transform.parent = gameObject.transform;
			jumpBarSprites[i] = spriteObj.GetComponent<GameSprite>();
			jumpBarSprites[i].setZ(-20);
		}

		for(int i=0; i<NUM_JUMP_BAR_LEVELS; i++)
		{
			jumpBarNormIds[i] = jumpBarSprites[i].sprite.GetSpriteIdByName("JUMP_POWER_BAR_"+i);
			jumpBarGasTankIds[i] = jumpBarSprites[i].sprite.GetSpriteIdByName("JUMP_POWER_BAR_GAS_"+i);
		}
		jumpBarGasTankIds[NUM_JUMP_BAR_LEVELS] = jumpBarSprites[0].sprite.GetSpriteIdByName("JUMP_POWER_BAR_GAS_4");


		GameObject coinSpriteObj = Instantiate(gameSpritePrefab, new Vector3(0,0,0), new Quaternion(0,0,0,0)) as GameObject;
		
		coinSpriteObj.layer = LayerMask.NameToLayer("GUI");
		
		coinSpriteObj.transform.parent = gameObject.transform;

		coinSprite = coinSpriteObj.GetComponent<GameSprite>();

		coinSprite.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		
		coinSprite.setZ(-20);
		for(int i=0; i<coinSpriteIds .Length; i++)
		{
			coinSpriteIds[i] = coinSprite.sprite.GetSpriteIdByName("COIN_GIANT_"+i);
		}


		GameObject fadeBoxObj = Instantiate(gameSpritePrefab, new Vector3(0,0,0), new Quaternion(0,0,0,0)) as GameObject;
		
		fadeBoxObj.layer = LayerMask.NameToLayer("GUI");
		fadeBoxSprite = fadeBoxObj.GetComponent<GameSprite>();
		fadeBoxSprite.setZ(-19.90f);
		fadeBoxSprite.setSprite("WHITE_BOX");
		fadeBoxSprite.transform.name = "hudBox";
		fadeBoxSprite.transform.parent = gameObject.transform;
		fadeBoxSprite.setCol(new Color(1,1,1,0.27f));

		fadeBoxSprite.transform.localScale = new Vector3(80,58,1);

	}

	public void reset()
	{
		gameStartTime = Time.time;
		
		float increase= 16.0f;

		
		for(int i=0; i<NUM_JUMP_BARS; i++)
		{
			// Resting y is -20 + 16*i, so bar 0 rests at -20 and bar 10 at 140; each bar starts at
			// a random negative y with zero velocity and falls toward it.
			jumpBarsEndPos[i] = new Vector2(jumpBarX, jumpBarStartY + increase*i);
			jumpBarsPos[i] = new Vector2(jumpBarX, Random.Range(-10, -100));
			jumpBarsVel[i] = new Vector2(0,0);
			jumpBarsDone[i] = false;
		}
		
		
		
		// The anchor's world y is negated because setPos negates it back; as a result
		// fadeBoxOffset.y is applied downward.
		fadeBoxSprite.setPos(anchorLeft.transform.position.x + fadeBoxOffset.x, -anchorLeft.transform.position.y + fadeBoxOffset.y);
		
		
		pauseButtonSprite.transform.position = anchorRight.transform.position + pauseButtonOffset;
		
		
		coinPos = new Vector2(0,0);		
		
		coinPos.x = anchorLeft.transform.position.x + coinPosOffset.x;
		coinPos.y = anchorLeft.transform.position.y + coinPosOffset.y;
		
		
		// coinPos holds world coordinates; the minus cancels setPos's own negation, and CoinPos
		// exposes this value.
		coinSprite.setPos(coinPos.x, -coinPos.y);
		
		
		
		
		
		grubyTextSprite.transform.position = anchorLeft.transform.position + grubyTextPos;
		
		
		distanceTextSprite.transform.position = anchorLeft.transform.position + distanceTextPos;

		needsMobileReset = true;
		mobileResetTimer = 3;
		
		
	}
	
	// Use this for initialization
	void Start () {
	
	
	}
	

	public void update()
	{

		if(!gm.MapManager.IntroDone )
		{
			// Only on frames 0 and 1, and only before the intro finishes, does update reset the
			// HUD itself.
			if(Time.frameCount < 2)
			{
				reset();
			}
		}


		// With MovePowerPercent 0.5, emptyBars = (int)(11*0.5) = 5 and curBarLevel =
		// (int)(3*(1-0.5^0.8)+1) = (int)(2.28) = 2; at full power they give 0 and 1.
		int emptyBars = (int)(NUM_JUMP_BARS * (1- gm.Player.MovePowerPercent));
		int curBarLevel = (int)( (NUM_JUMP_BAR_LEVELS-1)* (1- Mathf.Pow(gm.Player.MovePowerPercent,.8f)) + 1);


		for(int i=0; i<NUM_JUMP_BARS; i++)
		{
			if(!jumpBarsDone[i])
			{
				jumpBarsVel[i].y += jumpBarsAccel;
				jumpBarsPos[i] += jumpBarsVel[i];
				
				// Y grows downward here, so passing the resting y means the bar has landed; it is
				// clamped there, then stopped if slower than 0.35 or bounced back at half speed.
				if(jumpBarsPos[i].y > jumpBarsEndPos[i].y)
				{
					jumpBarsPos[i].y = jumpBarsEndPos[i].y;			
					
					if(jumpBarsVel[i].y<0.35f)
					{
						jumpBarsVel[i].y = 0;
						jumpBarsDone[i] = true;
					}
					else
					{
						jumpBarsVel[i].y*=-0.5f;						
					}
				}
				
				
			}
			Vector2 offsetPos = new Vector2(anchorLeft.transform.position.x, -anchorLeft.transform.position.y);
			jumpBarSprites[i].setPos(jumpBarsPos[i] + offsetPos);


			// Bars below index emptyBars use level 0; the rest share the current level.
			int level = i < emptyBars ? 0 : curBarLevel;
			int item = jumpBarNormIds[level];
			if(gm.Player.HasGasTank )
			{
				float flickerInterval = 0.3f;
				// flickerTime runs from 0 to just under 1 every 0.3 s, so flickerItem steps
				// through gas frames 0 to 4, each shown for 0.06 s.
				float flickerTime = (Time.time % flickerInterval) / flickerInterval;
				int flickerItem = (int)Mathf.Floor( (NUM_JUMP_BAR_LEVELS+1) * flickerTime);
				item = jumpBarGasTankIds[flickerItem];
				
			}

			if(jumpBarSprites[i].sprite.spriteId != item)
			{
				jumpBarSprites[i].setSprite(item);
			}
			
			
		}
		
		
		//animate coin sprite
		float animTime = Time.time % coinAnimationLength / coinAnimationLength ;
		
		// Six frames over 0.6 s gives each coin frame 0.1 s; e.g. at Time.time 0.25, animTime is
		// about 0.417 and the index is 2.
		int coinSpriteIdIndex = (int)Mathf.Floor(coinSpriteIds.Length * animTime);
		
		
		coinSprite.setSprite(coinSpriteIds[coinSpriteIdIndex]);
		
		
		//update text
		string grubyText = "x " + gm.CoinsCollected;
		string distText = gm.Distance + " m.";
		
		if(grubyTextSprite.text != grubyText)
		{

			grubyTextSprite.text=grubyText;
			grubyTextSprite.Commit();
		}
		
		if(distanceTextSprite.text != distText)
		{
			distanceTextSprite.text =distText;
			distanceTextSprite.Commit();
		}
		
		mobileResetTimer--;
		if (needsMobileReset && (mobileResetTimer <= 0))
		{
			needsMobileReset = false;
			
			fadeBoxSprite.setPos(anchorLeft.transform.position.x + fadeBoxOffset.x, -anchorLeft.transform.position.y + fadeBoxOffset.y);
			

			pauseButtonSprite.transform.position = anchorRight.transform.position + pauseButtonOffset;

			
			coinPos = new Vector2(0,0);		
			
			coinPos.x = anchorLeft.transform.position.x + coinPosOffset.x;
			coinPos.y = anchorLeft.transform.position.y + coinPosOffset.y;
			
			
			coinSprite.setPos(coinPos.x, -coinPos.y);
			
			grubyTextSprite.transform.position = anchorLeft.transform.position + grubyTextPos;
			
			distanceTextSprite.transform.position = anchorLeft.transform.position + distanceTextPos;
		}
	}

	float transitionFlashTimer;
	float transitionFlashTime = 1.3f;

	/// <summary>
	/// Sets the timer to the full flash length (1.3 s by default); this class never decrements it
	/// and only exposes it through TransitionFlashTimer.
	/// </summary>
	public void startTransitionFlash()
	{
		transitionFlashTimer = transitionFlashTime;
	}

	public Vector2 CoinPos
	{
		get { return coinPos; }
	}

	public float TransitionFlashTime
	{
		get { return transitionFlashTime; }
		set { transitionFlashTime = value; }
	}

	public float TransitionFlashTimer
	{
		get { return transitionFlashTimer; }
		set { transitionFlashTimer = value; }
	}

	
}
