/*
 * Pins this end screen to an anchor object every frame and polls an InputHelper for taps. Any
 * direction tap plays a click and shows the button's selected sprite. A confirm tap calls
 * advanceUnlock on the UnlockManager, which setUnlockManager must supply first.
 */
using UnityEngine;

public class FinishedAllMissionsScreen : MonoBehaviour {
	
	public GameObject anchor;
	public Vector3 offset;
	
	UnlockManager unlockManager;
	
	public InputHelper inputHelper;
	
	public tk2dSlicedSprite continueButton;
	
		
	int normalButtonSpriteID;
	int selectedButtonSpriteID;
	
	SoundManager SM;
	
	// Use this for initialization
	void Awake () {
		//keep screen snapped to camera
		transform.position = anchor.transform.position;
		// Both sprite IDs are looked up once here, so Update only swaps integer IDs.
		normalButtonSpriteID = continueButton.GetSpriteIdByName("BUTTON_HEAVY_UP");
		selectedButtonSpriteID = continueButton.GetSpriteIdByName("BUTTON_HEAVY_SELECTED_UP");
		continueButton.spriteId = normalButtonSpriteID;
		
		SM = GameObject.Find("audioPlayer").GetComponent<SoundManager>();
	}
	
	// Update is called once per frame
	void Update () {
		//keep screen snapped to camera
		transform.position = anchor.transform.position + offset;
		
		inputHelper.update();
		
		if(inputHelper.TappedLeft || inputHelper.TappedRight ||
		   inputHelper.TappedUp || inputHelper.TappedDown){
			SM.playClick(2);
			// Nothing here switches back to the normal sprite, so the button stays selected after
			// the first direction tap.
			continueButton.spriteId = selectedButtonSpriteID;
		}
		
		if(inputHelper.TappedConfirm){
			continueButtonPressed();
		}
		
	}
	
	public void setUnlockManager(UnlockManager _unlockManager){
		unlockManager = _unlockManager;
	}
	
	public void continueButtonPressed(){
		unlockManager.advanceUnlock();
	}
}
