/*
 * Runs the upgrade shop: a row of ShopEntry slots offered random upgrades, a paid refresh that
 * rerolls them, and a tier upgrade that raises shopLevel and unlocks the next ShopUpgrade. Prices
 * come from GetCost, which adds a surcharge from the light and dark tile odds and applies the
 * product of all shop discounts. Holding the refresh button or key makes Update call
 * HoldBuyRefreshButton every frame, which repeats Refresh with a delay that shrinks per repeat.
 * Start must run first, since it seeds rarityAmounts and subscribes the handlers that keep
 * tooltips, slot count and the tier button's blink in step with points, upgrades and relics.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Shop : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public List<ShopEntry> allShopEntries = new List<ShopEntry>();
    /// <summary>
    /// Counts only paid refreshes; free refreshes and the start-up reroll leave it unchanged, and
    /// Refresh passes it to the Refreshed event.
    /// </summary>
    public int refreshCount = 0;
    public int shopLevel = 0;
    public List<CostInterval> costIntervals = new List<CostInterval>();
    public Color shopUpgradeBlinkColor;
    public GameObject refreshIcon;
    public GameObject backgroundPanel;
    public Button upgradeShopButton;
    public Button refreshButton;
    /// <summary>
    /// Purchases per rarity, incremented by ShopEntry.BuyUpgrade; Start seeds COMMON, RARE, EPIC
    /// and LEGENDARY with 0, and indexing by a rarity not seeded would throw.
    /// </summary>
    [HideInInspector] public Dictionary<Rarity, int> rarityAmounts = new Dictionary<Rarity, int>();

    public float normalBackgroundAlpha = 0.5f;
    public float hoverBackgroundAlpha = 0.75f;

    public GameObject backgroundContainer;
    public Vector2 newSizeDelta;
    public Vector2 newAnchoredPosition;

    /// <summary>
    /// Set once by ExtendShopPanel and never cleared here, so the panel grows at most once.
    /// </summary>
    private bool shopPanelIsExtended;

    /// <summary>
    /// Key and pointer holds are tracked apart, so releasing one while the other is still held
    /// keeps the repeat going.
    /// </summary>
    private bool isHoldingBuyButtonKey;
    private bool isHoldingBuyButton;

    /// <summary>
    /// Delay in seconds before the next held refresh may fire; it starts at 0.35 and shrinks per
    /// repeat.
    /// </summary>
    private float canHoldTime;
    /// <summary>
    /// True when the next held refresh may fire; cleared after each refresh and set again by the
    /// delayed call.
    /// </summary>
    private bool canHoldButton;

    public ParticleController upgradeShopParticleController;
    public CurseShopEntry curseShopEntry;

    public void Start()
    {
        rarityAmounts.Add(Rarity.COMMON, 0);
        rarityAmounts.Add(Rarity.RARE, 0);
        rarityAmounts.Add(Rarity.EPIC, 0);
        rarityAmounts.Add(Rarity.LEGENDARY, 0);

        GameEvents.instance.OnPointsChanged += OnPointsChanged;
        GameEvents.instance.OnRelicAdded += OnRelicAdded;
        GameEvents.instance.OnNewUpgrade += OnNewUpgrade;
        GameEvents.instance.OnUpgradeRemoved += OnUpgradeRemoved;
        GameEvents.instance.OnFreeRefreshesChanged += OnFreeRefreshesChanged;
        // The tooltip and first offers are set at start; Refresh(true) charges nothing and fires
        // no Refreshed event.
        UpdateShopUpgradeTooltip();
        Refresh(true);

        canHoldTime = 0.35f;
        canHoldButton = true;
    }
    public void LetGoBuyRefreshButton(bool isKeyPress)
    {
        if (isKeyPress)
        {
            isHoldingBuyButtonKey = false;
        }
        else
        {
            isHoldingBuyButton = false;
        }

        // The repeat stops only when neither key nor pointer is held: the pending delayed call on
        // this object is cancelled and the delay returns to 0.35, so the next hold refreshes at
        // once.
        if (!isHoldingBuyButton && !isHoldingBuyButtonKey)
        {
            this.LeanCancel();
            canHoldButton = true;
            canHoldTime = 0.35f;
        }
    }

    /// <summary>
    /// Called each frame from Update while held. The first call refreshes at once; each later
    /// refresh waits for a delayed call to re-arm canHoldButton, and that call also cuts the delay
    /// by 0.04. Delays go 0.35, 0.31, ..., 0.07, then about 0.03 once, then settle at 0.04.
    /// </summary>
    public void HoldBuyRefreshButton(bool isKeyPress)
    {
        if (isKeyPress)
        {
            isHoldingBuyButtonKey = true;
        }
        else
        {
            isHoldingBuyButton = true;
        }

        // Stops when the refresh can't be paid, before any delayed call is scheduled, so holding
        // with no energy and no free refreshes does nothing.
        if (GameManager.instance.GetEnergy() < GetRefreshCost() && GameManager.instance.GetFreeRefreshes() <= 0)
        {
            return;
        }

        // Only one delayed call may be pending on this object; without this check a new one would
        // be queued every frame.
        if (gameObject.LeanIsTweening())
        {
            return;
        }

        LeanTween.delayedCall(gameObject, canHoldTime, () =>
        {
            canHoldButton = true;
            if (canHoldTime > 0.04f)
            {
                canHoldTime -= 0.04f;
            } else
            {
                canHoldTime = 0.04f;
            }
        });

        if (canHoldButton)
        {
            Refresh(false);
            canHoldButton = false;
        }
    }

    /// <summary>
    /// Surcharge is 20 times the sum, over light and dark tiles, of expected value times chance,
    /// rounded up. Example: light 2 × 0.6 = 1.2, dark 1 × 0.4 = 0.4, so ceil(20 × 1.6) = 32.
    /// </summary>
    public int CalculateCostAddition(Upgrade upgrade)
    {
        // This feature adds cost to upgrades based on the tiles you currently have.
        TileEntry lightTileEntry = GameManager.instance.uiManager.tilesBar.GetTileEntry(TileType.LIGHT);
        // BuildStrings runs on each entry before its expected value and chance are read.
        lightTileEntry.BuildStrings();

        TileEntry darkTileEntry = GameManager.instance.uiManager.tilesBar.GetTileEntry(TileType.DARK);
        darkTileEntry.BuildStrings();

        float lightValue = lightTileEntry.GetExpectedValue();
        float darkValue = darkTileEntry.GetExpectedValue();

        lightValue *= lightTileEntry.GetChance();
        darkValue *= darkTileEntry.GetChance();

        return Mathf.CeilToInt(20 * (lightValue + darkValue));
    }

    /// <summary>
    /// Returns the first entry that is a TemporaryShopEntry, or null when none is.
    /// </summary>
    public ShopEntry GetTemporaryShopEntry()
    {
        foreach (ShopEntry shopEntry in allShopEntries)
        {
            if (shopEntry is TemporaryShopEntry)
            {
                return shopEntry;
            }
        }

        return null;
    }

    /// <summary>
    /// Unlocks the first locked entry in list order; when exactly three are already unlocked, the
    /// panel widens first to fit the fourth. Does nothing once every entry is unlocked.
    /// </summary>
    public void AddShopEntry()
    {
        foreach (ShopEntry shopEntry in allShopEntries)
        {
            if (!shopEntry.unlocked)
            {
                if (GetUnlockedEntries().Count == 3)
                {
                    ExtendShopPanel();
                }

                shopEntry.UnlockEntry();
                return;
            }
        }
    }

    /// <summary>
    /// The first ShopUpgrade whose level is one above the current shopLevel, or null when the shop
    /// is at its last tier.
    /// </summary>
    public ShopUpgrade GetNextShopUpgrade()
    {
        foreach (ShopUpgrade shopUpgrade in GameManager.instance.upgradeManager.allShopUpgrades)
        {
            if (shopUpgrade.shopLevel == shopLevel + 1)
            {
                return shopUpgrade;
            }
        }

        return null;
    }

    public void UpgradeShop()
    {
        ShopUpgrade shopUpgrade = GetNextShopUpgrade();
        if (shopUpgrade == null)
        {
            return;
        }

        // Only the TILE_ADD upgrades of the current and next tiers are compared below.
        List<Upgrade> previousLevelUpgrades = GameManager.instance.upgradeManager.GetAllUpgradesFromShopLevel(shopLevel);
        List<Upgrade> nextLevelUpgrades = GameManager.instance.upgradeManager.GetAllUpgradesFromShopLevel(shopLevel + 1);

        previousLevelUpgrades.RemoveAll(x => x.upgradeType != UpgradeType.TILE_ADD);
        nextLevelUpgrades.RemoveAll(x => x.upgradeType != UpgradeType.TILE_ADD);

        // When both tiers have TILE_ADD upgrades and the first of each shares a rarity, the
        // current tier's TILE_ADD upgrades are moved to shop level 1000. Only index 0 of each list
        // is compared.
        if (previousLevelUpgrades.Count > 0 && nextLevelUpgrades.Count > 0 && previousLevelUpgrades[0].rarity == nextLevelUpgrades[0].rarity) {
            foreach (Upgrade upgrade in previousLevelUpgrades)
            {
                upgrade.shopLevel = 1000;
            }
        }

        upgradeShopParticleController.Play();
        // shopLevel rises before UpdateShopUpgradeTooltip and the ShopUpgraded event, so the
        // tooltip shows the tier after this one and the event carries the new level.
        shopLevel += 1;
        GameManager.instance.upgradeManager.UnlockUpgrade(shopUpgrade, UpgradeSource.SHOP_BOUGHT);
        GameManager.instance.soundManager.PlaySound(Sound.UPGRADE_SHOP);

        UpdateShopUpgradeTooltip();

        GameEvents.instance.ShopUpgraded(shopLevel);
        // The new tier's offers are rolled at no cost, and OnPointsChanged then re-checks whether
        // the tier button should blink; its argument is not read.
        Refresh(true);

        OnPointsChanged(0);
    }

    /// <summary>
    /// Price is (base cost + surcharge) × discount, truncated toward zero and floored at 0.
    /// Example: cost 100, surcharge 6, discount 0.9 gives 95.4, then 95.
    /// </summary>
    public long GetCost(Upgrade upgrade)
    {
        long extraCost = CalculateCostAddition(upgrade);
        long cost = (long)((upgrade.cost + extraCost) * GetDiscount());
        if (cost < 0)
        {
            return 0;
        }
        return cost;
    }

    public void UpdateShopUpgradeTooltip()
    {
        // With no next tier the tooltip is disabled and the button made non-interactive.
        ShopUpgrade shopUpgrade = GetNextShopUpgrade();
        if (shopUpgrade == null)
        {
            upgradeShopButton.GetComponent<TooltipTrigger>().Disable();
            upgradeShopButton.interactable = false;
            return;
        }

        upgradeShopButton.interactable = true;
        string header = "(U) Shop Tier " + shopUpgrade.shopLevel.ToString() + " | Costs " + shopUpgrade.cost.ToString();
        string text = "";
        foreach (Upgrade upgrade in shopUpgrade.linkedUpgrades)
        {
            text += upgrade.GetDescription() + "\n";
        }
        text = text.TrimEnd('\n');
        upgradeShopButton.GetComponent<TooltipTrigger>().SetText(header, text);
    }

    /// <summary>
    /// Checks and deducts the tier price before UpgradeShop, which itself spends nothing.
    /// </summary>
    public void BuyUpgradeShop()
    {
        ShopUpgrade shopUpgrade = GetNextShopUpgrade();
        if (shopUpgrade == null)
        {
            return;
        }

        long points = shopUpgrade.cost;
        
        if (GameManager.instance.GetPoints() < points)
        {
            return;
        }

        GameManager.instance.AddPoints(-points);
        
        UpgradeShop();
    }

    /// <summary>
    /// Tweens the background container over 0.06 s from its current size and position to
    /// newSizeDelta and newAnchoredPosition.
    /// </summary>
    public void ExtendShopPanel()
    {
        if (shopPanelIsExtended)
        {
            return;
        }

        shopPanelIsExtended = true;

        Vector2 originalSizeDelta = backgroundContainer.GetComponent<RectTransform>().sizeDelta;
        Vector2 originalAnchoredPosition = backgroundContainer.GetComponent<RectTransform>().anchoredPosition;

        LeanTween.value(backgroundContainer, 0.0f, 1.0f, 0.06f)
            .setOnUpdate((float value) =>
            {
                backgroundContainer.GetComponent<RectTransform>().sizeDelta = Vector2.Lerp(originalSizeDelta, newSizeDelta, value);
                backgroundContainer.GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(originalAnchoredPosition, newAnchoredPosition, value);
            })
            .setEaseInOutSine();
    }

    public void BuyUpgrade(ShopEntry shopEntry)
    {
        shopEntry.BuyUpgrade();
    }

    /// <summary>
    /// Discounts multiply: two 10% discounts give 0.9 × 0.9 = 0.81, not 0.8. A value above 1 makes
    /// the factor negative, and GetCost then clamps the price to 0.
    /// </summary>
    public float GetDiscount()
    {
        float discount = 1;
        foreach (Upgrade upgrade in GameManager.instance.upgradeManager.unlockedUpgrades)
        {
            if (upgrade.upgradeType == UpgradeType.SHOP_DISCOUNT_PERCENTAGE)
            {
                discount *= (1 - upgrade.value);
            }
        }

        return discount;
    }

    public List<ShopEntry> GetUnlockedEntries()
    {
        List<ShopEntry> shopEntries = new List<ShopEntry>();
        foreach (ShopEntry shopEntry in allShopEntries)
        {
            if (shopEntry.unlocked)
            {
                shopEntries.Add(shopEntry);
            }
        }
        return shopEntries;
    }

    public void UpdateRefreshTooltip()
    {
        int freeRefreshes = GameManager.instance.GetFreeRefreshes();

        string header = "(R) Costs " + GetRefreshCost().ToString() + " energy";
        string text = "But you have " + freeRefreshes.ToString() + " free refreshes left. \n\n";
        // With no free refreshes the free-refresh sentence is dropped and only the hold hint
        // remains.
        if (freeRefreshes == 0)
        {
            text = "";
        }
        text += "Hold R to keep refreshing at a rapid pace.";
        refreshButton.GetComponent<TooltipTrigger>().SetText(header, text);
    }

    public void OnFreeRefreshesChanged(int freeRefreshes)
    {
        UpdateRefreshTooltip();
    }

    /// <summary>
    /// Half of one more than the monument tier, rounded down, at least 1: tiers 0 and 1 cost 1,
    /// tiers 3 and 4 cost 2.
    /// </summary>
    public int GetRefreshCost()
    {
        return Mathf.Max(1, Mathf.FloorToInt((1 + GameManager.instance.monumentManager.GetCurrentTier()) / 2));
    }

    /// <summary>
    /// Pointer hold takes precedence over key hold, so at most one held refresh attempt runs per
    /// frame.
    /// </summary>
    public void Update()
    {
        if (isHoldingBuyButton)
        {
            HoldBuyRefreshButton(false);
        } else if (isHoldingBuyButtonKey)
        {
            HoldBuyRefreshButton(true);
        }
    }

    /// <summary>
    /// With isStart true every unlocked entry is rerolled at no cost and without the dice-selection
    /// check, animation, sound or Refreshed event.
    /// </summary>
    public void Refresh(bool isStart)
    {
        if (isStart)
        {
            foreach (ShopEntry shopEntry in GetUnlockedEntries())
            {
                Upgrade randomUpgrade = GameManager.instance.upgradeManager.GetRandomUpgrade();
                shopEntry.SetUpgrade(randomUpgrade);
            }

            UpdateRefreshTooltip();
            return;
        }

        // No refresh happens while a dice selection is open.
        if (GameManager.instance.uiManager.diceSelectionPanel.isSelecting)
        {
            return;
        }

        // Free refreshes are spent before energy; only an energy-paid refresh increments
        // refreshCount.
        if (GameManager.instance.GetFreeRefreshes() <= 0)
        {
            if (GameManager.instance.GetEnergy() < GetRefreshCost())
            {
                return;
            }

            GameManager.instance.AddEnergy(-GetRefreshCost());

            refreshCount += 1;
        } else
        {
            GameManager.instance.AddFreeRefreshes(-1);
        }

        // Cancelling first restarts the spin from 0, so rapid refreshes don't stack tweens on the
        // icon.
        refreshIcon.LeanCancel();

        LeanTween.value(refreshIcon, 0.0f, 1.0f, 0.5f)
            .setOnUpdate((float value) =>
            {
                refreshIcon.transform.localEulerAngles = new Vector3(0, 0, 360 * value);
            })
            .setEaseOutQuart();

        GameManager.instance.soundManager.PlaySound(Sound.SHOP_REFRESH);

        foreach (ShopEntry shopEntry in GetUnlockedEntries())
        {
            Upgrade randomUpgrade = GameManager.instance.upgradeManager.GetRandomUpgrade();
            shopEntry.SetUpgrade(randomUpgrade);
        }

        UpdateRefreshTooltip();
        GameEvents.instance.Refreshed(refreshCount);
    }

    public void OnRelicAdded(RelicUpgrade relicUpgrade)
    {
        UpdateRefreshTooltip();

        // The titanium dice relic tints the refresh icon with a fixed color.
        if (relicUpgrade.relicType == RelicType.TITANIUM_DICE)
        {
            ColorUtility.TryParseHtmlString("#ffd050", out var newColor);
            refreshIcon.GetComponent<Image>().color = newColor;
        }
    }

    public void OnNewUpgrade(Upgrade upgrade)
    {
        // A new SHOP_ADD_SLOT unlocks one more entry; every unlocked entry then redraws, because a
        // discount upgrade changes the factor GetDiscount feeds into each price.
        if (upgrade.upgradeType == UpgradeType.SHOP_ADD_SLOT)
        {
            AddShopEntry();
        }

        foreach (ShopEntry shopEntry in GetUnlockedEntries())
        {
            shopEntry.UpdateUI();
        }
    }

    public void OnUpgradeRemoved(Upgrade upgrade)
    {
        foreach (ShopEntry shopEntry in GetUnlockedEntries())
        {
            shopEntry.UpdateUI();
        }
    }

    /// <summary>
    /// The argument is ignored; affordability is read from GameManager. The icon is the first Image
    /// under the button other than its own, so the button needs at least one child Image.
    /// </summary>
    public void OnPointsChanged(long points)
    {
        ShopUpgrade shopUpgrade = GetNextShopUpgrade();

        Image icon = upgradeShopButton.GetComponentsInChildren<Image>()
         .Where(image => image.gameObject != upgradeShopButton.gameObject)
         .ToList()[0];

        if (shopUpgrade != null && GameManager.instance.GetPoints() >= shopUpgrade.cost)
        {
            // The ping-pong loop is started only once; later point changes while it runs leave it
            // alone.
            if (!LeanTween.isTweening(upgradeShopButton.gameObject))
            {
                LeanTween.value(upgradeShopButton.gameObject, 0f, 1f, 0.4f)
                 .setOnUpdate((float value) =>
                 {
                     upgradeShopButton.transform.localScale = Vector3.one * Mathf.Lerp(1.0f, 1.04f, value);
                     icon.color = Color.Lerp(Color.white, shopUpgradeBlinkColor, value);
                 })
                 .setEaseInOutSine()
                 .setLoopPingPong();
            }
        } else
        {
            // Cancelling stops the loop mid-blend, so scale and color are reset by hand.
            LeanTween.cancel(upgradeShopButton.gameObject);
            upgradeShopButton.transform.localScale = Vector3.one;
            icon.color = Color.white;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        return;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        return;
    }
}
