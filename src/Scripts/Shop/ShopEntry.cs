/*
 * Shows one shop slot: it holds a copy of an offered upgrade, draws its rarity, cost, probability
 * and tooltip, and sells it. Shop drives it through SetUpgrade on refresh, UpdateUI when upgrades
 * change and BuyUpgrade on click, and the cost shown and charged comes from Shop.GetCost. A
 * purchase may also grant a mirrored upgrade when the mirror-shop relic is held. Every frame the
 * Nova UIBlock2D behind the slot is moved to the slot's screen position, and pointer hover fades
 * its gradient and text.
 */
using System.Collections.Generic;
using MoreMountains.Feedbacks;
using Nova;
using TMPro;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ShopEntry : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public TextMeshProUGUI costText;
    public TextMeshProUGUI valueText;
    /// <summary>
    /// Holds at most one instance here, set by SetUpgrade; GetUpgrade reads index 0.
    /// </summary>
    public List<Upgrade> upgrades = new List<Upgrade>();
    public TextMeshProUGUI probabilityText;
    public TextMeshProUGUI rarityText;
    public GameObject bottomBorder;
    public GameObject costBackground;
    /// <summary>
    /// When true, UpdateUI blanks the slot and hover effects are skipped until the next SetUpgrade.
    /// </summary>
    public bool upgradeIsBought;
    public Image iconImage;
    public Sprite darkIcon;
    public Sprite lightIcon;
    public Sprite allIcon;
    public bool unlocked;
    public MMF_Player buyPlayer;
    public Color hoverColor;
    public Color startingColor;
    public UIBlock2D uiBlock2D;
    public GameObject textsContainer;

    /// <summary>
    /// Instantiate gives this slot its own copy, so the pooled upgrade passed in is not the
    /// instance unlocked on purchase.
    /// </summary>
    public virtual void SetUpgrade(Upgrade upgrade)
    {
        upgradeIsBought = false;

        upgrades.Clear();
        upgrades.Add(Instantiate(upgrade));

        UpdateUI();
    }

    /// <summary>
    /// Only upgrade types whose enum name starts with TILE get a tile sprite, chosen by tile type;
    /// other types, and tile types other than DARK, LIGHT and ALL, keep the sprite already set.
    /// </summary>
    public void SetIcon(Upgrade upgrade)
    {
        if (upgrade.upgradeType.ToString().StartsWith("TILE"))
        {
            if (upgrade.tileType == TileType.DARK)
            {
                iconImage.sprite = darkIcon;
            }
            else if (upgrade.tileType == TileType.LIGHT)
            {
                iconImage.sprite = lightIcon;
            }
            else if (upgrade.tileType == TileType.ALL)
            {
                iconImage.sprite = allIcon;
            }
        }
    }

    /// <summary>
    /// Requires an upgrade to be set unless the slot is bought, since the upgrade's fields are read
    /// without a null check.
    /// </summary>
    public virtual void UpdateUI()
    {
        Upgrade upgrade = GetUpgrade();
        // A bought slot hides every part and disables its tooltip.
        if (upgradeIsBought)
        {
            costText.text = "";
            probabilityText.text = "";
            valueText.text = "";
            iconImage.gameObject.SetActive(false);
            rarityText.text = "";
            bottomBorder.SetActive(false);
            costBackground.SetActive(false);
            this.GetComponent<TooltipTrigger>().Disable();
            return;
        }

        this.GetComponent<TooltipTrigger>().enabled = true;
        bottomBorder.SetActive(true);
        rarityText.text = upgrade.rarity.ToString();
        iconImage.sprite = upgrade.icon;
        costBackground.SetActive(true);
        iconImage.gameObject.SetActive(true);

        SetIcon(upgrade);

        costText.text = GameManager.instance.shop.GetCost(upgrade).ToString();
        // The probability label shows only when the chance is not exactly 1.
        if (upgrade.probability != 1)
        {
            probabilityText.gameObject.SetActive(true);
        }
        else
        {
            probabilityText.gameObject.SetActive(false);
        }

        // For a light or dark chance upgrade the tooltip names the tile being replaced: LIGHT
        // reads "chance that a Dark tile becomes a Light tile".
        if (upgrade.upgradeType == UpgradeType.TILE_CHANCE_ADD && (upgrade.tileType == TileType.LIGHT || upgrade.tileType == TileType.DARK))
        {
            TileType toTileType = upgrade.tileType;
            TileType fromTileType = toTileType == TileType.LIGHT ? TileType.DARK : TileType.LIGHT;

            string fromTileTypeString = fromTileType.ToString().ToLower().FirstCharacterToUpper();
            string toTileTypeString = toTileType.ToString().ToLower().FirstCharacterToUpper();

            string upgradeValueDescription = upgrade.GetValueDescription();
            GetComponent<TooltipTrigger>().SetText(
                "",
                $"{upgradeValueDescription} chance that a {fromTileTypeString} tile becomes a {toTileTypeString} tile instead."
            );
        } else
        {
            string upgradeValueDescription = upgrade.GetValueDescription();
            string tileTypeString = upgrade.tileType.ToString().ToLower().FirstCharacterToUpper();

            // ALL is named "Light and Dark" in the tooltip text.
            if (upgrade.tileType == TileType.ALL)
                tileTypeString = "Light and Dark";

            // Upgrade types not listed below leave the tooltip text as it was.
            if (upgrade.upgradeType == UpgradeType.TILE_CHANCE_ADD)
            {
                GetComponent<TooltipTrigger>().SetText("", $"Gives {upgradeValueDescription} chance to get a {tileTypeString} tile.");
            }
            else if (upgrade.upgradeType == UpgradeType.DICE_ADD)
            {
                GetComponent<TooltipTrigger>().SetText("", $"Add {upgradeValueDescription} to a single dice face.");
            }
            else if (upgrade.upgradeType == UpgradeType.DICE_ADD_ALL)
            {
                GetComponent<TooltipTrigger>().SetText("", $"Add {upgradeValueDescription} to all dice faces.");
            }
            else if (upgrade.upgradeType == UpgradeType.TILE_MULTIPLY)
            {
                string text = $"Add {upgradeValueDescription} to the {tileTypeString} tile multiplier.";
                // A probability of 0 or 1 adds no chance sentence; 0.25 adds "25% chance".
                if (upgrade.probability != 1 && upgrade.probability != 0)
                {
                    text += $" Each tile only has a {(upgrade.probability * 100).ToIntString()}% chance of triggering this.";
                }

                GetComponent<TooltipTrigger>().SetText("", text);
            }
            else if (upgrade.upgradeType == UpgradeType.TILE_ADD)
            {
                string text = $"Add {upgradeValueDescription} to all next {tileTypeString} tiles.";
                if (upgrade.probability != 1 && upgrade.probability != 0)
                {
                    text += $" Each tile only has a {(upgrade.probability * 100).ToIntString()}% chance of triggering this.";
                }

                GetComponent<TooltipTrigger>().SetText("", text);
            }
            else if (upgrade.upgradeType == UpgradeType.REFRESH_TILE_ADD)
            {
                GetComponent<TooltipTrigger>().SetText("", $"Add {upgradeValueDescription} to all next {tileTypeString} tiles.");
            }
        }

        probabilityText.text = (upgrade.probability * 100).ToIntString() + "%";
        // Dice upgrades show no value label; their value appears only in the tooltip.
        if (upgrade.upgradeType == UpgradeType.DICE_ADD || upgrade.upgradeType == UpgradeType.DICE_ADD_ALL)
        {
            valueText.text = "";
        } else
        {
            valueText.text = upgrade.GetValueDescription();
        }
    }

    /// <summary>
    /// With one upgrade held this returns 0, and -1 when none is.
    /// </summary>
    public int GetMaxLevel()
    {
        return upgrades.Count - 1;
    }

    public Upgrade GetUpgrade()
    {
        if (upgrades.Count == 0)
        {
            return null;
        }
        return upgrades[0];
    }

    /// <summary>
    /// Maps the slot's screen position into Nova's percent space: 0..1 of the screen becomes
    /// -0.5..0.5. On 1920×1080, a slot at (960, 540) gives (0.5, 0.5), then (0, 0), the center.
    /// </summary>
    public void UpdateUIBlockPosition()
    {
        Vector2 position = GameManager.instance.canvasCamera.WorldToScreenPoint(transform.position);
        Vector2 resolution = new Vector2(Screen.width, Screen.height);

        Vector2 normalizedPosition = new Vector2(position.x / resolution.x, position.y / resolution.y);
        normalizedPosition.x = Mathf.Lerp(-0.5f, 0.5f, normalizedPosition.x);
        normalizedPosition.y = Mathf.Lerp(-0.5f, 0.5f, normalizedPosition.y);

        uiBlock2D.Position.Percent = normalizedPosition;
    }

    public virtual void Update()
    {
        UpdateUIBlockPosition();
    }

    public void BuyUpgrade()
    {
        if (upgradeIsBought)
        {
            return;
        }

        Upgrade upgrade = GetUpgrade();
        long cost = GameManager.instance.shop.GetCost(upgrade);

        // A cost of 0 is always payable, even when points are below 0.
        if (cost > GameManager.instance.GetPoints() && cost != 0)
        {
            return;
        }

        // With the mirror-shop relic, a light or dark upgrade has the relic's probability plus
        // 0.03 of also unlocking its mirror upgrade, on top of the one being bought.
        RelicEntry mirrorShopRelic = GameManager.GetRelicEntry(RelicType.MIRROR_SHOP);

        if (mirrorShopRelic != null)
        {
            if (upgrade.tileType == TileType.LIGHT || upgrade.tileType == TileType.DARK)
            {
                float probability = mirrorShopRelic.GetProbability() + 0.03f;

                if (UnityEngine.Random.Range(0.0f, 1.0f) < probability)
                {
                    Upgrade mirrorUpgrade = GameManager.instance.upgradeManager.GetMirrorUpgrade(upgrade);
                    // The slot icon switches to the mirror upgrade's tile sprite.
                    SetIcon(mirrorUpgrade);

                    mirrorShopRelic.Trigger();
                    SoundManager.instance.PlaySound(Sound.SHOP_TEMPORARY_BUY);

                    // A copy of the buy feedback object is placed at the canvas center at 190×190,
                    // made non-interactive and non-raycast-blocking, scaled to 1.2 over 0.5 s,
                    // then shrunk to zero over 0.5 s and destroyed.
                    GameObject trashCopy = Instantiate(buyPlayer.gameObject, transform);
                    trashCopy.transform.parent = GameManager.instance.canvas.transform;

                    RectTransform rt = trashCopy.GetComponent<RectTransform>();
                    rt.anchorMin = new Vector2(0.5f, 0.5f);
                    rt.anchorMax = new Vector2(0.5f, 0.5f);
                    rt.pivot = new Vector2(0.5f, 0.5f);

                    rt.sizeDelta = new Vector2(190f, 190f);
                    rt.localPosition = Vector3.zero;

                    trashCopy.GetComponent<CanvasGroup>().interactable = false;
                    trashCopy.GetComponent<CanvasGroup>().blocksRaycasts = false;

                    trashCopy.LeanScale(Vector3.one * 1.2f, 0.5f).setEaseOutQuint().setOnComplete(() => {
                        trashCopy.LeanScale(Vector3.zero, 0.5f).setEaseInQuint().setOnComplete(() => {
                            Destroy(trashCopy);
                        });
                    });

                    GameManager.instance.upgradeManager.UnlockUpgrade(mirrorUpgrade, UpgradeSource.SHOP_BOUGHT);
                }
            }

        }

        upgradeIsBought = true;
        GameManager.instance.soundManager.PlaySound(Sound.UPGRADE_BUY);
        // The rarity must already be a key, which Shop.Start seeds for COMMON, RARE, EPIC and
        // LEGENDARY.
        GameManager.instance.shop.rarityAmounts[upgrade.rarity] += 1;

        // Fades the slot back to its resting look, since once bought OnPointerEnter returns early.
        OnPointerExit(null);
        // The price was fixed before any mirror upgrade was unlocked, so only the bought upgrade
        // is charged.
        GameManager.instance.AddPoints(-cost);

        // UnlockUpgrade redraws through UpdateUI, which now shows the bought state.
        UnlockUpgrade(UpgradeSource.SHOP_BOUGHT);
    }

    public void UnlockUpgrade(UpgradeSource upgradeSource)
    {
        Upgrade upgrade = GetUpgrade();
        GameManager.instance.upgradeManager.UnlockUpgrade(upgrade, upgradeSource);
        UpdateUI();
    }

    public virtual void Start()
    {
        // Saved so OnPointerExit can fade back to the resting gradient color.
        startingColor = uiBlock2D.Gradient.Color;
    }

    /// <summary>
    /// Repeated calls do nothing; the UI block is shown and positioned before the slot activates,
    /// then a random upgrade is set.
    /// </summary>
    public void UnlockEntry()
    {
        if (unlocked)
        {
            return;
        }

        uiBlock2D.gameObject.SetActive(true);
        UpdateUIBlockPosition();

        gameObject.SetActive(true);
        unlocked = true;

        SetUpgrade(GameManager.instance.upgradeManager.GetRandomUpgrade());
        UpdateUI();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (upgradeIsBought || !unlocked)
        {
            return;
        }

        GameManager.instance.soundManager.PlaySound(Sound.SHOP_HOVER);

        // Fade color animation
        this.textsContainer.LeanCancel();

        this.textsContainer.LeanAlpha(0.9f, 0.1f);

        Nova.RadialGradient gradient = this.uiBlock2D.Gradient;
        // Fading from the current color keeps a reversal mid-fade smooth.
        Color currentColor = gradient.Color;
        LeanTween.value(this.textsContainer, 0f, 1f, 0.1f)
            .setOnUpdate((float value) =>
            {
                this.uiBlock2D.Gradient.Color = Color.Lerp(currentColor, hoverColor, value);
            });
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Cancelling textsContainer also stops an earlier color tween, as both tweens are bound to
        // it.
        this.textsContainer.LeanCancel();

        // Text rests at 0.6 alpha and rises to 0.9 on hover.
        this.textsContainer.LeanAlpha(0.6f, 0.1f);

        // Fade color animation
        Nova.RadialGradient gradient = this.uiBlock2D.Gradient;
        Color currentColor = gradient.Color;
        LeanTween.value(this.textsContainer, 0f, 1f, 0.1f)
            .setOnUpdate((float value) =>
            {
                this.uiBlock2D.Gradient.Color = Color.Lerp(currentColor, startingColor, value);
            });
    }
}
