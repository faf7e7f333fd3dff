/*
 * A collectible item placed in the map. setup turns a grid cell and scroll offset into a world
 * position and records the current area, and setupGiantCoin reuses it for an animated coin without
 * auras. Each frame it animates either the pulsing icon and two auras or the coin's frame loop,
 * then checks with the player whether it is in reach. When it is, it reports itemId and position
 * to the GameManager and destroys itself. It is also destroyed once the map's current area differs
 * from the one recorded.
 */
using UnityEngine;

public class ItemPickup : MonoBehaviour
{
    public GameObject itemObject;
    public GameObject aura0Object;
    public GameObject aura1Object;
    public GameObject advancedMarkerObject;
    private tk2dSprite itemSprite;
    private tk2dSprite aura0Sprite;
    private tk2dSprite aura1Sprite;
    public bool isGiantCoin;
    private int[] giantCoinFrameIds;
    private int itemId;
    private Vector2 center;
    private Player player;
    private GameManager gm;
    private int area;
    private float giantCoinAnimationTime = 0.6f;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (!isGiantCoin)
        {
            // |sin(2.5t)| repeats about every 1.26 seconds, so the icon pulses between scale 1 and
            // 1.5.
            float scale = 1f + (Mathf.Abs(Mathf.Sin(Time.time * 2.5f))) * 0.5f;
            itemObject.transform.localScale = new Vector3(scale, scale, scale);

            float scale2 = 1f + (Mathf.Abs(Mathf.Sin(Time.time * 2.5f) + Mathf.PI / 2)) * 0.15f;
            float angle2 = BasicInfo.map(Mathf.Cos(Time.time * 2.5f) + Mathf.PI / 2, -1f, 1f, 0f, Mathf.PI, false);
            aura1Object.transform.localScale = new Vector3(scale2, scale2, scale2);
            aura1Object.transform.eulerAngles = new Vector3(aura1Object.transform.eulerAngles.x, aura1Object.transform.eulerAngles.y,
                angle2 * Mathf.Rad2Deg);

            // Based on Time.time rather than deltaTime, so every pickup's outer aura turns in the
            // same phase at 50 degrees per second.
            float angle0 = Time.time * 50f;
            aura0Object.transform.eulerAngles = new Vector3(aura0Object.transform.eulerAngles.x, aura0Object.transform.eulerAngles.y,
                angle0);
        }
        else
        {
            // Loops every 0.6 seconds over the frame list: with 6 frames, 0.35 seconds in gives p
            // ≈ 0.583 and frame 3.
            float animTime = (Time.time % giantCoinAnimationTime);
            float p = animTime / giantCoinAnimationTime;
            int animationFrame = (int)Mathf.Floor(giantCoinFrameIds.Length * p);
            // p stays below 1, so this only keeps the index in range if rounding makes it reach 1.
            if (animationFrame == giantCoinFrameIds.Length)
            {
                animationFrame = giantCoinFrameIds.Length - 1;
            }

            itemSprite.spriteId = giantCoinFrameIds[animationFrame];
        }

        // Destroy takes effect at the end of the frame, so the area check below still runs after a
        // collect.
        if (player.checkItemDistance(center))
        {
            collect();
        }

        if (gm.MapManager.CurArea != area)
        {
            Destroy(gameObject);
        }
    }

    public void setup(sbyte _itemId, int _spriteId, bool isAdvanced,
        int gridX, int gridY, Player _player, GameManager _gm, Vector2 totalScrollPix)
    {
        itemId = _itemId;
        player = _player;
        gm = _gm;

        isGiantCoin = false;

        itemSprite = itemObject.GetComponent<tk2dSprite>();
        aura0Sprite = aura0Object.GetComponent<tk2dSprite>();
        aura1Sprite = aura1Object.GetComponent<tk2dSprite>();

        aura0Sprite.color = new Color(1f, 1f, 1f, 0.4f);
        aura1Sprite.color = new Color(1f, 1f, 1f, 0.4f);

        itemSprite.spriteId = _spriteId;

        // Scroll x is subtracted and y added, matching the negated grid y below.
        int totalScrollPixelsX = -(int)totalScrollPix.x;
        int totalScrollPixelsY = (int)totalScrollPix.y;
        // Grid cells are 24 pixels with rows going down: gridX 3, gridY 2 and scroll (48, 10) give
        // x = 72 + 24 − 48 = 48 and y = −48 − 24 + 10 = −62.
        center = new Vector2(gridX * 24 + 24 + totalScrollPixelsX, -gridY * 24 - 24 + totalScrollPixelsY);
        float zPos = -0.9f;
        transform.position = new Vector3(center.x, center.y, zPos);

        if (isAdvanced)
        {
            advancedMarkerObject.SetActive(true);
        }

        // Stored for Update, which removes the pickup once the current area no longer matches.
        area = gm.MapManager.CurArea;
    }

    public void setupGiantCoin(sbyte _itemId, int[] _spriteIds, int gridX, int gridY, Player _player, GameManager _gm,
        Vector2 totalScrollPix)
    {
        // _spriteIds must be non-empty, because its first entry is the starting frame.
        setup(_itemId, _spriteIds[0], false, gridX, gridY, _player, _gm, totalScrollPix);
        giantCoinFrameIds = _spriteIds;

        // Set after setup, which resets isGiantCoin to false.
        isGiantCoin = true;
        aura0Object.SetActive(false);
        aura1Object.SetActive(false);
    }

    void collect()
    {
        // Reports the pickup before destroying it, passing the world position it was drawn at.
        gm.collectItem(itemId, transform.position);

        Destroy(gameObject);
    }
}
