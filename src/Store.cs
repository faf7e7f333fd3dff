/*
 * Lays out a store screen and routes its buttons between a main selection panel, a sub-store
 * section and other scenes. Start scales a frame sprite to the screen in camera units, moves the
 * frame, back button and title to their anchors, and finds the shared audio player and info holder
 * by name. Each frame, Update fits the title into the gap between the back button's right edge and
 * the coin display's left edge, then drives the sound manager. The inSubStore flag decides whether
 * the back button closes the sub-store or leaves the scene.
 */
using UnityEngine;

public class Store : MonoBehaviour
{

    public tk2dCamera spriteCamera;
    private float camScale = 1;

    public GameObject frameAnchor;
    public tk2dSlicedSprite frameSprite;


    public GameObject backButtonAnchor;
    public GameObject backButton;

    public GameObject titleAnchor;
    public GameObject titleSprite;

    public StoreCoinDisplayScript coinDisplay;



    private float backButtonRightPos;

    [System.NonSerialized]
    public bool hasDoubler = false;


    private bool inSubStore = false;
    public StoreSectionManager subStoreManager;
    public GameObject mainSelectionObject;

    private SoundManager SM;
    private InfoHolder infoHolder;

    private bool usingGamePad = false;
    void Start()
    {
        // Ratio of camera native height to screen height, e.g. 768 / 1536 = 0.5, so screen pixels
        // multiplied by it give camera units; it is also passed to the sub-store on reset.
        camScale = (float)spriteCamera.nativeResolutionHeight / Screen.height;

        frameSprite.dimensions = new Vector2(Screen.width * camScale, Screen.height * camScale);
        frameSprite.gameObject.transform.position = frameAnchor.transform.position;

        backButton.transform.position = backButtonAnchor.transform.position;

        titleSprite.gameObject.transform.position = titleAnchor.transform.position;

        SM =
             GameObject.Find("audioPlayer").GetComponent<SoundManager>();

        inSubStore = false;

        // Right edge of the back button, measured once here, so later moves of the button are not
        // tracked.
        backButtonRightPos = backButton.transform.renderer.bounds.center.x + backButton.transform.renderer.bounds.size.x / 2;


        usingGamePad = false;

        infoHolder = GameObject.Find("infoHolder").GetComponent<InfoHolder>();
    }

    // Update is called once per frame
    void Update()
    {
        // Centers the title horizontally between the back button's right edge and the coin
        // display's left edge.
        float posX = (backButtonRightPos + coinDisplay.getLeftBorder()) / 2;
        titleSprite.transform.position =
            new Vector3(posX, titleSprite.transform.position.y, titleSprite.transform.position.z);
        float leftBorder = titleSprite.gameObject.renderer.bounds.center.x - titleSprite.gameObject.renderer.bounds.size.x / 2;
        float rightBorder = titleSprite.gameObject.renderer.bounds.center.x + titleSprite.gameObject.renderer.bounds.size.x / 2;
        bool ok1 = false;
        bool ok2 = false;
        if(leftBorder <= backButtonRightPos)
        {
          ok1 = true;
        }
        if (rightBorder >= coinDisplay.getLeftBorder())
        {
            ok2 = true;
        }
        // Shrinks the title by 0.1 on x and y per step until both edges clear their neighbours,
        // capped at 100 steps so the loop always ends.
        int tempSafety = 0;
        while((ok1 == true || ok2 == true) && tempSafety < 100)
        {
            ++tempSafety;
            titleSprite.transform.localScale -= new Vector3(0.1f, 0.1f, 0);
            leftBorder = titleSprite.gameObject.renderer.bounds.center.x - titleSprite.gameObject.renderer.bounds.size.x / 2;
            rightBorder = titleSprite.gameObject.renderer.bounds.center.x + titleSprite.gameObject.renderer.bounds.size.x / 2;
            if (leftBorder > backButtonRightPos)
            {
                ok1 = false;
            }
            if (rightBorder < coinDisplay.getLeftBorder())
            {
                ok2 = false;
            }
        }


        // These values are re-applied every frame before the sound manager is advanced by the
        // frame time.
        SM.setWormVolume(99999f, true, 1);
        SM.timeBetweenFootsteps = 99999f;
        SM.update(false, Time.deltaTime);
    }



    /// <summary>
    /// Inside a sub-store this returns to the main selection panel; otherwise it records the input
    /// method in the info holder and loads the "scene" level.
    /// </summary>
    public void backButtonPressed(bool gamepadKeyboardUsed)
    {
        SM.playClick(4);
        if (inSubStore)
        {
            subStoreManager.cleanUp();
            subStoreManager.gameObject.SetActive(false);
            mainSelectionObject.SetActive(true);
            inSubStore = false;
        }
        else
        {
            infoHolder.UsedKeyboardOrGamepadInStore = gamepadKeyboardUsed;
            Application.LoadLevel("scene");
        }
    }
    public void backButtonPressedMouse()
    {
        backButtonPressed(false);
    }

    /// <summary>
    /// The sub-store is activated before reset so it is live when it receives the store type and
    /// camera scale, and inSubStore makes the next back press return here.
    /// </summary>
    public void goToStore(StoreSectionManager.StoreType newStore)
    {
        mainSelectionObject.SetActive(false);
        subStoreManager.gameObject.SetActive(true);
        subStoreManager.reset(newStore, camScale);
        inSubStore = true;
        SM.playClick(0);
    }
    public void goToItemStore()
    {
        goToStore(StoreSectionManager.StoreType.STORE_ITEMS);
    }
    public void goToCostumeStore()
    {
        goToStore(StoreSectionManager.StoreType.STORE_COSTUMES);
    }
    public void goToWarpStore()
    {
        goToStore(StoreSectionManager.StoreType.STORE_WARPS);
    }

    public void goToCredits()
    {
        SM.playClick(0);
        Application.LoadLevel("creditsScene");
    }

    public bool UsingGamePad
    {
        get { return usingGamePad; }
        set { usingGamePad = value; }
    }
}
