/*
 * Fades a TextMeshPro text's alpha between min and max with sine easing, ping-ponging the given
 * number of loops. It returns the tween so callers can chain or cancel it.
 */
using TMPro;
using UnityEngine;

public static class TextAnimationUtils
{
    public static LTDescr Blink(GameObject gameObject, float duration, float min, float max, int loops)
    {
        return LeanTween.value(gameObject, min, max, duration)
            .setEase(LeanTweenType.easeInOutSine)
            .setLoopPingPong(loops)
            .setOnUpdate((float value) =>
            {
                gameObject.GetComponent<TextMeshProUGUI>().alpha = value;
            });
    }
}
