/*
 * Animated level bar that shows points toward the next level by moving the fill's offsetMax from
 * its starting size to 0 along one axis. Initialize converts a point total into a level plus a
 * remainder, and AddPoints adds points and animates the bar. Reaching the threshold triggers
 * OnFull, which raises the level, waits fullDuration, then resets the fill and replays the
 * leftover points. The virtual GetRequiredPoints supplies the threshold for each level.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class ProgressBar : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {
    public Image background;

    public Image fill;

    [HideInInspector]
    public float startingSize;

    public bool isHorizontal;

    public float speed;

    [HideInInspector]
    public bool isFull;

    public float fullDuration;

    public TextMeshProUGUI progressText;

    public TextMeshProUGUI levelText;

    private bool isHovering;

    private int currentLevel = 0;

    private float totalCurrentPoints;

    private float currentPoints;

    /// <summary>
    /// startingSize is captured once, from the layout before any progress is applied; Awake and
    /// Initialize both call InitializeScale, so their order does not matter.
    /// </summary>
    private bool scaleIsInitialized;

    public void InitializeScale() {
        if (!scaleIsInitialized) {
            scaleIsInitialized = true;

            if (isHorizontal) {
                startingSize = fill.rectTransform.offsetMax.x;
            }
            else {
                startingSize = fill.rectTransform.offsetMax.y;
            }
        }
    }

    public virtual void Awake() {
        InitializeScale();
    }

    /// <summary>
    /// If each level needs 100 points, Initialize(250, 0) subtracts 100 twice, leaving level 2 with
    /// 50 of 100 shown without animation.
    /// </summary>
    public void Initialize(float points, int level) {
        InitializeScale();
        currentLevel = level;
        totalCurrentPoints = points;

        float maxPoints = GetRequiredPoints(currentLevel + 1);

        while (totalCurrentPoints >= maxPoints) {
            totalCurrentPoints -= maxPoints;
            currentLevel++;
            maxPoints = GetRequiredPoints(currentLevel + 1);
        }

        SetProgress(totalCurrentPoints, maxPoints, false);
        SetLevelText(currentLevel);
    }

    /// <summary>
    /// totalCurrentPoints counts points within the current level. When it reaches the threshold,
    /// SetProgress marks the bar full and OnFull carries the excess forward.
    /// </summary>
    public void AddPoints(float points, bool animate) {
        totalCurrentPoints += points;
        float maxPoints = GetRequiredPoints(currentLevel + 1);
        SetProgress(totalCurrentPoints, maxPoints, animate);
    }

    public virtual float GetRequiredPoints(int level) {
        return 0;
    }

    private float GetWidthFromProgress(float progress) {
        // Progress 0 gives startingSize and progress 1 gives 0; with startingSize 300, progress
        // 0.25 gives 225.
        return Mathf.Lerp(startingSize, 0, progress);
    }

    /// <summary>
    /// Calls made while the bar is full return at once, so points added during the pause only build
    /// up in totalCurrentPoints. The current value is capped at max when it reaches it.
    /// </summary>
    protected virtual void SetProgress(float current, float max, bool animate = true) {
        if (isFull) {
            return;
        }

        LeanTween.cancel(gameObject);

        if (current >= max) {
            isFull = true;
            current = max;
        }

        float progress = current / max;
        float newWidth = GetWidthFromProgress(progress);
        // The width is read from the live offset, so a cancelled animation resumes from where it
        // stopped.
        float currentWidth = fill.rectTransform.offsetMax.y;

        if (isHorizontal) {
            currentWidth = fill.rectTransform.offsetMax.x;
        }

        if (animate) {
            LeanTween.value(gameObject, 0, 1, speed).setEaseInOutSine().setOnUpdate((float val) => {
                float width = Mathf.Lerp(currentWidth, newWidth, val);

                // Animate progress text
                if (progressText != null) {
                    SetProgressText(Mathf.FloorToInt(Mathf.Lerp(currentPoints, current, val)), max);
                }

                if (isHorizontal) {
                    fill.rectTransform.offsetMax = new Vector2(width, fill.rectTransform.offsetMax.y);
                }
                else {
                    fill.rectTransform.offsetMax = new Vector2(fill.rectTransform.offsetMax.x, width);
                }
            }).setOnComplete(() => {
                // currentPoints is updated only at the end, so the next animated text count starts
                // from this value.
                currentPoints = current;
                if (isFull) {
                    OnFull(max);
                }
                else {
                    OnStop();
                }
            });
        }
        else {
            // Don't animate
            if (isHorizontal) {
                fill.rectTransform.offsetMax = new Vector2(newWidth, fill.rectTransform.offsetMax.y);
            }
            else {
                fill.rectTransform.offsetMax = new Vector2(fill.rectTransform.offsetMax.x, newWidth);
            }

            currentPoints = current;
            if (progressText != null) {
                SetProgressText(current, max);
            }

            if (isFull) {
                OnFull(max);
            }
        }
    }

    public virtual void SetProgressText(float current, float max) {
        progressText.text = current.ToString() + "/" + max.ToString();
    }

    public void SetLevelText(int level) {
        if (levelText == null) {
            return;
        }
        levelText.text = "Lvl. " + level.ToString();
    }

    public virtual void OnStop() {
        GameEvents.instance.ProgressBarStopped(this);
    }

    /// <summary>
    /// isFull is cleared before the two SetProgress calls, because SetProgress returns early while
    /// it is set. The first call snaps the bar empty and the second animates the carried remainder.
    /// With a total of 130 and a max of 100, 30 animates in; a remainder that still meets the new
    /// threshold repeats the cycle.
    /// </summary>
    public virtual void OnFull(float max) {
        currentLevel++;
        SetLevelText(currentLevel);

        LeanTween.delayedCall(gameObject, fullDuration, () => {
            isFull = false;
            totalCurrentPoints -= max;

            float newRequiredPoints = GetRequiredPoints(currentLevel + 1);
            currentPoints = 0;
            SetProgress(0, newRequiredPoints, false);
            SetProgress(totalCurrentPoints, newRequiredPoints);
        });
    }

    public virtual void OnPointerEnter(PointerEventData eventData) {
        isHovering = true;
    }

    public virtual void OnPointerExit(PointerEventData eventData) {
        isHovering = false;
    }
}
