// Stand-in for DOTween (DG.Tweening, the tween library the game was built with): the DOTween entry points, enums and delegates the game calls.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate T DOGetter<T>();

    public delegate void DOSetter<T>(T value);

    /// <summary>
    /// Six of DOTween's many eases; the first, OutQuad, is also DOTween's default ease, and
    /// Curves.Evaluate's default branch computes it.
    /// </summary>
    public enum Ease
    {
        OutQuad,
        InCubic,
        OutCubic,
        OutSine,
        InBack,
        OutBack
    }

    /// <summary>
    /// DOTween also has Incremental loops, missing here.
    /// </summary>
    public enum LoopType
    {
        Restart,
        Yoyo
    }

    /// <summary>
    /// DOTween also has Fixed and Manual updates.
    /// </summary>
    public enum UpdateType
    {
        Normal,
        Late
    }

    public static class DOTween
    {
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new TweenerCore<float>(getter, setter, endValue, duration, Curves.Lerp, (a, b) => a + b);
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return new TweenerCore<int>(getter, setter, endValue, duration, (a, b, t) => (int)Math.Round(a + (b - a) * t), (a, b) => a + b);
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        // Kills every running tween whose id or target is the given object; returns how many.
        public static int Kill(object targetOrId)
        {
            int count = 0;
            foreach (Tween t in TweenManager.Find(targetOrId))
            {
                t.Kill();
                count++;
            }
            return count;
        }
    }

    // The easing curves and value blends the tweens use.
    static class Curves
    {
        const float Overshoot = 1.70158f;

        public static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InCubic:
                    return t * t * t;
                case Ease.OutCubic:
                    return 1f - (1f - t) * (1f - t) * (1f - t);
                case Ease.OutSine:
                    return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InBack:
                    return t * t * ((Overshoot + 1f) * t - Overshoot);
                case Ease.OutBack:
                    float u = t - 1f;
                    return u * u * ((Overshoot + 1f) * u + Overshoot) + 1f;
                default:
                    return 1f - (1f - t) * (1f - t);
            }
        }

        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * t;
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return a + (b - a) * t;
        }

        public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
        {
            return a + (b - a) * t;
        }
    }
}
