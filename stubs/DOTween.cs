// Stand-in for DOTween (DG.Tweening): the tween shortcuts (DOMove, DOScale, DOFade, DOAnchorPos...),
// their settings (SetEase, SetLoops, OnComplete, OnStepComplete) and DOKill that the game chains.
// One class Tweener serves as every return type. Tweens advance only when the engine stand-in calls
// DOTween.Step once a frame; they interpolate linearly whatever the ease.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, InExpo, OutExpo, InOutExpo }

    public enum LoopType { Restart, Yoyo }

    public class Tweener
    {
        internal Component target;
        internal float duration;
        internal Func<Action<float>> begin;   // captures the start value, returns "set the value at t in [0,1]"
        internal Action<float> apply;
        internal float elapsed;
        internal int loops = 1;                 // < 0: forever
        internal int completedLoops;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.Linear;
        internal TweenCallback onComplete;
        internal TweenCallback onStepComplete;
        internal bool killed;

        internal Tweener(Component target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
        }

        internal bool TargetGone
        {
            get { return target == null; }
        }

        // Position within the current cycle, 0..1, reversed on Yoyo's backward cycles.
        internal void ApplyCycle(float t)
        {
            bool backward = loopType == LoopType.Yoyo && completedLoops % 2 == 1;
            apply(backward ? 1f - t : t);
        }
    }

    public static class DOTween
    {
        private static readonly List<Tweener> tweens = new List<Tweener>();

        internal static Tweener Add(Component target, float duration, Func<Action<float>> begin)
        {
            Tweener tween = new Tweener(target, duration, begin);
            tweens.Add(tween);
            return tween;
        }

        internal static void Step(float deltaTime)
        {
            foreach (Tweener t in tweens.ToArray())
            {
                if (t.killed)
                {
                    continue;
                }
                if (t.TargetGone)
                {
                    Remove(t);
                    continue;
                }
                if (t.apply == null)
                {
                    t.apply = t.begin();
                }
                t.elapsed += deltaTime;
                while (!t.killed && t.elapsed >= t.duration)
                {
                    t.ApplyCycle(1f);
                    t.completedLoops++;
                    t.elapsed = t.duration > 0 ? t.elapsed - t.duration : 0f;
                    if (t.onStepComplete != null)
                    {
                        t.onStepComplete();
                    }
                    if (t.killed)
                    {
                        break;
                    }
                    if (t.loops >= 0 && t.completedLoops >= t.loops)
                    {
                        Remove(t);
                        if (t.onComplete != null)
                        {
                            t.onComplete();
                        }
                        break;
                    }
                    if (t.duration <= 0 || t.TargetGone)
                    {
                        break;
                    }
                }
                if (!t.killed && !t.TargetGone)
                {
                    t.ApplyCycle(t.duration > 0 ? t.elapsed / t.duration : 0f);
                }
            }
        }

        // Killed tweens call no callback; no caller asks for them to complete first.
        internal static int Kill(Component target)
        {
            int count = 0;
            foreach (Tweener t in tweens.ToArray())
            {
                if (ReferenceEquals(t.target, target))
                {
                    Remove(t);
                    count++;
                }
            }
            return count;
        }

        internal static void Clear()
        {
            foreach (Tweener t in tweens)
            {
                t.killed = true;
            }
            tweens.Clear();
        }

        private static void Remove(Tweener t)
        {
            t.killed = true;
            tweens.Remove(t);
        }

        internal static float Lerp(float a, float b, float t)
        {
            return t >= 1f ? b : a + (b - a) * t;
        }

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            Vector3 v = a;
            v.x = Lerp(a.x, b.x, t);
            v.y = Lerp(a.y, b.y, t);
            v.z = Lerp(a.z, b.z, t);
            return v;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.Add(target, duration, () =>
            {
                Vector3 from = target.position;
                return t =>
                {
                    Vector3 p = DOTween.Lerp(from, endValue, t);
                    if (snapping)
                    {
                        p.x = (float)Math.Round(p.x);
                        p.y = (float)Math.Round(p.y);
                        p.z = (float)Math.Round(p.z);
                    }
                    target.position = p;
                };
            });
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                float from = target.position.x;
                return t => { Vector3 p = target.position; p.x = DOTween.Lerp(from, endValue, t); target.position = p; };
            });
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                float from = target.position.y;
                return t => { Vector3 p = target.position; p.y = DOTween.Lerp(from, endValue, t); target.position = p; };
            });
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                float from = target.localPosition.x;
                return t => { Vector3 p = target.localPosition; p.x = DOTween.Lerp(from, endValue, t); target.localPosition = p; };
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                Vector3 from = target.localScale;
                Vector3 to = from;
                to.x = endValue;
                to.y = endValue;
                to.z = endValue;
                return t => target.localScale = DOTween.Lerp(from, to, t);
            });
        }

        // Component-wise lerp, normalised (no slerp); exact end value at t = 1.
        public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                Quaternion from = target.rotation;
                return t =>
                {
                    Quaternion q = endValue;
                    if (t < 1f)
                    {
                        q.x = DOTween.Lerp(from.x, endValue.x, t);
                        q.y = DOTween.Lerp(from.y, endValue.y, t);
                        q.z = DOTween.Lerp(from.z, endValue.z, t);
                        q.w = DOTween.Lerp(from.w, endValue.w, t);
                        float n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
                        if (n > 0f)
                        {
                            q.x /= n;
                            q.y /= n;
                            q.z /= n;
                            q.w /= n;
                        }
                    }
                    target.rotation = q;
                };
            });
        }

        /// <summary>
        /// This stub ignores complete and always drops the tweens without reaching their end or
        /// calling OnComplete. In DOTween, complete set to true first sends each tween to its end
        /// and fires its completion.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target);
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                float from = target.color.a;
                return t => { Color c = target.color; c.a = DOTween.Lerp(from, endValue, t); target.color = c; };
            });
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                Vector2 from = target.anchoredPosition;
                return t =>
                {
                    Vector2 p = from;
                    p.x = DOTween.Lerp(from.x, endValue.x, t);
                    p.y = DOTween.Lerp(from.y, endValue.y, t);
                    target.anchoredPosition = p;
                };
            });
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                float from = target.anchoredPosition.x;
                return t => { Vector2 p = target.anchoredPosition; p.x = DOTween.Lerp(from, endValue, t); target.anchoredPosition = p; };
            });
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                float from = target.anchoredPosition.y;
                return t => { Vector2 p = target.anchoredPosition; p.y = DOTween.Lerp(from, endValue, t); target.anchoredPosition = p; };
            });
        }
    }

    public static class TweenSettingsExtensions
    {
        public static Tweener SetEase(this Tweener t, Ease ease)
        {
            t.ease = ease;
            return t;
        }

        public static Tweener SetLoops(this Tweener t, int loops)
        {
            t.loops = loops == 0 ? 1 : loops;
            return t;
        }

        public static Tweener SetLoops(this Tweener t, int loops, LoopType loopType)
        {
            t.loopType = loopType;
            return SetLoops(t, loops);
        }

        public static Tweener OnComplete(this Tweener t, TweenCallback action)
        {
            t.onComplete = action;
            return t;
        }

        public static Tweener OnStepComplete(this Tweener t, TweenCallback action)
        {
            t.onStepComplete = action;
            return t;
        }
    }
}
