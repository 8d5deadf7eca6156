// Stand-in for the LeanTween tweening library: the easing curves, evaluated for real.
using System;
using UnityEngine;

public enum LeanTweenType
{
    linear,
    easeInQuad,
    easeOutQuad,
    easeInOutQuad,
    easeInCubic,
    easeOutCubic,
    easeInOutCubic,
    easeInSine,
    easeOutSine,
    easeInOutSine,
}

public static class LeanTween
{
    public static float EvaluateTween(LeanTweenType type, float start, float end, float fraction)
    {
        return start + (end - start) * Ease(type, fraction);
    }

    static float Ease(LeanTweenType type, float t)
    {
        switch (type)
        {
            case LeanTweenType.easeInQuad: return t * t;
            case LeanTweenType.easeOutQuad: return t * (2f - t);
            case LeanTweenType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
            case LeanTweenType.easeInCubic: return t * t * t;
            case LeanTweenType.easeOutCubic: return 1f - (1f - t) * (1f - t) * (1f - t);
            case LeanTweenType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - 4f * (1f - t) * (1f - t) * (1f - t);
            case LeanTweenType.easeInSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
            case LeanTweenType.easeOutSine: return (float)Math.Sin(t * Math.PI / 2);
            case LeanTweenType.easeInOutSine: return (1f - (float)Math.Cos(t * Math.PI)) / 2f;
            default: return t;
        }
    }

    /// <summary>No tween is started through this stand-in, so there is none to cancel.</summary>
    public static void cancel(GameObject gameObject)
    {
    }
}
