// Stand-in for DOTween (Demigiant's tweening library): the shortcut extensions (ShortcutExtensions,
// DOTweenModuleUI), the settings and sequence extensions (TweenSettingsExtensions) and the
// control extensions (TweenExtensions) that the game calls.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            Tweener t = new Tweener(target, () => target.localPosition, v => target.localPosition = v,
                new Vector3(0f, endValue, 0f), duration);
            t.axis = 1;
            t.snapping = snapping;
            return t;
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Tweener t = new Tweener(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
            t.snapping = snapping;
            return t;
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Tweener t = new Tweener(target, () => target.position, v => target.position = v, endValue, duration);
            t.snapping = snapping;
            return t;
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            Tweener t = new Tweener(target, () => target.localScale, v => target.localScale = v,
                new Vector3(endValue, 0f, 0f), duration);
            t.axis = 0;
            return t;
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            Tweener t = new Tweener(target, () => target.localRotation.eulerAngles,
                v => target.localRotation = Quaternion.Euler(v.x, v.y, v.z), endValue, duration);
            t.isRotation = true;
            return t;
        }

        // Scales out by punch and back to the start scale within the duration (vibrato and
        // elasticity are ignored).
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10,
            float elasticity = 1f)
        {
            Tweener t = new Tweener(target, () => target.localScale, v => target.localScale = v, punch, duration);
            t.isPunch = true;
            return t;
        }

        // Kills (completing them first if asked) the tweens whose target is this component or its
        // transform/gameObject; tweens nested in a sequence are left to their sequence.
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.KillTarget(target, complete);
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return new Tweener(target, () => new Vector3(target.alpha, 0f, 0f), v => target.alpha = v.x,
                new Vector3(endValue, 0f, 0f), duration);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            Tweener t = new Tweener(target, () => target.anchoredPosition,
                v => target.anchoredPosition = new Vector2(v.x, v.y), new Vector3(0f, endValue, 0f), duration);
            t.axis = 1;
            t.snapping = snapping;
            return t;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            // The ease argument is dropped, so every tween here moves in a straight line over its
            // duration, whereas DOTween eases it (OutQuad when no ease is set).
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
        {
            if (t != null && t.sequenceParent == null)
            {
                t.autoKill = autoKillOnCompletion;
            }
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && !t.started && t.sequenceParent == null)
            {
                t.delay = delay;
            }
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
            {
                t.onStart = action;
            }
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
            {
                t.onComplete = action;
            }
            return t;
        }

        // Sets the target to fromValue at once; the tween then goes from it to its end value.
        public static Tweener From(this Tweener t, Vector3 fromValue)
        {
            if (t != null)
            {
                t.SetFrom(fromValue);
            }
            return t;
        }

        public static Tweener From(this Tweener t, float fromValue)
        {
            return t.From(new Vector3(fromValue, fromValue, fromValue));
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Insert(s.duration, t);
            return s;
        }

        // Starts with the item appended, joined or inserted last.
        public static Sequence Join(this Sequence s, Tween t)
        {
            s.Insert(s.LastInsert, t);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.AddInterval(interval);
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            s.AddCallback(callback);
            return s;
        }
    }

    public static class TweenExtensions
    {
        // Tweens play by themselves from the next frame; Play only returns the tween.
        public static T Play<T>(this T t) where T : Tween
        {
            return t;
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null)
            {
                if (t.sequenceParent != null)
                {
                    t.active = false;
                }
                else
                {
                    t.DoKill(complete);
                }
            }
        }
    }
}
