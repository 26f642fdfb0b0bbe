// Stand-in for LeanTween's extension methods (LeanTweenExt, global namespace): shortcuts onto LeanTween for GameObjects, transforms and canvas groups.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each helper passes LeanTween.Float a getter for the start value and a setter for every step;
/// LeanColor captures the starting colours in that getter, and LeanRotateAroundLocal resets its
/// count there and applies only the angle turned since the previous step.
/// </summary>
public static class LeanTweenExt
{
    public static LTDescr LeanScale(this GameObject gameObject, Vector3 to, float time) => LeanTween.scale(gameObject, to, time);

    public static LTDescr LeanScaleX(this RectTransform rectTransform, float to, float time)
    {
        Transform t = rectTransform;
        return LeanTween.Float(rectTransform.gameObject, to, time, () => t.localScale.x, x => { Vector3 s = t.localScale; s.x = x; t.localScale = s; });
    }

    public static LTDescr LeanMoveLocalX(this GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return LeanTween.Float(gameObject, to, time, () => t.localPosition.x, x => { Vector3 p = t.localPosition; p.x = x; t.localPosition = p; });
    }

    public static LTDescr LeanMoveLocalY(this GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return LeanTween.Float(gameObject, to, time, () => t.localPosition.y, y => { Vector3 p = t.localPosition; p.y = y; t.localPosition = p; });
    }

    /// Turns by `degrees` about the local axis over the time.
    public static LTDescr LeanRotateAroundLocal(this GameObject gameObject, Vector3 axis, float degrees, float time)
    {
        Transform t = gameObject.transform;
        float turned = 0f;
        return LeanTween.Float(gameObject, degrees, time, () => { turned = 0f; return 0f; }, a =>
        {
            t.localRotation = t.localRotation * Quaternion.AngleAxis(a - turned, axis);
            turned = a;
        });
    }

    public static LTDescr LeanAlpha(this CanvasGroup canvasGroup, float to, float time) =>
        LeanTween.Float(canvasGroup.gameObject, to, time, () => canvasGroup.alpha, a => canvasGroup.alpha = a);

    public static LTDescr LeanAlpha(this GameObject gameObject, float to, float time) => gameObject.GetComponent<CanvasGroup>().LeanAlpha(to, time);

    /// The colour of the UI graphics in the object and below.
    public static LTDescr LeanColor(this GameObject gameObject, Color to, float time)
    {
        Graphic[] graphics = null;
        Color[] from = null;
        return LeanTween.Float(gameObject, 1f, time, () =>
        {
            graphics = gameObject.GetComponentsInChildren<Graphic>(true);
            from = new Color[graphics.Length];
            for (int i = 0; i < graphics.Length; i++) from[i] = graphics[i].color;
            return 0f;
        }, r =>
        {
            for (int i = 0; i < graphics.Length; i++)
                if (graphics[i] != null) graphics[i].color = Color.LerpUnclamped(from[i], to, r);
        });
    }

    public static void LeanCancel(this GameObject gameObject) => LeanTween.cancel(gameObject);
    public static void LeanCancel(this Component component) => LeanTween.cancel(component.gameObject);
    public static bool LeanIsTweening(this GameObject gameObject) => LeanTween.isTweening(gameObject);
}
