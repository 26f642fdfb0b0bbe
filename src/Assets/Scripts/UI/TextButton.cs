/*
 * A text button with an underline. Hovering grows the bottom line to full width and raises opacity
 * to 1; leaving shrinks the line and returns opacity to 0.9. Both tweens run on unscaled time, so
 * they animate even at a time scale of zero. A click freezes the hover state and reports the press
 * through GameEvents.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TextButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public bool clickSoundEnabled = true;
    public GameObject bottomLine;
    public bool isCategoryButton;
    public GameObject categoryPanel;

    /// <summary>
    /// Nothing here resets this flag, so after a click, hovering no longer changes the button.
    /// </summary>
    public bool isClicked;
    public bool isInitialized;

    public void Awake()
    {
        // The line starts collapsed and the button dimmed only if no tween is already running on
        // the line.
        if (!LeanTween.isTweening(bottomLine))
        {
            bottomLine.GetComponent<RectTransform>().LeanScaleX(0f, 0f).setIgnoreTimeScale(true);

            GetComponent<CanvasGroup>().alpha = 0.9f;
        }

        // Hover sounds play only after this one-second delay sets isInitialized.
        LeanTween.delayedCall(1f, () =>
        {
            isInitialized = true;
        });
    }

    public void OnPointerClick()
    {
        isClicked = true;

        GameEvents.instance.PressTextButton(this);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (isClicked)
        {
            return;
        }

        // Cancelling first stops a running exit tween from overriding the new one.
        LeanTween.cancel(bottomLine);

        bottomLine.GetComponent<RectTransform>().LeanScaleX(1f, 0.2f).setEase(LeanTweenType.easeInOutSine).setIgnoreTimeScale(true);
        GetComponent<CanvasGroup>().LeanAlpha(1f, 0.2f).setIgnoreTimeScale(true);

        if (isInitialized)
        {
            SoundManager.instance.PlaySound(Sound.HOVER_TEXT_BUTTON);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (isClicked)
        {
            return;
        }

        LeanTween.cancel(bottomLine);

        bottomLine.GetComponent<RectTransform>().LeanScaleX(0f, 0.2f).setEase(LeanTweenType.easeInOutSine).setIgnoreTimeScale(true);
        GetComponent<CanvasGroup>().LeanAlpha(0.9f, 0.2f).setIgnoreTimeScale(true);
    }
}
