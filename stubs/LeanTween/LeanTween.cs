// Stand-in for LeanTween, the tweening library (outside code that can't be had here): a small working
// replacement. Tweens run on the engine's frame clock from the current value to the target with the
// named easing curve; alpha, textAlpha and color act on the object's Image or Text colour.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public enum LeanTweenType
{
    easeInBack,
    easeInExpo,
    easeInOutSine,
    easeInSine,
    easeOutBack,
    easeOutBounce,
    easeOutCirc,
    easeOutCubic,
    easeOutElastic,
    easeOutSine,
}

public class LTDescr
{
    internal GameObject target;
    internal float duration;
    internal float delay;
    internal double startTime;
    internal LeanTweenType? ease;
    internal Func<float> readFrom;
    internal Action<float, float> apply;
    internal float from;
    internal bool begun;
    internal bool paused;
    internal int loops = 1;
    internal bool pingPong;
    internal bool reversed;
    internal Action onComplete;
    internal Action<float> onUpdate;

    public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }

    public LTDescr setLoopClamp() { loops = -1; pingPong = false; return this; }

    /// <summary>Goes there and back; -1 (or 0) repeats for ever.</summary>
    public LTDescr setLoopPingPong(int loops) { this.loops = loops <= 0 ? -1 : loops * 2; pingPong = true; return this; }

    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }

    public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }

    /// <summary>Moves the tween to the time now; true when it has ended.</summary>
    internal bool Tick()
    {
        double elapsed = Time.time - startTime - delay;
        if (elapsed < 0) return false;
        if (!begun)
        {
            begun = true;
            from = readFrom == null ? 0f : readFrom();
        }
        float t = duration <= 0f ? 1f : (float)Math.Min(1.0, elapsed / duration);
        float eased = LeanTween.Ease(ease, reversed ? 1f - t : t);
        apply?.Invoke(from, eased);
        onUpdate?.Invoke(from + (to - from) * eased);
        if (t < 1f) return false;
        if (loops > 0) loops--;
        if (loops != 0)
        {
            startTime = Time.time;
            delay = 0f;
            if (pingPong) reversed = !reversed;
            return false;
        }
        onComplete?.Invoke();
        return true;
    }

    internal float to;
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    static LTDescr Add(GameObject target, float from, float to, float time, Func<float> readFrom, Action<float> set)
    {
        LTDescr d = new LTDescr
        {
            target = target,
            duration = time,
            startTime = Time.time,
            from = from,
            to = to,
            readFrom = readFrom,
        };
        if (set != null) d.apply = (start, eased) => set(start + (d.to - start) * eased);
        tweens.Add(d);
        return d;
    }

    static LTDescr Vector(GameObject target, Func<Vector3> get, Action<Vector3> set, Vector3 to, float time)
    {
        Vector3 start = Vector3.zero;
        LTDescr d = Add(target, 0f, 1f, time, () => { start = get(); return 0f; }, null);
        d.apply = (unused, eased) => set(Vector3.Lerp(start, to, eased));
        return d;
    }

    static LTDescr Float(GameObject target, Func<float> get, Action<float> set, float to, float time)
    {
        return Add(target, 0f, to, time, get, set);
    }

    static Graphic GraphicOf(GameObject go)
    {
        return (Graphic)go.GetComponent<Image>() ?? go.GetComponent<Text>();
    }

    static LTDescr Alpha(GameObject go, Graphic graphic, float to, float time)
    {
        return Float(go, () => graphic == null ? 0f : graphic.color.a, a =>
        {
            if (graphic == null) return;
            Color c = graphic.color;
            c.a = a;
            graphic.color = c;
        }, to, time);
    }

    public static LTDescr alpha(GameObject gameObject, float to, float time) { return Alpha(gameObject, GraphicOf(gameObject), to, time); }

    public static LTDescr alpha(RectTransform rectTrans, float to, float time) { return alpha(rectTrans.gameObject, to, time); }

    public static LTDescr textAlpha(RectTransform rectTransform, float to, float time)
    {
        return Alpha(rectTransform.gameObject, rectTransform.GetComponent<Text>(), to, time);
    }

    public static LTDescr color(RectTransform rectTrans, Color to, float time)
    {
        Graphic graphic = GraphicOf(rectTrans.gameObject);
        Color start = Color.white;
        LTDescr d = Add(rectTrans.gameObject, 0f, 1f, time, () => { if (graphic != null) start = graphic.color; return 0f; }, null);
        d.apply = (unused, t) =>
        {
            if (graphic != null)
                graphic.color = new Color(start.r + (to.r - start.r) * t, start.g + (to.g - start.g) * t, start.b + (to.b - start.b) * t, start.a + (to.a - start.a) * t);
        };
        return d;
    }

    public static LTDescr delayedCall(float delayTime, Action callback)
    {
        return Add(null, 0f, 0f, delayTime, null, null).setOnComplete(callback);
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return Vector(gameObject, () => t.position, v => t.position = v, to, time);
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return Vector(gameObject, () => t.localPosition, v => t.localPosition = v, to, time);
    }

    public static LTDescr moveX(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Float(gameObject, () => t.position.x, x => { Vector3 p = t.position; p.x = x; t.position = p; }, to, time);
    }

    public static LTDescr moveY(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Float(gameObject, () => t.position.y, y => { Vector3 p = t.position; p.y = y; t.position = p; }, to, time);
    }

    public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Float(gameObject, () => t.localPosition.x, x => { Vector3 p = t.localPosition; p.x = x; t.localPosition = p; }, to, time);
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Float(gameObject, () => t.localPosition.y, y => { Vector3 p = t.localPosition; p.y = y; t.localPosition = p; }, to, time);
    }

    public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return Vector(gameObject, () => Signed(t.localEulerAngles), v => t.localEulerAngles = v, to, time);
    }

    public static LTDescr rotateZ(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Float(gameObject, () => Signed(t.localEulerAngles).z, z => { Vector3 e = t.localEulerAngles; e.z = z; t.localEulerAngles = e; }, to, time);
    }

    /// <summary>Angles from -180 to 180, so a tween to a small negative angle takes the short way.</summary>
    static Vector3 Signed(Vector3 e)
    {
        return new Vector3(e.x > 180f ? e.x - 360f : e.x, e.y > 180f ? e.y - 360f : e.y, e.z > 180f ? e.z - 360f : e.z);
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return Vector(gameObject, () => t.localScale, v => t.localScale = v, to, time);
    }

    public static LTDescr scaleX(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Float(gameObject, () => t.localScale.x, x => { Vector3 s = t.localScale; s.x = x; t.localScale = s; }, to, time);
    }

    public static LTDescr scaleY(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Float(gameObject, () => t.localScale.y, y => { Vector3 s = t.localScale; s.y = y; t.localScale = s; }, to, time);
    }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        return Add(gameObject, from, to, time, () => from, null).setOnUpdate(callOnUpdate);
    }

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        return Add(gameObject, from, to, time, () => from, null);
    }

    public static void cancel(GameObject gameObject)
    {
        tweens.RemoveAll(d => d.target == gameObject && !ReferenceEquals(d.target, null));
    }

    public static void cancelAll()
    {
        tweens.Clear();
    }

    /// <summary>
    /// Update skips paused tweens, and nothing in this stub clears the flag, while LeanTween also
    /// offers resume calls.
    /// </summary>
    public static void pause(GameObject gameObject)
    {
        foreach (LTDescr d in tweens.Where(d => d.target == gameObject && !ReferenceEquals(d.target, null))) d.paused = true;
    }

    /// <summary>Called by the engine once a frame, as LeanTween's own Update would be.</summary>
    internal static void Update()
    {
        foreach (LTDescr d in tweens.ToArray())
        {
            if (!tweens.Contains(d) || d.paused) continue;
            if (!ReferenceEquals(d.target, null) && d.target == null)
            {
                tweens.Remove(d);
                continue;
            }
            bool ended;
            try
            {
                ended = d.Tick();
            }
            catch (Exception e)
            {
                StandIn.Host.Errors.Add(e);
                Debug.LogError(e);
                ended = true;
            }
            if (ended) tweens.Remove(d);
        }
    }

    internal static float Ease(LeanTweenType? type, float t)
    {
        const float back = 1.70158f;
        switch (type)
        {
            case LeanTweenType.easeInBack: return t * t * ((back + 1f) * t - back);
            case LeanTweenType.easeOutBack: { float u = t - 1f; return u * u * ((back + 1f) * u + back) + 1f; }
            case LeanTweenType.easeInExpo: return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1f));
            case LeanTweenType.easeInOutSine: return (float)(-0.5 * (Math.Cos(Math.PI * t) - 1));
            case LeanTweenType.easeInSine: return (float)(1 - Math.Cos(t * Math.PI / 2));
            case LeanTweenType.easeOutSine: return (float)Math.Sin(t * Math.PI / 2);
            case LeanTweenType.easeOutCirc: { float u = t - 1f; return (float)Math.Sqrt(1 - u * u); }
            case LeanTweenType.easeOutCubic: { float u = t - 1f; return u * u * u + 1f; }
            case LeanTweenType.easeOutElastic:
                if (t <= 0f || t >= 1f) return t;
                return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - 0.075) * (2 * Math.PI) / 0.3) + 1);
            case LeanTweenType.easeOutBounce:
                if (t < 1 / 2.75f) return 7.5625f * t * t;
                if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                if (t < 2.5 / 2.75) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                t -= 2.625f / 2.75f;
                return 7.5625f * t * t + 0.984375f;
            default: return t;
        }
    }
}
