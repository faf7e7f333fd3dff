/*
 * Runs the revive prompt. setup writes the cost text and coin count, places the anchored elements
 * and picks an initial button. Update re-places the box and buttons from the bottom anchor, cycles
 * the giant coin animation and handles gamepad or keyboard navigation. Selection 0 means none, 1
 * the end-run button and 2 the revive button; confirm calls the matching GameManager method for 1
 * or 2 and does nothing for 0.
 */
using UnityEngine;

public class ReviveScreen : MonoBehaviour {
	public GameManager gm;

	public GameObject bottomAnchorObject;
	public GameObject topLeftAnchorObject;
	
	public GameObject mainBox;
	
	public GameObject endRunButtonObject;
	public GameObject reviveButtonObject;
	
	public tk2dTextMesh text;
	public Vector3 grubyTextPos;
	
	public GameObject fadeBoxSpriteObject;
	public Vector2 fadeBoxOffset;
	
	public tk2dTextMesh grubyTextSprite;
	
	public GameSprite coinSprite;
	private Vector2 coinPos;
	
	private float coinAnimationLength = 0.6f;
	private int[] coinSpriteIds = new int[6];
	
	public Vector2 coinPosOffset;
	
	public tk2dSlicedSprite endRunButtonSprite;
	public tk2dSlicedSprite reviveButtonSprite;
	private int normalButtonSpriteID;
	private int selectedButtonSpriteID;
	
	public InputHelper inputHelper;
	private int gamepadSelection;
	
	public void setup( int reviveNum ) {
		string newText = "Spend "+reviveNum.ToString()+" to revive?";
		text.text = newText;
		text.Commit();
		
		// Both buttons use IDs looked up from the end-run sprite's collection, so the two sprites
		// must share it.
		this.normalButtonSpriteID = endRunButtonSprite.GetSpriteIdByName( "BUTTON_HEAVY_UP" );
		this.selectedButtonSpriteID = endRunButtonSprite.GetSpriteIdByName( "BUTTON_HEAVY_SELECTED_UP" );
		
		this.coinSprite.setZ( -20f );
		
		//Fade box
		this.fadeBoxSpriteObject.transform.position = new Vector3(
				topLeftAnchorObject.transform.position.x + this.fadeBoxOffset.x,
				topLeftAnchorObject.transform.position.y + this.fadeBoxOffset.y,
				this.fadeBoxSpriteObject.transform.position.z
			);
		
		this.grubyTextSprite.transform.position = this.topLeftAnchorObject.transform.position + this.grubyTextPos;
		this.grubyTextSprite.text = "x "+this.gm.CoinsCollected.ToString();
		this.grubyTextSprite.Commit();
		
		// Gamepad or keyboard users start on revive; others start with nothing selected, which
		// also skips the click sound.
		if ( this.gm.Player.UsingGamepadOrKeyboard ) {
			this.setGamepadSelection(2);
		} else {
			this.setGamepadSelection(0);
		}
	}
	
	// Use this for initialization
	void Start () {
		// Caches COIN_GIANT_0 to COIN_GIANT_5 for the cycle in Update.
		for ( int i = 0; i < this.coinSpriteIds.Length; i++ ) {
			this.coinSpriteIds[i] = this.coinSprite.sprite.GetSpriteIdByName( "COIN_GIANT_"+i.ToString() );
		}
	}
	
	// Update is called once per frame
	void Update () {
		//Round and manipulate pixel placment
		float x = Mathf.Round( this.bottomAnchorObject.transform.position.x );
		float y = Mathf.Round( this.bottomAnchorObject.transform.position.y );
		
		// The box sits 190 pixels above the rounded anchor and the buttons 95 above it, 170 to
		// either side.
		mainBox.transform.position = new Vector3( x, y+190f, this.mainBox.transform.position.z );
		
		float buttonXOffset = 170f;
		endRunButtonObject.transform.position = new Vector3( x-buttonXOffset, y+95f, this.endRunButtonObject.transform.position.z );
		reviveButtonObject.transform.position = new Vector3( x+buttonXOffset, y+95f, this.reviveButtonObject.transform.position.z );
		
		this.coinPos = new Vector2();
		this.coinPos.x = topLeftAnchorObject.transform.position.x + this.coinPosOffset.x;
		this.coinPos.y = topLeftAnchorObject.transform.position.y + this.coinPosOffset.y;
		
		// t is the position within a 0.6 second cycle, so each of the 6 frames shows for 0.1
		// seconds; Time.time 1.45 gives 0.25/0.6 ≈ 0.417 and frame 2.
		float t = ( Time.time % this.coinAnimationLength ) / this.coinAnimationLength;
		int curID = (int)Mathf.Floor( this.coinSpriteIds.Length*t );
		this.coinSprite.setSprite( this.coinSpriteIds[ curID ] );
		this.coinSprite.setPos( this.coinPos.x, -this.coinPos.y );
		
		this.inputHelper.update();
		// Up or down only matters with nothing selected, and then it selects revive.
		if ( this.inputHelper.TappedUp || this.inputHelper.TappedDown ) {
			if ( this.gamepadSelection == 0 ) {
				this.setGamepadSelection(2); //default to revive (risky)
			}
		}
		if ( this.inputHelper.TappedLeft || this.inputHelper.TappedRight ) {
			if ( this.gamepadSelection != 0 ) {
				// Left or right swaps between end run and revive once a button is selected.
				int next = ( this.gamepadSelection == 1 ? 2 : 1 );
				this.setGamepadSelection( next );
			}
		}
		
		if ( this.inputHelper.TappedConfirm ) {
			if ( this.gamepadSelection != 0 ) {
				if ( this.gamepadSelection == 1 ) {
					this.gm.reviveScreenEndRun();
				} else if ( this.gamepadSelection == 2 ) {
					this.gm.reviveScreenConfirm();
				}
			}
		}
	}
	
	private void setGamepadSelection( int newVal ) {
		this.gamepadSelection = newVal;
		
		// Only the chosen button shows the selected sprite; 0 leaves both buttons normal.
		this.endRunButtonSprite.spriteId = (newVal==1 ? this.selectedButtonSpriteID : this.normalButtonSpriteID);
		this.reviveButtonSprite.spriteId = (newVal==2 ? this.selectedButtonSpriteID : this.normalButtonSpriteID);
		
		// don't play for nothing selected
		if ( newVal != 0 ) {
			this.gm.SM.playClick(2);
		}
	}
}
