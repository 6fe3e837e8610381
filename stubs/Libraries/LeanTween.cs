// Stand-in for LeanTween: tweens of scale, local z angle and local position, stepped each frame in
// scaled time or, when asked, unscaled time, with their easing and completion callback.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeInQuad, easeOutQuad, easeInBack, easeOutBack, easeOutElastic }

public class LTDescr
{
    internal GameObject obj;
    internal float time, passed;
    internal Action<float> apply;
    internal LeanTweenType ease;
    internal bool ignoreTimeScale, paused, done;
    internal Action onComplete;

    public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
    public LTDescr setIgnoreTimeScale(bool useUnScaledTime) { ignoreTimeScale = useUnScaledTime; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public void cancel() { done = true; }
}

public class LeanTween : MonoBehaviour
{
    static readonly List<LTDescr> _tweens = new List<LTDescr>();
    static LeanTween _runner;

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        var from = gameObject.transform.localScale;
        return add(gameObject, time, p => gameObject.transform.localScale = from + (to - from) * p);
    }

    public static LTDescr rotateZ(GameObject gameObject, float to, float time)
    {
        float from = gameObject.transform.localEulerAngles.z;
        return add(gameObject, time, p =>
        {
            var angles = gameObject.transform.localEulerAngles;
            angles.z = from + (to - from) * p;
            gameObject.transform.localEulerAngles = angles;
        });
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        var from = gameObject.transform.localPosition;
        return add(gameObject, time, p => gameObject.transform.localPosition = from + (to - from) * p);
    }

    public static void pause(GameObject gameObject) { _tweens.ForEach(t => { if (t.obj == gameObject) t.paused = true; }); }
    public static void resume(GameObject gameObject) { _tweens.ForEach(t => { if (t.obj == gameObject) t.paused = false; }); }
    public static void cancel(GameObject gameObject) { _tweens.ForEach(t => { if (t.obj == gameObject) t.done = true; }); }

    static LTDescr add(GameObject gameObject, float time, Action<float> apply)
    {
        if (_runner == null)
        {
            _runner = new GameObject("LeanTween").AddComponent<LeanTween>();
            DontDestroyOnLoad(_runner);
        }
        var tween = new LTDescr { obj = gameObject, time = time, apply = apply };
        _tweens.Add(tween);
        return tween;
    }

    void Update()
    {
        foreach (var t in _tweens.ToArray())
        {
            if (t.obj == null) t.done = true;
            if (t.done || t.paused) continue;
            t.passed += t.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
            float p = t.time > 0 ? Math.Min(1, t.passed / t.time) : 1;
            t.apply(eased(t.ease, p));
            if (p < 1) continue;
            t.done = true;
            if (t.onComplete != null) t.onComplete();
        }
        _tweens.RemoveAll(t => t.done);
    }

    static float eased(LeanTweenType ease, float p)
    {
        const float back = 1.70158f;
        switch (ease)
        {
            case LeanTweenType.easeInQuad: return p * p;
            case LeanTweenType.easeOutQuad: return p * (2 - p);
            case LeanTweenType.easeInBack: return p * p * ((back + 1) * p - back);
            case LeanTweenType.easeOutBack: p -= 1; return p * p * ((back + 1) * p + back) + 1;
            case LeanTweenType.easeOutElastic: return p >= 1 ? 1 : (float)(Math.Pow(2, -10 * p) * Math.Sin((p * 10 - 0.75) * 2 * Math.PI / 3) + 1);
            default: return p;
        }
    }
}
