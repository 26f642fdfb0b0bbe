/*
 * Fills with roll points. The required points come from the roll manager's current roll level, and
 * the level argument is ignored. When the bar fills, the base handling runs first and then a roll
 * is reported as acquired. The text reads as current | max, for example 3 | 10.
 */
using UnityEngine;

public class RollProgressBar : ProgressBar
{
    public override void Awake()
    {
        base.Awake();
    }

    public override float GetRequiredPoints(int level)
    {
        level = GameManager.instance.rollManager.GetRollLevel();

        return GameManager.instance.rollManager.GetRequiredPoints(level);
    }

    public override void OnFull(float max)
    {
        base.OnFull(max);

        GameManager.instance.rollManager.RollAcquired();
    }

    public override void SetProgressText(float current, float max)
    {
        progressText.text = current.ToString() + " | " + max.ToString();
    }
}
