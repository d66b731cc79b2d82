// Stand-in for DOTween (Demigiant's tweening library): Tween, Tweener and Sequence. Time runs on
// Time.deltaTime; values move linearly.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        // Slack for float sums of frame times (15 x 1/30 must reach 0.5).
        internal const float Epsilon = 0.0001f;

        internal UnityEngine.Object target;
        internal bool active = true;
        internal bool started;
        internal bool isComplete;
        internal bool autoKill = true;
        internal float delay;
        internal float elapsedDelay;
        internal float duration;
        internal float position;
        internal Sequence sequenceParent;
        internal int createdFrame;
        internal TweenCallback onStart;
        internal TweenCallback onComplete;

        internal bool TargetDestroyed
        {
            get { return !ReferenceEquals(target, null) && target == null; }
        }

        // One frame of a tween that plays on its own: the delay first, then the timeline.
        internal void Step(float deltaTime)
        {
            if (TargetDestroyed)
            {
                DoKill(false);
                return;
            }
            if (!started)
            {
                elapsedDelay += deltaTime;
                if (elapsedDelay < delay - Epsilon)
                {
                    return;
                }
                deltaTime = Math.Max(0f, elapsedDelay - delay);
            }
            Goto(position + deltaTime, true);
            if (isComplete && autoKill)
            {
                DoKill(false);
            }
        }

        // Moves to a time of the timeline: start-up (start values, OnStart) the first time, then the
        // values, then OnComplete when the end is reached. OnStart is skipped when completing by Kill.
        internal void Goto(float to, bool fireStart)
        {
            if (!active || isComplete)
            {
                return;
            }
            if (!started)
            {
                started = true;
                Startup();
                if (fireStart && onStart != null)
                {
                    onStart();
                    if (!active)
                    {
                        return;
                    }
                }
            }
            if (to >= duration - Epsilon)
            {
                to = duration;
            }
            position = Math.Max(0f, to);
            Apply(fireStart);
            if (active && position >= duration)
            {
                isComplete = true;
                if (onComplete != null)
                {
                    onComplete();
                }
            }
        }

        internal void DoKill(bool complete)
        {
            if (!active)
            {
                return;
            }
            if (complete && !isComplete && !TargetDestroyed)
            {
                Goto(duration, false);
            }
            active = false;
            OnKilled();
            DOTween.Remove(this);
        }

        internal virtual void Startup()
        {
        }

        internal abstract void Apply(bool fireStart);

        internal virtual void OnKilled()
        {
        }
    }

    // A tween of one value, kept as a Vector3 (a float value in x). axis >= 0 changes only that
    // component of the target's value, as DOLocalMoveY/DOScaleX/DOAnchorPosY do.
    public class Tweener : Tween
    {
        private readonly Func<Vector3> _getter;
        private readonly Action<Vector3> _setter;
        private Vector3 _start;
        private Vector3 _end;
        private bool _hasFrom;
        internal int axis = -1;
        internal bool snapping;
        internal bool isPunch;
        internal bool isRotation;

        internal Tweener(UnityEngine.Object target, Func<Vector3> getter, Action<Vector3> setter,
            Vector3 endValue, float duration)
        {
            this.target = target;
            _getter = getter;
            _setter = setter;
            _end = endValue;
            this.duration = Math.Max(0f, duration);
            DOTween.Add(this);
        }

        // From(value): the start value is set on the target at once; the tween goes to its end value.
        internal void SetFrom(Vector3 fromValue)
        {
            _start = fromValue;
            _hasFrom = true;
            if (!TargetDestroyed)
            {
                Set(fromValue);
            }
        }

        internal override void Startup()
        {
            if (!_hasFrom || isPunch)
            {
                _start = _getter();
            }
            if (isRotation)
            {
                // DOTween's RotateMode.Fast: each angle takes the shortest way.
                _end = new Vector3(_start.x + ShortDelta(_start.x, _end.x), _start.y + ShortDelta(_start.y, _end.y),
                    _start.z + ShortDelta(_start.z, _end.z));
            }
        }

        internal override void Apply(bool fireStart)
        {
            if (TargetDestroyed)
            {
                return;
            }
            float k = duration > 0f ? position / duration : 1f;
            if (isPunch)
            {
                // Out to start + punch at mid-time and back to the start at the end.
                float s = k >= 1f ? 0f : (float)Math.Sin(Math.PI * k);
                Set(new Vector3(_start.x + _end.x * s, _start.y + _end.y * s, _start.z + _end.z * s));
                return;
            }
            Set(new Vector3(_start.x + (_end.x - _start.x) * k, _start.y + (_end.y - _start.y) * k,
                _start.z + (_end.z - _start.z) * k));
        }

        private void Set(Vector3 v)
        {
            if (snapping)
            {
                v = new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z));
            }
            if (axis >= 0)
            {
                Vector3 current = _getter();
                if (axis == 0)
                {
                    current.x = v.x;
                }
                else if (axis == 1)
                {
                    current.y = v.y;
                }
                else
                {
                    current.z = v.z;
                }
                v = current;
            }
            _setter(v);
        }

        private static float ShortDelta(float from, float to)
        {
            if (to > 360f)
            {
                to %= 360f;
            }
            float delta = to - from;
            float abs = Math.Abs(delta);
            if (abs > 180f)
            {
                delta = delta > 0f ? -(360f - abs) : 360f - abs;
            }
            return delta;
        }
    }

    // A timeline of tweens and callbacks. Nested tweens start (take their start values, run OnStart)
    // when the sequence reaches them; a nested tween whose target is destroyed is skipped.
    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
            public bool fired;
        }

        private readonly List<Item> _items = new List<Item>();
        private float _lastInsert;

        internal Sequence()
        {
            DOTween.Add(this);
        }

        internal void Insert(float at, Tween t)
        {
            if (t == null || t == this || t.sequenceParent != null)
            {
                return;
            }
            DOTween.Remove(t);
            t.sequenceParent = this;
            t.autoKill = false;
            t.delay = 0f;
            _items.Add(new Item { at = at, tween = t });
            _lastInsert = at;
            duration = Math.Max(duration, at + t.duration);
        }

        internal float LastInsert
        {
            get { return _lastInsert; }
        }

        internal void AddInterval(float interval)
        {
            duration += Math.Max(0f, interval);
        }

        internal void AddCallback(TweenCallback callback)
        {
            if (callback != null)
            {
                _items.Add(new Item { at = duration, callback = callback });
            }
        }

        internal override void Apply(bool fireStart)
        {
            for (int i = 0; i < _items.Count && active; i++)
            {
                Item item = _items[i];
                if (position < item.at - Epsilon)
                {
                    continue;
                }
                if (item.callback != null)
                {
                    if (!item.fired)
                    {
                        item.fired = true;
                        item.callback();
                    }
                    continue;
                }
                Tween t = item.tween;
                if (t.active && !t.isComplete && !t.TargetDestroyed)
                {
                    t.Goto(position - item.at, fireStart);
                }
            }
        }

        internal override void OnKilled()
        {
            foreach (Item item in _items)
            {
                if (item.tween != null)
                {
                    item.tween.active = false;
                }
            }
        }
    }
}
