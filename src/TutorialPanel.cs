/*
 * Represents one tutorial step with a delayed continue control. Open fades the panel in and keeps
 * the continue button disabled. Three seconds after the fade delay, it reveals a pulsing continue
 * icon and marks the timer done, enabling the button only when canContinue is set. Close tells the
 * tutorial manager to open the next panel and fades this one out.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TutorialPanel : MonoBehaviour
{
    public Button continueButton;

    public bool disableInput;
    public bool blockRaycast;

    public bool pressedContinue;

    public GameObject continueIcon;

    public bool canContinue;

    [HideInInspector]
    public bool continueTimerIsDone;
    public void Open(float delay)
    {
        gameObject.SetActive(true);
        gameObject.GetComponent<CanvasGroup>().alpha = 0;
        gameObject.GetComponent<CanvasGroup>().LeanAlpha(1, 0.4f).setEaseInOutSine().setDelay(delay);

        continueButton.GetComponent<CanvasGroup>().blocksRaycasts = false;
        continueButton.GetComponent<CanvasGroup>().interactable = false;

        continueIcon.GetComponent<CanvasGroup>().alpha = 0f;
        // For example, with a delay of 0.2 the icon starts fading in at 3.2 s and finishes at 3.6
        // s, and then it pulses between 1 and 0.2.
        continueIcon.GetComponent<CanvasGroup>().LeanAlpha(1f, 0.4f).setDelay(3f + delay).setOnComplete(() => {
            continueTimerIsDone = true;
            if(canContinue)
            {
                continueButton.GetComponent<CanvasGroup>().blocksRaycasts = true;
                continueButton.GetComponent<CanvasGroup>().interactable = true;
            }

            continueIcon.GetComponent<CanvasGroup>().LeanAlpha(0.2f, 0.4f).setLoopPingPong().setEaseInOutSine() ;
        }).setEaseInOutSine();
    }

    public void PressContinue()
    {
        // Ignores repeat presses and panels that advance only through a game action.
        if(pressedContinue || !canContinue)
            return;
        pressedContinue = true;
        // Stops the pulsing loop before settling the icon at 0.2.
        LeanTween.cancel(continueIcon);
        continueIcon.GetComponent<CanvasGroup>().LeanAlpha(0.2f, 0.1f).setEaseInOutSine();
        Close();
    }

    public void Close()
    {
        // The next panel opens while this one is still fading out.
        GameManager.instance.tutorialManager.OpenNext(false);
        gameObject.GetComponent<CanvasGroup>().LeanAlpha(0, 0.4f).setOnComplete(() => {gameObject.SetActive(false);}).setEaseInOutSine();
    }
}
