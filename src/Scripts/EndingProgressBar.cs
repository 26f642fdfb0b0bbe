/*
 * Progress bar for account experience on the ending screen. Each level's capacity comes from the
 * account manager, filling it plays a sound and levels the account up, and animated updates play a
 * filling sound.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EndingProgressBar : ProgressBar
{
    public override float GetRequiredPoints(int level)
    {
        return GameManager.instance.accountManager.GetRequiredExperience(level);
    }

    public override void OnFull(float max)
    {
        base.OnFull(max);

        GameManager.instance.soundManager.PlaySound(Sound.ACCOUNT_PROGRESS_BAR_FULL);

        GameManager.instance.accountManager.OnLevelUp();
    }

    protected override void SetProgress(float current, float max, bool animate)
    {
        // While isFull is set, progress updates and the filling sound are skipped.
        if (isFull)
            return;

        base.SetProgress(current, max, animate);

        // No filling sound plays for instant updates or a zero value.
        if (animate && current != 0)
        {
            GameManager.instance.soundManager.PlaySound(Sound.ACCOUNT_PROGRESS_BAR_FILLING);
        }
    }

    public override void SetProgressText(float current, float max)
    {
        base.SetProgressText(current, max);

    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
    }

}
