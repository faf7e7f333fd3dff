/*
 * Runs one scrolling store list (items, costumes or warps) in a Unity scene. reset prepares a
 * section, and the first LateUpdate that finds the list empty builds its entries with
 * setGameItems, setCostumes or setWarps and hands them to the shared InfoHolder. Each LateUpdate
 * then reads mouse or touch input through touchDown, touchMoved and touchUp, and eases overscroll
 * back. It also orders and lays out the visible entries, applies pending purchase and equip
 * presses, and handles gamepad navigation through setGamepadSelection. cleanUp destroys the
 * entries, so the next LateUpdate rebuilds them for whichever store reset last chose.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreSectionManager : MonoBehaviour {
	
	/// <summary>
	/// Chooses which list LateUpdate builds, and whether the costume-only equip rules apply.
	/// </summary>
	public enum StoreType {
		STORE_ITEMS,
		STORE_COSTUMES,
		STORE_WARPS
	};
	
	public Store storeManager;
	public Camera gameCamera;
	/// <summary>
	/// Factor that turns screen pixel values (mouse y, Screen.height) into the units that item
	/// positions use; set by reset.
	/// </summary>
	private float camScale;
	
	public GameObject storeItemPrefab;
	public GameObject subItemPrefab;
	
	public GameObject centerAnchor;
	public GameObject topAnchor;
	public float topYPadding;
	
	/// <summary>
	/// Share of the overscroll kept each frame while the list is past topY or bottomY with no
	/// finger down; 0 snaps back at once, and values near 1 return slowly.
	/// </summary>
	public float xenoBounce;
	
	/// <summary>
	/// curScrollY is the y at which the first displayed entry is laid out. topY and bottomY bound
	/// where it rests once released, and itemsTotalHeight is the summed height of the displayed
	/// entries from the latest layout.
	/// </summary>
	private float topY;
	private float bottomY;
	private float itemsTotalHeight;
	private float curScrollY;
	
	/// <summary>
	/// Finger y at the previous down or move event, so each move adds only the new distance.
	/// </summary>
	private float touchDownY;
	private bool fingerDown;
	
	/// <summary>
	/// Last mouse position, used to treat a held button as a move only when the pointer has
	/// changed.
	/// </summary>
	private Vector2 prevFingerPos;
	
	/// <summary>
	/// A release counts as a tap only when at most maxTapTime seconds have passed since
	/// fingerDownTime. Every move event pushes fingerDownTime earlier by slideTapReduciton, so
	/// dragging soon disqualifies the tap.
	/// </summary>
	public float maxTapTime;
	public float slideTapReduciton;
	private float fingerDownTime;
	
	private StoreType curStore;
	
	/// <summary>
	/// Set when a purchase or sub-item button fires while a finger is down, so the matching release
	/// is swallowed instead of also opening or closing an entry.
	/// </summary>
	private bool ignoreFingerUp;
	
	private InfoHolder infoHolder;
	
	private SoundManager SM;
	
	/// <summary>
	/// items holds every built entry in creation order. displayItems is rebuilt each frame with
	/// purchased entries first, then unpurchased visible ones, and gamepadSelection indexes into
	/// it.
	/// </summary>
	private List<StoreItem> items = new List<StoreItem>();
	private List<StoreItem> displayItems = new List<StoreItem>();
	
	public InputHelper inputHelper;
	
	/// <summary>
	/// -2 means no gamepad selection yet, -1 is the back button, and 0 and up index displayItems.
	/// </summary>
	private int gamepadSelection;
	public float gamepadScrollSpeed;
	/// <summary>
	/// True while an opened entry owns gamepad input; LateUpdate stops polling inputHelper until
	/// that entry reports GamepadDone.
	/// </summary>
	private bool gamepadInItem;
	
	public tk2dSprite backButtonSprite;
	
	private int normalBackButtonSpriteID;
	private int selectedBackButtonSpriteID;
	
	/// <summary>
	/// Set by setGamepadSelection and cleared by touchDown; LateUpdate scrolls toward the selection
	/// only while it is true.
	/// </summary>
	private bool usingGamepad;
	
	// Use this for initialization
	void Start () {
		
		// Looks up the sound player and both back button sprite ids once; setGamepadSelection
		// swaps between the two ids to highlight the back button.
		SM = GameObject.Find("audioPlayer").GetComponent<SoundManager>();
		
		this.normalBackButtonSpriteID = this.backButtonSprite.GetSpriteIdByName("STORE_BACK_BUTTON_UP");
		this.selectedBackButtonSpriteID = this.backButtonSprite.GetSpriteIdByName("STORE_BACK_BUTTON_SELECTED_UP");
	}
	
	/// <summary>
	/// Prepares the section for newStore ahead of the next LateUpdate, which reads infoHolder and
	/// curStore. It leaves existing entries in place, and LateUpdate builds only when items is
	/// empty, so changing the store type needs cleanUp first.
	/// </summary>
	public void reset(StoreType newStore, float _camScale){
		
		this.infoHolder = GameObject.Find("infoHolder").GetComponent<InfoHolder>();
		
		this.camScale = _camScale;
		curStore = newStore;
		
		// Scrolling starts at the rest position: topAnchor's y less topYPadding.
		topY = this.topAnchor.transform.position.y - this.topYPadding;
		curScrollY = topY;
		
		fingerDown = false;
		ignoreFingerUp = false;
		
		// Starts with no selection, no entry holding the gamepad, and touch mode until a direction
		// is pressed.
		this.gamepadSelection = -2;
		this.gamepadInItem = false;
		this.usingGamepad = false;
	}
	
	// Update is called once per frame
	void LateUpdate () {
		
		// The list is built once after cleanUp or on the first run, then registered with
		// InfoHolder. In trial mode, entries are disabled by matching their displayed name, so
		// these strings must equal the ones passed to setText.
		if( this.items.Count == 0 ){
			
			if( this.curStore == StoreType.STORE_ITEMS ){
			
				this.setGameItems();
				this.infoHolder.setStoreGameItems(this.items);
				
				if ( this.infoHolder.InTrialMode ) {
					for(int ii=0;ii<this.items.Count;ii++){
						if ( this.items[ii].itemNameText.text != "Bomb" && this.items[ii].itemNameText.text != "Gruby Magnet" && this.items[ii].itemNameText.text != "Ice Touch" && this.items[ii].itemNameText.text != "Spring Shoes" && this.items[ii].itemNameText.text != "Power Drill" ) {
							this.items[ii].IsTrialDisabled = true;
						}
					}
				}
			}
			else if( this.curStore == StoreType.STORE_COSTUMES ){
				
				this.setCostumes();
				this.infoHolder.setStoreCostumes(this.items);
				
				if ( this.infoHolder.InTrialMode ) {
					for(int ii=0;ii<this.items.Count;ii++){
						if ( this.items[ii].itemNameText.text != "Space Janitor Helmet" && this.items[ii].itemNameText.text != "Space Janitor Garb" ) {
							this.items[ii].IsTrialDisabled = true;
						}
					}
				}
			}
			else if( this.curStore == StoreType.STORE_WARPS ){
				
				this.setWarps();
				this.infoHolder.setStoreWarps(this.items);
				
				// In trial mode every warp is disabled.
				if ( this.infoHolder.InTrialMode ) {
					for(int ii=0;ii<this.items.Count;ii++){
						this.items[ii].IsTrialDisabled = true;
					}
				}
			}
		}
		
		
		// Only one pointer phase is handled per frame. A held button whose position has not
		// changed does nothing, so touchMoved never receives zero-length moves from a still
		// pointer.
		if(Input.GetMouseButtonDown(0)) {
			this.touchDown(Input.mousePosition);
		}
		else if(Input.GetMouseButton(0) && (Input.mousePosition.x != this.prevFingerPos.x || Input.mousePosition.y != prevFingerPos.y)) {
			this.touchMoved(Input.mousePosition);
		}
		else if(Input.GetMouseButtonUp(0)) {
			this.touchUp(Input.mousePosition);
		}
		
		
		// When released past a bound, the scroll eases back by a fixed fraction per frame. With
		// xenoBounce 0.8, topY 500 and curScrollY 400, the next value is 0.8*400 + 0.2*500 = 420,
		// so the gap shrinks from 100 to 80.
		if( this.curScrollY < this.topY && !this.fingerDown ){
			this.curScrollY = this.xenoBounce * this.curScrollY + (1.0f - this.xenoBounce) * this.topY;
		}
		
		if( this.curScrollY > this.bottomY && !this.fingerDown ){
			this.curScrollY = this.xenoBounce * this.curScrollY + (1.0f - this.xenoBounce) * this.bottomY;
		}
		
		// Purchased entries come first, in items order. A purchased entry flagged with
		// ResetGamePadSelection moves the gamepad selection to its new index, and the flag is
		// cleared.
		this.displayItems.Clear();
		
		for(int ii=0;ii<this.items.Count;ii++){
			if( this.items[ii].IsPurchased ){
				this.displayItems.Add(this.items[ii]);
				
				if ( this.items[ii].ResetGamePadSelection ) {
					this.items[ii].ResetGamePadSelection = false;
					this.gamepadSelection = this.displayItems.Count-1;
				}
			}
		}
		
		// Unpurchased entries follow unless hidden, so hidden costumes are listed only once
		// purchased.
		for(int ii=0;ii<this.items.Count;ii++){
			if( !this.items[ii].IsPurchased && !this.items[ii].IsHidden ){
				this.displayItems.Add(this.items[ii]);
			}	
		}
		
		// Hidden entries are deactivated rather than destroyed, so they stay in items.
		for(int ii=0;ii<this.items.Count;ii++){
			if( this.items[ii].IsHidden && this.items[ii].gameObject.active ){
				this.items[ii].gameObject.SetActive(false);
			}	
		}
		
		float curY = this.curScrollY;
		
		this.itemsTotalHeight = 0.0f;
		
		// setY places an entry at curY and returns the y for the next one, chaining the layout
		// down from curScrollY. A BounceToTop entry shifts curScrollY by its distance from the
		// scaled screen height, less 80. Entries after it keep the old chain this frame, and the
		// next frame lays everything out from the new value.
		for(int ii=0;ii<this.displayItems.Count;ii++){
			curY = this.displayItems[ii].setY(curY);
			this.itemsTotalHeight += this.displayItems[ii].box.dimensions.y;
			
			if( this.displayItems[ii].BounceToTop ){
				this.displayItems[ii].BounceToTop = false;
				
				float offsetY = Screen.height * this.camScale - this.displayItems[ii].transform.position.y;
				this.curScrollY += offsetY - 80;
			}
		}
		
		// This is the scroll value at which the last entry reaches the screen bottom, plus an
		// 85-unit margin. With topY 500, total height 1200 and a scaled screen of 768, the result
		// is 500 + 1200 - 768 + 85 = 1017. When the content is shorter than the screen, bottomY
		// is topY, so the list rests at the top.
		this.bottomY = Mathf.Max(this.topY, this.topY + itemsTotalHeight - Screen.height * this.camScale + 85);
		
		// Keeps the last entry this frame that was bought or became equipped; the costume rule
		// below uses it.
		int purchasedItemIndex = -1;
		for(int ii=0;ii<this.items.Count;ii++){
			
			if( this.items[ii].PurchaseButtonJustPressed ){
				
				this.items[ii].PurchaseButtonJustPressed = false;
				
				// Touch presses bounce the entry toward the top; gamepad presses leave scrolling
				// to the gamepad follow at the end of the frame.
				this.items[ii].BounceToTop = !this.usingGamepad;
					
				// Buying takes priority; an entry that is already owned toggles its equip state
				// instead.
				if( this.items[ii].CanBuy ){
					
					this.items[ii].purchase();
					
					purchasedItemIndex = ii;
				}
				else if( this.items[ii].IsPurchased ){
					
					this.items[ii].toggleEquip();
					
					if( this.items[ii].IsEquipped ){
						purchasedItemIndex = ii;
					}
					
					// A costume cannot be unequipped by pressing it: the toggle is reversed at
					// once, leaving it equipped.
					if( this.curStore == StoreType.STORE_COSTUMES && !this.items[ii].IsEquipped ){
						this.items[ii].toggleEquip();
					}
				}
				
				// The press happened during this touch, so its release must not also count as a
				// tap on an entry.
				if( this.fingerDown){
					this.ignoreFingerUp = true;
				}
			}
			
			if( this.items[ii].SubItemPurchaseButtonPressed ){
				this.items[ii].SubItemPurchaseButtonPressed = false;
				this.items[ii].checkSubItemPurchase();
				
				if( this.fingerDown){
					this.ignoreFingerUp = true;
				}
			}
		}
		
		// Costumes are exclusive per slot. After one is bought or equipped, every other equipped
		// entry with the same IsHelmet value is unequipped; equipping a body piece removes other
		// equipped body pieces and leaves helmets alone.
		if( purchasedItemIndex != -1 && this.curStore == StoreType.STORE_COSTUMES ){
			bool isHelmet = this.items[purchasedItemIndex].IsHelmet;
			for(int ii=0;ii<this.items.Count;ii++){
				if( this.items[ii].IsHelmet == isHelmet && ii != purchasedItemIndex && this.items[ii].IsEquipped ){
					this.items[ii].toggleEquip();
				}
			}
		}
		
		// Gamepad navigation is polled only while no entry holds the gamepad.
		if( !this.gamepadInItem ) {
			this.inputHelper.update();
			
			// The first up or down press selects entry 0. After that setGamepadSelection clamps,
			// so up from 0 reaches the back button at -1 and stays there, and down stops at the
			// last displayed entry.
			if ( (this.inputHelper.TappedUp || this.inputHelper.TappedDown) && this.gamepadSelection == -2 ){
				this.setGamepadSelection(0);
			}
			else if ( this.inputHelper.TappedUp && this.gamepadSelection >= -1 ) {
				this.setGamepadSelection(this.gamepadSelection-1);
			}
			else if ( this.inputHelper.TappedDown ) {
				this.setGamepadSelection(this.gamepadSelection+1);
			}
						
			// Confirm toggles the selected entry. Opening it also closes the others and hands
			// input to that entry until it reports GamepadDone.
			if ( this.gamepadSelection > -1 && this.inputHelper.TappedConfirm ) {
				if ( this.displayItems[this.gamepadSelection].IsOpen ) {
					this.displayItems[this.gamepadSelection].close();
				}
				else {
					this.displayItems[this.gamepadSelection].open();
					
					for(int ii=0;ii<this.displayItems.Count;ii++){
						if( ii != this.gamepadSelection && this.displayItems[ii].IsOpen){
							this.displayItems[ii].close();
						}
					}
					
					this.gamepadInItem = true;
				}
			}
			
			// Cancel anywhere, or confirm on the back button, leaves the store and restores the
			// normal back button sprite.
			if ( this.inputHelper.TappedCancel || ( this.gamepadSelection == -1 && this.inputHelper.TappedConfirm ) ) {
				this.storeManager.backButtonPressed(true);
				this.backButtonSprite.spriteId = this.normalBackButtonSpriteID;
			}
		}
		else {
			if ( this.gamepadSelection > -1 && this.displayItems[this.gamepadSelection].GamepadDone ) {
				this.gamepadInItem = false;
			}
		}
		
		// While the gamepad is in use, the scroll eases toward a target of 0.75 of the scaled
		// screen height plus 111 units per selected index. With Screen.height 768, camScale 1 and
		// selection 2, the target is 576 + 222 = 798; with gamepadScrollSpeed 0.1, each frame
		// covers a tenth of the remaining gap.
		if( this.gamepadSelection > -1 && this.usingGamepad ) {
			float itemY = Screen.height * this.camScale * 0.75f + this.gamepadSelection * 111;
			this.curScrollY = (1.0f - this.gamepadScrollSpeed) * this.curScrollY + this.gamepadScrollSpeed * itemY;
		}
		
	}
	
	/// <summary>
	/// Starts a touch: records the position and time, and switches to touch mode so the gamepad
	/// follow scrolling stops.
	/// </summary>
	private void touchDown(Vector2 fingerPos){
		
		this.touchDownY = fingerPos.y;
		
		this.fingerDown = true;
		
		this.fingerDownTime = Time.time;
		
		this.prevFingerPos = new Vector2(fingerPos.x,fingerPos.y);
		
		this.usingGamepad = false;
	}
	
	/// <summary>
	/// Scrolls by the vertical distance since the last event, so upward screen motion raises
	/// curScrollY. Each call also moves fingerDownTime earlier by slideTapReduciton: with
	/// maxTapTime 0.3 and a reduction of 0.1, three move frames already use up the whole tap
	/// window.
	/// </summary>
	private void touchMoved(Vector2 fingerPos){
		
		this.curScrollY += fingerPos.y - this.touchDownY;
		
		this.touchDownY = fingerPos.y;
		
		this.fingerDownTime -= this.slideTapReduciton;
		
		this.prevFingerPos = new Vector2(fingerPos.x,fingerPos.y);
	}
	
	/// <summary>
	/// Ends a touch. A tap opens or closes the entry under the pointer; a longer press or a drag
	/// only ends scrolling.
	/// </summary>
	private void touchUp(Vector2 fingerPos){
		
		this.fingerDown = false;
		
		if( this.ignoreFingerUp ){
			this.ignoreFingerUp = false;
			return;
		}
		
		if( Time.time - this.fingerDownTime <= this.maxTapTime ) {
			
			// Screen y is scaled into the units that isInside compares against.
			float worldY = Input.mousePosition.y * this.camScale;
			
			for(int ii=0;ii<this.items.Count;ii++){
			
				// The first entry containing the point wins. Entries with a pending button press
				// are skipped, so LateUpdate handles that press instead.
				if( ( this.items[ii].isInside(worldY) ) && 
					(!this.items[ii].PurchaseButtonJustPressed) && 
					(!this.items[ii].SubItemPurchaseButtonPressed) ){
					
					// Opening an entry closes every other one, hands it the gamepad as the confirm
					// path does, and shifts the scroll as BounceToTop does. IndexOf gives -1 when
					// the entry is not in displayItems.
					if( !this.items[ii].IsOpen ){
					
						this.items[ii].open();
				
						this.gamepadInItem = true;
						this.gamepadSelection = this.displayItems.IndexOf(this.items[ii]);
						
						for(int jj=0;jj<this.items.Count;jj++){
							if( jj != ii && this.items[jj].IsOpen){
								this.items[jj].close();
							}
						}
					
						float offsetY = Screen.height * this.camScale - this.items[ii].transform.position.y;
						this.curScrollY += offsetY - 80;
					
					}
					else{
					
						this.items[ii].close();
					}
					
					break;
				}
			}
			
			// Selection icons are cleared after any tap, whether or not an entry was hit.
			for(int ii=0;ii<this.displayItems.Count;ii++){
				this.displayItems[ii].setSelectionIcon(false);
			}
		}
		
	}
	
	/// <summary>
	/// Moves the gamepad highlight. newVal is clamped to the range from -1 (the back button) to the
	/// last displayed index, so with an empty list every value becomes -1. Only the selected entry
	/// shows its icon, any other open entry is closed, and a click sound plays on every call, even
	/// when the clamp leaves the selection unchanged.
	/// </summary>
	public void setGamepadSelection(int newVal) {

		this.gamepadSelection = Mathf.Clamp(newVal,-1,this.displayItems.Count-1);
		
		this.backButtonSprite.spriteId = (this.gamepadSelection == -1) ? this.selectedBackButtonSpriteID : this.normalBackButtonSpriteID;
		
		this.usingGamepad = true;
		
		for(int ii=0;ii<this.displayItems.Count;ii++){
			
			this.displayItems[ii].setSelectionIcon(this.gamepadSelection == ii);
			
			if( this.gamepadSelection != ii && this.displayItems[ii].IsOpen){
				this.displayItems[ii].close();
			}
		}
		
		this.SM.playClick(2);
	}
	
	/// <summary>
	/// Destroys each entry's sub-item objects, then the entry itself, and empties items so the next
	/// LateUpdate builds the list again for the current store.
	/// </summary>
	public void cleanUp() {
		
		for(int ii=0;ii<this.items.Count;ii++){
			for(int jj=0;jj<this.items[ii].subItems.Count;jj++){
				Object.Destroy(this.items[ii].subItems[jj].gameObject);
			}
			
			this.items[ii].subItems.Clear();
			
			Object.Destroy(this.items[ii].gameObject);
		}
		
		this.items.Clear();
	}
	
	/// <summary>
	/// Appends the game items in display order. Each one is a fresh storeItemPrefab copy given a
	/// name and description, passed to setup with its values, sprite name and index, and given
	/// sub-items. Power Drill goes after Gruby Magnet in trial mode and after Coffee otherwise. The
	/// build reads infoHolder, so reset must have run first.
	/// </summary>
	public void setGameItems(){
		
		GameObject itemObject = Instantiate(this.storeItemPrefab,new Vector3(0,0,0),new Quaternion(0,0,0,0)) as GameObject;
		StoreItem newItem = itemObject.GetComponent<StoreItem>();
		newItem.setText("Bomb","Use this explosive to stun the Worm\n and hightail it outta there!");
		newItem.setup(0, "ITEM_LARGE_3", 3, StoreType.STORE_ITEMS, this.centerAnchor, this.gameCamera, this.inputHelper, this.camScale);
		newItem.addSubItems(1200,1000,"Cluster bombs!", this.subItemPrefab, this.centerAnchor, this.gameCamera);
		this.items.Add(newItem);
		
		itemObject = Instantiate(storeItemPrefab,new Vector3(0,0,0),new Quaternion(0,0,0,0)) as GameObject;
		newItem = itemObject.GetComponent<StoreItem>();
		newItem.setText("Spring Shoes","Jump higher than ever. These shoes\nget you to where you're going.");
		newItem.setup(0, "ITEM_LARGE_4", 4, StoreType.STORE_ITEMS, this.centerAnchor, this.gameCamera, this.inputHelper, this.camScale);
		newItem.addSubItems(700,1000,"Lasts longer and stomps spikes!", this.subItemPrefab, this.centerAnchor, this.gameCamera);
		this.items.Add(newItem);
		
		itemObject = Instantiate(storeItemPrefab,new Vector3(0,0,0),new Quaternion(0,0,0,0)) as GameObject;
		newItem = itemObject.GetComponent<StoreItem>();
		newItem.setText("Ice Touch","Everything you touch turns to ice. \nTalk about a MidICE Touch!");
		newItem.setup(0,"ITEM_LARGE_1", 1, StoreType.STORE_ITEMS, this.centerAnchor, this.gameCamera, this.inputHelper, this.camScale);
		newItem.addSubItems(1200,1000,"Lasts longer, GAINS speed on ice.", this.subItemPrefab, this.centerAnchor, this.gameCamera);
		this.items.Add(newItem);
		
		itemObject = Instantiate(this.storeItemPrefab,new Vector3(0,0,0),new Quaternion(0,0,0,0)) as GameObject;
		newItem = itemObject.GetComponent<StoreItem>();
		newItem.setText("Gruby Magnet", "Maestro of Magnetism! \nGather grubies more easily.");
		newItem.setup(300,"ITEM_LARGE_7", 7, StoreType.STORE_ITEMS, this.centerAnchor, this.gameCamera, this.inputHelper, this.camScale);
		newItem.addSubItems(2000,3000,"Longer lasting and bigger range.", this.subItemPrefab, this.centerAnchor, this.gameCamera);
		this.items.Add(newItem);
		
		//Trial
		if ( this.infoHolder.InTrialMode ) {
			itemObject = Instantiate(this.storeItemPrefab,new Vector3(0,0,0),new Quaternion(0,0,0,0)) as GameObject;
			newItem = itemObject.GetComponent<StoreItem>();
			newItem.setText("Power Drill","Blast through layers of rock to \nescape the Worm!");
			newItem.setup(1000,"ITEM_LARGE_6", 6, StoreType.STORE_ITEMS, this.centerAnchor, this.gameCamera, this.inputHelper, this.camScale);
			newItem.addSubItems(2500, 2500, "Uncovers hidden grubies.", this.subItemPrefab, this.centerAnchor, this.gameCamera);
			this.items.Add(newItem);
		}
		
		itemObject = Instantiate(storeItemPrefab,new Vector3(0,0,0),new Quaternion(0,0,0,0)) as GameObject;
		newItem = itemObject.GetComponent<StoreItem>();
		newItem.setText("Gas Tank","With this much fuel you won't have \nto stop to recharge. Yahtzee!");
		newItem.setup(300,"ITEM_LARGE_0", 0, StoreType.STORE_ITEMS, this.centerAnchor, this.gameCamera, this.inputHelper, this.camScale);
		newItem.addSubItems(1500,1500,"Lasts longer, saves against lava.", this.subItemPrefab, this.centerAnchor, this.gameCamera);
		this.items.Add(newItem);
		
		itemObject = Instantiate(storeItemPrefab,new Vector3(0,0,0),new Quaternion(0,0,0,0)) as GameObject;
		newItem = itemObject.GetComponent<StoreItem>();
		newItem.setText("Coffee","This stuff really gets you moving.");
		newItem.setup(700,"ITEM_LARGE_9", 9, StoreType.STORE_ITEMS, this.centerAnchor, this.gameCamera, this.inputHelper, this.camScale);
		newItem.addSubItems(1500,1500,"Move faster, break nanite clouds.", this.subItemPrefab, this.centerAnchor, this.gameCamera);
		this.items.Add(newItem);
		
		//Release
		if ( !this.infoHolder.InTrialMode ) {
			itemObject = Instantiate(this.storeItemPrefab,new Vector3(0,0,0),new Quaternion(0,0,0,0)) as GameObject;
			newItem = itemObject.GetComponent<StoreItem>();
			newItem.setText("Power Drill","Blast through layers of rock to \nescape the Worm!");
			newItem.setup(1000,"ITEM_LARGE_6", 6, StoreType.STORE_ITEMS, this.centerAnchor, this.gameCamera, this.inputHelper, this.camScale);
			newItem.addSubItems(2500, 2500, "Uncovers hidden grubies.", this.subItemPrefab, this.centerAnchor, this.gameCamera);
			this.items.Add(newItem);
		}
		
		itemObject = Instantiate(storeItemPrefab,new Vector3(0,0,0),new Quaternion(0,0,0,0)) as GameObject;
		newItem = itemObject.GetComponent<StoreItem>();
		newItem.setText("Skunk Juice","This noxious concoction will force \nthe Worm to throw you up.");
		newItem.setup(1200,"ITEM_LARGE_8", 8, StoreType.STORE_ITEMS, this.centerAnchor, this.gameCamera, this.inputHelper, this.camScale);
		newItem.addSubItems(2500,2500,"Stuns longer and works twice!", this.subItemPrefab, this.centerAnchor, this.gameCamera);
		this.items.Add(newItem);
		
		itemObject = Instantiate(storeItemPrefab,new Vector3(0,0,0),new Quaternion(0,0,0,0)) as GameObject;
		newItem = itemObject.GetComponent<StoreItem>();
		newItem.setText("Slow Spice","Made from the Worm's eye-crusties, \nslows everything down.");
		newItem.setup(1200,"ITEM_LARGE_2", 2, StoreType.STORE_ITEMS, this.centerAnchor, this.gameCamera, this.inputHelper, this.camScale);
		newItem.addSubItems(2500,2500,"Last longer, ignore gravity flips.", this.subItemPrefab, this.centerAnchor, this.gameCamera);
		this.items.Add(newItem);
		
		itemObject = Instantiate(storeItemPrefab,new Vector3(0,0,0),new Quaternion(0,0,0,0)) as GameObject;
		newItem = itemObject.GetComponent<StoreItem>();
		newItem.setText("Block-2-Gruby","Turn the crappy solid blocks around \nyou in to delicious grubies.");
		newItem.setup(2500,"ITEM_LARGE_5", 5, StoreType.STORE_ITEMS, this.centerAnchor, this.gameCamera, this.inputHelper, this.camScale);
		newItem.addSubItems(4000,4500,"Longer lasting, larger range.", this.subItemPrefab, this.centerAnchor, this.gameCamera);
		this.items.Add(newItem);

	}
	
	/// <summary>
	/// Builds eleven costumes, giving each the next costumeId from 0, so the ids follow list order.
	/// IsHelmet marks head pieces, which the slot-exclusivity rule in LateUpdate relies on; body
	/// pieces either set it to false or keep the component's default. The first three are hidden,
	/// so they stay unlisted until purchased.
	/// </summary>
	public void setCostumes(){
		
		int costumeId = 0;
		
		GameObject itemObject = Instantiate(this.storeItemPrefab,new Vector3(0,0,0),new Quaternion(0,0,0,0)) as GameObject;
		StoreItem newItem = itemObject.GetComponent<StoreItem>();
		newItem.setText("Worm Hat","Made from the skin of the worm!");
		newItem.setup(0,"COSTUME_WORM_HEAD", costumeId++, StoreType.STORE_COSTUMES, this.centerAnchor, this.gameCamera, this.inputHelper, this.camScale);
		newItem.IsHelmet = true;
		newItem.CostumeType = InfoHolder.CostumeType.COSTUME_WORM;
		newItem.IsHidden = true;
		this.items.Add(newItem);
		
		itemObject = Instantiate(this.storeItemPrefab,new Vector3(0,0,0),new Quaternion(0,0,0,0)) as GameObject;
		newItem = itemObject.GetComponent<StoreItem>();
		newItem.setText("Ultra Helmet","This helmet signifies the generosity of your soul!\nThank you!");
		newItem.setup(0,"COSTUME_ULTRA_HEAD", costumeId++, StoreType.STORE_COSTUMES, this.centerAnchor, this.gameCamera, this.inputHelper, this.camScale);
		newItem.IsHelmet = true;
		newItem.CostumeType = InfoHolder.CostumeType.COSTUME_ULTRA;
		newItem.IsHidden = true;
		this.items.Add(newItem);
		
		itemObject = Instantiate(this.storeItemPrefab,new Vector3(0,0,0),new Quaternion(0,0,0,0)) as GameObject;
		newItem = itemObject.GetComponent<StoreItem>();
		newItem.setText("Ultra Suit","This suit reflects how awesome you are!\nThanks!");
		newItem.setup(0,"COSTUME_ULTRA_BODY", costumeId++, StoreType.STORE_COSTUMES, this.centerAnchor, this.gameCamera, this.inputHelper, this.camScale);
		newItem.IsHelmet = false;
		newItem.CostumeType = InfoHolder.CostumeType.COSTUME_ULTRA;
		newItem.IsHidden = true;
		this.items.Add(newItem);
		
		itemObject = Instantiate(this.storeItemPrefab,new Vector3(0,0,0),new Quaternion(0,0,0,0)) as GameObject;
		newItem = itemObject.GetComponent<StoreItem>();
		newItem.setText("Space Janitor Helmet","Zeke's trusty helmet. Great for the\nspace janitor on the go.");
		newItem.setup(0,"COSTUME_NORM_HEAD", costumeId++, StoreType.STORE_COSTUMES, this.centerAnchor, this.gameCamera, this.inputHelper, this.camScale);
		newItem.IsHelmet = true;
		newItem.CostumeType = InfoHolder.CostumeType.COSTUME_NORM;
		this.items.Add(newItem);
		
		itemObject = Instantiate(this.storeItemPrefab,new Vector3(0,0,0),new Quaternion(0,0,0,0)) as GameObject;
		newItem = itemObject.GetComponent<StoreItem>();
		newItem.setText("Space Janitor Garb","Zeke's employee issued jumpsuit.");
		newItem.setup(0,"COSTUME_NORM_BODY", costumeId++, StoreType.STORE_COSTUMES, this.centerAnchor, this.gameCamera, this.inputHelper, this.camScale);
		newItem.CostumeType = InfoHolder.CostumeType.COSTUME_NORM;
		this.items.Add(newItem);

		itemObject = Instantiate(this.storeItemPrefab,new Vector3(0,0,0),new Quaternion(0,0,0,0)) as GameObject;
		newItem = itemObject.GetComponent<StoreItem>();
		newItem.setText("Ancient Helmet","A helmet of days gone by.\nThe tag inside reads \"Buzz\".");
		newItem.setup(5000,"COSTUME_ASTRONAUT_HEAD", costumeId++, StoreType.STORE_COSTUMES, this.centerAnchor, this.gameCamera, this.inputHelper, this.camScale);
		newItem.IsHelmet = true;
		newItem.CostumeType = InfoHolder.CostumeType.COSTUME_ASTRONUAT;
		this.items.Add(newItem);
		
		itemObject = Instantiate(this.storeItemPrefab,new Vector3(0,0,0),new Quaternion(0,0,0,0)) as GameObject;
		newItem = itemObject.GetComponent<StoreItem>();
		newItem.setText("Ancient Suit","A suit of ancient technology.\nIt even has a built in bathroom.");
		newItem.setup(5000,"COSTUME_ASTRONAUT_BODY", costumeId++, StoreType.STORE_COSTUMES, this.centerAnchor, this.gameCamera, this.inputHelper, this.camScale);
		newItem.CostumeType = InfoHolder.CostumeType.COSTUME_ASTRONUAT;
		this.items.Add(newItem);
		
		itemObject = Instantiate(this.storeItemPrefab,new Vector3(0,0,0),new Quaternion(0,0,0,0)) as GameObject;
		newItem = itemObject.GetComponent<StoreItem>();
		newItem.setText("Shrouded Mask","This mask will help you sneak around in the shadows.\nBetter hope you can see in the dark.");
		newItem.setup(5000,"COSTUME_NINJA_HEAD", costumeId++, StoreType.STORE_COSTUMES, this.centerAnchor, this.gameCamera, this.inputHelper, this.camScale);
		newItem.IsHelmet = true;
		newItem.CostumeType = InfoHolder.CostumeType.COSTUME_NINJA;
		this.items.Add(newItem);
		
		itemObject = Instantiate(this.storeItemPrefab,new Vector3(0,0,0),new Quaternion(0,0,0,0)) as GameObject;
		newItem = itemObject.GetComponent<StoreItem>();
		newItem.setText("Skin-Tight Suit","This suit allows for some quick and \nagile moves...plus it chafes.");
		newItem.setup(5000,"COSTUME_NINJA_BODY", costumeId++, StoreType.STORE_COSTUMES, this.centerAnchor, this.gameCamera, this.inputHelper, this.camScale);
		newItem.CostumeType = InfoHolder.CostumeType.COSTUME_NINJA;
		this.items.Add(newItem);

		itemObject = Instantiate(this.storeItemPrefab,new Vector3(0,0,0),new Quaternion(0,0,0,0)) as GameObject;
		newItem = itemObject.GetComponent<StoreItem>();
		newItem.setText("10 Gallon Hat","The perfect hat to protect your \nhead from those bright supernovae.");
		newItem.setup(5000,"COSTUME_COWBOY_HEAD", costumeId++, StoreType.STORE_COSTUMES, this.centerAnchor, this.gameCamera, this.inputHelper, this.camScale);
		newItem.IsHelmet = true;
		newItem.CostumeType = InfoHolder.CostumeType.COSTUME_COWBOY;
		this.items.Add(newItem);
		
		itemObject = Instantiate(this.storeItemPrefab,new Vector3(0,0,0),new Quaternion(0,0,0,0)) as GameObject;
		newItem = itemObject.GetComponent<StoreItem>();
		newItem.setText("Wild West Get-Up","The Perfect outfit to wear while \nriding space horses.");
		newItem.setup(5000,"COSTUME_COWBOY_BODY", costumeId++, StoreType.STORE_COSTUMES, this.centerAnchor, this.gameCamera, this.inputHelper, this.camScale);
		newItem.CostumeType = InfoHolder.CostumeType.COSTUME_COWBOY;
		this.items.Add(newItem);
	}
	
	/// <summary>
	/// Builds three warps with ids 0 to 2. Each later warp is linked to the one before it through
	/// setParentItem by index, which holds only when items is empty at the start, as LateUpdate
	/// ensures.
	/// </summary>
	public void setWarps(){
		
		int warpId = 0;
		
		GameObject itemObject = Instantiate(this.storeItemPrefab,new Vector3(0,0,0),new Quaternion(0,0,0,0)) as GameObject;
		StoreItem newItem = itemObject.GetComponent<StoreItem>();
		newItem.setText("Warp Tunnel: Cave","Fast track to the Cave");
		newItem.setup(5000,"BLACK_HOLE", warpId++, StoreType.STORE_WARPS, this.centerAnchor, this.gameCamera, this.inputHelper, this.camScale);
		this.items.Add(newItem);
		
		itemObject = Instantiate(this.storeItemPrefab,new Vector3(0,0,0),new Quaternion(0,0,0,0)) as GameObject;
		newItem = itemObject.GetComponent<StoreItem>();
		newItem.setText("Warp Tunnel: Spaceship","Fast track to the Spaceship");
		newItem.setup(8000,"BLACK_HOLE", warpId++, StoreType.STORE_WARPS, this.centerAnchor, this.gameCamera, this.inputHelper, this.camScale);
		newItem.setParentItem(this.items[0]);
		this.items.Add(newItem);
		
		itemObject = Instantiate(this.storeItemPrefab,new Vector3(0,0,0),new Quaternion(0,0,0,0)) as GameObject;
		newItem = itemObject.GetComponent<StoreItem>();
		newItem.setText("Warp Tunnel: Temple","Fast track to the Temple");
		newItem.setup(12000,"BLACK_HOLE", warpId++, StoreType.STORE_WARPS, this.centerAnchor, this.gameCamera, this.inputHelper, this.camScale);
		newItem.setParentItem(this.items[1]);
		this.items.Add(newItem);
	}

}
