/*
 * Adapts the shared progress bar to account experience. The account manager supplies the level
 * thresholds and handles level-ups. When a further rank exists, the progress text also shows that
 * rank's required level. Hovering fades the text in and out.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class AccountProgressBar : ProgressBar
{
    public override float GetRequiredPoints(int level)
    {
        return MenuManager.instance.accountManager.GetRequiredExperience(level);
    }
    public override void OnFull(float max)
    {
        // The base handling runs first, and then the account manager is told about the level-up.
        base.OnFull(max);
        MenuManager.instance.accountManager.OnLevelUp();
    }

    public override void SetProgressText(float current, float max)
    {
        // A null next rank means no rank is left to reach, so only the base text is shown.
        if(MenuManager.instance.accountManager.GetNextRank() == null)
        {
            base.SetProgressText(current, max);
        }
        else
        {
            progressText.text = current + "/" + max + "\n" + "Next Rank at Lvl. " + MenuManager.instance.accountManager.GetNextRank().levelRequired;
        }
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);

        // Cancelling first stops an unfinished fade from the opposite hover event from overriding
        // this one.
        LeanTween.cancel(progressText.gameObject);
        progressText.GetComponent<CanvasGroup>().LeanAlpha(1f, 0.1f).setEaseInOutSine();
    }
    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);

        LeanTween.cancel(progressText.gameObject);
        progressText.GetComponent<CanvasGroup>().LeanAlpha(0f, 0.1f).setEaseInOutSine();
    }
}
