/*
 * One collapsible row in a store list, with its price, description, purchase/equip button and
 * optional "Advanced" and "Frequency" sub-items. setup must run first: it looks up the shared
 * InfoHolder (coins, trial mode, saved item info) and SoundManager, then lays the row out from the
 * screen width. open and close grow and shrink the box, and show or hide the extra content. Button
 * presses only raise flags, which other code reads through the properties and then answers with
 * purchase or toggleEquip. updateSprites rebuilds every visual from the purchased, equipped,
 * canBuy and trial flags after each change.
 */
using System.Collections.Generic;
using UnityEngine;

public class StoreItem : MonoBehaviour {
	public tk2dSlicedSprite box;
	float camScale;
	public tk2dSprite itemSprite;
	public GameObject checkMarkObject;
	public tk2dTextMesh itemNameText;
	public GameObject priceTagObject;
	public tk2dTextMesh priceText;
	public tk2dTextMesh itemDescriptionText;
	public GameObject hiddenStuff;
	public tk2dButton purchaseButton;
	public tk2dTextMesh purchaseButtonText;
	public Color fullCol;
	public Color fadeCol;
	int idNum;
	StoreSectionManager.StoreType storeId;
	int price;
	bool isPurchased;
	bool purchaseButtonJustPressed;
	bool canBuy;
	StoreItem requiredParent;
	string origDescription;
	bool isEquipped;
	bool isHelmet;
	public List<StoreSubItem> subItems = new List<StoreSubItem>();
	List<GameObject> subItemMarkers = new List<GameObject>();
	InfoHolder.CostumeType costumeType;
	/// <summary>
	/// Box heights in world units; each addSubItems call adds 240 to openH, so one call gives 224 +
	/// 240 = 464.
	/// </summary>
	float closedH = 112;
	float openH = 224;
	InfoHolder infoHolder;
	bool isOpen;
	bool subItemPurchaseButtonPressed;
	bool isHidden;
	bool bounceToTop;
	public SoundManager SM;
	InputHelper inputHelper;
	/// <summary>
	/// While open: 0 is the whole row frame, 1 is the purchase button, and i + 2 is sub-item i.
	/// </summary>
	int gamepadSelection;
	public tk2dSlicedSprite frameSprite;
	int frameNormalSpriteID;
	int frameSelectedSpriteID;
	bool gamepadDone;
	public GameObject gamepadSelectionFrame;
	bool resetGamePadSelection;
	public GameObject trialModeText;
	bool isTrialDisabled;
	public float trialFade;

	public void setup(int _price, string spriteName, int _idNum, StoreSectionManager.StoreType _storeId, GameObject centerAnchor, Camera thisCam, InputHelper _inputHelper, float _camScale) {
		// GameObject.Find returns null when no object has that name, and GetComponent on it then
		// throws, so both scene objects must exist before setup.
		infoHolder = GameObject.Find("infoHolder").GetComponent<InfoHolder>();
		SM = GameObject.Find("audioPlayer").GetComponent<SoundManager>();
		inputHelper = _inputHelper;
		camScale = _camScale;
		idNum = _idNum;
		storeId = _storeId;
		price = _price;
		// The label is written only here; setting Price later leaves this text unchanged.
		priceText.text = price.ToString();
		priceText.Commit();
		isOpen = false;
		purchaseButtonJustPressed = false;
		canBuy = true;
		isPurchased = false;
		isEquipped = false;
		requiredParent = null;
		isHidden = false;
		isHelmet = false;
		itemSprite.spriteId = itemSprite.GetSpriteIdByName(spriteName);

		float edgeBuf = 36;
		// Row width is the scaled screen width minus a 36-unit margin, e.g. 800 * 1 - 36 = 764.
		box.dimensions = new Vector2((Screen.width * camScale) - edgeBuf, closedH);

		//position sub elements
		transform.position = new Vector3(centerAnchor.transform.position.x, transform.position.y, transform.position.z);
		// With the row centred at x = 0 and a width of 764, leftPoint is -382, so the sprite lands
		// at -322, the check mark at -292 and the name at -232.
		float leftPoint = transform.position.x - (box.dimensions.x/2.0f);
		itemSprite.transform.position = new Vector3(leftPoint + 60, itemSprite.transform.position.y, itemSprite.transform.position.z);
		checkMarkObject.transform.position = new Vector3(leftPoint + 90, checkMarkObject.transform.position.y, checkMarkObject.transform.position.z);
		itemNameText.transform.position = new Vector3(leftPoint + 150, itemNameText.transform.position.y, itemNameText.transform.position.z);
		
		float rightPoint = transform.position.x + (box.dimensions.x/2.0f);
		priceTagObject.transform.position = new Vector3(rightPoint - 40, priceTagObject.transform.position.y, priceTagObject.transform.position.z);
		itemDescriptionText.transform.position = new Vector3(itemNameText.transform.position.x, itemDescriptionText.transform.position.y, itemDescriptionText.transform.position.z);
	
		purchaseButton.transform.position = new Vector3(rightPoint - 100, purchaseButton.transform.position.y, purchaseButton.transform.position.z);
		// The gamepad frame sits one unit nearer the camera than the button so that it draws on
		// top.
		gamepadSelectionFrame.transform.position = purchaseButton.transform.position + new Vector3(0,0,-1);

		purchaseButton.viewCamera = thisCam;
		if(purchaseButton.viewCamera == null)
			{
			}
		frameNormalSpriteID = frameSprite.GetSpriteIdByName("STORE_ITEM_BORDER");
		frameSelectedSpriteID = frameSprite.GetSpriteIdByName("STORE_ITEM_SELECTED_BORDER");
		resetGamePadSelection = false;
		// isOpen is false here, so only colours, the check mark, the price tag and the label are
		// set; button sprites are left for open().
		updateSprites();
	}

	/// <summary>
	/// Input is read only while the row is open; inputHelper.update() must run before the Tapped
	/// flags are checked each frame.
	/// </summary>
	void Update(){
		if(isOpen){
			inputHelper.update();
			//up and down move the selection
			if(inputHelper.TappedDown){
				setGamepadSelection(gamepadSelection + 1);
			}
			if(inputHelper.TappedUp){
				setGamepadSelection(gamepadSelection - 1);
			}
			if(inputHelper.TappedCancel){
				close();
			}
			// Moving up from the frame (to -1) closes the row, as does any value above
			// subItems.Count + 2.
			if(gamepadSelection <=-1 || gamepadSelection > subItems.Count + 2){
				close();
			}
			if(inputHelper.TappedConfirm){
				// Confirm on the frame, or on a slot at or past subItems.Count + 2, closes the row
				// instead of buying.
				if(gamepadSelection <=0 || gamepadSelection >= subItems.Count + 2){
				close();
				}
			}
			// This still runs after a close above in the same frame, but no branch matches 0 or
			// the out-of-range slots.
			if(inputHelper.TappedConfirm && gamepadSelection > 0){
				if(gamepadSelection == 1){
					purchaseButtonPressed();
				}
				for(int i=0; i<subItems.Count; i++){
					if(gamepadSelection == i+2){
						subItems[i].purchaseButtonPressed();
					}
				}
			}
		}
	}

	public void setText(string name, string description){
		itemNameText.text = name;
		itemNameText.Commit();
		// Kept so open() can restore it after swapping in the "buy ... first" hint.
		origDescription = description;
		itemDescriptionText.text = description;
		itemDescriptionText.Commit();
	}
	public void setParentItem(StoreItem _requiredParent){
		requiredParent = _requiredParent;
	}
	/// <summary>
	/// Sub-items hang 190 below the row top and 120 apart, using the unrounded Y. With newY 500 and
	/// a closed box, the return is 500 - 112 + 2 = 390, so the next row overlaps this one by 2
	/// units.
	/// </summary>
	public float setY(float newY){
		transform.position = new Vector3(transform.position.x, Mathf.Round(newY), transform.position.z);
		for(int i = 0; i < subItems.Count; i++){
			subItems[i].setY(newY - 190 - (120*i)); //WEIRD since the parent element is no longer the top-left;
		}
		return Mathf.Round(newY) - box.dimensions.y + 2; //returns the new Y pos for next time
	}
	public void open(){
		isOpen = true;
		box.dimensions = new Vector2(box.dimensions.x, openH);
		hiddenStuff.SetActive(true);
		// Trial-locked items open with the name and description faded to trialFade alpha.
		if(isTrialDisabled && infoHolder.InTrialMode){
			trialModeText.SetActive(true);
			itemDescriptionText.color = new Color(1,1,1,trialFade);
			itemNameText.color = new Color(1,1,1,trialFade);
		}else{
		itemDescriptionText.color = new Color(1,1,1,1);
		itemNameText.color = new Color(1,1,1,1);
		}
		for(int i=0; i<subItems.Count; i++){
			subItems[i].gameObject.SetActive(true);
		}
		// Buy states are refreshed on each open because coins or parent purchases may have changed
		// while the row was closed.
		checkCanBuy();
		for(int i=0; i<subItems.Count; i++){
			subItems[i].checkCanBuy();
		}
		if(requiredParent != null){
			if(requiredParent.IsPurchased){
				itemDescriptionText.text = origDescription;
			}else{
				// Until the parent item is owned, the description names it as a prerequisite.
				itemDescriptionText.text = "buy " + requiredParent.itemNameText.text + " first.";
			}
			itemDescriptionText.Commit();
		}
		SM.playClick(1);
		//gamepad selection stuff
		gamepadSelection = 0;
		gamepadSelectionFrame.SetActive(false);

		//disable all subitem gamepad selection frames
		for(int i = 0; i < subItems.Count; ++i){
			subItems[i].gamepadSelectionFrame.SetActive(false);
		}
		updateSprites();

		// Cleared while open and set in close(); other code reads it through GamepadDone.
		gamepadDone = false;
	}
	public void close(){
		isOpen = false;
		box.dimensions = new Vector2(box.dimensions.x, closedH);
		hiddenStuff.SetActive(false);
		trialModeText.SetActive(false);
		for(int i=0; i<subItems.Count; i++){
			subItems[i].gameObject.SetActive(false);
		}
		SM.playClick(4);
		// Restores full alpha after the trial fade. The item sprite is set to fullCol here even
		// though updateSprites would fade it.
		if(isTrialDisabled && infoHolder.InTrialMode){
			itemDescriptionText.color = new Color(1,1,1,1);
			itemNameText.color = new Color(1,1,1,1);
			itemSprite.color = fullCol;
		}
		gamepadDone = true;
	}
	/// <summary>
	/// transform.position.y is the row's top edge. With the top at 500 and a closed box, a touch
	/// counts only for 388 &lt; y &lt; 500 (strict bounds).
	/// </summary>
	public bool isInside(float touchY){
		return touchY < transform.position.y && touchY > gameObject.transform.position.y - box.dimensions.y;
	}

	public void updateSprites(){
		if(isOpen){
			// && binds tighter than ||. The button is disabled when trial-locked, or when the item
			// is neither affordable nor owned. The next branch also disables it for an equipped
			// costume.
			if(isTrialDisabled && infoHolder.InTrialMode || !canBuy && !isPurchased){
				purchaseButton.buttonUpSprite = "STORE_EQUIP_BUTTON_DISABLED";
				purchaseButton.buttonPressedSprite = "STORE_EQUIP_BUTTON_DISABLED";
				purchaseButton.buttonDownSprite = "STORE_EQUIP_BUTTON_DISABLED";
			}else if(isPurchased && isEquipped && storeId == StoreSectionManager.StoreType.STORE_COSTUMES){
				purchaseButton.buttonUpSprite = "STORE_EQUIP_BUTTON_DISABLED";
				purchaseButton.buttonPressedSprite = "STORE_EQUIP_BUTTON_DISABLED";
				purchaseButton.buttonDownSprite = "STORE_EQUIP_BUTTON_DISABLED";
			}else{
				purchaseButton.buttonUpSprite = "STORE_EQUIP_BUTTON_UP";
				purchaseButton.buttonPressedSprite = "STORE_EQUIP_BUTTON_DOWN";
				purchaseButton.buttonDownSprite = "STORE_EQUIP_BUTTON_DOWN";
			}
			purchaseButton.refresh();
		}

		// Faded when owned but not equipped, or when trial-locked.
		if(isPurchased && !isEquipped || isTrialDisabled && infoHolder.InTrialMode){
			itemSprite.color = fadeCol;
		}else{
			itemSprite.color = fullCol;
		}

		if(isPurchased && isEquipped){
			checkMarkObject.SetActive(true);
		}else{
			checkMarkObject.SetActive(false);
		}
		if(isPurchased){
			priceTagObject.SetActive(false);
		}else{
			priceTagObject.SetActive(true);
		}

		// Unowned shows BUY; owned shows EQUIP or UNEQUIP by current state.
		string buttonTxt = "BUY";
		if(isPurchased){
			if(isEquipped){
				buttonTxt = "UNEQUIP";
			}else{
				buttonTxt = "EQUIP";
			}
		}
		purchaseButtonText.text = buttonTxt;
		if(!isPurchased && !canBuy || isTrialDisabled && infoHolder.InTrialMode){
			purchaseButtonText.color = fadeCol;
		}else{
			purchaseButtonText.color = fullCol;
		}
		purchaseButtonText.Commit();

		// subItemMarkers runs parallel to subItems by index; addSubItems appends both lists in the
		// same order.
		for(int i=0; i<subItems.Count; i++){
			subItems[i].updateSprites();
			subItemMarkers[i].SetActive(subItems[i].IsEquipped);
		}
	}
	/// <summary>
	/// Only flags the press; the buying or equipping happens in whatever code polls
	/// PurchaseButtonJustPressed.
	/// </summary>
	public void purchaseButtonPressed(){
		resetGamePadSelection = true;
		purchaseButtonJustPressed = true;
	}
	public void subItemButtonPressed(){
		subItemPurchaseButtonPressed = true;
	}
	public void checkCanBuy(){
		// Example: with 50 coins and a price of 60, canBuy is false. Owning the item or being
		// trial-locked also gives false, and an unowned parent overrides everything below.
		canBuy = !isPurchased && infoHolder.TotalCoins >= price && !(isTrialDisabled && infoHolder.InTrialMode);
		if(requiredParent != null && !requiredParent.IsPurchased){
			canBuy = false;
		}
	}
	public void purchase(){
		// Buying equips the item at once; setItemInfo records this state before the price is
		// deducted.
		canBuy = false;
		isPurchased = true;
		isEquipped = true;
		infoHolder.setItemInfo(this);
		infoHolder.adjustTotalCoins(-price);
		// Sub-items recheck whether they can be bought once the parent is owned.
		for(int i=0; i<subItems.Count; i++){
			subItems[i].checkCanBuy();
		}
		if(storeId == StoreSectionManager.StoreType.STORE_ITEMS){
			// Only the items store reports the id of a new unlock.
			infoHolder.ItemJustUnlocked = idNum;
		}
		SM.playPurchase();
		updateSprites();
	}
	public void toggleEquip(){
		isEquipped = !isEquipped;
		updateSprites();
		infoHolder.setItemInfo(this);
		if(isEquipped){
			SM.playClick(1);
		}else{
			SM.playClick(4);
		}
	}

	public void addSubItems(int advPrice, int freqPrice, string advText, GameObject subItemPrefab, GameObject centerAnchor, Camera thisCam){
		// Each call adds the Advanced/Frequency pair and 240 units of open height.
		openH += 240;

		GameObject advancedObject = Instantiate(subItemPrefab,new Vector3(0,0,0),new Quaternion(0,0,0,0)) as GameObject;
		StoreSubItem advanced = advancedObject.GetComponent<StoreSubItem>();
		advanced.setText("Advanced", advText);
		advanced.setup(advPrice, true, centerAnchor, thisCam, box.dimensions, this);
		advancedObject.SetActive(false);
		// A copy of the sub-item's sprite becomes a small marker on the row icon. It is offset 30
		// right and 20 up, and pulled 0.5 toward the camera.
		GameObject advancedMarkerObject = Instantiate(advanced.itemSprite.gameObject,new Vector3(0,0,0),new Quaternion(0,0,0,0)) as GameObject;
		advancedMarkerObject.transform.parent = this.gameObject.transform;
		advancedMarkerObject.transform.position = itemSprite.transform.position + new Vector3(30, 20, -0.5f);

		GameObject frequencyObject = Instantiate(subItemPrefab,new Vector3(0,0,0),new Quaternion(0,0,0,0)) as GameObject;
		StoreSubItem frequency = frequencyObject.GetComponent<StoreSubItem>();
		frequency.setText("Frequency", "Twice as likely to appear.");
		frequency.setup(freqPrice, false, centerAnchor, thisCam, box.dimensions, this);
		frequencyObject.SetActive(false);
		GameObject frequencyMarkerObject = Instantiate(frequency.itemSprite.gameObject,new Vector3(0,0,0),new Quaternion(0,0,0,0)) as GameObject;
		frequencyMarkerObject.transform.parent = this.gameObject.transform;
		// The Frequency marker mirrors it 30 to the left.
		frequencyMarkerObject.transform.position = itemSprite.transform.position + new Vector3(-30, 20, -0.5f);
	
		subItemMarkers.Add(advancedMarkerObject);
		subItemMarkers.Add(frequencyMarkerObject);
		subItems.Add(advanced);
		subItems.Add(frequency);

		updateSprites();
	}

	/// <summary>
	/// Handles at most one pressed sub-item per call and clears its flag. It buys if affordable,
	/// toggles if owned, and otherwise does nothing.
	/// </summary>
	public void checkSubItemPurchase(){
		for(int i=0; i<subItems.Count; i++){
			if(subItems[i].PurchaseButtonJustPressed){
				subItems[i].PurchaseButtonJustPressed = false;
				if(subItems[i].CanBuy){
					subItems[i].purchase();
				}else if(subItems[i].IsPurchased){
					subItems[i].toggleEquip();
				}
				break;
			}
		}
		updateSprites();
	}

	public void setSelectionIcon(bool showSelected){
		//swaps between selected and normal sprites!
		// IF SELECTED move up a little bit in z so it's front and center property
		int newSpriteID = showSelected ? frameSelectedSpriteID : frameNormalSpriteID;
		// Sprite and depth change only on a real switch. Selected frames move to local z -2, in
		// front of the row.
		if(frameSprite.spriteId != newSpriteID){
			frameSprite.spriteId = newSpriteID;
			float newLocalZ = showSelected ? -2 : 0;
			frameSprite.transform.localPosition = new Vector3(0,0,newLocalZ);
		}
	}

	public void setGamepadSelection(int newVal){
		gamepadSelection = newVal;
		gamepadSelectionFrame.SetActive(newVal == 1);
		for(int i = 0; i < subItems.Count; ++i){
			subItems[i].gamepadSelectionFrame.SetActive(newVal == (i + 2));
		}

		//if neither the purchase button nor a sub item is selected show the selected sprite for the frame sprite
		bool selectFrameSelected = newVal <=0 || newVal >= (subItems.Count + 2);
		setSelectionIcon(selectFrameSelected);

		// The click sounds on every move, including one that then closes the row in Update.
		SM.playClick(2);
	}

	/// <summary>
	/// The setter changes neither the price label nor canBuy; call checkCanBuy afterwards.
	/// </summary>
	public int Price {
		get {return price;}
		set {price = value;}
	}
	public bool IsOpen {
		get {return isOpen;}
		set {isOpen = value;}
	}
	public bool PurchaseButtonJustPressed {
		get {return purchaseButtonJustPressed;}
		set {purchaseButtonJustPressed = value;}
	}
	public bool CanBuy {
		get {return canBuy;}
		set {canBuy = value;}
	}
	public bool IsPurchased {
		get {return isPurchased;}
		set {isPurchased = value;}
	}
	public bool IsEquipped {
		get {return isEquipped;}
		set {isEquipped = value;}
	}
	public bool SubItemPurchaseButtonPressed {
		get {return subItemPurchaseButtonPressed;}
		set {subItemPurchaseButtonPressed = value;}
	}
	public int IdNum {
		get {return idNum;}
		set {idNum = value;}
	}
	public bool IsHelmet {
		get {return isHelmet;}
		set {isHelmet = value;}
	}
	public InfoHolder.CostumeType CostumeType {
		get {return costumeType;}
		set {costumeType = value;}
	}
	public StoreSectionManager.StoreType StoreId {
		get {return storeId;}
		set {storeId = value;}
	}
	public bool IsHidden {
		get {return isHidden;}
		set {isHidden = value;}
	}
	public bool BounceToTop {
		get {return bounceToTop;}
		set {bounceToTop = value;}
	}
	public bool GamepadDone {
		get {return gamepadDone;}
		set {gamepadDone = value;}
	}
	public bool ResetGamePadSelection {
		get {return resetGamePadSelection;}
		set {resetGamePadSelection = value;}
	}
	public bool IsTrialDisabled {
		get {return isTrialDisabled;}
		set {isTrialDisabled = value;}
	}
}
