// Stand-in for LeanTween (the tween engine). Plain but real: tweens and delayed calls advance each frame (Host.OnFrame), ease, loop, and stop with their GameObject.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType
{
    linear, easeInQuad, easeOutQuad, easeInCubic, easeOutCubic, easeOutQuart,
    easeInQuint, easeOutQuint, easeInOutSine, easeInBack, easeOutBack, easeOutCirc, punch,
    once, clamp, pingPong
}

public class LTDescr
{
    internal GameObject gameObject;     // null for tweens not tied to an object
    internal bool hasObject;
    internal float time, delay, passed;
    internal int direction = 1;
    internal int passes = 1;             // passes left to run (forward or back); -1 = forever
    internal LeanTweenType loopType = LeanTweenType.once;
    internal LeanTweenType easeType = LeanTweenType.linear;
    internal bool ignoreTimeScale, started, done, isCallback;
    internal Action begin;               // reads the start values when the tween starts (after its delay)
    internal Action<float> apply;        // applies the eased ratio
    internal bool isValue;               // LeanTween.value: onUpdate gets the value between valueFrom and valueTo
    internal float valueFrom, valueTo;
    internal Action<float> onUpdate;
    internal Action onComplete;

    public LTDescr setEase(LeanTweenType type) { easeType = type; return this; }
    public LTDescr setEaseInQuad() => setEase(LeanTweenType.easeInQuad);
    public LTDescr setEaseOutQuad() => setEase(LeanTweenType.easeOutQuad);
    public LTDescr setEaseInCubic() => setEase(LeanTweenType.easeInCubic);
    public LTDescr setEaseOutCubic() => setEase(LeanTweenType.easeOutCubic);
    public LTDescr setEaseOutQuart() => setEase(LeanTweenType.easeOutQuart);
    public LTDescr setEaseInQuint() => setEase(LeanTweenType.easeInQuint);
    public LTDescr setEaseOutQuint() => setEase(LeanTweenType.easeOutQuint);
    public LTDescr setEaseInOutSine() => setEase(LeanTweenType.easeInOutSine);
    public LTDescr setEaseInBack() => setEase(LeanTweenType.easeInBack);
    public LTDescr setEaseOutBack() => setEase(LeanTweenType.easeOutBack);
    public LTDescr setEaseOutCirc() => setEase(LeanTweenType.easeOutCirc);
    public LTDescr setEasePunch() => setEase(LeanTweenType.punch);

    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    public LTDescr setIgnoreTimeScale(bool useUnscaledTime) { ignoreTimeScale = useUnscaledTime; return this; }
    public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }

    /// Back and forth: `loops` round trips, or forever.
    public LTDescr setLoopPingPong() => setLoopPingPong(-1);
    public LTDescr setLoopPingPong(int loops) { loopType = LeanTweenType.pingPong; passes = loops < 0 ? -1 : Math.Max(1, loops * 2); return this; }
    /// From the start again, forever.
    public LTDescr setLoopClamp() { loopType = LeanTweenType.clamp; passes = -1; return this; }
    /// `repeat` passes in all (negative: forever); a delayed call calls back on each.
    public LTDescr setRepeat(int repeat)
    {
        passes = repeat < 0 ? -1 : Math.Max(1, repeat);
        if (loopType == LeanTweenType.once && passes != 1) loopType = LeanTweenType.clamp;
        return this;
    }

    // The eased ratio for t in [0, 1].
    internal float Ease(float t)
    {
        const float c1 = 1.70158f, c3 = c1 + 1f;
        switch (easeType)
        {
            case LeanTweenType.easeInQuad: return t * t;
            case LeanTweenType.easeOutQuad: return 1f - (1f - t) * (1f - t);
            case LeanTweenType.easeInCubic: return t * t * t;
            case LeanTweenType.easeOutCubic: return 1f - Pow(1f - t, 3);
            case LeanTweenType.easeOutQuart: return 1f - Pow(1f - t, 4);
            case LeanTweenType.easeInQuint: return Pow(t, 5);
            case LeanTweenType.easeOutQuint: return 1f - Pow(1f - t, 5);
            case LeanTweenType.easeInOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1f) / 2f;
            case LeanTweenType.easeInBack: return c3 * t * t * t - c1 * t * t;
            case LeanTweenType.easeOutBack: return 1f + c3 * Pow(t - 1f, 3) + c1 * Pow(t - 1f, 2);
            case LeanTweenType.easeOutCirc: return Mathf.Sqrt(1f - (t - 1f) * (t - 1f));
            case LeanTweenType.punch: return Mathf.Sin(t * Mathf.PI * 4.5f) * (1f - t) * (1f - t); // a damped shake that ends where it began
            default: return t;
        }
    }

    static float Pow(float x, int n) { float r = 1f; for (int i = 0; i < n; i++) r *= x; return r; }

    // One frame of the tween; sets done when it is over.
    internal void Step()
    {
        if (hasObject && gameObject == null) { done = true; return; }   // its object was destroyed
        float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (!started)
        {
            if (delay > 0f)
            {
                delay -= dt;
                if (delay > 0f) return;
                dt = -delay;
                delay = 0f;
            }
            started = true;
            begin?.Invoke();
            if (done) return;
        }
        passed += dt * direction;
        bool end = direction > 0 ? passed >= time : passed <= 0f;
        if (end) passed = direction > 0 ? time : 0f;
        float t = time > 0f ? passed / time : (direction > 0 ? 1f : 0f);
        float e = Ease(t);
        apply?.Invoke(e);
        if (done) return;
        onUpdate?.Invoke(isValue ? valueFrom + (valueTo - valueFrom) * e : e);
        if (!end || done) return;

        if (passes > 0) passes--;
        if (passes == 0)
        {
            done = true;
            LeanTween.Remove(this);
            onComplete?.Invoke();
            return;
        }
        if (isCallback) onComplete?.Invoke();
        if (loopType == LeanTweenType.pingPong) direction = -direction;
        else passed = 0f;
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    static LeanTween()
    {
        Host.OnFrame += Update;
        Host.OnReset += () => { foreach (var d in tweens) d.done = true; tweens.Clear(); };
    }

    /// <summary>
    /// This stub ignores its argument, keeping no pool and setting no cap on tweens, unlike
    /// LeanTween, whose init sizes its tween pool to maxSimultaneousTweens.
    /// </summary>
    public static void init(int maxSimultaneousTweens) { }

    static void Update()
    {
        if (tweens.Count == 0) return;
        foreach (LTDescr d in tweens.ToArray())
        {
            if (d.done) continue;
            try { d.Step(); }
            catch (Exception e) { Debug.LogException(e); }
            if (d.done) tweens.Remove(d);
        }
    }

    internal static void Remove(LTDescr d) => tweens.Remove(d);

    internal static LTDescr Add(GameObject gameObject, float time)
    {
        var d = new LTDescr { gameObject = gameObject, hasObject = gameObject is not null, time = Math.Max(0f, time) };
        tweens.Add(d);
        return d;
    }

    // A tween of a float read by `get` and written by `set` (punch: `to` is the size of the shake).
    internal static LTDescr Float(GameObject gameObject, float to, float time, Func<float> get, Action<float> set)
    {
        LTDescr d = Add(gameObject, time);
        float from = 0f, target = to;
        d.begin = () => { from = get(); target = d.easeType == LeanTweenType.punch ? from + to : to; };
        d.apply = r => set(from + (target - from) * r);
        return d;
    }

    internal static LTDescr Vector(GameObject gameObject, Vector3 to, float time, Func<Vector3> get, Action<Vector3> set)
    {
        LTDescr d = Add(gameObject, time);
        Vector3 from = Vector3.zero, target = to;
        d.begin = () => { from = get(); target = d.easeType == LeanTweenType.punch ? from + to : to; };
        d.apply = r => set(from + (target - from) * r);
        return d;
    }

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        LTDescr d = Add(gameObject, time);
        d.isValue = true;
        d.valueFrom = from;
        d.valueTo = to;
        return d;
    }

    public static LTDescr value(float from, float to, float time) => value(null, from, to, time);

    public static LTDescr delayedCall(float delayTime, Action callback) => delayedCall(null, delayTime, callback);

    public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback)
    {
        LTDescr d = Add(gameObject, delayTime);
        d.isCallback = true;
        d.onComplete = callback;
        return d;
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return Vector(gameObject, to, time, () => t.localScale, v => t.localScale = v);
    }

    public static LTDescr rotateZ(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        // Starts from the angle equal to the current one that is nearest to `to`, so it turns the short way.
        return Float(gameObject, to, time, () => to - Mathf.DeltaAngle(t.localEulerAngles.z, to), z => { Vector3 e = t.localEulerAngles; e.z = z; t.localEulerAngles = e; });
    }

    public static void cancel(GameObject gameObject) => cancel(gameObject, false);

    public static void cancel(GameObject gameObject, bool callOnComplete)
    {
        if (gameObject is null) return;
        foreach (LTDescr d in tweens.ToArray())
        {
            if (!ReferenceEquals(d.gameObject, gameObject)) continue;
            d.done = true;
            tweens.Remove(d);
            if (callOnComplete) d.onComplete?.Invoke();
        }
    }

    public static bool isTweening(GameObject gameObject)
    {
        if (gameObject is null) return false;
        foreach (LTDescr d in tweens) if (!d.done && ReferenceEquals(d.gameObject, gameObject)) return true;
        return false;
    }
}
