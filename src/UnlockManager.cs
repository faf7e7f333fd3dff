/*
 * Tracks which features the player has unlocked and queues them for display. Each of six
 * distance-based unlocks comes due as total distance grows, a spikes unlock follows deaths in area
 * 4, and a costume is added when the last unlock is reached. setup builds the unlock table, and
 * checkUnlocks (or checkUnlocksAfterLoad) then advances the shared nextUnlock cursor through it.
 * Newly earned entries go into unlocksToShow, which setDisplay and advanceUnlock show one at a
 * time, with the finished-all-missions screen shown ahead of them when flagged.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnlockManager  {
	
	
	private EndGameAward endGameAward;
	private MapManager mapManager;
	private SoundManager SM;

	private InfoHolder infoHolder;
	//store the map count of each area
	public int[] areaCount = new int[6];

	//store the unlock itself
	private UnlockInfo[] unlocks = new UnlockInfo[7];

	private UnlockDisplayScript unlockDisplay;

	//store the distances for unlock [i]
	private int[] distForUnlocks = new int[7];
	/// <summary>
	/// Index of the first unlock not yet earned; the loops move it forward in order and never back.
	/// </summary>
	private int nextUnlock;
	private UnlockInfo spikesUnlock;

	private float timer;

	/// <summary>
	/// Queue of unlocks waiting to be shown; the head, index 0, is the one on screen.
	/// </summary>
	private List<UnlockInfo> unlocksToShow = new List<UnlockInfo>();

	private GameManager gm;

	GameObject finishedAllMissionsScreen;

	bool needToShowFinishAllMissionsScreen;

	public void setup(GameManager _gm, EndGameAward _endGameAward,
	                  MapManager _mapManager, SoundManager _SM, GameObject unlockDisplayObject, InfoHolder _infoHolder, GameObject _finishedAllMissionsScreen){
		endGameAward = _endGameAward;
		mapManager = _mapManager;
		SM = _SM;
		gm = _gm;
		infoHolder = _infoHolder;
		
		// Resets death counts, so any loaded counts must be set after setup.
		for(int a = 0; a < 6; a++){
			areaCount[a] = 0;
		}
		
		unlockDisplay = unlockDisplayObject.GetComponent<UnlockDisplayScript>();

		needToShowFinishAllMissionsScreen = false;

		finishedAllMissionsScreen = _finishedAllMissionsScreen;
		
		setUnlocks();
	}

	//called on a simulated unlock check on loading
	public void checkUnlocksAfterLoad(int totalDistance){
		nextUnlock = 0;

		// 99999 reaches every real unlock but stays below the sentinel's 999999, so the loop below
		// stops at index 6.
		if(infoHolder.unlockAll){
			totalDistance = 99999;
		}

		nextUnlock = 0;
		// Marks unlocks as earned without queuing, sound or awards, so reloading a save shows
		// nothing again.
		while(unlocks[nextUnlock].requiredDist <= totalDistance){
			unlocks[nextUnlock].unlocked = true;
			nextUnlock++;
		}

		// Same spikes rule as checkUnlocks, applied silently.
		if(areaCount[4] >= 3){
			spikesUnlock.unlocked = true;
		}
	}

	public void setUnlocks(){

		for(int a = 0; a < unlocks.Length; a++){
			unlocks[a] = new UnlockInfo();
		}

		unlocks[0].name = "CONVEYOR BELTS";
		unlocks[0].updateType = "new material!";
		unlocks[0].intro = "we invented something for you!";
		unlocks[0].info = "They should help you get moving.";
		unlocks[0].spriteName = "UNLOCK_CONVEYOR";
		
		unlocks[1].name = "BOUNCE-SHROOMS";
		unlocks[1].updateType = "new discovery!";
		unlocks[1].intro = "We saw something growing in the caves";
		unlocks[1].info = "They seem really springy!";
		unlocks[1].spriteName = "UNLOCK_BOUNCER";
		
		unlocks[2].name = "HOLOGRAM BLOCKS";
		unlocks[2].updateType = "new material!";
		unlocks[2].intro = "We invented a new material for you!";
		unlocks[2].info = "They disappear when you touch them!";
		unlocks[2].spriteName = "UNLOCK_HOLOGRAM";
		
		unlocks[3].name = "NANITE CLOUD";
		unlocks[3].updateType = "new material!";
		unlocks[3].intro = "We invented a new material for you!";
		unlocks[3].info = "These little guys slow you down a lot!";
		unlocks[3].spriteName = "UNLOCK_NANITE";
		
		unlocks[4].name = "DARK AREAS";
		unlocks[4].updateType = "new accident!";
		unlocks[4].intro = "Oops! We knocked out some lights, creating";
		unlocks[4].info = "You might need to use your lamp!";
		unlocks[4].spriteName = "UNLOCK_DARK";
		
		unlocks[5].name = "GRAVITY WARP";
		unlocks[5].updateType = "new invention!";
		unlocks[5].intro = "We invented a force field to play with you!";
		unlocks[5].info = "Up will be down and down will be up!";
		unlocks[5].spriteName = "UNLOCK_GRAV_FLIP";
		
		unlocks[6].name = "WE SHOULD NEVER SEE THIS";

		nextUnlock= 0;
		for(int a = 0; a < 7; a++){
			// Thresholds grow a little under quadratically: for a=0, 100 + 445*1 = 545; for a=1,
			// 100 + (int)(445*3.89), about 1831.
			unlocks[a].requiredDist = 100 + (int)(445 * Mathf.Pow(a + 1, 1.96f));
		}
		// Overrides the formula so the last entry is never reached in play.
		unlocks[6].requiredDist = 999999;



		spikesUnlock = new UnlockInfo();
		spikesUnlock.name = "SPIKES";
		spikesUnlock.updateType = "new hazard!";
		spikesUnlock.intro = "We added some decor to the temple!";
		spikesUnlock.info = "Nice and pointy! Be careful!";
		spikesUnlock.spriteName = "UNLOCK_SPIKE";
	}

	public void checkUnlocks(int totalDistance, bool displayUnlock, MissionManager mm){
		// Can cross several thresholds in one call, earning each unlock in order.
		while(totalDistance >= unlocks[nextUnlock].requiredDist){
			// Map and end-game award flags are set only when displaying, so silent checks change
			// only the unlocked state.
			if(unlocks[nextUnlock].name == "CONVEYOR BELTS" && displayUnlock){

				mapManager.JustUnlockedConveyor = true;
				endGameAward.setNewUnlock("conveyorBelts");
			}
			if(unlocks[nextUnlock].name == "BOUNCE-SHROOMS" && displayUnlock){

				mapManager.JustUnlockedBouncers = true;
				endGameAward.setNewUnlock("bouncers");
			}
			if(unlocks[nextUnlock].name == "HOLOGRAM BLOCKS" && displayUnlock){
				mapManager.JustUnlockedHolograms = true;
				endGameAward.setNewUnlock("hologram");
			}
			if(unlocks[nextUnlock].name == "NANITE CLOUD" && displayUnlock){

				mapManager.JustUnlockedNaniteCloud = true;
				endGameAward.setNewUnlock("naniteCloud");
			}
			if(unlocks[nextUnlock].name == "DARK AREAS" && displayUnlock){

				mapManager.JustUnlockedDarkArea = true;
				endGameAward.setNewUnlock("darkArea");
			}
			if(unlocks[nextUnlock].name == "GRAVITY WARP" && displayUnlock){

				mapManager.JustUnlockedGravity = true;
				endGameAward.setNewUnlock("gravityFlip");
			}
			if(displayUnlock){
				unlocksToShow.Add(unlocks[nextUnlock]);
			}



			// Plays the sound when the first item enters the queue; later items in the same batch
			// add none.
			if(unlocksToShow.Count == 1){
				SM.playUnlock();
			}
			unlocks[nextUnlock].unlocked = true;
			nextUnlock++;
		}


		// The unlocked flag keeps spikes from being queued twice.
		if(areaCount[4] >= 3 && !spikesUnlock.unlocked){
			spikesUnlock.unlocked = true;
			if(displayUnlock){
				mapManager.JustUnlockedSpikes = true;
				endGameAward.setNewUnlock("spikes");
				unlocksToShow.Add(spikesUnlock);
			}
		}

		// With no new or current missions left, the finish screen is flagged; it takes priority
		// over the unlock display below.
		if(mm.NewMissions.Count == 0 && mm.CurMissions.Count == 0){
			needToShowFinishAllMissionsScreen = true;
		}


		if(needToShowFinishAllMissionsScreen){
			setFinishedAllMissionsScreen();
		}else if(unlocksToShow.Count > 0){
			setDisplay();
		}



	}

	//called when the last unlock is unlocked
	public void addBeatGameUnlock(){
		UnlockInfo worm = new UnlockInfo();

		worm.name = "Worm Hat";
		worm.updateType = "new costume!";
		worm.intro = "For escaping the Worm, we'd like you to have:";
		worm.info = "Made from the skin of the worm!";
		worm.spriteName ="COSTUME_WORM_HEAD";

		unlocksToShow.Add(worm);

		SM.playUnlock();
	}

	/// <summary>
	/// deathArea indexes areaCount directly, so it must be 0 to 5.
	/// </summary>
	public void checkDeathArea(int deathArea){
		areaCount[deathArea]++;
		// Awards the first arrival in each area except area 1.
		if(areaCount[deathArea] == 1 && deathArea != 1){
			endGameAward.setNewUnlock("gotTo" + deathArea);
		}
	}

	public UnlockInfo[] Unlocks {
		get {
			return unlocks;
		}
		set {
			unlocks = value;
		}
	}

	public List<UnlockInfo> UnlocksToShow {
		get {
			return unlocksToShow;
		}
		set {
			unlocksToShow = value;
		}
	}

	public void advanceUnlock(){
		// When the finish screen is up, closing it resets and reloads missions, then shows any
		// queued unlocks.
		if(finishedAllMissionsScreen.active){

			finishedAllMissionsScreen.SetActive(false);
		
			gm.MM.resetAllMissions();
			gm.setMissions();
			gm.MM.checkForNewMissions();

			if(unlocksToShow.Count > 0){
				setDisplay();
			}else{
				gm.finishUnlocks();
			}

		}else{

			// Drops the unlock just shown; the next one, if any, becomes the head.
			unlocksToShow.RemoveAt(0);
			if(unlocksToShow.Count > 0){
				SM.playUnlock();
				setDisplay();
			}else if(needToShowFinishAllMissionsScreen){
				setFinishedAllMissionsScreen();
			}
			// Runs even when the finish screen was just opened, and hides the unlock display.
			if(unlocksToShow.Count == 0){
				gm.finishUnlocks();
				unlockDisplay.gameObject.SetActive(false);
			}
		}

		timer = 0;
		SM.playClick(0);
	}

	/// <summary>
	/// Shows the queue head, so the queue must not be empty.
	/// </summary>
	public void setDisplay(){
		unlockDisplay.gameObject.SetActive(true);
		unlockDisplay.setUnlock(unlocksToShow[0], this);
	}

	public void setFinishedAllMissionsScreen(){
		finishedAllMissionsScreen.SetActive(true);
		finishedAllMissionsScreen.GetComponent<FinishedAllMissionsScreen>().setUnlockManager(this);
		// Clearing the flag means the screen shows once per flagging.
		needToShowFinishAllMissionsScreen = false;

		SM.playPurchase();
	}
	
	public UnlockInfo SpikesUnlock {
		get {
			return spikesUnlock;
		}
		set {
			spikesUnlock = value;
		}
	}

	public GameObject FinishedAllMissionsScreen {
		get {
			return finishedAllMissionsScreen;
		}
		set {
			finishedAllMissionsScreen = value;
		}
	}

	public bool NeedToShowFinishAllMissionsScreen {
		get {
			return needToShowFinishAllMissionsScreen;
		}
		set {
			needToShowFinishAllMissionsScreen = value;
		}
	}
}
