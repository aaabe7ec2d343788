// Stand-in for DOTween (DG.Tweening): the tween settings (SetEase, SetLoops, OnComplete, ...) and the DOxxx shortcuts the game calls.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetId<T>(this T t, object id) where T : Tween
        {
            t.id = id;
            return t;
        }

        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
        {
            t.relative = isRelative;
            return t;
        }

        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate = false) where T : Tween
        {
            t.updateType = updateType;
            t.independentUpdate = isIndependentUpdate;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener Make<T>(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> blend, Func<T, T, T> add, bool eased = true)
        {
            TweenerCore<T> t = new TweenerCore<T>(getter, setter, endValue, duration, blend, add, eased);
            t.target = target;
            return t;
        }

        static float Snap(float v, bool snapping)
        {
            return snapping ? Mathf.Round(v) : v;
        }

        static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v;
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Make(target, () => target.localScale, x => target.localScale = x, endValue, duration, Curves.Lerp, (a, b) => a + b);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Make(target, () => target.position, x => target.position = Snap(x, snapping), endValue, duration, Curves.Lerp, (a, b) => a + b);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Make(target, () => target.position.y, y =>
            {
                Vector3 p = target.position;
                p.y = Snap(y, snapping);
                target.position = p;
            }, endValue, duration, Curves.Lerp, (a, b) => a + b);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Make(target, () => target.localPosition.x, x =>
            {
                Vector3 p = target.localPosition;
                p.x = Snap(x, snapping);
                target.localPosition = p;
            }, endValue, duration, Curves.Lerp, (a, b) => a + b);
        }

        // Scales out by `punch` and back, `vibrato` times, each swing smaller; swings the other way are scaled by `elasticity`.
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            int swings = Math.Max(1, vibrato);
            return Make(target, () => target.localScale, x => target.localScale = x, punch, duration, (start, p, t) =>
            {
                float wave = Mathf.Sin(Mathf.PI * swings * t) * (1f - Mathf.Floor(swings * t) / swings);
                if (wave < 0f)
                {
                    wave *= elasticity;
                }
                return t >= 1f ? start : start + p * wave;
            }, null, false);
        }

        /// <summary>
        /// Neither shake overload here has DOTween's fadeOut argument: the offsets always shrink to
        /// zero, as DOTween's do with fadeOut left at its default of true.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false)
        {
            return Make(target, () => target.localPosition, x => target.localPosition = Snap(x, snapping), Vector3.zero, duration, Shake(duration, strength, vibrato, randomness), null, false);
        }

        public static Tweener DOShakePosition(this Camera target, float duration, float strength = 3f, int vibrato = 10, float randomness = 90f)
        {
            return Make(target, () => target.transform.localPosition, x => target.transform.localPosition = x, Vector3.zero, duration, Shake(duration, strength, vibrato, randomness), null, false);
        }

        // Random offsets in the XY plane, `vibrato` a second, shrinking to nothing at the end; the offset starts and ends at zero.
        static Func<Vector3, Vector3, float, Vector3> Shake(float duration, float strength, int vibrato, float randomness)
        {
            int steps = Math.Max(2, (int)Math.Round(vibrato * duration));
            Vector3[] points = new Vector3[steps + 1];
            float angle = UnityEngine.Random.Range(0f, 360f);
            for (int i = 1; i < steps; i++)
            {
                float size = strength * (1f - (float)i / steps);
                points[i] = new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad) * size, Mathf.Sin(angle * Mathf.Deg2Rad) * size, 0f);
                angle += 180f + UnityEngine.Random.Range(-randomness, randomness);
            }
            return (start, unused, t) =>
            {
                float x = Mathf.Clamp01(t) * steps;
                int i = Math.Min((int)x, steps - 1);
                return start + Curves.Lerp(points[i], points[i + 1], x - i);
            };
        }

        public static Tweener DOOrthoSize(this Camera target, float endValue, float duration)
        {
            return Make(target, () => target.orthographicSize, x => target.orthographicSize = x, endValue, duration, Curves.Lerp, (a, b) => a + b);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return Make(target, () => target.color.a, a =>
            {
                Color c = target.color;
                c.a = a;
                target.color = c;
            }, endValue, duration, Curves.Lerp, (a, b) => a + b);
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return Make(target, () => target.anchoredPosition, x => target.anchoredPosition = snapping ? new Vector2(Mathf.Round(x.x), Mathf.Round(x.y)) : x, endValue, duration, Curves.Lerp, (a, b) => a + b);
        }

        // Restarts the running tweens that have this component as target or id; returns how many.
        public static int DORestart(this Component target, bool includeDelay = true)
        {
            int count = 0;
            foreach (Tween t in TweenManager.Find(target))
            {
                t.Restart(includeDelay);
                count++;
            }
            return count;
        }
    }
}
