/*
 * Drives the end-of-run screen. reset activates it, shows the distance and grub count, puts the
 * coin icon just right of the grub text and sets the starting selection: 2, the play button, for
 * gamepad or keyboard players, or 0, nothing, for everyone else. Every Update pins the score box
 * and play button to the anchors. Unless the trial popup is active, it then moves the selection
 * with directional taps, and on confirm it sends 1 to the store and 2 to a reset through gm.
 */
using UnityEngine;

public class EndScreen : MonoBehaviour
{
	public GameManager gm;
	public TrialPopUp trialPopUp;
	public tk2dTextMesh distanceText;
	public tk2dTextMesh grubyText;
	public GameObject leftAnchorObject;
	public GameObject rightAnchorObject;
	public GameObject bottomAnchorObject;
	public GameObject scoreBoxObject;
	public GameObject playButtonObject;
	public GameObject coinSprite;
	public StoreButtonScript storeButton;
	public InputHelper inputHelper;
	
	int gamepadSelection;
	public tk2dSlicedSprite spendButtonSprite, playButtonSprite;
	int normalButtonSpriteID, selectedButtonSpriteID;
	
	void Start ()
	{
		normalButtonSpriteID = spendButtonSprite.GetSpriteIdByName("BUTTON_HEAVY_UP");
		selectedButtonSpriteID = spendButtonSprite.GetSpriteIdByName("BUTTON_HEAVY_SELECTED_UP");
	}

	public void reset(int distance, int grubies, InfoHolder infoHolder)
	{
		gameObject.SetActive(true);
		distanceText.text = distance.ToString() + "m";
		distanceText.Commit();
		grubyText.text = "and " + grubies.ToString();
		grubyText.Commit();
		
		// The coin icon sits 35 units past the right edge of the text's rendered bounds, so it
		// follows the width of the number.
		Vector2 textSize = grubyText.gameObject.renderer.bounds.size;
		Vector3 newPos = new Vector3();
		newPos.x = grubyText.gameObject.transform.position.x + textSize.x + 35;
		newPos.y = grubyText.gameObject.transform.position.y;
		newPos.z = coinSprite.transform.position.z ;
		coinSprite.transform.position = newPos;

		// reset can run on the call that activates the object, before Start, so the ids are looked
		// up here as well.
		normalButtonSpriteID = spendButtonSprite.GetSpriteIdByName("BUTTON_HEAVY_UP");
		selectedButtonSpriteID = spendButtonSprite.GetSpriteIdByName("BUTTON_HEAVY_SELECTED_UP");
		
		if (gm.Player.UsingGamepadOrKeyboard) {
			setGamepadSelection(2);
		} else {
			setGamepadSelection(0);
		}
		storeButton.reset();
	}

	void Update ()
	{
		Vector3 newPos = new Vector3();
		newPos.x = Mathf.Round(leftAnchorObject.transform.position.x + 135);
		newPos.y = Mathf.Round(leftAnchorObject.transform.position.y + 30);
		newPos.z = scoreBoxObject.transform.position.z;
		scoreBoxObject.transform.position = newPos;
		
		Vector3 buttonPos = new Vector3();
		buttonPos.x = Mathf.Round(bottomAnchorObject.transform.position.x);
		buttonPos.y = Mathf.Round(bottomAnchorObject.transform.position.y + 80);
		buttonPos.z = playButtonObject.transform.position.z;
		playButtonObject.transform.position = buttonPos;

		// While the trial popup is showing, layout still updates but input is not read.
		if (trialPopUp.gameObject.active) {
			return ;
		}

		inputHelper.update();
		
		// Up or down only leave the empty selection, landing on play.
		if (inputHelper.TappedUp || inputHelper.TappedDown) {
			if (gamepadSelection == 0) {
				setGamepadSelection(2);
			}
		}

	if (inputHelper.TappedLeft) {
      setGamepadSelection(1);
    }
		
    if(inputHelper.TappedRight) {
      setGamepadSelection(2);
    }

	if (inputHelper.TappedConfirm && gamepadSelection != 0) {
  		if (gamepadSelection == 1) {
  			gm.goToStore();
		} else if (gamepadSelection == 2) {
			gm.resetButtonPressed();
		}
	}
  
	}

	private void setGamepadSelection(int newVal)
	{
		gamepadSelection = newVal;
		// At most one button shows the selected sprite, none for 0; any nonzero choice clicks,
		// including the one set by reset.
		spendButtonSprite.spriteId = newVal == 1 ? selectedButtonSpriteID : normalButtonSpriteID;
		playButtonSprite.spriteId = newVal == 2 ? selectedButtonSpriteID : normalButtonSpriteID;
		
		if(newVal != 0)
			gm.SM.playClick(2);
  	}
  
}
