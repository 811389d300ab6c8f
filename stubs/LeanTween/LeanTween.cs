// Stand-in for the LeanTween tweening library: value, move, moveX and scale tweens that a hidden
// runner object advances each frame of the player loop, and cancel, which stops an object's tweens.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// LeanTween defines many more ease types; this stub has only linear and easeOutElastic.
/// </summary>
public enum LeanTweenType { linear, easeOutElastic }

public static class LeanTween
{
    static LeanTweenRunner runner;

    public static void init()
    {
        // Looked up each time, so a runner dropped by an engine reset is replaced.
        runner = UnityEngine.Object.FindObjectOfType<LeanTweenRunner>();
        if (runner != null) return;
        var go = new GameObject("~LeanTween");
        UnityEngine.Object.DontDestroyOnLoad(go);
        runner = go.AddComponent<LeanTweenRunner>();
    }

    public static LTDescr value(GameObject gameObject, Action<float> onUpdate, float from, float to, float time)
    {
        return Add(new LTDescr(gameObject, time, null, r => onUpdate(from + (to - from) * r)));
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        Vector3 start = Vector3.zero;
        return Add(new LTDescr(gameObject, time, () => start = t.position, r => t.position = start + (to - start) * r));
    }

    // Moves the anchored x position, as for UI elements.
    public static LTDescr moveX(RectTransform rectTransform, float to, float time)
    {
        float start = 0;
        return Add(new LTDescr(rectTransform.gameObject, time, () => start = rectTransform.anchoredPosition.x,
            r => rectTransform.anchoredPosition = new Vector2(start + (to - start) * r, rectTransform.anchoredPosition.y)));
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        Vector3 start = Vector3.zero;
        return Add(new LTDescr(gameObject, time, () => start = t.localScale, r => t.localScale = start + (to - start) * r));
    }

    // Stops every tween on the object, without onComplete.
    public static void cancel(GameObject gameObject)
    {
        if (runner == null) return;
        foreach (LTDescr tween in runner.tweens)
            if (tween.target == gameObject) tween.reset();
    }

    static LTDescr Add(LTDescr tween)
    {
        init();
        runner.tweens.Add(tween);
        return tween;
    }
}

// Runs the tweens once per frame; a new scene keeps it (DontDestroyOnLoad).
class LeanTweenRunner : MonoBehaviour
{
    internal readonly List<LTDescr> tweens = new List<LTDescr>();

    void Update()
    {
        foreach (LTDescr tween in tweens.ToArray())
            tween.Step();
        tweens.RemoveAll(t => t.done);
    }
}

public class LTDescr
{
    public Action onComplete;

    enum Loop { None, Clamp, PingPong }

    internal readonly GameObject target;
    readonly float time;
    readonly Action begin;
    readonly Action<float> apply;
    float delay, passed;
    LeanTweenType ease = LeanTweenType.linear;
    Loop loop;
    bool ignoreTimeScale, started, backwards;
    internal bool done;

    internal LTDescr(GameObject target, float time, Action begin, Action<float> apply)
    {
        this.target = target;
        this.time = time;
        this.begin = begin;
        this.apply = apply;
    }

    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    public LTDescr setEase(LeanTweenType ease) { this.ease = ease; return this; }
    public LTDescr setLoopPingPong() { loop = Loop.PingPong; return this; }
    public LTDescr setLoopClamp() { loop = Loop.Clamp; return this; }
    public LTDescr setIgnoreTimeScale(bool ignoreTimeScale) { this.ignoreTimeScale = ignoreTimeScale; return this; }

    // Stops the tween where it is, without onComplete.
    public void reset()
    {
        done = true;
        onComplete = null;
    }

    internal void Step()
    {
        if (done) return;
        if (target == null) { done = true; return; }
        float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (delay > 0)
        {
            delay -= dt;
            if (delay > 0) return;
            dt = -delay;
        }
        if (!started)
        {
            started = true;
            begin?.Invoke();
        }
        passed += dt;
        float r = time > 0 ? Math.Min(passed / time, 1f) : 1f;
        apply(Ease(backwards ? 1f - r : r));
        if (r < 1f) return;
        passed = 0;
        if (loop == Loop.PingPong) backwards = !backwards;
        else if (loop == Loop.None)
        {
            done = true;
            onComplete?.Invoke();
        }
    }

    float Ease(float r)
    {
        if (ease == LeanTweenType.linear || r <= 0f || r >= 1f) return r;
        const float p = 0.3f;
        return MathF.Pow(2f, -10f * r) * MathF.Sin((r - p / 4f) * 2f * MathF.PI / p) + 1f;
    }
}
