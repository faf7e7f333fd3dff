/*
 * Keeps the player's coin total, store purchases, equipped costumes and session flags in one
 * object that survives scene loads, and mirrors them to PlayerPrefs. ItemInfo holds one store
 * entry's flags and reads or writes them under keys built from its prefName. Loading always
 * rebuilds the default records first and then overwrites them from saved keys. setItemInfo copies
 * a store item's state in and saves everything, while the setStore methods copy saved state back
 * out to store items.
 */
using UnityEngine;

public class ItemInfo
{
	public bool purchased = false;
	public bool active = false;
	public bool advancedPurchased = false;
	public bool frequencyPurchased = false;
	public bool advancedActive = false;
	public bool frequencyActive = false;
	public bool isHidden = false;

	public string prefName;

	/// <summary>
	/// Writes each flag as 1 or 0 under prefName plus a fixed suffix; nothing is flushed until
	/// PlayerPrefs.Save.
	/// </summary>
	public void savePref()
	{
		PlayerPrefs.SetInt(prefName +"_PURCHASED", purchased? 1 : 0);
		PlayerPrefs.SetInt(prefName +"_ACTIVE", active? 1: 0);

		PlayerPrefs.SetInt(prefName +"_ADVANCED_PURCHASED", advancedPurchased? 1 : 0);
		PlayerPrefs.SetInt(prefName +"_FREQUENCY_PURCHASED", frequencyPurchased? 1 : 0);

		PlayerPrefs.SetInt(prefName +"_ADVANCED_ACTIVE", advancedActive? 1: 0);
		PlayerPrefs.SetInt(prefName +"_FREQUENCY_ACTIVE", frequencyActive? 1: 0);

		PlayerPrefs.SetInt(prefName +"_IS_HIDDEN", isHidden? 1 : 0);

	}

	/// <summary>
	/// Only a stored 1 counts as true; a missing key reads as 0 and gives false.
	/// </summary>
	public void loadPref()
	{
		purchased = PlayerPrefs.GetInt (prefName + "_PURCHASED") == 1? true : false;
		active = PlayerPrefs.GetInt (prefName + "_ACTIVE") == 1? true : false;

		advancedPurchased = PlayerPrefs.GetInt (prefName + "_ADVANCED_PURCHASED") == 1? true : false;
		frequencyPurchased = PlayerPrefs.GetInt (prefName + "_FREQUENCY_PURCHASED") == 1? true : false;

		advancedActive = PlayerPrefs.GetInt (prefName + "_ADVANCED_ACTIVE") == 1? true : false;
		frequencyActive = PlayerPrefs.GetInt (prefName + "_FREQUENCY_ACTIVE") == 1? true : false;

		isHidden = PlayerPrefs.GetInt (prefName + "_IS_HIDDEN") == 1? true : false;
	}



}

public class InfoHolder : MonoBehaviour {

	public enum CostumeType
	{
		/// <summary>
		/// Stored as an int under CUR_HEAD and CUR_BODY, so reordering these members changes what
		/// saved values mean.
		/// </summary>
		COSTUME_NORM = 0,
		COSTUME_ASTRONUAT,
		COSTUME_NINJA,
		COSTUME_COWBOY,
		COSTUME_ULTRA,
		COSTUME_WORM
	}

	/// <summary>
	/// When true, loadInfo keeps the defaults even if saved data exists.
	/// </summary>
	bool debugDoNotLoad= false;
	int totalCoins;

	/// <summary>
	/// Fixed sizes: 10 game items, 11 costumes, 3 warps; store IdNum values index these arrays
	/// directly.
	/// </summary>
	ItemInfo[] itemInfo = new ItemInfo[10];

	ItemInfo[] costumeInfo = new ItemInfo[11];

	ItemInfo[] warpInfo = new ItemInfo[3];

	public PlayerSpriteControl playerSpriteControl;

	public int LastDist{ get; set; }
	public int LastCoinsCollected{get; set;}
	public string LastDeathCause{get; set;}

	CostumeType curHeadSprite;
	CostumeType curBodySprite;

	public int TotalCoins
	{
		get{ return totalCoins; }
		set{ totalCoins = value;  }
	}

	public ItemInfo[] ItemInfo
	{
		get{ return itemInfo; }
	}

	public ItemInfo[] CostumeInfo
	{
		get{ return costumeInfo; }
	}

	public ItemInfo[] WarpInfo
	{
		get{ return warpInfo; }
	}

	public CostumeType CurHeadSprite
	{
		get{ return curHeadSprite; }
	}

	public CostumeType CurBodySprite
	{
		get{ return curBodySprite; }
	}


	int itemJustUnlocked;
	public int ItemJustUnlocked
	{
		get{ return itemJustUnlocked; }
		set{ itemJustUnlocked = value; }
	}

	bool showingWelcomePic;
	public bool ShowingWelcomePic
	{
		get{ return showingWelcomePic; }
		set{ showingWelcomePic =value; }
	}

	public bool killAllData; //decided to leave this here for testing purposes on the actual build, to remind us it exists (and to turn it on of forget it's there - we might need it again)
	public bool unlockAll;
	public int startingMoney;


	int numControllers;
	public int NumControllers
	{
		get{ return numControllers;}
		set{ numControllers = value;}
	}

	bool inTrialMode;

	public bool InTrialMode
	{
		get{ return inTrialMode;}
		set{ inTrialMode = value;}
	}

	int numRoundsPlayedThisTime;
	public int NumRoundsPlayedThisTime
	{
		get{ return numRoundsPlayedThisTime;}
		set{ numRoundsPlayedThisTime = value;}
	}

	bool usedKeyboardOrGamepadInStore;
	public bool UsedKeyboardOrGamepadInStore
	{
		get{return usedKeyboardOrGamepadInStore;}
		set{ usedKeyboardOrGamepadInStore = value;}
	}
	
	void Awake()
	{
		// Counts every object tagged infoHolder, so when only one instance is present the count is
		// 1 and it is kept.
		if (GameObject.FindGameObjectsWithTag("infoHolder").Length > 1)
		{
			Destroy(gameObject);
		}
		setup();
		itemJustUnlocked = -1;
		numControllers=0;
		numRoundsPlayedThisTime = 0;

		showingWelcomePic = true;

		usedKeyboardOrGamepadInStore = false;
	}
	
	public void setup()
	{
		// Marks the object to persist across scene loads before loading saved state.
		DontDestroyOnLoad(transform.gameObject);
		loadInfo();
		
		// Deleting prefs happens after loadInfo, so this session still holds the loaded values;
		// the next saveInfo writes them back.
		if(killAllData)
		{
			PlayerPrefs.DeleteAll();
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Costume 0 is bought and shown, then everything is saved.
	/// </summary>
	public void unlockWormHat()
	{
		costumeInfo[0].purchased = true;
		CostumeInfo[0].isHidden = false;
		saveInfo();
	}

	

	public void adjustTotalCoins(int amount)
	{
		totalCoins += amount;
		saveInfo();
	}

	public void setItemInfo(StoreItem storeItem)
	{
		// IdNum picks the slot in whichever array matches StoreId; a StoreId matching none of the
		// three changes nothing but still saves.
		int id = storeItem.IdNum;
		if(storeItem.StoreId == StoreSectionManager.StoreType.STORE_ITEMS)
		{
			itemInfo[id].purchased = storeItem.IsPurchased;
			itemInfo[id].active = storeItem.IsEquipped;
			if(storeItem.subItems.Count > 0)
			{
				// subItems[0] maps to the advanced flags and subItems[1] to the frequency flags.
				itemInfo[id].advancedPurchased = storeItem.subItems[0].IsPurchased;
				itemInfo[id].frequencyPurchased = storeItem.subItems[1].IsPurchased;
				itemInfo[id].advancedActive = storeItem.subItems[0].IsEquipped;
				itemInfo[id].frequencyActive = storeItem.subItems[1].IsEquipped;
			}
		}
		
		if(storeItem.StoreId == StoreSectionManager.StoreType.STORE_COSTUMES)
		{
			costumeInfo[id].purchased = storeItem.IsPurchased;
			costumeInfo[id].active = storeItem.IsEquipped;
			costumeInfo[id].isHidden = storeItem.IsHidden;

			// Only an equipped costume changes the worn sprite; helmets set the head, everything
			// else the body.
			if(storeItem.IsEquipped)
			{
				if(storeItem.IsHelmet)
				{
					curHeadSprite  = storeItem.CostumeType;
				}
				else
				{
					curBodySprite = storeItem.CostumeType;
				}
			}
		}

		if(storeItem.StoreId == StoreSectionManager.StoreType.STORE_WARPS)
		{
			warpInfo[id].purchased = storeItem.IsPurchased;
			warpInfo[id].active = storeItem.IsEquipped;
		}
		
		saveInfo();
	}
	
	
	public void setDefaultValues()
	{
		totalCoins = startingMoney;
		for(int i=0; i<itemInfo.Length; i++)
		{
			// Fresh ItemInfo objects are created here, so prefName is set before any loadPref or
			// savePref can run.
			itemInfo[i] = new ItemInfo();
			itemInfo[i].purchased = false;
			itemInfo[i].active = false;

			itemInfo[i].frequencyPurchased = false;
			itemInfo[i].advancedPurchased = false;

			itemInfo[i].frequencyActive = false;
			itemInfo[i].advancedActive = false;

			itemInfo[i].prefName = "GAME_ITEMS_" + i;

			// Items 1, 3 and 4 start owned and active; every other item starts off.
			if(i == 3 || i == 4 || i == 1)
			{
				itemInfo[i].purchased = true;
				itemInfo[i].active = true;
			}
		}
		
		for(int i=0; i<costumeInfo.Length; i++)
		{
			costumeInfo[i] = new ItemInfo();
			costumeInfo[i].purchased = false;
			costumeInfo[i].active = false;
			costumeInfo[i].prefName = "COSTUMES_" + i;

			// Costumes 3 and 4 start owned and active; costumes 0 to 2 start hidden until
			// unlockWormHat or unlockKickstarterCostume reveals them.
			if(i == 3 || i == 4)
			{
				costumeInfo[i].purchased = true;
				costumeInfo[i].active = true;
			}

			if(i < 3)
			{
				costumeInfo[i].isHidden = true; //kickstarter costumes - hiden to start
			}

		}

		for(int i=0; i<warpInfo.Length; i++)
		{
			warpInfo[i] = new ItemInfo();
			warpInfo[i].purchased = false;
			warpInfo[i].active = false;
			warpInfo[i].prefName = "WARPS_" + i;
		}
	}
	
	public void setStoreGameItems(System.Collections.Generic.List<StoreItem> items)
	{
		for(int i=0; i<items.Count; i++)
		{
			var info = itemInfo[items[i].IdNum];
			items[i].IsPurchased = info.purchased;
			items[i].IsEquipped = info.active;

			// Every store item passed here must have at least two subItems.
			items[i].subItems[0].IsPurchased =  info.advancedPurchased;
			items[i].subItems[0].IsEquipped =  info.advancedActive;
			items[i].subItems[1].IsPurchased =  info.frequencyPurchased;
			items[i].subItems[1].IsEquipped =  info.frequencyActive;

			items[i].updateSprites();
			
		}
	}
	
	public void setStoreCostumes(System.Collections.Generic.List<StoreItem> items)
	{
		for(int i=0; i<items.Count; i++)
		{
			var info = costumeInfo[items[i].IdNum];
			items[i].IsPurchased = info.purchased;
			items[i].IsEquipped = info.active;
			items[i].IsHidden = info.isHidden;
			items[i].updateSprites();
		}
		

	}

	public void setStoreWarps(System.Collections.Generic.List<StoreItem> items)
	{
		for(int i=0; i<items.Count; i++)
		{
			var info = warpInfo[items[i].IdNum];
			items[i].IsPurchased = info.purchased;
			items[i].IsEquipped = info.active;
			items[i].updateSprites();
		}
	}

	public void unlockKickstarterCostume()
	{
		costumeInfo[1].purchased = true;
		costumeInfo[1].isHidden = false;
		
		costumeInfo[2].purchased = true;
		costumeInfo[2].isHidden = false;
		
		saveInfo();
	}

	/// <summary>
	/// Only costume 1 is checked; unlockKickstarterCostume reveals 1 and 2 together.
	/// </summary>
	public bool isKickstarterCostumeUnlocked()
	{
		return !(costumeInfo[1].isHidden);
	}

	public void saveInfo()
	{
		// With saves turned off, nothing is written, not even the coin total.
		if(GameManager.turnOffSaves)
		{
			return; 
		}

		PlayerPrefs.SetInt("TOTAL_COINS", totalCoins);
		
		
		for(int i=0; i<itemInfo.Length; i++)
		{
			itemInfo[i].savePref();
		}
		
		
		for(int i=0; i<costumeInfo.Length; i++)
		{
			costumeInfo[i].savePref();
		}

		PlayerPrefs.SetInt("CUR_HEAD", (int)curHeadSprite);
		PlayerPrefs.SetInt("CUR_BODY", (int)curBodySprite);

		for(int i=0; i<warpInfo.Length; i++)
		{
			warpInfo[i].savePref();
		}
		
		// Flushes all the values set above to storage.
		PlayerPrefs.Save();
	}
	
	

	public void loadInfo()
	{
		
			// Defaults come first on every load, giving each record a prefName and covering keys
			// that were never saved.
			setDefaultValues();

		if(GameManager.turnOffSaves)
		{
			return; 
		}

		// TOTAL_COINS is written by every saveInfo, so its presence marks that a save has
		// happened; otherwise the defaults stay.
		if(PlayerPrefs.HasKey("TOTAL_COINS") && !debugDoNotLoad)
		{
			totalCoins = PlayerPrefs.GetInt("TOTAL_COINS", 0);
			
			
			for(int i=0; i<itemInfo.Length; i++)
			{
				itemInfo[i].loadPref();
			}
			
			
			for(int i=0; i<costumeInfo.Length; i++)
			{
				costumeInfo[i].loadPref();
			}
			
			// Falls back to 0 (COSTUME_NORM) when no head or body was stored.
			curHeadSprite = (CostumeType) PlayerPrefs.GetInt("CUR_HEAD", 0);
			curBodySprite = (CostumeType) PlayerPrefs.GetInt("CUR_BODY", 0);

			for(int i=0; i<warpInfo.Length; i++)
			{
				warpInfo[i].loadPref();
			}
			
		}
	}
}
