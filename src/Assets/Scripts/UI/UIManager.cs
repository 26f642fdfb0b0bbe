/*
 * Drives the in-game HUD. Start subscribes to game events and fills every counter from
 * GameManager, and each handler then refreshes its text, often with a short LeanTween pulse, scale
 * bounce or fade. A full-screen fill image wipes away on load and wipes back in before a restart
 * or a return to the main menu. Tweens on the same object are cancelled before new ones start, so
 * repeated events restart an animation instead of stacking it.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public TextMeshProUGUI rollText;
	public TextMeshProUGUI pointsText;
    public GameObject pointsTextContainer;
	public TextMeshProUGUI energyText;
    public TextMeshProUGUI rollsLeftText;
    public TextMeshProUGUI distanceText;
    public TextMeshProUGUI refreshCostText;
    public TextMeshProUGUI freeRefreshesText;

    public DiceSelectionPanel diceSelectionPanel;

    public GameObject startFadeImage;

    public TilesBar tilesBar;

    public FinalMenu loseMenu;
    public FinalMenu winMenu;

    public GameObject mainUI;
    public GameObject blackFadeImage;

    public GameObject energyObject;
    public GameObject energyIcon;
    private Color energyIconColor;
    private Color rollsLeftColor;

    public ParticleController winGameParticles;

    public GameObject diceUI;

    public TextMeshProUGUI timerText;

    public TextMeshProUGUI tierNotificationText;

    public Color curseTextColor;
    public Color blessingTextColor;

    public ParticleController openPortalParticles;

    /// <summary>
    /// Both offsets are added to the shown distance and points values.
    /// </summary>
    public int debugOffset = 0;
    public int debugMoneyOffset = 0;
    private bool playedStartSwipeSound;

    public void Awake()
    {
        // Turned on before any frame is drawn so the scene stays covered until the wipe in Start
        // removes it.
        startFadeImage.SetActive(true);
    }

    public void Start()
    {
        GameEvents.instance.OnRoll += OnRoll;

        GameEvents.instance.OnPointsChanged += OnPointsChanged;
        GameEvents.instance.OnEnergyChanged += OnEnergyChanged;
        GameEvents.instance.OnRollsLeftChanged += OnRollsLeftChanged;
        
        GameEvents.instance.OnMonumentSpawned += OnMonumentSpawned;
        GameEvents.instance.OnRefreshed += OnRefreshed;
        GameEvents.instance.OnSpawnBlock += OnSpawnBlock;

        GameEvents.instance.OnStartDiceFaceSelection += OnStartDiceFaceSelection;
        GameEvents.instance.OnFreeRefreshesChanged += OnFreeRefreshesChanged;

        GameEvents.instance.OnOpenPortal += OnOpenPortal;

        GameEvents.instance.OnWinGame += OnWinGame;
        GameEvents.instance.OnLoseGame += OnLoseGame;
        GameEvents.instance.OnBlockActivated += OnBlockActivated;

        // The timer text is shown only in MAYHEM_TIMED; Update refreshes it every frame in that
        // mode.
        if (PersistenceManager.currentGameMode == GameMode.MAYHEM_TIMED)
        {
            timerText.gameObject.SetActive(true);
        }

        // The original colours are cached so the yellow pulses always return to them, even when a
        // pulse is cut short midway.
        energyIconColor = energyIcon.GetComponent<Image>().color;
        rollsLeftColor = rollsLeftText.color;

        UpdatePointsText();
        UpdateEnergyText();
        UpdateRollsLeftText();
        UpdateDistanceText();
        UpdateRefreshText(0);

        // After a 0.5 s delay the fill runs from 1 down to 0 over 0.2 s, ignoring time scale.
        // Because the value falls from 1, it is above 0.07 on the first update, so the sound plays
        // once at the start of the wipe.
        LeanTween.value(startFadeImage, 1, 0, 0.2f).setEaseInOutSine().setOnUpdate((float value) =>
        {
            if (!playedStartSwipeSound && value > 0.07f)
            {
                playedStartSwipeSound = true;
                SoundManager.instance.PlaySound(Sound.PRESS_MENU_BUTTON_END);
            }

            startFadeImage.GetComponent<Image>().fillAmount = value;
        }).setIgnoreTimeScale(true).setDelay(0.5f).setOnComplete(() => {
            startFadeImage.SetActive(false);
        });
    }

    public GameObject codeText;
    public RefreshNotification refreshNotification;

    public void OpenRefreshNotification()
    {
        refreshNotification.Open(2f);
    }

    public void OnWinGame()
    {
        winGameParticles.Play(true);
        winMenu.Open(false);
    }

    public void OnBlockActivated(Block block)
    {
        // Only yellow blocks whose monument rarity is not UNACCESSIBLE produce the tier notice.
        if (block is YellowBlock yellowBlock && yellowBlock.monument.rarity != Rarity.UNACCESSIBLE)
        {
            int tier = GameManager.instance.monumentManager.GetCurrentTier();

            // Shows the roll cost for the next tier, tier + 1.
            tierNotificationText.text = "Rolls now cost " + (GameManager.instance.rollManager.GetRollCost(tier + 1)) + " energy.";

            // On even tiers other than 0 the notice also gives the shop's refresh cost plus one.
            if(((tier % 2) == 0) && (tier != 0))
            {
                tierNotificationText.text += "\nRefreshing now costs " + (GameManager.instance.shop.GetRefreshCost() + 1) + " energy.";
            }

            if (PersistenceManager.IsMayhem())
            {
                // In mayhem modes the curse upgrade at index tier is described, coloured in the
                // blessing colour for BLESSING tiles and the curse colour otherwise, using a
                // TextMeshPro rich-text color tag.
                Upgrade curseUpgrade = GameManager.instance.upgradeManager.curseUpgrades[tier];

                string typeString = Unity.VisualScripting.StringUtility.FirstCharacterToUpper(curseUpgrade.tileType.ToString().ToLower());
                Color textColor = curseTextColor;

                if (curseUpgrade.tileType == TileType.BLESSING)
                    textColor = blessingTextColor;

                string startColorString = "<color=#" + ColorUtility.ToHtmlStringRGB(textColor) + ">";

                tierNotificationText.text += "\n" + (startColorString + typeString + "</color>") + " Tile chance " + curseUpgrade.GetValueDescription();
            }

            float delay = 0;
            float extraDisplayTime = 0;

            // For relics the whole notice starts 2.5 s later; extraDisplayTime stays 0 here.
            if (yellowBlock.monument.rarity == Rarity.RELIC)
                delay = 2.5f;

            // Cancelling first lets a new notice restart the animation cleanly.
            tierNotificationText.gameObject.LeanCancel();

            // The text fades in over 0.3 s, stays 3.2 s, and fades out over 0.2 s; in parallel it
            // grows to 1.05 over 2 s, then shrinks to 0.5 after another 1.6 s.
            tierNotificationText.gameObject.GetComponent<CanvasGroup>().LeanAlpha(1, 0.3f).setOnComplete(() =>
            {
                LeanTween.delayedCall(3.2f + extraDisplayTime, () =>
                {
                    tierNotificationText.gameObject.GetComponent<CanvasGroup>().LeanAlpha(0, 0.2f);
                });
            }).setDelay(delay);

            tierNotificationText.gameObject.LeanScale(1.05f * Vector3.one, 2).setEaseOutQuad().setOnComplete(() =>
            {
                tierNotificationText.gameObject.LeanScale(Vector3.one * 0.5f, 0.5f).setEaseOutQuad().setDelay(1.6f + extraDisplayTime);

            }).setDelay(delay);
        }
    }

    public void OnLoseGame(bool isSurrender)
    {
        loseMenu.Open(isSurrender);
    }

    public void OnOpenPortal()
    {
        blackFadeImage.SetActive(true);

        // A 0.05 s flash to black, then after 0.3 s a 3 s fade back out, after which the image is
        // turned off again.
        blackFadeImage.GetComponent<CanvasGroup>().LeanAlpha(1, 0.05f).setEaseInOutSine().setOnComplete(() =>
        {
            blackFadeImage.GetComponent<CanvasGroup>().LeanAlpha(0, 3f).setEaseInOutSine().setDelay(0.3f).setOnComplete(() =>
            {
                blackFadeImage.SetActive(false);
            });
        });

        openPortalParticles.Play(true);
    }

    public void OnRoll(List<Tile> tiles, Dice dice, Roll roll)
	{
        // Only roll values of 6 or more are flashed on screen; the distance text is updated for
        // every roll.
        if (roll.value >= 6)
		{
			rollText.text = roll.value.ToString();
			LeanTween.cancel(rollText.gameObject);
            rollText.gameObject.GetComponent<CanvasGroup>().LeanAlpha(1, 0.2f).setEaseOutCubic().setOnComplete(() =>
            {
                rollText.gameObject.GetComponent<CanvasGroup>().LeanAlpha(0, 0.2f).setEaseInCubic();
            });
        }

        UpdateDistanceText();
    }

    public void OnSpawnBlock(Block block)
    {
        UpdateDistanceText();
    }

    public void OnPointsChanged(long points)
    {
        UpdatePointsText();
    }

    public void OnRollsLeftChanged(int rollsLeft)
    {
        // The yellow pulse and dice bounce run only while rolls remain; the counter text is always
        // updated.
        if (rollsLeft > 0)
        {
            Color currentColor = rollsLeftText.color;
            LeanTween.value(rollsLeftText.gameObject, 0, 1, 0.1f).setOnUpdate((float value) =>
            {
                rollsLeftText.color = Color.Lerp(currentColor, Color.yellow, value);
            }).setOnComplete(() =>
            {
                LeanTween.value(rollsLeftText.gameObject, 0, 1, 0.1f).setOnUpdate((float value) =>
                {
                    rollsLeftText.color = Color.Lerp(Color.yellow, rollsLeftColor, value);
                });
            });

            diceUI.LeanScale(1.1f * Vector3.one, 0.1f).setEaseOutQuad().setOnComplete(() =>
			{
				diceUI.LeanScale(Vector3.one, 0.1f).setEaseInQuad();
			});
		}

        UpdateRollsLeftText();
    }

    public void UpdatePointsText()
	{
		// Adds the debug offset, formats with "N0" in the current culture, and turns commas into
		// dots, so 1234567 becomes "1.234.567" where commas group the digits.
		pointsText.text = (GameManager.instance.GetPoints() + debugMoneyOffset).ToString("N0").Replace(",", ".");
	}

	public void UpdateEnergyText()
	{
		energyText.text = "" + GameManager.instance.GetEnergy();
	}

	public void UpdateRollsLeftText()
	{
        rollsLeftText.text = "" + GameManager.instance.GetRollsLeft();
	}

	public void UpdateDistanceText()
	{
		// The distance shown is the number of blocks held by the block manager.
		distanceText.text = "" + (GameManager.instance.blockManager.blocks.Count + debugOffset);
	}

    public void OnMonumentSpawned(Monument monument)
    {
        UpdateDistanceText();
    }

    public void OnRefreshed(int count)
    {
    }

    public void OnFreeRefreshesChanged(int freeRefreshes)
    {
        UpdateRefreshText(freeRefreshes);
    }

    public void OnEnergyChanged(int energy)
	{
        // Cancelling both tweens lets the pulse restart from the icon's current colour, and the
        // second leg always lerps back to the cached colour.
        LeanTween.cancel(energyObject);

        LeanTween.cancel(energyIcon);
        Color currentColor = energyIcon.GetComponent<Image>().color;

        LeanTween.value(energyIcon, 0, 1, 0.1f).setOnUpdate((float value) =>
        {
            energyIcon.GetComponent<Image>().color = Color.Lerp(currentColor, Color.yellow, value);
        }).setOnComplete(() =>
        {
            LeanTween.value(energyIcon, 0, 1, 0.1f).setOnUpdate((float value) =>
            {
                energyIcon.GetComponent<Image>().color = Color.Lerp(Color.yellow, energyIconColor, value);
            });
        });

        energyObject.LeanScale(1.1f * Vector3.one, 0.1f).setEaseOutQuad().setOnComplete(() =>
        {
            energyObject.LeanScale(Vector3.one, 0.1f).setEaseInQuad();
        });

        UpdateEnergyText();
	}

    /// <summary>
    /// Whether the counter is shown depends on GameManager's free refresh count; the argument only
    /// decides whether it bounces, so Start's 0 shows it without a bounce.
    /// </summary>
    public void UpdateRefreshText(int freeRefreshes)
    {
        if (GameManager.instance.GetFreeRefreshes() > 0)
        {
            freeRefreshesText.text = "" + GameManager.instance.GetFreeRefreshes();
            freeRefreshesText.gameObject.LeanCancel();
            freeRefreshesText.gameObject.GetComponent<CanvasGroup>().LeanAlpha(1, 0.2f);

            if (freeRefreshes > 0)
            {
                freeRefreshesText.gameObject.LeanScale(1.1f * Vector3.one, 0.1f).setEaseOutQuad().setOnComplete(() =>
                {
                    freeRefreshesText.gameObject.LeanScale(Vector3.one, 0.1f).setEaseInQuad();
                });
            }
        }
        else
        {
            freeRefreshesText.text = "";
            freeRefreshesText.gameObject.LeanCancel();
            freeRefreshesText.gameObject.LeanScale(Vector3.one, 0.1f).setEaseInQuad();
            freeRefreshesText.gameObject.GetComponent<CanvasGroup>().LeanAlpha(0, 0.2f);
        }
    }

    public void OnStartDiceFaceSelection(Upgrade upgrade)
    {
    }

    public void Update()
    {
        if (PersistenceManager.currentGameMode == GameMode.MAYHEM_TIMED)
        {
            timerText.text = GameManager.instance.GetGameTimeLeft();
        }
    }

    public void StartNewRun()
    {
        startFadeImage.SetActive(true);
        SoundManager.instance.PlaySound(Sound.PRESS_MENU_BUTTON_START);
        // The reverse wipe fills the screen over 0.2 s before the restart; it ignores time scale
        // so it still runs while the game is paused.
        LeanTween.value(startFadeImage, 0, 1, 0.2f).setEaseInOutSine().setOnUpdate((float value) => 
        {
            startFadeImage.GetComponent<Image>().fillAmount = value;
        }).setOnComplete(() => 
        {
            GameManager.instance.Restart();
        }).setIgnoreTimeScale(true);
    }

    public void OpenMainMenu(bool openLoadout)
    {
        startFadeImage.SetActive(true);
        SoundManager.instance.PlaySound(Sound.PRESS_MENU_BUTTON_START);
        // Same wipe as StartNewRun, then hands openLoadout to GameManager.OpenMainMenu.
        LeanTween.value(startFadeImage, 0, 1, 0.2f).setEaseInOutSine().setOnUpdate((float value) => 
        {
            startFadeImage.GetComponent<Image>().fillAmount = value;
        }).setOnComplete(() => 
        {
            GameManager.instance.OpenMainMenu(openLoadout);
        }).setIgnoreTimeScale(true);
    }
}
