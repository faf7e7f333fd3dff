/*
 * Builds the three scenes in code: the objects, components, inspector values, tags and button
 * targets that the game scripts look up. Register gives EngineHost one builder per scene name, so
 * it has to run before the first LoadScene. Each builder calls begin first, which empties the
 * prefab set and makes the two shared objects if they are missing. It then creates objects through
 * the obj, prefab, sprite, text and button helpers. A child made under a prefab is itself made as
 * a prefab, and screens that start hidden are filled in first and deactivated last.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The three scenes as the engine would load them from its scene files: the objects the scripts
/// find by name, their components, every inspector field, tags, objects that start inactive,
/// prefabs and the buttons' click targets. Art and sound are missing, so pictures, fonts and
/// sounds are named blank placeholders. GUI cameras show 0..width by 0..height, origin bottom left.
/// </summary>
public static class Scenes
{
	/// <summary>GameManager.allowDebugCommands in the game scene.</summary>
	public static bool AllowDebugCommands;

	/// <summary>
	/// Holds every object made by prefab() during the current build, and obj() checks it so that
	/// children of a prefab are also made as prefabs. begin() empties it, so it never holds prefabs
	/// from an earlier scene build.
	/// </summary>
	static readonly HashSet<GameObject> prefabs = new HashSet<GameObject>();

	/// <summary>
	/// The names are the ones passed to EngineHost.LoadScene; Program loads "scene" right after
	/// this call, so registration has to come first.
	/// </summary>
	public static void Register()
	{
		EngineHost.RegisterScene("scene", buildGame);
		EngineHost.RegisterScene("store", buildStore);
		EngineHost.RegisterScene("creditsScene", buildCredits);
	}

	// ---- scene "scene" ----

	static void buildGame()
	{
		// begin has to run before any object is made: it clears the prefab set left by a previous
		// build and creates infoHolder and audioPlayer when they are absent.
		begin();
		// The screen size is read once, so every position below uses the size at build time.
		float w = Screen.width, h = Screen.height;
		GameObject gmObj = obj("gameManager");
		GameManager gm = gmObj.AddComponent<GameManager>();
		gm.inputHelper = gmObj.AddComponent<InputHelper>();
		gm.usingWorm = true;
		gm.allowDebugCommands = AllowDebugCommands;

		gm.gameCamera = obj("gameCamera");
		gm.gameCamera.AddComponent<tk2dCamera>();
		// The GUI camera sits at the screen's centre, so the anchors below are offsets of half the
		// screen from it: on an 800×600 screen, AnchorUpperLeftGUI is (-400, 300) from a camera at
		// (400, 300), which is the top-left corner when the origin is bottom left.
		GameObject gui = obj("cameraGUI", null, w / 2, h / 2);
		gui.AddComponent<tk2dCamera>();
		GameObject center = obj("AnchorCenterGUI", gui);
		GameObject upperLeft = obj("AnchorUpperLeftGUI", gui, -w / 2, h / 2);
		GameObject upperRight = obj("AnchorUpperRightGUI", gui, w / 2, h / 2);
		GameObject middleLeft = obj("AnchorMiddleLeftGUI", gui, -w / 2, 0);
		GameObject middleRight = obj("AnchorMiddleRightGUI", gui, w / 2, 0);
		GameObject lowerCenter = obj("AnchorLowerCenterGUI", gui, 0, -h / 2);
		gm.hudAnchorLeft = upperLeft;
		// Relative to the GUI camera, this is 140 pixels in from the right edge and 40 down from
		// the top.
		gm.hudItemAnchor = obj("hudItemAnchor", gui, w / 2 - 140, h / 2 - 40);
		// The anchor sits a quarter of the screen height above the centre: 150 pixels on a
		// 600-high screen.
		gm.deathTextAnchor = obj("deathTextAnchor", gui, 0, h / 4);
		gm.coinSpriteHolder = obj("coinSprites");
		obj("playerSprites");
		GameObject wormSprites = obj("wormSprites");
		WormSpriteControl worm = wormSprites.AddComponent<WormSpriteControl>();
		worm.headSprite = sprite(obj("wormHead", wormSprites));
		// The worm's head is a live child of wormSprites, while each body segment comes from this
		// prefab with its own sprite.
		worm.bodySpritePrefab = prefab("wormBody");
		sprite(worm.bodySpritePrefab);

		// The textures carry only a name and a size and have no pixels.
		gm.welcomePicWindows = texture("welcomePicWindows", 640, 480);
		gm.welcomePicMobile = texture("welcomePicMobile", 640, 480);
		gm.darkRoomPic = texture("darkRoomPic", 256, 256);

		// Prefabs.
		GameObject gameSprite = prefab("gameSprite");
		gameSprite.AddComponent<GameSprite>().sprite = sprite(gameSprite);
		gm.itemFlashPrefab = prefab("itemFlash");
		ItemFlash flash = gm.itemFlashPrefab.AddComponent<ItemFlash>();
		// Both auras are made with the prefab as parent, so obj makes them prefabs as well.
		flash.auraStill = spriteObj("auraStill", gm.itemFlashPrefab);
		flash.auraMoving = spriteObj("auraMoving", gm.itemFlashPrefab);
		gm.introTextPrefab = prefab("introText");
		gm.introTextPrefab.tag = "introText";
		IntroTextScript intro = gm.introTextPrefab.AddComponent<IntroTextScript>();
		intro.textMesh = gm.introTextPrefab.AddComponent<tk2dTextMesh>();
		intro.highScoreFont = new tk2dFontData { name = "highScoreFont" };
		gm.confettiPrefab = prefab("confetti");
		gm.confettiPrefab.AddComponent<Confetti>();
		gm.deathTextPrefab = prefab("deathText");
		DeathText death = gm.deathTextPrefab.AddComponent<DeathText>();
		death.sprite = sprite(gm.deathTextPrefab);
		// These values configure DeathText's slam: it runs for a quarter second, with curve 2,
		// scaling from 3 down to 1.
		death.slamTime = 0.25f;
		death.curve = 2;
		death.startScale = 3;
		death.endScale = 1;
		gm.missionNotificationBoxPrefab = prefab("missionNotificationBox");
		MissionCompleteNotification note = gm.missionNotificationBoxPrefab.AddComponent<MissionCompleteNotification>();
		note.nameText = text("missionDoneText", gm.missionNotificationBoxPrefab);
		// The icon sits 200 pixels left of the prefab's origin, and the notification is placed
		// with the offset given next.
		note.iconSprite = sprite(obj("missionDoneIcon", gm.missionNotificationBoxPrefab, -200));
		note.offset = new Vector3(0, 250, -30);
		gm.escapePodPrefab = prefab("escapePod");
		sprite(gm.escapePodPrefab, "ESCAPE_POD");
		EscapePod pod = gm.escapePodPrefab.AddComponent<EscapePod>();
		pod.doorSprite = spriteObj("door", gm.escapePodPrefab, -20);
		pod.flame1 = spriteObj("flame1", gm.escapePodPrefab, -15, -60);
		pod.flame2 = spriteObj("flame2", gm.escapePodPrefab, 15, -60);
		// The escape pod's flames start inactive; only the door is visible on a fresh pod.
		pod.flame1.SetActive(false);
		pod.flame2.SetActive(false);
		pod.doorCloseTime = 1;
		pod.liftOffSpeed = 200;
		pod.shake = 2;
		pod.endTime = 3;
		gm.freeCoinPrefab = prefab("freeCoin");
		sprite(gm.freeCoinPrefab, "COIN_0");
		gm.controllerNotificationPopUpPrefab = prefab("controllerNotificationPopUp");
		sprite(gm.controllerNotificationPopUpPrefab, "CONTROLLER_POPUP");
		// Each costume name is joined into a prefab name, so "player" + "Cowboy" + "Body" gives
		// "playerCowboyBody". Index i in bodies and heads follows this order, and the field
		// assignments below rely on that order.
		string[] costumes = { "Norm", "Astronaut", "Cowboy", "Ninja", "Ultra" };
		GameObject[] bodies = new GameObject[5], heads = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			bodies[i] = prefab("player" + costumes[i] + "Body");
			sprite(bodies[i]);
			heads[i] = prefab("player" + costumes[i] + "Head");
			sprite(heads[i]);
		}
		gm.playerNormBodySpriteObject = bodies[0];
		gm.playerNormHeadSpriteObject = heads[0];
		gm.playerAstronautBodySpriteObject = bodies[1];
		gm.playerAstronautHeadSpriteObject = heads[1];
		gm.playerCowboyBodySpriteObject = bodies[2];
		gm.playerCowboyHeadSpriteObject = heads[2];
		gm.playerNinjaBodySpriteObject = bodies[3];
		gm.playerNinjaHeadSpriteObject = heads[3];
		gm.playerUltraBodySpriteObject = bodies[4];
		gm.playerUltraHeadSpriteObject = heads[4];
		gm.playerWormHeadSpriteObject = prefab("playerWormHead");
		sprite(gm.playerWormHeadSpriteObject);

		// Sprite manager and its prefabs.
		GameObject smObj = obj("spriteManager");
		SpriteManager sm = smObj.AddComponent<SpriteManager>();
		gm.spriteManager = sm;
		sm.gameSpritePrefab = gameSprite;
		// The sprite manager starts with 500 tiles of 24 pixels each.
		sm.numStartingTiles = 500;
		sm.spriteTilePrefab = prefab("spriteTile");
		sprite(sm.spriteTilePrefab);
		sm.spriteTilePrefab.AddComponent<SpriteTileScript>().tileSize = 24;
		sm.itemPickupPrefab = prefab("itemPickup");
		sm.itemPickupPrefab.tag = "itemPickup";
		ItemPickup pickup = sm.itemPickupPrefab.AddComponent<ItemPickup>();
		pickup.aura0Object = spriteObj("aura0", sm.itemPickupPrefab);
		pickup.aura1Object = spriteObj("aura1", sm.itemPickupPrefab);
		pickup.itemObject = spriteObj("item", sm.itemPickupPrefab);
		pickup.advancedMarkerObject = spriteObj("advancedMarker", sm.itemPickupPrefab, 20, -20);
		pickup.advancedMarkerObject.SetActive(false);
		sm.bedrockColPrefab = new GameObject[6];
		// Index i gets frame BEDROCK_i, so the six columns map to BEDROCK_0 through BEDROCK_5.
		for (int i = 0; i < 6; i++)
		{
			sm.bedrockColPrefab[i] = prefab("bedrockCol" + i);
			sprite(sm.bedrockColPrefab[i], "BEDROCK_" + i);
		}

		// HUD: shown once the welcome picture is gone.
		GameObject hud = obj("hud");
		HUDscript hs = hud.AddComponent<HUDscript>();
		gm.hudManager = hs;
		hs.anchorLeft = upperLeft;
		hs.anchorRight = upperRight;
		hs.anchorCenter = center;
		hs.grubyTextSprite = text("hudGrubyText", hud);
		hs.distanceTextSprite = text("hudDistanceText", hud);
		hs.pauseButtonSprite = obj("pauseButton", hud);
		// The pause button sends "pauseGame" to the gameManager object. The object has no sprite
		// yet, so button() gives it a sliced sprite showing PAUSE_BUTTON_UP.
		button(hs.pauseButtonSprite, gmObj, "pauseGame", "PAUSE_BUTTON_UP", "PAUSE_BUTTON_DOWN");
		hs.flashPic = texture("flashPic", 256, 256);
		// These are the HUD layout offsets; the revive screen later copies three of them.
		hs.coinPosOffset = new Vector2(30, -30);
		hs.grubyTextPos = new Vector3(55, -20, -20);
		hs.distanceTextPos = new Vector3(20, -60, -20);
		hs.fadeBoxOffset = new Vector2(40, 30);
		hs.pauseButtonOffset = new Vector3(-40, -40, -20);
		// The HUD is deactivated only after all its fields and children are set.
		hud.SetActive(false);

		// End of run.
		GameObject end = obj("endScreen");
		EndScreen es = end.AddComponent<EndScreen>();
		gm.endScreenObject = end;
		gm.endScreen = es;
		es.gm = gm;
		es.inputHelper = end.AddComponent<InputHelper>();
		es.leftAnchorObject = middleLeft;
		es.rightAnchorObject = middleRight;
		es.bottomAnchorObject = lowerCenter;
		es.scoreBoxObject = obj("scoreBox", end);
		es.distanceText = text("endDistanceText", es.scoreBoxObject, 0, 30);
		es.grubyText = text("endGrubyText", es.scoreBoxObject, 0, -10);
		es.coinSprite = spriteObj("endCoin", es.scoreBoxObject, 0, -10);
		es.playButtonObject = obj("endButtons", end);
		GameObject spend = obj("spendButton", es.playButtonObject, -150);
		// spendButton had no sprite, so button() added a sliced one, and sliced() returns it. The
		// StoreButtonScript sits on the same object.
		es.spendButtonSprite = sliced(button(spend, gmObj, "goToStore"));
		es.storeButton = spend.AddComponent<StoreButtonScript>();
		es.playButtonSprite = sliced(button(obj("playButton", es.playButtonObject, 150), gmObj, "resetButtonPressed"));

		// The award box is part of the end screen: setupOnStoreReturn finds it once the end screen is up.
		GameObject award = obj("endGameAward", end, w + 400, h / 2);
		// The award's x of w + 400 puts it 400 pixels past the right edge, at mid height.
		EndGameAward ega = award.AddComponent<EndGameAward>();
		gm.endGameAward = ega;
		ega.textObject = text("awardText", award);
		ega.rightAnchorObject = middleRight;
		// Deactivating the end screen also hides the award and the buttons, since they are its
		// children.
		end.SetActive(false);

		GameObject revive = obj("reviveScreen");
		ReviveScreen rs = revive.AddComponent<ReviveScreen>();
		gm.reviveScreenObject = revive;
		rs.gm = gm;
		rs.inputHelper = revive.AddComponent<InputHelper>();
		rs.bottomAnchorObject = lowerCenter;
		rs.topLeftAnchorObject = upperLeft;
		rs.mainBox = spriteObj("reviveBox", revive);
		rs.text = text("reviveText", rs.mainBox);
		rs.endRunButtonObject = obj("endRunButton", revive);
		rs.endRunButtonSprite = sliced(button(rs.endRunButtonObject, gmObj, "reviveScreenEndRun"));
		rs.reviveButtonObject = obj("reviveButton", revive);
		rs.reviveButtonSprite = sliced(button(rs.reviveButtonObject, gmObj, "reviveScreenConfirm"));
		rs.fadeBoxSpriteObject = spriteObj("reviveFadeBox", revive);
		rs.grubyTextSprite = text("reviveGrubyText", revive);
		GameObject reviveCoin = obj("reviveCoin", revive);
		rs.coinSprite = reviveCoin.AddComponent<GameSprite>();
		rs.coinSprite.sprite = sprite(reviveCoin);
		// These Vector values are copies of the HUD's, so the revive screen's gruby text, fade box
		// and coin line up with the HUD. Later changes to the HUD's fields do not carry over.
		rs.grubyTextPos = hs.grubyTextPos;
		rs.fadeBoxOffset = hs.fadeBoxOffset;
		rs.coinPosOffset = hs.coinPosOffset;
		revive.SetActive(false);

		GameObject finished = obj("finishedAllMissionsScreen");
		FinishedAllMissionsScreen fs = finished.AddComponent<FinishedAllMissionsScreen>();
		gm.finishedAllMissionsScreen = finished;
		fs.anchor = center;
		fs.offset = new Vector3(0, 0, -30);
		fs.inputHelper = finished.AddComponent<InputHelper>();
		// This continue button sends its message to the finished screen itself, not to the
		// gameManager.
		fs.continueButton = sliced(button(obj("continueButton", finished, 0, -150), finished, "continueButtonPressed"));
		finished.SetActive(false);

		// The intro store button stays active under the GUI camera, 80 pixels above the bottom
		// edge, and sends "goToStore" like the end screen's spend button.
		gm.introStoreButton = button(obj("introStoreButton", gui, 0, -h / 2 + 80), gmObj, "goToStore");

		// Missions, unlocks and the trial.
		GameObject pause = obj("pauseScreen");
		pauseScreenScript ps = pause.AddComponent<pauseScreenScript>();
		gm.pauseScreen = ps;
		ps.gm = gm;
		ps.inputHelper = pause.AddComponent<InputHelper>();
		ps.titleText = text("pauseTitle", pause, 0, 300);
		ps.missionText = text("pauseMissions", pause, 0, 150);
		string[] pauseButtons = { "resumeButton", "soundButton", "musicButton" };
		string[] pauseHandlers = { "resumeButtonPressed", "soundButtonPressed", "musicButtonPressed" };
		// Each pause button is 100 pixels below the one before it (0, -100, -200). The name and
		// handler arrays share an index, so "soundButton" sends "soundButtonPressed" to the pause
		// screen.
		ps.pauseButtons = new tk2dSlicedSprite[3];
		for (int i = 0; i < 3; i++)
		{
			ps.pauseButtons[i] = sliced(button(obj(pauseButtons[i], pause, 0, -100 * i), pause, pauseHandlers[i]));
		}
		ps.continueButton = obj("missionsContinueButton", pause, 0, -200);
		// Unlike the other pause buttons, this one sends to the gameManager, not to the pause
		// screen.
		button(ps.continueButton, gmObj, "finishMissionEndScreen");
		pause.SetActive(false);

		GameObject missionEnd = obj("missionEndScreen");
		MissionEndScreenScript mes = missionEnd.AddComponent<MissionEndScreenScript>();
		gm.missionEndScreen = mes;
		mes.gm = gm;
		mes.inputHelper = missionEnd.AddComponent<InputHelper>();
		mes.nameText = text("missionName", missionEnd, 0, 200);
		mes.descriptionText = text("missionDescription", missionEnd, 0, 100);
		mes.iconSprite = sprite(obj("missionIcon", missionEnd, 0, 300));
		button(obj("missionEndContinueButton", missionEnd, 0, -200), gmObj, "advanceMissionEndScreen");
		missionEnd.SetActive(false);
		gm.missionAlert = obj("missionAlert").AddComponent<MissionAlert>();

		gm.unlockDisplayObject = obj("unlockDisplay");
		UnlockDisplayScript unlock = gm.unlockDisplayObject.AddComponent<UnlockDisplayScript>();
		unlock.inputHelper = gm.unlockDisplayObject.AddComponent<InputHelper>();
		unlock.nameText = text("unlockName", gm.unlockDisplayObject, 0, 250);
		unlock.updateTypeText = text("unlockType", gm.unlockDisplayObject, 0, 200);
		unlock.introText = text("unlockIntro", gm.unlockDisplayObject, 0, 100);
		unlock.infoText = text("unlockInfo", gm.unlockDisplayObject, 0, 0);
		unlock.unlockSprite = sprite(obj("unlockPicture", gm.unlockDisplayObject, 0, -100));
		// The unlock display's continue button targets the unlock display itself.
		button(obj("unlockContinueButton", gm.unlockDisplayObject, 0, -250), gm.unlockDisplayObject, "continueButtonPressed");
		gm.unlockDisplayObject.SetActive(false);

		GameObject trial = obj("trialPopUp");
		gm.trialPopUp = trial.AddComponent<TrialPopUp>();
		gm.trialPopUp.inputHelper = trial.AddComponent<InputHelper>();
		// The trial popup's settings are 3 rounds before showing, an always-show score of 100, and
		// a 0.5 chance of showing.
		gm.trialPopUp.roundsBeforeShowing = 3;
		gm.trialPopUp.highScoreToAlwaysShow = 100;
		gm.trialPopUp.chanceOfShowing = 0.5f;
		sprite(trial, "TRIAL_POPUP");
		button(obj("trialCloseButton", trial, 0, -200), trial, "closeButtonPressed");
		trial.SetActive(false);
		// This assignment must come after the trial popup is made, and it gives the end screen the
		// same instance that the manager holds.
		es.trialPopUp = gm.trialPopUp;
		// The trial label sits 120 pixels in from the right edge and 30 up from the bottom.
		GameObject trialLabel = obj("trialText", gui, w / 2 - 120, -h / 2 + 30);
		sprite(trialLabel, "TRIAL_VERSION_LABEL");
		gm.trialText = trialLabel.AddComponent<TrialModeTextScript>();

	}

	// ---- scene "store" ----

	static void buildStore()
	{
		// The store build starts like the others, with an empty prefab set and the shared objects
		// in place.
		begin();
		float w = Screen.width, h = Screen.height;
		// The store camera sits at the screen's centre and carries both a Camera, which the
		// section manager uses, and a tk2dCamera, which the store uses.
		GameObject cam = obj("storeCamera", null, w / 2, h / 2);
		Camera viewCamera = cam.AddComponent<Camera>();
		GameObject center = obj("AnchorCenter", cam);
		GameObject top = obj("AnchorUpperCenter", cam, 0, h / 2);

		GameObject storeObj = obj("store");
		Store store = storeObj.AddComponent<Store>();
		store.spriteCamera = cam.AddComponent<tk2dCamera>();
		store.frameAnchor = center;
		store.frameSprite = obj("storeFrame").AddComponent<tk2dSlicedSprite>();
		// The back button's anchor is 70 pixels in from the left edge and 40 below the top.
		store.backButtonAnchor = obj("AnchorBackButton", cam, -w / 2 + 70, h / 2 - 40);
		store.backButton = obj("backButton");
		// The back button gets a 100×60 sprite before button() runs, and the hub and section
		// screens both receive this one sprite as backButtonSprite.
		tk2dSprite backSprite = sprite(store.backButton, "STORE_BACK_BUTTON_UP", 100, 60);
		button(store.backButton, storeObj, "backButtonPressedMouse", "STORE_BACK_BUTTON_UP", "STORE_BACK_BUTTON_DOWN");
		store.titleAnchor = obj("AnchorTitle", cam, 0, h / 2 - 40);
		store.titleSprite = obj("storeTitle");
		sprite(store.titleSprite, "STORE_TITLE", 400, 60);
		GameObject coins = obj("coinDisplay");
		store.coinDisplay = coins.AddComponent<StoreCoinDisplayScript>();
		// The coin display's anchor is 80 pixels in from the right edge and 40 below the top.
		store.coinDisplay.anchor = obj("AnchorCoins", cam, w / 2 - 80, h / 2 - 40);
		store.coinDisplay.text = text("storeCoinText", coins);

		GameObject hub = obj("storeHub");
		store.mainSelectionObject = hub;
		StoreSelectionScreen hubScreen = hub.AddComponent<StoreSelectionScreen>();
		hubScreen.storeManager = store;
		hubScreen.inputHelper = hub.AddComponent<InputHelper>();
		hubScreen.centerAnchor = center;
		hubScreen.backButtonSprite = backSprite;
		hubScreen.Xspacing = 200;
		hubScreen.Yspacing = 100;
		// The two arrays are parallel: i = 2 makes "warpsButton", which sends "goToWarpStore" to
		// the store object.
		string[] hubButtons = { "items", "costumes", "warps", "credits" };
		string[] handlers = { "goToItemStore", "goToCostumeStore", "goToWarpStore", "goToCredits" };
		hubScreen.buttonObjects = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			hubScreen.buttonObjects[i] = obj(hubButtons[i] + "Button", hub);
			button(hubScreen.buttonObjects[i], storeObj, handlers[i]);
		}

		GameObject section = obj("storeSection");
		StoreSectionManager ssm = section.AddComponent<StoreSectionManager>();
		store.subStoreManager = ssm;
		ssm.storeManager = store;
		ssm.gameCamera = viewCamera;
		ssm.centerAnchor = center;
		ssm.topAnchor = top;
		ssm.inputHelper = section.AddComponent<InputHelper>();
		ssm.backButtonSprite = backSprite;
		// These are the section screen's scrolling and tap settings: tap time is in seconds, and
		// the bounce is a factor.
		ssm.topYPadding = 80;
		ssm.xenoBounce = 0.8f;
		ssm.maxTapTime = 0.3f;
		ssm.slideTapReduciton = 0.1f;
		ssm.gamepadScrollSpeed = 0.2f;
		ssm.storeItemPrefab = storeItemPrefab();
		ssm.subItemPrefab = subItemPrefab();
		// Only the section starts inactive; the hub of four buttons is what shows first.
		section.SetActive(false);

	}

	static GameObject storeItemPrefab()
	{
		// p is in the prefab set, so every object made below with p or one of its descendants as
		// parent is a prefab too.
		GameObject p = prefab("storeItem");
		StoreItem item = p.AddComponent<StoreItem>();
		item.box = obj("box", p).AddComponent<tk2dSlicedSprite>();
		item.frameSprite = obj("frame", p).AddComponent<tk2dSlicedSprite>();
		item.itemSprite = sprite(obj("itemSprite", p, 0, -56));
		item.checkMarkObject = spriteObj("checkMark", p, 0, -80);
		item.itemNameText = text("itemName", p, 0, -40);
		item.priceTagObject = spriteObj("priceTag", p, 0, -56);
		item.priceText = text("price", item.priceTagObject);
		// hiddenStuff holds the description, the purchase button and the trial label, and it is
		// hidden once they are built.
		item.hiddenStuff = obj("hiddenStuff", p);
		item.itemDescriptionText = text("itemDescription", item.hiddenStuff, 0, -80);
		item.purchaseButton = button(obj("purchaseButton", item.hiddenStuff, 0, -160), p, "purchaseButtonPressed", "STORE_EQUIP_BUTTON_UP", "STORE_EQUIP_BUTTON_DOWN");
		// The button's caption is a child of the purchase button's own object.
		item.purchaseButtonText = text("purchaseButtonText", item.purchaseButton.gameObject);
		item.gamepadSelectionFrame = spriteObj("gamepadSelectionFrame", p);
		item.gamepadSelectionFrame.SetActive(false);
		item.trialModeText = spriteObj("trialModeText", item.hiddenStuff, 0, -120);
		item.trialModeText.SetActive(false);
		item.hiddenStuff.SetActive(false);
		// fullCol is opaque white and fadeCol is white at 40% alpha.
		item.fullCol = new Color(1, 1, 1, 1);
		item.fadeCol = new Color(1, 1, 1, 0.4f);
		item.trialFade = 0.4f;
		return p;
	}

	static GameObject subItemPrefab()
	{
		// The sub-item has no hiddenStuff, so its description and purchase button sit directly
		// under the prefab.
		GameObject p = prefab("storeSubItem");
		StoreSubItem sub = p.AddComponent<StoreSubItem>();
		sub.itemSprite = sprite(obj("itemSprite", p, 0, -56));
		sub.itemNameText = text("itemName", p, 0, -40);
		sub.priceTagObject = spriteObj("priceTag", p, 0, -56);
		sub.priceText = text("price", sub.priceTagObject);
		sub.itemDescriptionText = text("itemDescription", p, 0, -80);
		sub.purchaseButton = button(obj("purchaseButton", p, 0, -56), p, "purchaseButtonPressed", "STORE_EQUIP_BUTTON_UP", "STORE_EQUIP_BUTTON_DOWN");
		sub.purchaseButtonText = text("purchaseButtonText", sub.purchaseButton.gameObject);
		sub.gamepadSelectionFrame = spriteObj("gamepadSelectionFrame", p);
		sub.gamepadSelectionFrame.SetActive(false);
		sub.trialFade = 0.4f;
		return p;
	}

	// ---- scene "creditsScene" ----

	static void buildCredits()
	{
		// The credits build starts like the others.
		begin();
		float w = Screen.width, h = Screen.height;
		GameObject creditsObj = obj("credits");
		CreditsScene credits = creditsObj.AddComponent<CreditsScene>();
		credits.inputHelper = creditsObj.AddComponent<InputHelper>();
		// The credits camera is left at the origin, so the anchors are offsets from (0, 0):
		// AnchorMiddleLeft is at -w/2 and AnchorUpperCenter at h/2.
		credits.camera = obj("creditsCamera");
		credits.camera.AddComponent<tk2dCamera>();
		credits.centerAnchor = obj("AnchorCenter", credits.camera);
		credits.topAnchor = obj("AnchorUpperCenter", credits.camera, 0, h / 2);
		credits.bottomAnchor = obj("AnchorLowerCenter", credits.camera, 0, -h / 2);
		credits.leftAnchor = obj("AnchorMiddleLeft", credits.camera, -w / 2);
		credits.rightAnchor = obj("AnchorMiddleRight", credits.camera, w / 2);
		// These originals get a null parent, so they are live objects, not prefabs.
		credits.titleSprite = spriteObj("creditsTitle", null);
		credits.origTile = spriteObj("creditsTile", null);
		credits.origLargeText = obj("largeText");
		credits.origLargeText.AddComponent<tk2dTextMesh>();
		credits.origSmallText = obj("smallText");
		credits.origSmallText.AddComponent<tk2dTextMesh>();
		credits.backButtonObject = obj("creditsBackButton");
		button(credits.backButtonObject, creditsObj, "backButtonPressed");
		// These are the credits settings: camera speed, bounce factor, and the double-tap window
		// in seconds.
		credits.camSpeed = 40;
		credits.camBounceXeno = 0.9f;
		credits.timeForDoubleTap = 0.3f;

	}

	// ---- shared ----

	/// <summary>The save holder and the sound player: made by the first scene loaded, then kept.</summary>
	static void persistentObjects()
	{
		// The lookup is by name, so loading another scene while these objects exist does not make
		// duplicates.
		if (GameObject.Find("infoHolder") == null)
		{
			GameObject info = obj("infoHolder");
			// The tag is set alongside the name, so the holder can be found either way.
			info.tag = "infoHolder";
			info.AddComponent<InfoHolder>();
		}
		if (GameObject.Find("audioPlayer") == null)
		{
			GameObject audio = obj("audioPlayer");
			SoundManager s = audio.AddComponent<SoundManager>();
			// The object gets eight separate AudioSources, one for each channel field, so sounds
			// on different channels can play at once.
			s.musicSource = audio.AddComponent<AudioSource>();
			s.menuLoopSource = audio.AddComponent<AudioSource>();
			s.effectsSource = audio.AddComponent<AudioSource>();
			s.wormSource = audio.AddComponent<AudioSource>();
			s.chewSource = audio.AddComponent<AudioSource>();
			s.bombSource = audio.AddComponent<AudioSource>();
			s.drillSource = audio.AddComponent<AudioSource>();
			s.magnetSource = audio.AddComponent<AudioSource>();
			// The clip names get an index suffix: clips("music", 6) gives music0 through music5.
			s.musicTracks = clips("music", 6);
			s.clicks = clips("click", 5);
			// The enum's count member sets the array length, so there is one clip per enum value.
			s.clickSounds = clips("clickSound", (int)ClickSounds.NUM_CLICK_SOUNDS);
			s.wormSounds = clips("worm", (int)WormSound.NUM_WORM_SOUNDS);
			s.menuLoop = clip("menuLoop");
			s.wormBelch = clip("wormBelch");
			s.coinGet = clip("coinGet");
			s.giantCoinGet = clip("giantCoinGet");
			s.itemGet = clip("itemGet");
			s.warp = clip("warp");
			s.confetti = clip("confetti");
			s.textFly = clip("textFly");
			s.unlock = clip("unlock");
			s.purchase = clip("purchase");
			s.hologram = clip("hologram");
			s.deathLava = clip("deathLava");
			s.deathSpikes = clip("deathSpikes");
			s.darkAreaEnter = clip("darkAreaEnter");
			s.darkAreaExit = clip("darkAreaExit");
			s.bombDrop = clip("bombDrop");
			s.bombFuse = clip("bombFuse");
			s.drill = clip("drill");
			s.footstep = clip("footstep");
			s.coinMagnet = clip("coinMagnet");
		}
	}

	static void begin()
	{
		// The prefab set is cleared before anything is made, so obj never treats a leftover object
		// from an earlier build as a prefab parent.
		prefabs.Clear();
		persistentObjects();
	}

	/// <summary>An object at a local position; under a prefab it is part of that prefab.</summary>
	static GameObject obj(string name, GameObject parent = null, float x = 0, float y = 0)
	{
		// Only the direct parent is checked, but each prefab child is added to the set in turn, so
		// grandchildren qualify too: storeItem → hiddenStuff → itemDescription.
		bool inPrefab = parent != null && prefabs.Contains(parent);
		// Children of a prefab are made through prefab() and so join the set.
		GameObject go = inPrefab ? prefab(name) : new GameObject(name);
		if (parent != null)
		{
			// The object is parented before its position is set, so (x, y) is local to the parent.
			go.transform.parent = parent.transform;
		}
		// The z coordinate is always 0, and a parentless object ends up at (x, y, 0).
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static GameObject prefab(string name)
	{
		GameObject go = GameObject.CreatePrefab(name);
		// Recording the object here is what lets obj() put its children into the prefab as well.
		prefabs.Add(go);
		return go;
	}

	static tk2dSprite sprite(GameObject go, string frame = null, float w = 0, float h = 0)
	{
		tk2dSprite s = go.AddComponent<tk2dSprite>();
		// Width and height default to 0, so callers that pass no size get a zero size.
		s.size = new Vector2(w, h);
		if (frame != null)
		{
			// The frame is looked up by name only when one is given; otherwise spriteId keeps the
			// component's default.
			s.spriteId = s.GetSpriteIdByName(frame);
		}
		return s;
	}

	static GameObject spriteObj(string name, GameObject parent, float x = 0, float y = 0)
	{
		GameObject go = obj(name, parent, x, y);
		sprite(go);
		return go;
	}

	static tk2dTextMesh text(string name, GameObject parent, float x = 0, float y = 0)
	{
		return obj(name, parent, x, y).AddComponent<tk2dTextMesh>();
	}

	/// <summary>A button that sends message to target when clicked; a sliced sprite unless the
	/// object has a sprite already. Its sprite field stays unset until its Start, as in the toolkit.</summary>
	static tk2dButton button(GameObject go, GameObject target, string message, string up = "BUTTON_HEAVY_UP", string down = "BUTTON_HEAVY_DOWN")
	{
		// A sliced sprite is added only when the object has no sprite already. In that case it
		// shows the up frame at 240×80.
		if (go.GetComponent<tk2dBaseSprite>() == null)
		{
			tk2dSlicedSprite s = go.AddComponent<tk2dSlicedSprite>();
			s.spriteId = s.GetSpriteIdByName(up);
			s.dimensions = new Vector2(240, 80);
		}
		tk2dButton b = go.AddComponent<tk2dButton>();
		b.targetObject = target;
		b.messageName = message;
		b.buttonUpSprite = up;
		b.buttonDownSprite = down;
		// The pressed frame is the same as the down frame.
		b.buttonPressedSprite = down;
		return b;
	}

	static tk2dSlicedSprite sliced(tk2dButton b)
	{
		// This returns null when button() was put on an object that already had a different
		// sprite, since no sliced sprite was added then.
		return b.GetComponent<tk2dSlicedSprite>();
	}

	static AudioClip clip(string name)
	{
		return new AudioClip { name = name };
	}

	static AudioClip[] clips(string name, int count)
	{
		AudioClip[] all = new AudioClip[count];
		for (int i = 0; i < count; i++)
		{
			// Each clip is named with the base name plus its index, starting at 0.
			all[i] = clip(name + i);
		}
		return all;
	}

	static Texture texture(string name, int w, int h)
	{
		// Only the name and size are set; this matches the texture fields the code reads, such as
		// the 640×480 welcome pictures.
		return new Texture { name = name, width = w, height = h };
	}
}
