/*
 * Provides the static entry point to the scene's single tooltip. Awake stores the instance and
 * hides the tooltip, and Show, Hide and UpdateText all go through that instance, so Awake must
 * have run first. Fades ignore time scale, Hide deactivates the object once faded out, and a win
 * or loss hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TooltipSystem : MonoBehaviour
{
    public static TooltipSystem instance;

    public Tooltip tooltip;

    private void Awake()
    {
        instance = this;
        Hide();
    }

    public void Start()
    {
        if(GameEvents.instance != null)
        {
            GameEvents.instance.OnLoseGame += OnLoseGame;
            GameEvents.instance.OnWinGame += OnWinGame;
        }
    }

    public static void Show(string header, string content, int chararacterWrapLimit, int customWidth)
    {
        instance.tooltip.SetText(header, content, chararacterWrapLimit, customWidth);
        // Cancelling stops an unfinished Hide from deactivating the tooltip after this Show.
        LeanTween.cancel(instance.tooltip.gameObject);
        instance.tooltip.GetComponent<CanvasGroup>().LeanAlpha(1f, 0.1f).setIgnoreTimeScale(true);
        instance.tooltip.gameObject.SetActive(true);
    }


    public static void Hide()
    {
        LeanTween.cancel(instance.tooltip.gameObject);
        instance.tooltip.GetComponent<CanvasGroup>().LeanAlpha(0f, 0.1f).setOnComplete(()=>{instance.tooltip.gameObject.SetActive(false);}).setIgnoreTimeScale(true);
    }
    
    public static void UpdateText(string header, string content, int chararacterWrapLimit, int customWidth)
    {
        // Replaces the text and position without restarting the fade.
        instance.tooltip.SetText(header, content, chararacterWrapLimit, customWidth);
    }

    public void OnLoseGame(bool isSurrender)
    {
        Hide();
    }

    public void OnWinGame()
    {
        Hide();
    }

}
