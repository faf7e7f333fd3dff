/*
 * Places four store buttons in a 2x2 grid around a center anchor every frame and moves a gamepad
 * cursor over them and a back button. A selection of 0 means no cursor yet, 1 is the back button,
 * and 2 to 5 map to button indices 0 to 3. Start must run before Update, because
 * setGamepadSelection uses the sprite IDs and the sound manager that Start caches. Confirm calls
 * the Store navigation method that matches the selection, and Cancel always goes back.
 */
using UnityEngine;

public class StoreSelectionScreen : MonoBehaviour
{
    public Store storeManager;
    /// <summary>
    /// Four buttons are expected. Start reads indices 0 to 3, so a shorter array throws there.
    /// </summary>
    public GameObject[] buttonObjects = new GameObject[4];
    private tk2dSlicedSprite[] buttonSprites = new tk2dSlicedSprite[4];
    public GameObject centerAnchor;
    public float Xspacing;
    public float Yspacing;

    public InputHelper inputHelper;
    /// <summary>
    /// The button index is this selection minus 2.
    /// </summary>
    private int gamepadSelection;
    public tk2dSprite backButtonSprite;

    private int normalButtonSpriteID;
    private int selectedButtonSpriteID;
    private int normalBackButtonSpriteID;
    private int selectedBackButtonSpriteID;

    private SoundManager SM;

	private void Start ()
    {
        gamepadSelection = 0;

        for (int i = 0; i < 4; i++)
        {
            buttonSprites[i] = buttonObjects[i].GetComponent<tk2dSlicedSprite>();
        }

        // All four buttons get IDs looked up from button 0's sprite collection.
        normalButtonSpriteID = buttonSprites[0].GetSpriteIdByName("BUTTON_HEAVY_UP");
        selectedButtonSpriteID = buttonSprites[0].GetSpriteIdByName("BUTTON_HEAVY_SELECTED_UP");

        normalBackButtonSpriteID = backButtonSprite.GetSpriteIdByName("STORE_BACK_BUTTON_UP");
        selectedBackButtonSpriteID = backButtonSprite.GetSpriteIdByName("STORE_BACK_BUTTON_SELECTED_UP");

        // If no object is named audioPlayer, Find returns null and this line throws.
        SM = GameObject.Find("audioPlayer").GetComponent<SoundManager>();
	}
	
	private void Update ()
    {
        // Even indices go left and indices 2 and 3 go below: 0 is top-left, 1 top-right, 2
        // bottom-left, 3 bottom-right. Positions are rounded. For example, anchor x 10.4 with
        // Xspacing 100 gives -90 and 110.
        for (int i = 0; i < buttonObjects.Length; i++)
        {
            float getX;
            if (i % 2 == 0)
            {
                getX = Mathf.Round(centerAnchor.transform.position.x + Xspacing * -1);
            }
            else
            {
                getX = Mathf.Round(centerAnchor.transform.position.x + Xspacing);
            }
            float getY;
            if (i >= 2)
            {
                getY = Mathf.Round(centerAnchor.transform.position.y + Yspacing * -1);
            }
            else
            {
                getY = Mathf.Round(centerAnchor.transform.position.y + Yspacing);
            }
            float getZ = 0;
            buttonObjects[i].transform.position = new Vector3(getX, getY, getZ);
        }

        inputHelper.update();

        // The first direction press of any kind only turns on the cursor at button 0 and switches
        // the store to gamepad mode.
        if (gamepadSelection == 0 && (inputHelper.TappedLeft || inputHelper.TappedRight || inputHelper.TappedUp || inputHelper.TappedDown))
        {
            setGamepadSelection(2);
            storeManager.UsingGamePad = true;
        }
        else if (inputHelper.TappedLeft && (gamepadSelection == 3 || gamepadSelection == 5))
        {
            setGamepadSelection(gamepadSelection - 1);
        }
        else if (inputHelper.TappedRight && (gamepadSelection == 2 || gamepadSelection == 4))
        {
            setGamepadSelection(gamepadSelection + 1);
        }
        else if (inputHelper.TappedUp)
        {
            if (gamepadSelection != 1)
            {
                int getSelection = gamepadSelection - 2;
                getSelection = Mathf.Max(1, getSelection);
                setGamepadSelection(getSelection);
            }
        }
        else if (inputHelper.TappedDown)
        {
            if (gamepadSelection == 1)
            {
                setGamepadSelection(2);
            }
            else if (gamepadSelection < 4)
            {
                setGamepadSelection(gamepadSelection + 2);
            }
        }

        // These checks run after the movement step, so a confirm in the same frame acts on the new
        // selection. Cancel works from any selection, including 0.
        if (inputHelper.TappedCancel || ( inputHelper.TappedConfirm && gamepadSelection == 1 ) )
        {
            storeManager.backButtonPressed(true);
        }
        if (inputHelper.TappedConfirm && gamepadSelection == 2)
        {
            storeManager.goToItemStore();
        }
        if (inputHelper.TappedConfirm && gamepadSelection == 3)
        {
            storeManager.goToCostumeStore();
        }
        if (inputHelper.TappedConfirm && gamepadSelection == 4)
        {
            storeManager.goToWarpStore();
        }
        if (inputHelper.TappedConfirm && gamepadSelection == 5)
        {
            storeManager.goToCredits();
        }
	}

    /// <summary>
    /// Refreshes the highlight on the back button and all four buttons, then plays a click.
    /// </summary>
    private void setGamepadSelection(int newVal)
    {
        gamepadSelection = newVal;

        backButtonSprite.spriteId = newVal == 1 ? selectedBackButtonSpriteID : normalBackButtonSpriteID;

        for (int i = 0; i < buttonSprites.Length; i++)
        {
            // Button i is highlighted when newVal is i + 2.
            buttonSprites[i].spriteId = newVal == i + 2 ? selectedButtonSpriteID : normalButtonSpriteID;
        }

        SM.playClick((int)ClickSounds.CLICK_CLOSE_TACTILE);
    }
}
