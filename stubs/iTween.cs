// Stand-in for the iTween tween library: a small working replacement written from the game's calls.
// Each call adds a tween component that moves, scales or turns the object's transform over scaled game
// time; a new tween of the same kind on an object replaces the old one.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { easeInOutSine, easeInOutBounce, linear }

    public enum LoopType { none, loop, pingPong }

    enum Kind { Move, Scale, Rotate, ShakePosition, ShakeScale, PunchScale }

    Kind kind;
    Vector3 from, to;
    float duration, elapsed;
    EaseType ease = EaseType.linear;
    LoopType loop = LoopType.none;

    internal bool movesPosition { get { return kind == Kind.Move || kind == Kind.ShakePosition; } }

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2)
            hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        MoveTo(target, Hash("position", position, "time", time));
    }

    /// <summary>
    /// Keys: position (a Transform or a Vector3) or x, y, z alone; time, easeType, loopType.
    /// </summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        var position = args["position"];
        var goal = position is Transform t ? t.position : position is Vector3 v ? v : Axes(args, 1f, float.NaN);
        Add(target, Kind.Move, target.transform.position, goal, args);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Add(target, Kind.Scale, target.transform.localScale, Axes(args, 1f, float.NaN), args);
    }

    /// <summary>
    /// Turns by x, y and z whole turns.
    /// </summary>
    public static void RotateBy(GameObject target, Hashtable args)
    {
        var from = target.transform.rotation.eulerAngles;
        Add(target, Kind.Rotate, from, from + Axes(args, 360f, 0f), args);
    }

    public static void ShakePosition(GameObject target, Vector3 amount, float time)
    {
        Add(target, Kind.ShakePosition, target.transform.position, amount, Hash("time", time));
    }

    public static void ShakeScale(GameObject target, Vector3 amount, float time)
    {
        Add(target, Kind.ShakeScale, target.transform.localScale, amount, Hash("time", time));
    }

    public static void PunchScale(GameObject target, Vector3 amount, float time)
    {
        Add(target, Kind.PunchScale, target.transform.localScale, amount, Hash("time", time));
    }

    /// <summary>
    /// Ends every tween on the object where it stands.
    /// </summary>
    public static void Stop(GameObject target)
    {
        foreach (var tween in Tweens(target))
            tween.End();
    }

    internal static iTween[] Tweens(GameObject target) { return target.components.OfType<iTween>().Where(t => t.enabled).ToArray(); }

    static Vector3 Axes(Hashtable args, float unit, float missing)
    {
        float Axis(string key) { return args.ContainsKey(key) ? Convert.ToSingle(args[key]) * unit : missing; }
        return new Vector3(Axis("x"), Axis("y"), Axis("z"));
    }

    static void Add(GameObject target, Kind kind, Vector3 from, Vector3 to, Hashtable args)
    {
        foreach (var old in Tweens(target).Where(t => t.kind == kind))
        {
            if (kind >= Kind.ShakePosition)
                from = old.from;
            old.End();
        }
        var tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.from = from;
        tween.to = to;
        tween.duration = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        if (args["easeType"] is object e)
            tween.ease = e is string name ? Enum.Parse<EaseType>(name) : (EaseType)e;
        if (args["loopType"] is LoopType l)
            tween.loop = l;
        tween.Apply(0f);
    }

    void End()
    {
        enabled = false;
        Destroy(this);
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = duration > 0 ? Math.Min(elapsed / duration, 1f) : 1f;
        Apply(t);
        if (t < 1f)
            return;
        if (loop == LoopType.none)
            End();
        else
        {
            elapsed = 0f;
            if (loop == LoopType.pingPong)
                (from, to) = (to, from);
            Apply(0f);
        }
    }

    void Apply(float t)
    {
        switch (kind)
        {
            case Kind.Move: transform.position = Blend(transform.position, Ease(t)); break;
            case Kind.Scale: transform.localScale = Blend(transform.localScale, Ease(t)); break;
            case Kind.Rotate: transform.rotation.eulerAngles = Blend(transform.rotation.eulerAngles, Ease(t)); break;
            case Kind.ShakePosition: transform.position = from + Shake(t); break;
            case Kind.ShakeScale: transform.localScale = from + Shake(t); break;
            case Kind.PunchScale: transform.localScale = from + to * ((float)Math.Sin(t * Math.PI * 4) * (1f - t)); break;
        }
    }

    /// <summary>
    /// A random offset within the amount (to) until the end, where it is none.
    /// </summary>
    Vector3 Shake(float t)
    {
        if (t >= 1f)
            return Vector3.zero;
        return new Vector3(UnityEngine.Random.Range(-to.x, to.x), UnityEngine.Random.Range(-to.y, to.y), UnityEngine.Random.Range(-to.z, to.z));
    }

    /// <summary>
    /// Axes with no goal (NaN) keep their current value.
    /// </summary>
    Vector3 Blend(Vector3 current, float e)
    {
        float Axis(float now, float a, float b) { return float.IsNaN(b) ? now : a + (b - a) * e; }
        return new Vector3(Axis(current.x, from.x, to.x), Axis(current.y, from.y, to.y), Axis(current.z, from.z, to.z));
    }

    float Ease(float t)
    {
        switch (ease)
        {
            case EaseType.easeInOutSine: return (float)(1 - Math.Cos(t * Math.PI)) / 2f;
            case EaseType.easeInOutBounce: return t < 0.5f ? (1f - Bounce(1f - 2f * t)) / 2f : (1f + Bounce(2f * t - 1f)) / 2f;
            default: return t;
        }
    }

    /// <summary>
    /// Falls into place with three smaller bounces, from 0 at t = 0 to 1 at t = 1.
    /// </summary>
    static float Bounce(float t)
    {
        const float n = 7.5625f, d = 2.75f;
        if (t < 1f / d)
            return n * t * t;
        if (t < 2f / d)
            return n * (t -= 1.5f / d) * t + 0.75f;
        if (t < 2.5f / d)
            return n * (t -= 2.25f / d) * t + 0.9375f;
        return n * (t -= 2.625f / d) * t + 0.984375f;
    }
}
