// Stand-in for the LeanTween tweening library: moves, scales and rotates GameObjects frame by
// frame with easing, delays, completion callbacks and ping-pong loops.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only four of LeanTween's ease types are defined in this stub.
/// </summary>
public enum LeanTweenType { linear, easeOutQuad, easeInExpo, easeOutElastic }

public static class LeanTween
{
    static LeanTweenUpdater updater;

    public static LTDescr moveX(GameObject go, float to, float time)
    {
        return Add(go, time, () =>
        {
            float from = go.transform.position.x;
            return e =>
            {
                Vector3 p = go.transform.position;
                go.transform.position = new Vector3(from + (to - from) * e, p.y, p.z);
            };
        });
    }

    public static LTDescr moveY(GameObject go, float to, float time)
    {
        return Add(go, time, () =>
        {
            float from = go.transform.position.y;
            return e =>
            {
                Vector3 p = go.transform.position;
                go.transform.position = new Vector3(p.x, from + (to - from) * e, p.z);
            };
        });
    }

    public static LTDescr scale(GameObject go, Vector3 to, float time)
    {
        return Add(go, time, () =>
        {
            Vector3 from = go.transform.localScale;
            return e => go.transform.localScale = from + (to - from) * e;
        });
    }

    public static LTDescr rotateLocal(GameObject go, Vector3 to, float time)
    {
        return Add(go, time, () =>
        {
            Quaternion from = go.transform.localRotation;
            Quaternion target = Quaternion.Euler(to);
            Quaternion step = Quaternion.Inverse(from) * target;
            // Slerp clamps at 1, so an overshoot (elastic ease) turns on past the target.
            return e => go.transform.localRotation = e <= 1 ? Quaternion.Slerp(from, target, e)
                : target * Quaternion.Slerp(Quaternion.identity, step, e - 1);
        });
    }

    static LTDescr Add(GameObject go, float time, Func<Action<float>> begin)
    {
        if (updater == null)
        {
            var host = new GameObject("LeanTween");
            UnityEngine.Object.DontDestroyOnLoad(host);
            updater = host.AddComponent<LeanTweenUpdater>();
        }
        var tween = new LTDescr(go, time, begin);
        updater.tweens.Add(tween);
        return tween;
    }
}

public class LTDescr
{
    readonly GameObject go;
    readonly float time;
    readonly Func<Action<float>> begin;
    Action<float> apply;
    LeanTweenType ease;
    float delay;
    float ratio;
    bool pingPong;
    bool reverse;
    Action onComplete;
    internal bool done;

    internal LTDescr(GameObject go, float time, Func<Action<float>> begin)
    {
        this.go = go;
        this.time = time;
        this.begin = begin;
    }

    public LTDescr setEase(LeanTweenType ease) { this.ease = ease; return this; }
    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    /// <summary>
    /// Here ping-pong takes no count and loops until the object is gone, while LeanTween's
    /// setLoopPingPong also accepts a loop count.
    /// </summary>
    public LTDescr setLoopPingPong() { pingPong = true; return this; }

    internal void Step(float dt)
    {
        if (go == null)
        {
            done = true;
            return;
        }
        if (delay > 0)
        {
            delay -= dt;
            if (delay > 1e-5f)
                return;
            dt = MathF.Max(-delay, 0);
            delay = 0;
        }
        if (apply == null)
            apply = begin();
        // Snapping near 1 keeps float drift from costing an extra frame.
        ratio = time > 0 && ratio + dt / time < 0.9999f ? ratio + dt / time : 1;
        apply(Ease(reverse ? 1 - ratio : ratio));
        if (ratio < 1)
            return;
        if (pingPong)
        {
            reverse = !reverse;
            ratio = 0;
        }
        else
        {
            done = true;
            onComplete?.Invoke();
        }
    }

    float Ease(float t)
    {
        switch (ease)
        {
            case LeanTweenType.easeOutQuad:
                return t * (2 - t);
            case LeanTweenType.easeInExpo:
                return t == 0 ? 0 : MathF.Pow(2, 10 * (t - 1));
            case LeanTweenType.easeOutElastic:
                if (t == 0 || t == 1)
                    return t;
                return MathF.Pow(2, -10 * t) * MathF.Sin((t * 10 - 0.75f) * 2 * MathF.PI / 3) + 1;
            default:
                return t;
        }
    }
}

class LeanTweenUpdater : MonoBehaviour
{
    internal readonly List<LTDescr> tweens = new List<LTDescr>();

    void Update()
    {
        float dt = Time.deltaTime;
        int count = tweens.Count;
        for (int i = 0; i < count; i++)
            tweens[i].Step(dt);
        tweens.RemoveAll(t => t.done);
    }
}
