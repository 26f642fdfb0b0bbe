/*
 * Displays one relic upgrade as a UI entry. Initialize copies the relic's name, description and
 * icon into the tooltip and image. SetStatusText writes a status value and decides whether to
 * start or stop a looping scale pulse. Trigger plays a color flash and a wobble. The isPulsing and
 * isTriggering flags are shared by these paths so a pulse never starts while a trigger animation
 * runs. The scale, rotation and color tweens all target animationHolder, so cancelling it stops
 * pulse and wobble together.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RelicEntry : MonoBehaviour
{
    public RelicUpgrade relic;
    public Image icon;
    public TextMeshProUGUI statusText;
    public GameObject animationHolder;
    public Color triggerColor;
    public bool isPulsing;
    public bool isTriggering;
    public Color darkColor;

    /// <summary>
    /// Icon color captured at the end of Initialize, after any dark tint, and used as the start
    /// point of the trigger flash.
    /// </summary>
    Color originalColor;

    /// <summary>
    /// Cleared on the first timed status update, so only that update hides the text before fading
    /// it in.
    /// </summary>
    bool firstSetText = true;

    public void Awake()
    {
        // An entry with a relic already assigned sets itself up here; any other entry waits for an
        // explicit Initialize call.
        if (relic != null)
        {
            Initialize(relic);
        }
    }

    public void Initialize(RelicUpgrade relic)
    {
        this.relic = relic;
        this.GetComponent<TooltipTrigger>().SetText(relic.upgradeName, relic.GetDescription());
        icon.sprite = relic.icon;

        // Relics for dark tiles get the dark tint, except color dice relics, which keep the
        // sprite's own color.
        if (relic.tileType == TileType.DARK && relic.relicType != RelicType.COLOR_DICE)
        {
            icon.color = darkColor;
        }

        originalColor = icon.color;
    }

    /// <summary>
    /// Returns true when the numeric status is at or past the pulse threshold but not exactly at
    /// the condition value. A value above the condition wraps with modulo: with condition 5 and
    /// pulse 4, status 9 becomes 4 and pulses, status 10 becomes 0 and does not, and status 5 does
    /// not. Status text that is not a number never pulses.
    /// </summary>
    public bool ShouldStartPulsing()
    {
        if (isPulsing || isTriggering)
        {
            return false;
        }

        if (float.TryParse(statusText.text, out var statusValue))
        {
            var conditionValue = GetConditionValue();

            if (statusValue > GetConditionValue())
            {
                statusValue = statusValue % conditionValue;
            }

            if (statusValue >= GetConditionValuePulse() && statusValue != GetConditionValue())
            {
                return true;
            }
        }

        return false;
    }

    public void SetStatusText(string status, float duration = 0f)
    {
        statusText.text = status;

        // Only auto-pulse relics react to a status change. When the status falls out of range, a
        // running pulse is cancelled and the scale eased back to 1, unless a trigger animation
        // currently owns the holder.
        if (relic.autoPulse)
        {
            if (ShouldStartPulsing())
            {
                StartPulsing();
            }
            else if (!isTriggering && isPulsing)
            {
                isPulsing = false;
                LeanTween.cancel(animationHolder);
                LeanTween.scale(animationHolder, Vector3.one, 0.35f);
            }
        }

        if (firstSetText && duration > 0)
        {
            firstSetText = false;
            statusText.GetComponent<CanvasGroup>().alpha = 0f;
        }

        // Cancelling first drops any pending fade-out from an earlier call, so the new text is not
        // hidden early. A zero duration leaves the text at its current alpha.
        LeanTween.cancel(statusText.gameObject);

        if (duration > 0)
        {
            // Fades in over 0.2 s, stays visible for duration seconds, then fades out over 0.2 s.
            statusText.GetComponent<CanvasGroup>().LeanAlpha(1f, 0.2f)
                .setOnComplete(() =>
                {
                    LeanTween.delayedCall(statusText.gameObject, duration, () =>
                    {
                        statusText.GetComponent<CanvasGroup>().LeanAlpha(0f, 0.2f);
                    });
                });
        }
    }

    public void StartPulsing()
    {
        // Any tween already on the holder blocks a new pulse, whether it is a trigger wobble or a
        // pulse in progress.
        if (LeanTween.isTweening(animationHolder))
        {
            return;
        }

        isPulsing = true;

        // Ping-pongs the scale between its current value and 1.08 every 0.35 s until something
        // cancels it.
        LeanTween.scale(animationHolder, new Vector3(1.08f, 1.08f, 1.08f), 0.35f)
            .setLoopPingPong();
    }

    public void Trigger()
    {
        isTriggering = true;
        isPulsing = false;

        // Stops any pulse so the scale can return to 1 and the rotation snaps to 0 before the
        // flash and wobble start.
        LeanTween.cancel(animationHolder);
        LeanTween.scale(this.animationHolder, Vector3.one, 0.35f);

        LeanTween.rotateZ(this.animationHolder, 0f, 0f);

        // Lerps the icon from its original color to triggerColor and back once, 0.24 s each way.
        LeanTween.value(this.animationHolder, 0f, 1f, 0.24f)
                 .setOnUpdate((float val) =>
                 {
                     this.icon.color = Color.Lerp(this.originalColor, this.triggerColor, val);
                 })
                 .setLoopPingPong(1)
                 .setEaseInOutSine();

        // Tilts to -5 degrees, swings to 5 and back in three loops, then settles at 0.
        LeanTween.rotateZ(animationHolder, -5f, 0.03f).setOnComplete(() =>
        {
            LeanTween.rotateZ(animationHolder, 5f, 0.07f).setLoopPingPong(3).setEaseInOutSine()
            .setOnComplete(() =>
            {
                LeanTween.rotateZ(animationHolder, 0f, 0.03f);
            });
        });

        // After 0.6 s the trigger flag is cleared, and an auto-pulse relic rechecks its status,
        // because ShouldStartPulsing refused while the trigger was running.
        LeanTween.delayedCall(0.6f, () =>
        {
            isTriggering = false;
            if (relic.autoPulse && ShouldStartPulsing())
            {
                StartPulsing();
            }
        });
    }

    /// <summary>
    /// Thin accessors over the relic's tuning values.
    /// </summary>
    public float GetValue()
    {
        return relic.value;
    }

    public float GetConditionValue()
    {
        return relic.conditionValue;
    }

    public float GetConditionValuePulse()
    {
        return relic.conditionValuePulse;
    }

    public float GetProbability()
    {
        return relic.probability;
    }
}
