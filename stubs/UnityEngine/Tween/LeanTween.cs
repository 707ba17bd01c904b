// Stand-in for the LeanTween asset: value tweens (linear) of floats and colours, advanced once per frame by the engine host.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LTDescr
{
    internal GameObject target;
    internal Action<float> apply;
    internal float time, passed, delay;
    internal Action onComplete;
    internal bool ignoreTimeScale, pingPong, back;
    internal int loops;

    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    public LTDescr setIgnoreTimeScale(bool useUnScaledTime) { ignoreTimeScale = useUnScaledTime; return this; }

    // Each loop goes to the end value and back; loops <= 0 repeats until cancelled.
    public LTDescr setLoopPingPong(int loops = -1) { pingPong = true; this.loops = loops; return this; }
}

public static class LeanTween
{
    private static readonly List<LTDescr> tweens = new();

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time) =>
        Add(gameObject, r => callOnUpdate(from + (to - from) * r), time);

    public static LTDescr value(GameObject gameObject, Action<Color> callOnUpdate, Color from, Color to, float time) =>
        Add(gameObject, r => callOnUpdate(Color.Lerp(from, to, r)), time);

    private static LTDescr Add(GameObject target, Action<float> apply, float time)
    {
        var tween = new LTDescr { target = target, apply = apply, time = time };
        tweens.Add(tween);
        return tween;
    }

    public static bool isTweening(GameObject gameObject) => tweens.Exists(t => ReferenceEquals(t.target, gameObject));

    public static void cancel(GameObject gameObject) => tweens.RemoveAll(t => ReferenceEquals(t.target, gameObject));

    // Drops every tween; with callComplete their on-complete actions run.
    public static void cancelAll(bool callComplete = false)
    {
        var all = tweens.ToArray();
        tweens.Clear();
        if (callComplete) foreach (var t in all) t.onComplete?.Invoke();
    }

    // One frame: waits out delays, applies the value, flips ping-pong legs, completes finished tweens.
    internal static void Tick()
    {
        foreach (var t in tweens.ToArray())
        {
            if (!tweens.Contains(t)) continue;
            if (t.target == null) { tweens.Remove(t); continue; }
            var dt = t.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
            if (t.delay > 0)
            {
                t.delay -= dt;
                if (t.delay > 0) continue;
                dt = -t.delay;
                t.delay = 0;
            }
            t.passed += dt;
            var end = t.passed >= t.time;
            var ratio = end ? 1f : t.passed / t.time;
            t.apply(t.back ? 1f - ratio : ratio);
            if (!end) continue;
            if (t.pingPong)
            {
                t.passed = 0;
                t.back = !t.back;
                if (t.back || t.loops <= 0 || --t.loops > 0) continue;
            }
            tweens.Remove(t);
            t.onComplete?.Invoke();
        }
    }
}
