/*
 * Handles one upgrade row inside a StoreItem. It lays out its parts across the parent's box,
 * tracks whether the item can be bought, is owned and is equipped, and repaints itself from that
 * state. setup must run first, because it looks up the InfoHolder and stores the parent that
 * updateSprites, checkCanBuy, purchase and toggleEquip all read. purchase and toggleEquip change
 * coins and item info through InfoHolder but do not repaint, so updateSprites has to be called
 * afterwards for the visuals to match.
 */
using UnityEngine;

public class StoreSubItem : MonoBehaviour
{
    public tk2dSprite itemSprite;
    public tk2dTextMesh itemNameText;
    public GameObject priceTagObject;
    public tk2dTextMesh priceText;
    public tk2dTextMesh itemDescriptionText;
    public tk2dButton purchaseButton;
    public tk2dTextMesh purchaseButtonText;
    public GameObject gamepadSelectionFrame;
    /// <summary>
    /// Sets the alpha of the name and description text in trial mode.
    /// </summary>
    public float trialFade;

    int price;
    bool isPurchased;
    /// <summary>
    /// Set by purchaseButtonPressed and not cleared in this class; the property setter is the only
    /// way to reset it.
    /// </summary>
    bool purchaseButtonJustPressed;
    bool canBuy;
    bool isEquipped;

    InfoHolder infoHolder;
    StoreItem parent;

    /// <summary>
    /// Resets the item to buyable, not owned and not equipped, so any ownership state must be
    /// applied through the properties after this call.
    /// </summary>
    public void setup(int _price, bool isAdvanced, GameObject centerAnchor, Camera thisCam, Vector2 parentBoxSize, StoreItem _parent)
    {
        infoHolder = GameObject.Find("infoHolder").GetComponent<InfoHolder>();

        parent = _parent;

        price = _price;
        priceText.text = price.ToString();
        priceText.Commit();

        purchaseButtonJustPressed = false;

        canBuy = true;
        isPurchased = false;
        isEquipped = false;

        string spriteName = isAdvanced ? "ITEM_ADVANCED" : "ITEM_FREQUENCY";
        itemSprite.spriteId = itemSprite.GetSpriteIdByName(spriteName);

        // Only x comes from the anchor; y is set separately through setY.
        transform.position = new Vector3(centerAnchor.transform.position.x, transform.position.y, transform.position.z);

        // Positions are offsets from the box edges. With a box 600 wide centered at x 0, the
        // sprite goes to -220, the name to -130, the price tag to 260 and the button to 170.
        float leftSide = transform.position.x - parentBoxSize.x / 2f;
        itemSprite.transform.position = new Vector3(leftSide + 80, itemSprite.transform.position.y, itemSprite.transform.position.z);
        itemNameText.transform.position = new Vector3(leftSide + 170, itemNameText.transform.position.y, itemNameText.transform.position.z);

        float rightSide = transform.position.x + parentBoxSize.x / 2f;
        priceTagObject.transform.position = new Vector3(rightSide - 40, priceTagObject.transform.position.y, priceTagObject.transform.position.z);
        itemDescriptionText.transform.position = new Vector3(itemNameText.transform.position.x, itemDescriptionText.transform.position.y, itemDescriptionText.transform.position.z);
        purchaseButton.transform.position = new Vector3(rightSide - 130, purchaseButton.transform.position.y, purchaseButton.transform.position.z);
        purchaseButton.viewCamera = thisCam;

        if (infoHolder.InTrialMode)
        {
            // A later setText call overwrites this trial message.
            itemDescriptionText.text = "UPGRADES NOT AVAILABLE IN TRIAL VERSION";
            itemDescriptionText.Commit();
        }

        updateSprites();
    }

    public void setText(string name, string description)
    {
        itemNameText.text = name;
        itemNameText.Commit();
        itemDescriptionText.text = description;
        itemDescriptionText.Commit();
    }

    public void setY(float newY)
    {
        transform.position = new Vector3(transform.position.x, Mathf.Round(newY), transform.position.z);
    }

    /// <summary>
    /// Derives every visual from canBuy, isPurchased, isEquipped and trial mode; call it after any
    /// of these changes.
    /// </summary>
    public void updateSprites()
    {
        // With a sprite attached, the IDs are resolved and the shown sprite switches at once.
        // Without one, only the sprite names are stored.
        if (purchaseButton.sprite != null)
        {
            // && binds tighter than ||, so this reads as "(not buyable and not owned) or trial".
            // An owned item stays enabled so it can be equipped or unequipped.
            if (!canBuy && !isPurchased || infoHolder.InTrialMode)
            {
                purchaseButton.buttonUpSpriteId = purchaseButton.sprite.GetSpriteIdByName("STORE_EQUIP_BUTTON_DISABLED");
                purchaseButton.buttonPressedSpriteId = purchaseButton.sprite.GetSpriteIdByName("STORE_EQUIP_BUTTON_DISABLED");
                purchaseButton.buttonDownSpriteId = purchaseButton.sprite.GetSpriteIdByName("STORE_EQUIP_BUTTON_DISABLED");
            }
            else
            {
                purchaseButton.buttonUpSpriteId = purchaseButton.sprite.GetSpriteIdByName("STORE_EQUIP_BUTTON_UP");
                purchaseButton.buttonPressedSpriteId = purchaseButton.sprite.GetSpriteIdByName("STORE_EQUIP_BUTTON_DOWN");
                purchaseButton.buttonDownSpriteId = purchaseButton.sprite.GetSpriteIdByName("STORE_EQUIP_BUTTON_DOWN");
            }
            purchaseButton.sprite.spriteId = purchaseButton.buttonUpSpriteId;
        }
        else
        {
            if (!canBuy && !isPurchased || infoHolder.InTrialMode)
            {
                purchaseButton.buttonUpSprite = "STORE_EQUIP_BUTTON_DISABLED";
                purchaseButton.buttonPressedSprite = "STORE_EQUIP_BUTTON_DISABLED";
                purchaseButton.buttonDownSprite = "STORE_EQUIP_BUTTON_DISABLED";
            }
            else
            {
                purchaseButton.buttonUpSprite = "STORE_EQUIP_BUTTON_UP";
                purchaseButton.buttonPressedSprite = "STORE_EQUIP_BUTTON_DOWN";
                purchaseButton.buttonDownSprite = "STORE_EQUIP_BUTTON_DOWN";
            }
        }

        // Owned but unequipped items are faded, and in trial mode every item is faded.
        if (isPurchased && !isEquipped || infoHolder.InTrialMode)
        {
            itemSprite.color = parent.fadeCol;
        }
        else
        {
            itemSprite.color = parent.fullCol;
        }

        if (isPurchased)
        {
            priceTagObject.SetActive(false);
        }
        else
        {
            priceTagObject.SetActive(true);
        }

        // Shows BUY until the item is owned, then EQUIP or UNEQUIP depending on the current state.
        string purchaseText = "BUY";
        if (isPurchased)
        {
            if (isEquipped)
            {
                purchaseText = "UNEQUIP";
            }
            else
            {
                purchaseText = "EQUIP";
            }
        }
        purchaseButtonText.text = purchaseText;

        if (!isPurchased && !canBuy || infoHolder.InTrialMode)
        {
            purchaseButtonText.color = parent.fadeCol;
        }
        else
        {
            purchaseButtonText.color = parent.fullCol;
        }

        if (infoHolder.InTrialMode)
        {
            itemNameText.color = new Color(1, 1, 1, trialFade);
            itemDescriptionText.color = new Color(1, 1, 1, trialFade);
        }
        else
        {
            itemNameText.color = new Color(1, 1, 1, 1);
            itemDescriptionText.color = new Color(1, 1, 1, 1);
        }

        purchaseButtonText.Commit();

        // The frame follows the button, offset by -1 in z.
        gamepadSelectionFrame.transform.position = purchaseButton.transform.position + new Vector3(0, 0, -1f);
    }

    public void purchaseButtonPressed()
    {
        purchaseButtonJustPressed = true;
        parent.subItemButtonPressed();
    }

    public void checkCanBuy()
    {
        // The item is buyable only when it is not owned, the coins cover the price (equal is
        // enough), the parent item is purchased, and the game is not in trial mode. For example,
        // price 50 with 50 coins is buyable.
        canBuy = (!isPurchased && infoHolder.TotalCoins >= price && parent.IsPurchased && !infoHolder.InTrialMode);
    }

    /// <summary>
    /// Runs no checks itself. It marks the item owned and equipped, records the parent's info,
    /// deducts the price, and stores the parent's IdNum as just unlocked.
    /// </summary>
    public void purchase()
    {
        canBuy = false;
        isPurchased = true;
        isEquipped = true;
        infoHolder.setItemInfo(parent);
        infoHolder.adjustTotalCoins(-price);
        infoHolder.ItemJustUnlocked = parent.IdNum;
        parent.SM.playPurchase();
    }

    public void toggleEquip()
    {
        // isPurchased is not checked here; the sound chosen depends on the new state.
        isEquipped = !isEquipped;
        infoHolder.setItemInfo(parent);

        if (isEquipped)
        {
            parent.SM.playClick((int)ClickSounds.CLICK_OPEN_TACTILE);
        }
        else
        {
            parent.SM.playClick((int)ClickSounds.CLICK_NEGATIVE_CANCEL);
        }
    }

    public int Price
    {
        get { return price; }
        set { price = value; }
    }

    public bool PurchaseButtonJustPressed
    {
        get { return purchaseButtonJustPressed; }
        set { purchaseButtonJustPressed = value; }
    }

    public bool CanBuy
    {
        get { return canBuy; }
        set { canBuy = value; }
    }

    public bool IsPurchased
    {
        get { return isPurchased; }
        set { isPurchased = value; }
    }

    public bool IsEquipped
    {
        get { return isEquipped; }
        set { isEquipped = value; }
    }
}
