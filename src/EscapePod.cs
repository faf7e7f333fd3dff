/*
 * Ends the game when the player reaches the pod. Until then each Update pulls the player toward
 * the pod through applyBlackHoleForce, with the pod's position turned into the player's space by
 * adding the scroll and flipping y. Within 45 units, startBlastOff hides and freezes the player.
 * The door then eases shut over doorCloseTime, the flames light, and the pod rises with sideways
 * shake; after endTime the win is recorded and the player is killed with the escape cause.
 */
using UnityEngine;

public class EscapePod : MonoBehaviour {

	float distToBlastOff = 45f;
	
	public float doorCloseTime;
	float doorCloseTimer;
	public GameObject doorSprite;
	float doorStartX;
	public GameObject flame1, flame2;
	
	GameManager gm;
	Player player;
	
	bool blastingOff;
	bool doorClosed;
	
	public float liftOffSpeed, shake;
	
	public float endTime;
	float endTimer;
	
	// Use this for initialization
	void Start ()
	{
		gm = GameObject.Find("gameManager").GetComponent<GameManager>();
		player = gm.Player;
		doorCloseTimer = 0;
		blastingOff = false;
		doorClosed = false;
		endTimer = 0;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(!blastingOff)
		{
			Vector2 pos = new Vector2(transform.position.x+gm.TotalScrollPix.x,-transform.position.y+gm.TotalScrollPix.y);
			player.applyBlackHoleForce(pos.x,pos.y,-1);
			
			if(Vector2.Distance(player.Pos,pos) < distToBlastOff)
				startBlastOff();
			
		}
		else
		{

			doorCloseTimer += Time.deltaTime;
			float doorFrac = doorCloseTimer / doorCloseTime;
			doorFrac = Mathf.Min(1,doorFrac);
			doorFrac = Mathf.Pow(doorFrac, 2);
			float doorX = doorStartX * (1-doorFrac);
			doorSprite.transform.localPosition = new Vector3(doorX,0,0f - 0.002f);
			doorSprite.transform.eulerAngles = new Vector3(0,0,doorFrac*90);
			if(doorFrac == 1 && !doorClosed)
			{
				doorClosed = true;
				flame1.SetActive(true);
				flame2.SetActive(true);
			}
		}
		
		if(doorClosed)
		{
			transform.position += Vector3.up * liftOffSpeed * Time.deltaTime;
			transform.position += new Vector3(Random.Range(-shake,shake),0,0);
			
			endTimer += Time.deltaTime;
			if(endTimer >= endTime)
			{
				// Destroy takes effect after the frame's updates, so the lines below still run on
				// this object.
				Destroy(gameObject);
				gm.HasBeatenGame = true;
				gm.MapManager.HasBeatenGame = true;
				gm.endGameAward.swapHintsForGameBeaten();
				gm.endGameAward.forceFinalMessage = true;
				gm.UnlockManager.addBeatGameUnlock();
				gm.InfoHolder.unlockWormHat();
				gm.killPlayer("escape",false);
			}
		}
		
		
	}
	
	void startBlastOff()
	{
		player.IsParalyzed = true;
		player.SpriteControl.setSpritesActive(false);
		blastingOff = true;
		doorStartX = doorSprite.transform.localPosition.x;
		
		gm.Worm.LockAngle = true;
		
		gm.spawnConfetti();
	}
	
}
