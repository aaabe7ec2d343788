// Stand-in for DOTween (DG.Tweening): Tween, Tweener and Sequence, which move their values as frames pass.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal object id;
        internal object target;
        internal float delay;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool relative;
        internal bool autoKill = true;
        internal UpdateType updateType;
        internal bool independentUpdate;
        internal TweenCallback onUpdate;
        internal TweenCallback onComplete;
        internal Sequence owner;

        internal float position;     // time since the tween began, its delay included
        internal bool started;       // the start values are taken
        internal bool playing = true;
        internal bool complete;
        internal bool alive = true;
        internal int generation;     // changed by Rewind/Restart/Kill, so a step cut off by a callback stops

        internal Tween()
        {
            TweenManager.Add(this);
        }

        internal virtual float FullDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : delay + duration * loops; }
        }

        // Moves the tween to the given time (from its beginning) and shows it there.
        internal abstract void Goto(float to);

        // Puts back the values the tween had when it started.
        internal abstract void ShowStart();

        internal void Kill()
        {
            if (!alive)
            {
                return;
            }
            alive = false;
            generation++;
            TweenManager.Remove(this);
        }

        // Goes back to the start (start values shown) and pauses.
        public void Rewind(bool includeDelay = true)
        {
            generation++;
            if (started)
            {
                ShowStart();
            }
            position = includeDelay ? 0f : Math.Min(delay, FullDuration);
            complete = false;
            playing = false;
        }

        // Goes back to the start and plays again.
        internal void Restart(bool includeDelay = true)
        {
            if (!alive)
            {
                return;
            }
            Rewind(includeDelay);
            playing = true;
        }

        internal void FireUpdateAndComplete(bool done)
        {
            int gen = generation;
            onUpdate?.Invoke();
            if (gen != generation || !alive)
            {
                return;
            }
            if (done && !complete)
            {
                complete = true;
                onComplete?.Invoke();
            }
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener()
        {
        }
    }

    // A tween of one value of type T, read and written through a getter and a setter.
    sealed class TweenerCore<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly Func<T, T, float, T> blend;   // (start, end, progress) -> value
        readonly Func<T, T, T> add;            // for SetRelative: end = start + end
        readonly bool eased;
        T startValue;
        T endValue;

        internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> blend, Func<T, T, T> add, bool eased = true)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.blend = blend;
            this.add = add;
            this.eased = eased;
        }

        internal override void Goto(float to)
        {
            position = Math.Max(0f, Math.Min(to, FullDuration));
            if (position < delay)
            {
                return;
            }
            if (!started)
            {
                started = true;
                startValue = getter();
                if (relative && add != null)
                {
                    endValue = add(startValue, endValue);
                }
            }
            float elapsed = position - delay;
            bool done = loops >= 0 && elapsed >= duration * loops;
            float local;
            if (done)
            {
                local = loopType == LoopType.Yoyo && loops % 2 == 0 ? 0f : duration;
            }
            else
            {
                int loop = duration > 0f ? (int)(elapsed / duration) : 0;
                local = elapsed - loop * duration;
                // Any loop type other than Yoyo replays from the start value each loop, so
                // Incremental does not build on the previous loop as it does in DOTween.
                if (loopType == LoopType.Yoyo && loop % 2 == 1)
                {
                    local = duration - local;
                }
            }
            float t = duration > 0f ? local / duration : 1f;
            setter(blend(startValue, endValue, eased ? Curves.Evaluate(ease, t) : t));
            FireUpdateAndComplete(done);
        }

        internal override void ShowStart()
        {
            setter(startValue);
        }
    }

    public sealed class Sequence : Tween
    {
        sealed class Item
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
            public bool fired;
        }

        readonly List<Item> items = new List<Item>();

        internal Sequence()
        {
        }

        internal override float FullDuration
        {
            // Only the inserted items count: the Sequence's own delay and loops are ignored and it
            // plays once, unlike DOTween, where SetDelay and SetLoops work on a Sequence.
            get { return duration; }
        }

        public Sequence Append(Tween t)
        {
            return Insert(duration, t);
        }

        public Sequence Insert(float atPosition, Tween t)
        {
            TweenManager.Remove(t);
            t.owner = this;
            items.Add(new Item { at = atPosition, tween = t });
            duration = Math.Max(duration, atPosition + t.FullDuration);
            return this;
        }

        public Sequence InsertCallback(float atPosition, TweenCallback callback)
        {
            items.Add(new Item { at = atPosition, callback = callback });
            duration = Math.Max(duration, atPosition);
            return this;
        }

        internal override void Goto(float to)
        {
            position = Math.Max(0f, Math.Min(to, duration));
            started = true;
            int gen = generation;
            foreach (Item item in items.OrderBy(i => i.at).ToList())
            {
                if (position < item.at)
                {
                    continue;
                }
                if (item.tween != null)
                {
                    if (!item.tween.complete)
                    {
                        item.tween.Goto(position - item.at);
                    }
                }
                else if (!item.fired)
                {
                    item.fired = true;
                    item.callback?.Invoke();
                }
                if (gen != generation || !alive)
                {
                    return;
                }
            }
            FireUpdateAndComplete(position >= duration);
        }

        internal override void ShowStart()
        {
            foreach (Item item in items.OrderBy(i => i.at).Reverse().ToList())
            {
                item.fired = false;
                if (item.tween != null && item.tween.started)
                {
                    item.tween.Rewind();
                }
            }
        }
    }
}
