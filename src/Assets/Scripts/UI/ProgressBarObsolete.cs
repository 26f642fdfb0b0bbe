/*
 * Older bar variant that moves only the fill's vertical offset, whatever isHorizontal is.
 * SetProgress writes the text and animates the fill. On reaching the max, OnFull plays a sound and
 * then animates toward overflow values based on the roll manager's current requirement. Values
 * that arrive while the bar is full are stored, not shown, and OnFull picks them up after the
 * pause.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class ProgressBarObsolete : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {
	public Image background;

    public Image fill;

    [HideInInspector]
    public float startingSize;

    public bool isHorizontal;

    public float speed;

    public float fullDuration;

    private bool isFull;

    private float overflowingCurrent;

    private float overflowingMax;

    public TextMeshProUGUI progressText;

    private bool isHovering;
    
    public void Start() {
        if (isHorizontal) {
            startingSize = fill.rectTransform.offsetMax.x;
        }
        else {
            startingSize = fill.rectTransform.offsetMax.y;
        }
    }

    public float GetWidthFromProgress(float progress) {
        return Mathf.Lerp(startingSize, 0, progress);
    }

    /// <summary>
    /// While full, a call only records its values for OnFull, and it does so before the text or the
    /// fill change.
    /// </summary>
    public void SetProgress(float current, float max, bool animate = true) {
        float progress = current / max;
        float newWidth = GetWidthFromProgress(progress);
        float height = fill.rectTransform.offsetMax.y;

        // Do not overflow
        if (isFull) {
            overflowingCurrent = current;
            overflowingMax = max;
            return;
        }

        progressText.text = current.ToString() + "/" + max.ToString();

        LeanTween.cancel(gameObject);

        // OnFull is started before the fill tween, and its delay of speed seconds lets this fill
        // animation finish first.
        if (progress >= 1) {
            isFull = true;
            OnFull();
        }
        if (animate) {
            LeanTween.value(gameObject, height, newWidth, speed).setEaseOutCubic().setOnUpdate((float val) => {
                fill.rectTransform.offsetMax = new Vector2(fill.rectTransform.offsetMax.x, val);
            });
        }
        else {
            fill.rectTransform.offsetMax = new Vector2(fill.rectTransform.offsetMax.x, newWidth);
        }
    }

    /// <summary>
    /// After speed seconds, over fullDuration, the fill lerps toward overflowingCurrent divided by
    /// the current roll level's required points, read fresh each frame. If nothing arrived while
    /// full, overflowingCurrent is 0 and the bar empties.
    /// </summary>
    public void OnFull() {
        GameManager.instance.soundManager.PlaySound(Sound.PROGRESS_BAR_FULL);

        LeanTween.delayedCall(gameObject, speed, () => {
            LeanTween.value(gameObject, 0, 1, fullDuration).setEaseInOutSine().setOnUpdate((float val) => {
                float rollRequiredPoints = GameManager.instance.rollManager.GetRequiredPoints(GameManager.instance.rollManager.GetRollLevel());
                float newProgress = overflowingCurrent / rollRequiredPoints;
                float newWidth = GetWidthFromProgress(newProgress);

                float height = Mathf.Lerp(fill.rectTransform.offsetMax.y, newWidth, val);

                progressText.text = overflowingCurrent.ToString() + "/" + rollRequiredPoints.ToString();

                fill.rectTransform.offsetMax = new Vector2(fill.rectTransform.offsetMax.x, height);
            }).setOnComplete(() => {
                isFull = false;
                overflowingCurrent = 0;
                overflowingMax = 0;
            });
        });
    }

    public void OnPointerEnter(PointerEventData eventData) {
        isHovering = true;
    }

    public void OnPointerExit(PointerEventData eventData) {
        isHovering = false;
    }
}
