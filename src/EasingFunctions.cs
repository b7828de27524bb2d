using UnityEngine;

/// <summary>
/// Easing curves for the game's animations. Every function gives from at t = 0 and exactly to at
/// t = duration, so a loop that stops its timer at duration lands on the target.
/// </summary>
public static class EasingFunctions
{
    // Linear comes first, so a serialized field that was never set eases linearly.
    public enum Easing
    {
        Linear,
        BackEaseIn
    }

    // The usual overshoot amount of the back curve: it dips about 10% below the start.
    private const float BackOvershoot = 1.70158f;

    /// <summary>
    /// t is not clamped: past duration the curve carries on beyond to, before 0 it runs back past
    /// from. A zero or negative duration gives to at once.
    /// </summary>
    public static float Function(Easing easing, float t, float from, float to, float duration)
    {
        if (duration <= 0f || t == duration)
        {
            return to;
        }

        if (t == 0f)
        {
            return from;
        }

        return from + (to - from) * Ease(easing, t / duration);
    }

    public static Vector2 Function(Easing easing, float t, Vector2 from, Vector2 to, float duration)
    {
        return new Vector2(Function(easing, t, from.x, to.x, duration),
                           Function(easing, t, from.y, to.y, duration));
    }

    /// <summary>
    /// As Function, with t kept within 0..duration, so the value never runs past the ends of the
    /// curve in time (a back curve still dips below from on the way).
    /// </summary>
    public static float FunctionABS(Easing easing, float t, float from, float to, float duration)
    {
        return Function(easing, Mathf.Clamp(t, 0f, Mathf.Max(duration, 0f)), from, to, duration);
    }

    /// <summary>
    /// The curve's share of the way at progress p (0 at the start, 1 at the end).
    /// </summary>
    private static float Ease(Easing easing, float p)
    {
        switch (easing)
        {
            case Easing.BackEaseIn:
                return p * p * ((BackOvershoot + 1f) * p - BackOvershoot);
            default:
                return p;
        }
    }
}
