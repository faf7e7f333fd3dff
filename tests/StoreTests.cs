using System.Linq;
using UnityEngine;
using Xunit;

public class StoreTests
{
	static InfoHolder info
	{
		get { return GameObject.Find("infoHolder").GetComponent<InfoHolder>(); }
	}

	/// <summary>A saved best of 30, so the game opens behind the welcome picture; Left highlights
	/// its store button and Return takes it. The saved data is then given coins.</summary>
	static GameManager openStoreFromWelcomePicture(int coins)
	{
		GameManager gm = TestEngine.StartGame(30);
		TestEngine.Do("run 2", "press Left", "press Return", "run 2");
		Assert.Equal("store", EngineHost.LoadedScene);
		info.TotalCoins = coins;
		return gm;
	}

	static StoreItem entry(string name)
	{
		return EngineHost.ActiveObjects().Select(o => o.GetComponent<StoreItem>()).First(i => i != null && i.itemNameText.text == name);
	}

	/// <summary>Opens a section's entry by keyboard: Up to the back button, Down to the entry,
	/// then Return.</summary>
	static StoreItem openByKeys(string name)
	{
		StoreItem[] shown = EngineHost.ActiveObjects().Select(o => o.GetComponent<StoreItem>()).Where(i => i != null)
			.OrderByDescending(i => i.transform.position.y).ToArray();
		StoreItem item = shown.First(i => i.itemNameText.text == name);
		for (int i = 0; i <= shown.Length; i++)
		{
			TestEngine.Do("press Up");
		}
		for (int i = 0; i <= System.Array.IndexOf(shown, item); i++)
		{
			TestEngine.Do("press Down");
		}
		TestEngine.Do("press Return", "run 2");
		Assert.True(item.IsOpen);
		return item;
	}

	static string screen
	{
		get { return Program.ScreenText(); }
	}

	static void paid(System.Action test)
	{
		TrialCheck.SetAnswerForTests(false);
		try
		{
			test();
		}
		finally
		{
			TrialCheck.SetAnswerForTests(true);
		}
	}

	[Fact]
	public void TheWelcomePicturesStoreButtonOpensTheHubAndBackLeavesASectionThenTheStore()
	{
		openStoreFromWelcomePicture(0);
		Assert.Contains("buttons: backButton (STORE_BACK_BUTTON_UP), itemsButton (BUTTON_HEAVY_UP), costumesButton (BUTTON_HEAVY_UP), warpsButton (BUTTON_HEAVY_UP), creditsButton (BUTTON_HEAVY_UP)", screen);
		// Down lands on Items, Right moves to Costumes, Down to Credits, Left to Warps, Up twice to back.
		string[] expected = { "itemsButton (BUTTON_HEAVY_SELECTED_UP)", "costumesButton (BUTTON_HEAVY_SELECTED_UP)", "creditsButton (BUTTON_HEAVY_SELECTED_UP)",
			"warpsButton (BUTTON_HEAVY_SELECTED_UP)", "itemsButton (BUTTON_HEAVY_SELECTED_UP)", "backButton (STORE_BACK_BUTTON_SELECTED_UP)" };
		string[] keys = { "Down", "Right", "Down", "Left", "Up", "Up" };
		for (int i = 0; i < keys.Length; i++)
		{
			TestEngine.Do("press " + keys[i]);
			Assert.Contains(expected[i], screen);
		}

		TestEngine.Do("press Down", "press Right", "press Return", "run 2");
		Assert.Contains("text itemName: Space Janitor Helmet", screen);
		TestEngine.Do("press Escape");
		Assert.Contains("costumesButton", screen);
		TestEngine.Do("click warpsButton", "run 2");
		Assert.Contains("text itemName: Warp Tunnel: Cave", screen);
		TestEngine.Do("click backButton");
		Assert.Contains("itemsButton", screen);
		TestEngine.Do("click backButton", "run 2");
		Assert.Equal("scene", EngineHost.LoadedScene);
		Assert.Contains("pictures: welcomePicWindows", screen);
	}

	/// <summary>The end screen's spend button, a gear item bought by keys and equipped by its
	/// button, back to the end screen of that run, and the next run's start room holds the item.</summary>
	[Fact]
	public void GearBoughtFromTheEndScreenIsSavedAndTheNextRunStartsWithIt()
	{
		GameManager gm = TestEngine.StartGame(30);
		TestEngine.Do("run 2", "press Right", "run 2");
		gm.Distance = 7;
		gm.CoinsCollected = 4;
		gm.killPlayer("lava", false);
		TestEngine.Do("run 2", "click spendButton", "run 2");
		Assert.Equal("store", EngineHost.LoadedScene);
		Assert.Contains("text storeCoinText: 4", screen);
		info.TotalCoins = 1000;
		TestEngine.Do("click itemsButton", "run 2");
		// The rows are laid out downward and keep their depth.
		Assert.All(EngineHost.ActiveObjects().Select(o => o.GetComponent<StoreItem>()).Where(i => i != null), i => Assert.Equal(0f, i.transform.position.z));

		// Too few coins for Power Drill (1000 in the trial's list, with 999).
		info.TotalCoins = 999;
		openByKeys("Power Drill");
		TestEngine.Do("press Down", "press Return", "run 2");
		Assert.False(entry("Power Drill").IsPurchased);
		TestEngine.Do("press Escape", "run 2");
		Assert.False(entry("Power Drill").IsOpen);

		TestEngine.Do("press Up");
		TestEngine.Do("press Return", "run 2");
		StoreItem magnet = entry("Gruby Magnet");
		Assert.True(magnet.IsOpen);
		TestEngine.Do("press Down", "press Return", "run 2");
		Assert.Contains("text storeCoinText: 699", screen);
		Assert.True(magnet.IsPurchased && magnet.IsEquipped);
		Assert.Equal("UNEQUIP", magnet.purchaseButtonText.text);
		TestEngine.Do("click purchaseButton");
		Assert.Equal("EQUIP", magnet.purchaseButtonText.text);
		Assert.Equal(0, PlayerPrefs.GetInt("GAME_ITEMS_7_ACTIVE"));
		TestEngine.Do("click purchaseButton");
		Assert.Equal(1, PlayerPrefs.GetInt("GAME_ITEMS_7_ACTIVE"));

		TestEngine.Do("press Escape", "press Escape", "run 2", "press Escape", "run 2");
		Assert.Equal("scene", EngineHost.LoadedScene);
		Assert.Contains("text endDistanceText: 7m", screen);
		Assert.Contains("text endGrubyText: and 4", screen);
		TestEngine.Do("click playButton", "run 2");
		Assert.Contains(EngineHost.ActiveObjects(), o => o.GetComponent<ItemPickup>() != null && o.GetComponent<ItemPickup>().itemObject.GetComponent<tk2dSprite>().SpriteName == "ITEM_7");

		TestEngine.Restart();
		Assert.True(info.ItemInfo[7].purchased && info.ItemInfo[7].active);
		Assert.Equal(699, info.TotalCoins);
	}

	/// <summary>Advanced and Frequency on the owned Bomb: not bought in trial; paid, bought by
	/// button and by keys, toggled, saved and handed to the next run.</summary>
	[Fact]
	public void UpgradesAreBoughtAndToggledAndTheNextRunHasThem()
	{
		openStoreFromWelcomePicture(5000);
		TestEngine.Do("click itemsButton", "run 2");
		openByKeys("Bomb");
		TestEngine.Do("click purchaseButton 2");
		Assert.False(entry("Bomb").subItems[0].IsPurchased);
		Assert.Equal(5000, info.TotalCoins);

		paid(() =>
		{
			openStoreFromWelcomePicture(5000);
			TestEngine.Do("click itemsButton", "run 2");
			StoreItem bomb = openByKeys("Bomb");
			TestEngine.Do("click purchaseButton 2", "run 1");
			Assert.Contains("text storeCoinText: 3800", screen);
			TestEngine.Do("press Down", "press Down", "press Down", "press Return", "run 2");
			Assert.Contains("text storeCoinText: 2800", screen);
			Assert.Equal("UNEQUIP", bomb.subItems[0].purchaseButtonText.text);
			Assert.Equal("UNEQUIP", bomb.subItems[1].purchaseButtonText.text);
			TestEngine.Do("press Return", "run 2");
			Assert.Equal("EQUIP", bomb.subItems[1].purchaseButtonText.text);
			Assert.Equal(new[] { 1, 1, 1, 0 }, new[] { "ADVANCED_PURCHASED", "FREQUENCY_PURCHASED", "ADVANCED_ACTIVE", "FREQUENCY_ACTIVE" }.Select(k => PlayerPrefs.GetInt("GAME_ITEMS_3_" + k)));

			TestEngine.Do("press Escape", "press Escape", "run 2", "press Escape", "run 2");
			GameManager gm = GameObject.Find("gameManager").GetComponent<GameManager>();
			Assert.True(gm.MapManager.ItemsAdvanced[3]);
			Assert.False(gm.MapManager.ItemsDoubleFreq[3]);
		});
	}

	/// <summary>A head bought by keys takes the old head off and leaves the body; a body bought by
	/// its button; the next run's player and a new start's wear them.</summary>
	[Fact]
	public void CostumesBoughtAndWornDressTheNextRunsPlayer()
	{
		paid(() =>
		{
			openStoreFromWelcomePicture(10000);
			TestEngine.Do("click costumesButton", "run 2");
			openByKeys("Ancient Helmet");
			TestEngine.Do("press Down", "press Return", "run 2");
			Assert.Contains("text storeCoinText: 5000", screen);
			Assert.False(entry("Space Janitor Helmet").IsEquipped);
			Assert.True(entry("Space Janitor Garb").IsEquipped);
			// Pressing the worn head again leaves it on.
			TestEngine.Do("press Return", "run 2", "press Escape", "run 2");
			Assert.True(entry("Ancient Helmet").IsEquipped);
			openByKeys("Ancient Suit");
			TestEngine.Do("click purchaseButton", "run 1");
			Assert.Contains("text storeCoinText: 0", screen);
			Assert.False(entry("Space Janitor Garb").IsEquipped);
			TestEngine.Do("press Escape", "press Escape", "run 2", "press Escape", "run 2");
		});
		GameManager gm = GameObject.Find("gameManager").GetComponent<GameManager>();
		Assert.Equal("playerAstronautHead(Clone)", gm.Player.SpriteControl.playerHeadSpriteObject[0].name);
		Assert.Equal("playerAstronautBody(Clone)", gm.Player.SpriteControl.playerBodySpriteObject[0].name);
		gm = TestEngine.Restart();
		Assert.Equal("playerAstronautHead(Clone)", gm.Player.SpriteControl.playerHeadSpriteObject[0].name);
	}

	/// <summary>Spaceship before Cave is refused; then Cave, Spaceship and Temple in turn. The next
	/// start room has the three shafts; a run dropped into the Cave's, jumping off its wall, warps.</summary>
	[Fact]
	public void WarpTunnelsAreBoughtInTurnAndTheStartRoomsShaftWarpsToTheCave()
	{
		paid(() =>
		{
			openStoreFromWelcomePicture(25000);
			TestEngine.Do("click warpsButton", "run 2");
			openByKeys("Warp Tunnel: Spaceship");
			Assert.Contains("text itemDescription: buy Warp Tunnel: Cave first.", screen);
			TestEngine.Do("press Down", "press Return", "run 2", "press Escape", "run 2");
			Assert.False(entry("Warp Tunnel: Spaceship").IsPurchased);
			foreach (string name in new[] { "Warp Tunnel: Cave", "Warp Tunnel: Spaceship", "Warp Tunnel: Temple" })
			{
				openByKeys(name);
				TestEngine.Do("press Down", "press Return", "run 2", "press Escape", "run 2");
			}
			Assert.Contains("text storeCoinText: 0", screen);
			TestEngine.Do("press Escape", "run 2", "press Escape", "run 2");
		});
		GameManager gm = GameObject.Find("gameManager").GetComponent<GameManager>();
		int[] warpCells = Enumerable.Range(0, 288 * 288).Where(i => gm.Grid[i / 288][i % 288].type == -3).ToArray();
		Assert.Equal(new[] { 2, 3, 4 }, warpCells.Select(i => (int)gm.Grid[i / 288][i % 288].largeTileCol));

		// Right runs along the corridor; Down stops where the floor opens over the Cave's shaft.
		TestEngine.Do("press Right", "run 30");
		Deque<Deque<Tile>> grid = gm.Grid;
		for (int i = 0; i < 100 && !(grid[(int)gm.Player.Pos.x / 24][(int)gm.Player.Pos.y / 24 + 1].type == 0 && gm.Player.Vel.y == 0); i++)
		{
			TestEngine.Do("run 1");
		}
		// It falls into the Cave's shaft, whose black hole draws it in and warps.
		TestEngine.Do("press Down", "run 90");
		Assert.Equal(2, gm.MapManager.CurArea);
	}

	/// <summary>From the hub's Credits button: the credits roll down by themselves and follow a
	/// drag; the two presses of two quick drags unlock the backer costumes, which the store then
	/// shows and a new start keeps.</summary>
	[Fact]
	public void CreditsScrollFollowADragAndADoubleTapUnlocksTheBackerCostumes()
	{
		openStoreFromWelcomePicture(0);
		TestEngine.Do("click creditsButton", "run 30");
		Assert.Equal("creditsScene", EngineHost.LoadedScene);
		Transform camera = GameObject.Find("creditsCamera").transform;
		float rolled = camera.position.y;
		Assert.True(rolled < 0);
		TestEngine.Do("swipe up");
		Assert.True(camera.position.y < rolled - 40);
		Assert.False(info.isKickstarterCostumeUnlocked());
		TestEngine.Do("swipe up");
		Assert.True(info.isKickstarterCostumeUnlocked());

		TestEngine.Do("click creditsBackButton", "run 2", "click costumesButton", "run 2");
		Assert.Contains("text itemName: Ultra Helmet", screen);
		Assert.Contains("text itemName: Ultra Suit", screen);
		TestEngine.Restart();
		Assert.True(info.isKickstarterCostumeUnlocked());
	}

	static string shownNames()
	{
		return string.Join(",", EngineHost.ActiveObjects().Select(o => o.GetComponent<StoreItem>()).Where(i => i != null)
			.OrderByDescending(i => i.transform.position.y).Select(i => i.itemNameText.text));
	}

	static bool canBuy(StoreItem item, int coins)
	{
		info.TotalCoins = coins;
		item.checkCanBuy();
		return item.CanBuy;
	}

	static bool canBuy(StoreSubItem upgrade, int coins)
	{
		info.TotalCoins = coins;
		upgrade.checkCanBuy();
		return upgrade.CanBuy;
	}

	/// <summary>Trial lists Power Drill after Gruby Magnet, paid after Coffee. The exact price
	/// buys (an upgrade's too, a coin less doesn't); an upgrade needs its item, whatever the coins.</summary>
	[Fact]
	public void AnEntryNeedsItsPriceAndAnUpgradeItsItem()
	{
		openStoreFromWelcomePicture(0);
		TestEngine.Do("click itemsButton", "run 2");
		Assert.Equal("Bomb,Spring Shoes,Ice Touch,Gruby Magnet,Power Drill,Gas Tank,Coffee,Skunk Juice,Slow Spice,Block-2-Gruby", shownNames());
		paid(() =>
		{
			openStoreFromWelcomePicture(0);
			TestEngine.Do("click itemsButton", "run 2");
			Assert.Equal("Bomb,Spring Shoes,Ice Touch,Gruby Magnet,Gas Tank,Coffee,Power Drill,Skunk Juice,Slow Spice,Block-2-Gruby", shownNames());
			Assert.True(canBuy(entry("Gruby Magnet"), 300));
			Assert.True(canBuy(entry("Bomb").subItems[1], 1000));
			Assert.False(canBuy(entry("Bomb").subItems[1], 999));
			Assert.False(canBuy(entry("Gas Tank").subItems[0], 99999));
		});
	}
}
