/*
 * Base for timed power-ups. setup stores references, sets the draw start and coin-magnet range,
 * then calls the subclass typeSetup, which sets FullTime and player flags, before copying FullTime
 * into TimeLeft. setSprite then binds the GUI icon and HUD target that updateDrawPos moves each
 * frame, sliding the icon to the HUD and blinking it when little time is left. Subclass update
 * methods run the countdown.
 */
using UnityEngine;

public class Item
{
    /// <summary>
    /// Item indices, in the order of the item tile types and the store.
    /// </summary>
    public enum ItemType { GAS_TANK, ICE_TOUCH, SLOW_SPICE, BOMB_DROP, SPRING_SHOES, BLOCK_2_COIN, DRILL, COIN_MAGNET, SKUNK_JUICE, COFFEE };

    private Player player;
    private Worm worm;
    public SoundManager SM;
    private int tileSize;
    private int ID;
    private int sprite;
    private float fullTime;
    private float timeLeft;

    private bool isAdvanced;
    private bool dropBomb;

    private float coinMagRange;

    private Vector3 drawPosGoal;
    private Vector3 drawPos;
    private float hudZ;
    private float drawXeno;
    private float pickupTime;
    private float pickupTimer;

    private GameObject hudTargetObject;
    private GameObject spriteObject;

    public Item()
    {
    }

    public void setup(Player _player, Worm _worm, SoundManager _SM, int _ID, bool _isAdvanced,
        int _tileSize, float camScale)
    {
        player = _player;
        worm = _worm;
        SM = _SM;
        ID = _ID;
        tileSize = _tileSize;
        isAdvanced = _isAdvanced;

        // The sprite number is the index offset by 100, the same offset setSprite uses for the
        // ITEM_LARGE_ name: ID 6 gives 106.
        sprite = ID + 100;

        hudZ = -10f;
        // GameObject.Find returns null if no object named AnchorCenterGUI exists, so this line
        // then throws.
        drawPos = GameObject.Find("AnchorCenterGUI").transform.position;
        drawXeno = 0.9f;
        pickupTime = 1f;
        pickupTimer = 0f;
        dropBomb = false;

        // Range scales with tile size: with tileSize 24, advanced gives 8.3 × 24 = 199.2 and
        // normal gives 4.1 × 24 = 98.4.
        coinMagRange = isAdvanced ? tileSize * 8.3f : tileSize * 4.1f;

        // typeSetup must run before TimeLeft is copied, since subclasses set FullTime there; they
        // also read Player, IsAdvanced and SM, which are assigned above.
        typeSetup();
        timeLeft = fullTime;
    }

    /// <summary>
    /// Needs setup first, because it reads ID, drawPos and isAdvanced; it also supplies the
    /// hudTargetObject that updateDrawPos requires.
    /// </summary>
    public void setSprite(GameObject _spriteObject, GameObject advMarkerObject, GameObject _hudTargetObject)
    {
        hudTargetObject = _hudTargetObject;
        spriteObject = _spriteObject;
        spriteObject.layer = LayerMask.NameToLayer("GUI");
        tk2dSprite s = spriteObject.GetComponent<tk2dSprite>();
        string name = "ITEM_LARGE_" + (ID + 100).ToString();
        s.spriteId = s.GetSpriteIdByName(name);
        spriteObject.transform.position = drawPos;
        spriteObject.tag = "itemIcon";

        if (isAdvanced)
        {
            advMarkerObject.transform.parent = spriteObject.transform;
            advMarkerObject.transform.localPosition = new Vector3(35f, -15f, -1f);
            advMarkerObject.layer = LayerMask.NameToLayer("GUI");
            tk2dSprite advS = advMarkerObject.GetComponent<tk2dSprite>();
            // The marker's id is looked up in the item sprite's collection, not the marker's own.
            advS.spriteId = s.GetSpriteIdByName("ITEM_ADVANCED");
        }
    }

    /// <summary>
    /// Called by setup before TimeLeft is set; subclasses set FullTime and player flags here.
    /// </summary>
    public virtual void typeSetup()
    {

    }

    /// <summary>
    /// Per-frame hook; most subclasses subtract Time.deltaTime from TimeLeft here.
    /// </summary>
    public virtual void update()
    {

    }

    public void updateDrawPos(bool gamePaused)
    {
        pickupTimer += Time.deltaTime;
        // The lerp factor grows from 0 to 1 over pickupTime (1 second), so the icon eases toward
        // the HUD target and then tracks it exactly.
        float pickupP = Mathf.Min(1, pickupTimer / pickupTime);
        drawPos = Vector3.Lerp(drawPos, hudTargetObject.transform.position, pickupP);

        drawPos.z = hudZ;
        
        // Blinks once TimeLeft is at or below a seventh of FullTime (about 2.86 of 20 seconds):
        // integer frameCount / 6 alternates every six frames, moving the icon 1000 units aside;
        // when the factor is 1, the next lerp brings it back. Paused games skip the blink.
        if (timeLeft <= fullTime / 7 && Time.frameCount / 6 % 2 == 0 && !gamePaused)
        {
            drawPos.x += 1000f;
        }

        spriteObject.transform.position = drawPos;
    }

    public bool DropBomb
    {
        get { return dropBomb; }
        set { dropBomb = value; }
    }

    public float CoinMagRange
    {
        get { return coinMagRange; }
        set { coinMagRange = value; }
    }

    public GameObject SpriteObject
    {
        get { return spriteObject; }
        set { spriteObject = value; }
    }

    public float FullTime
    {
        get { return fullTime; }
        set { fullTime = value; }
    }

    public float TimeLeft
    {
        get { return timeLeft; }
        set { timeLeft = value; }
    }

    public bool IsAdvanced
    {
        get { return isAdvanced; }
        set { isAdvanced = value; }
    }

    public Player Player
    {
        get { return player; }
        set { player = value; }
    }
}
