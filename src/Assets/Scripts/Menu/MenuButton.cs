/*
 * Drives a menu button's hover, press and click behaviour with LeanTween. Start sets its idle
 * look, fills its progress text by its title label, and locks a game mode button whose preceding
 * mode has no stored count. Every input handler returns early while isUnlocked is false. A click
 * records the game mode, plays a sound and raises GameEvents.PressMenuButton. The onClickDelayed
 * events run only when OnButtonClickDelayed is called afterwards.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Events;
using System.Collections.Generic;

public class MenuButton : MonoBehaviour
{
    public GameObject shadow;
    public GameObject animationContainer;
    public GameObject description;
    public GameObject transitionOverlay;
    public GameObject transitionOverlayTween;
    public Color pressedColor;
    /// <summary>
    /// Captured in Start before any press tween, so OnButtonUp returns to the overlay's starting
    /// color.
    /// </summary>
    Color originalColor;

    bool hasClicked;
    public List<UnityEvent> onClickDelayed;
    /// <summary>
    /// Selects the start sound rather than the normal press sound in OnButtonClick.
    /// </summary>
    public bool stayFaded;

    public TextMeshProUGUI title;
    public TextMeshProUGUI progressText;

    public bool isGameModeButton;
    public GameMode gameMode;

    public GameObject content;
    public GameObject backgroundIcons;
    public bool isUnlocked;
    public GameObject lockedIcon;
    public Color lockedBackgroundColor;
    public GameObject background;

    public virtual void Start()
    {
        // Buttons that are not game mode buttons stay unlocked; only the game mode check below can
        // clear this.
        isUnlocked = true;
        shadow.GetComponent<CanvasGroup>().alpha = 0f;
        transitionOverlay.GetComponent<UnityEngine.UI.Image>().fillAmount = 0f;
        originalColor = transitionOverlay.GetComponent<UnityEngine.UI.Image>().color;
        if (description != null)
        {
            description.GetComponent<CanvasGroup>().alpha = 0f;
        }

        // Branches on the label's exact text, so renaming a title changes which progress is shown.
        if (title != null && title.text == "Achievements")
        {
            progressText.text = MenuManager.instance.achievementsMenu.CalculateProgress();
        }
        else if (title != null && title.text == "Challenges")
        {
            // Wobbles -2, +4 and -2 degrees every second, forever. Once OpenedChallenge1 is 1,
            // each call just returns without cancelling, leaving the net-zero rotation of the last
            // wobble.
            if (FBPP.GetInt("OpenedChallenge1", 0) == 0 && FBPP.GetInt("JOURNEY", 0) > 0)
            {
                LeanTween.delayedCall(gameObject, 1f, () =>
                {
                    if (FBPP.GetInt("OpenedChallenge1", 0) == 1)
                    {
                        return;
                    }
                    gameObject.LeanRotateAroundLocal(Vector3.forward, -2, 0.2f).setEaseInOutSine();
                    gameObject.LeanRotateAroundLocal(Vector3.forward, 4, 0.2f).setDelay(0.2f).setEaseInOutSine();
                    gameObject.LeanRotateAroundLocal(Vector3.forward, -2, 0.2f).setDelay(0.4f).setEaseInOutSine();
                }).setRepeat(-1);
            }
        }
        else if (title != null && title.text == "Loadout")
        {
            progressText.text = MenuManager.instance.skinMenu.CalculateProgress();
        }
        else if (title != null && title.text == "Timed")
        {
            Difficulty difficulty = PersistenceManager.GetDifficulty();
            // The key includes the difficulty between MAYHEM_TIMED_ and _BestTime. The -1 default
            // survives FloorToInt and is shown as ??:??.
            progressText.text = SecondsToString(Mathf.FloorToInt(FBPP.GetFloat("MAYHEM_TIMED_" + difficulty + "_BestTime", -1)));
        }

        if (isGameModeButton)
        {
            isUnlocked = GameModeIsUnlocked(gameMode);

            if (!isUnlocked)
            {
                // Stepping back one enum value relies on modes being consecutive in declaration
                // order.
                GameMode previousGameMode = (GameMode)((int)gameMode - 1);
                // Passing true also finds an inactive tooltip; it is enabled only when the
                // previous mode is unlocked, that is, for the next mode to unlock.
                TooltipTrigger tooltipTrigger = GetComponentInChildren<TooltipTrigger>(true);
                if (GameModeIsUnlocked(previousGameMode) && tooltipTrigger != null)
                {
                    tooltipTrigger.enabled = true;
                }
                shadow.SetActive(false);
                content.SetActive(false);
                backgroundIcons.SetActive(false);
                lockedIcon.SetActive(true);
                background.GetComponent<UnityEngine.UI.Image>().color = lockedBackgroundColor;
            }
        }
    }

    /// <summary>
    /// A mode is unlocked when the integer stored under the previous mode's name is nonzero, and
    /// STANDARD is always unlocked. For example, the mode after STANDARD needs a nonzero value
    /// under "STANDARD".
    /// </summary>
    public bool GameModeIsUnlocked(GameMode newGameMode)
    {
        bool result = true;

        if (newGameMode != GameMode.STANDARD)
        {
            if (FBPP.GetInt(((GameMode)((int)newGameMode - 1)).ToString(), 0) == 0)
            {
                result = false;
            }
        }

        return result;
    }

    public string SecondsToString(int totalSeconds)
    {
        // -1 is the missing-time default passed from Start. For example, 125 seconds gives 2
        // minutes and 5 seconds, shown as 02:05.
        if (totalSeconds == -1)
        {
            return "??:??";
        }

        int minutes = Mathf.FloorToInt(totalSeconds) / 60;
        int seconds = Mathf.FloorToInt(totalSeconds) % 60;

        return minutes.ToString("00") + ":" + seconds.ToString("00");
    }

    public void OnButtonClick()
    {
        if (!isUnlocked)
        {
            return;
        }
        if (isGameModeButton)
        {
            // Set before PressMenuButton fires, so any listener reading currentGameMode sees this
            // button's mode.
            PersistenceManager.currentGameMode = gameMode;
        }
        if (stayFaded)
        {
            SoundManager.instance.PlaySound(Sound.PRESS_MENU_BUTTON_START);
        }
        else
        {
            SoundManager.instance.PlaySound(Sound.PRESS_MENU_BUTTON);
        }
        hasClicked = true;
        GameEvents.instance.PressMenuButton(this);

    }

    public void OnButtonClickDelayed()
    {
        if (!isUnlocked)
        {
            return;
        }
        // hasClicked is cleared inside the loop, so with an empty onClickDelayed list it stays
        // true.
        foreach (UnityEvent unityEvent in onClickDelayed)
        {
            unityEvent.Invoke();
            hasClicked = false;
        }
    }

    public void OnButtonEnter()
    {
        if (!isUnlocked)
        {
            return;
        }
        // Cancelling first stops a quick enter and exit from fighting each other; scale grows to
        // 1.03 over 0.2 seconds.
        animationContainer.LeanCancel();
        animationContainer.LeanScale(Vector3.one * 1.03f, 0.2f).setEaseInOutSine();
        SoundManager.instance.PlaySound(Sound.HOVER_MENU_BUTTON);

        shadow.LeanCancel();
        shadow.GetComponent<CanvasGroup>().LeanAlpha(1, 0.2f).setEaseInOutSine();

        transitionOverlay.LeanCancel();
        // Starting from the current fill lets an interrupted exit reverse smoothly; for example, a
        // fill of 0.4 tweens from 0.4 to 1.
        float startVal = transitionOverlay.GetComponent<UnityEngine.UI.Image>().fillAmount;
        LeanTween.value(transitionOverlay, startVal, 1, 0.2f).setOnUpdate((float val) =>
        {
            transitionOverlay.GetComponent<UnityEngine.UI.Image>().fillAmount = val;
        }).setEaseInOutSine();

        if (description != null)
        {
            description.LeanCancel();
            description.GetComponent<CanvasGroup>().LeanAlpha(1, 0.2f).setEaseInOutSine();
        }
    }

    public void OnButtonExit()
    {
        if (!isUnlocked)
        {
            return;
        }
        animationContainer.LeanCancel();
        animationContainer.LeanScale(Vector3.one, 0.2f).setEaseInOutSine();

        shadow.LeanCancel();
        shadow.GetComponent<CanvasGroup>().LeanAlpha(0, 0.2f).setEaseInOutSine();

        transitionOverlay.LeanCancel();
        // For example, leaving at a fill of 0.7 tweens from 0.7 down to 0 over 0.2 seconds.
        float startVal = transitionOverlay.GetComponent<UnityEngine.UI.Image>().fillAmount;
        LeanTween.value(transitionOverlay, startVal, 0, 0.2f).setOnUpdate((float val) =>
        {
            transitionOverlay.GetComponent<UnityEngine.UI.Image>().fillAmount = val;
        }).setEaseInOutSine();

        if (description != null)
        {
            description.LeanCancel();
            description.GetComponent<CanvasGroup>().LeanAlpha(0, 0.2f).setEaseInOutSine();
        }
    }

    public void OnButtonDown()
    {
        if (!isUnlocked)
        {
            return;
        }
        // The color tween lives on transitionOverlayTween, a separate object, so this cancel
        // leaves the fill tween on transitionOverlay running.
        transitionOverlayTween.LeanCancel();
        // Lerps from the color showing now, so a press after a partial release starts from that
        // mixed color and reaches pressedColor after 0.1 seconds.
        Color currentColor = transitionOverlay.GetComponent<UnityEngine.UI.Image>().color;
        LeanTween.value(transitionOverlayTween, 0, 1, 0.1f).setOnUpdate((float val) =>
        {
            transitionOverlay.GetComponent<UnityEngine.UI.Image>().color = Color.Lerp(currentColor, pressedColor, val);
        }).setEaseInOutSine();
    }

    public void OnButtonUp()
    {
        if (!isUnlocked)
        {
            return;
        }
        transitionOverlayTween.LeanCancel();
        // Goes back to originalColor from the current color, undoing OnButtonDown even if it has
        // not finished.
        Color currentColor = transitionOverlay.GetComponent<UnityEngine.UI.Image>().color;
        LeanTween.value(transitionOverlayTween, 0, 1, 0.1f).setOnUpdate((float val) =>
        {
            transitionOverlay.GetComponent<UnityEngine.UI.Image>().color = Color.Lerp(currentColor, originalColor, val);
        }).setEaseInOutSine();
    }
}
