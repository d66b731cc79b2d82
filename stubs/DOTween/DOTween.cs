// Stand-in for DOTween (Demigiant's tweening library): the DOTween entry class, Ease, TweenCallback,
// and the one update hook that advances every running tween once per frame (Engine.FrameUpdate).
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    // Only the eases the game names; eases are ignored (tweens interpolate linearly).
    public enum Ease
    {
        InOutCubic,
        InOutQuint,
        OutExpo,
        InBack,
        OutBack
    }

    public static class DOTween
    {
        // Tweens and sequences that play on their own (nested tweens belong to their sequence).
        private static readonly List<Tween> _playing = new List<Tween>();
        private static bool _hooked;

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        internal static void Add(Tween t)
        {
            if (!_hooked)
            {
                _hooked = true;
                Engine.FrameUpdate += Update;
                Engine.Resetting += OnResetting;
            }
            // A tween plays from the frame after the one it was made in.
            t.createdFrame = Time.frameCount;
            _playing.Add(t);
        }

        internal static void Remove(Tween t)
        {
            _playing.Remove(t);
        }

        // Kills the playing tweens whose target is the given component, its transform or its
        // gameObject; returns how many.
        internal static int KillTarget(Component target, bool complete)
        {
            if (target == null)
            {
                return 0;
            }
            UnityEngine.Object tr = target.transform;
            UnityEngine.Object go = target.gameObject;
            int count = 0;
            foreach (Tween t in _playing.ToArray())
            {
                if (t.active && t.target != null && (t.target == target || t.target == tr || t.target == go))
                {
                    t.DoKill(complete);
                    count++;
                }
            }
            return count;
        }

        private static void Update()
        {
            if (_playing.Count == 0)
            {
                return;
            }
            int frame = Time.frameCount;
            foreach (Tween t in _playing.ToArray())
            {
                if (!t.active || t.createdFrame >= frame)
                {
                    continue;
                }
                t.Step(Time.deltaTime);
            }
        }

        private static void OnResetting()
        {
            foreach (Tween t in _playing.ToArray())
            {
                t.DoKill(false);
            }
            _playing.Clear();
            Engine.FrameUpdate -= Update;
            Engine.Resetting -= OnResetting;
            _hooked = false;
        }
    }
}

namespace DG.Tweening.Core
{
    // Imported by the game (UIStoreMain); no type of it is used. A namespace exists in a
    // referenced assembly only when it holds a type, hence the empty placeholder.
    internal static class Placeholder
    {
    }
}

namespace DG.Tweening.Plugins.Options
{
    // Imported by the game (UIStoreMain); no type of it is used. A namespace exists in a
    // referenced assembly only when it holds a type, hence the empty placeholder.
    internal static class Placeholder
    {
    }
}
