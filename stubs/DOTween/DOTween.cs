// Stand-in for DOTween (DG.Tweening): tweens, sequences and the DO* shortcuts the game calls, advanced every frame by a hidden runner behaviour; all eases are linear.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear, InOutSine, OutBack, InBack, OutElastic, OutBounce
    }

    public enum LoopType
    {
        Restart, Yoyo, Incremental
    }

    public enum RotateMode
    {
        Fast, LocalAxisAdd
    }

    // A tween with nothing to apply is a sequence's callback: it only completes.
    public class Tween
    {
        const float Eps = 0.0001f;
        public TweenCallback onComplete;
        internal object id;
        internal UnityEngine.Object target;
        internal float delay, duration, elapsed, at;
        internal int loops = 1, frame = Time.frameCount;
        internal LoopType loopType;
        internal bool active = true, started, done;

        internal bool TargetLost
        {
            get { return (object)target != null && target == null; }
        }

        internal Action startup;
        internal Action<float> apply;

        internal virtual void Apply(float p) => apply?.Invoke(p);

        // Puts the tween at local time t (its delay included); true once it has finished.
        internal bool Goto(float t)
        {
            t -= delay;
            if (t < -Eps)
            {
                return false;
            }
            if (!started)
            {
                started = true;
                startup?.Invoke();
            }
            bool end = loops >= 0 && t >= duration * loops - Eps;
            if (duration <= 0)
            {
                Apply(1);
                return true;
            }
            float n = end ? loops : t / duration;
            int k = end ? loops - 1 : (int)n;
            float f = n - k;
            Apply(loopType == LoopType.Incremental ? n : loopType == LoopType.Yoyo && k % 2 == 1 ? 1 - f : f);
            return end;
        }

        internal void Step(float dt)
        {
            elapsed += dt;
            if (TargetLost)
            {
                active = false;
            }
            else if (Goto(elapsed) && active)
            {
                active = false;
                if (onComplete != null)
                {
                    onComplete();
                }
            }
        }

        public void Kill() => active = false;

        /// <summary>
        /// Does nothing in this stub, because tweens run from creation and cannot be paused.
        /// DOTween's Play resumes a paused tween.
        /// </summary>
        public Tween Play() => this;
    }

    public class Tweener : Tween
    {
    }

    public class Sequence : Tween
    {
        readonly List<Tween> parts = new List<Tween>();

        public Sequence Append(Tween t)
        {
            DOTween.active.Remove(t);
            return Add(t, t.delay + t.duration * Math.Max(t.loops, 1));
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback) => Add(new Tween { onComplete = callback }, 0);

        Sequence Add(Tween t, float length)
        {
            t.at = duration;
            parts.Add(t);
            duration += length;
            return this;
        }

        // A part whose target was destroyed stops the whole sequence.
        internal override void Apply(float p)
        {
            float t = p * duration;
            foreach (Tween part in parts)
            {
                if (!active)
                {
                    return;
                }
                if (part.done)
                {
                    continue;
                }
                if (part.TargetLost)
                {
                    active = false;
                    return;
                }
                part.done = part.Goto(t - part.at);
                if (part.done && part.onComplete != null)
                {
                    part.onComplete();
                }
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();
        static Runner runner;

        public static Sequence Sequence() => Add(new Sequence());

        // The game only kills without completing (complete is always false).
        public static int Kill(object targetOrId, bool complete = false)
        {
            int count = 0;
            foreach (Tween t in active.ToArray())
            {
                if (t.active && (ReferenceEquals(t.target, targetOrId) || Equals(t.id, targetOrId)))
                {
                    t.Kill();
                    count++;
                }
            }
            return count;
        }

        internal static Tweener Make(UnityEngine.Object target, float duration, Action startup, Action<float> apply)
        {
            return Add(new Tweener { target = target, duration = duration, startup = startup, apply = apply });
        }

        static T Add<T>(T t) where T : Tween
        {
            if (runner == null)
            {
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<Runner>();
            }
            active.Add(t);
            return t;
        }

        // Advances every live tween once a frame; a tween starts moving the frame after it was made.
        class Runner : MonoBehaviour
        {
            void Update()
            {
                foreach (Tween t in active.ToArray())
                {
                    if (!t.active || t.frame == Time.frameCount)
                    {
                        continue;
                    }
                    try
                    {
                        t.Step(Time.deltaTime);
                    }
                    catch (Exception e)
                    {
                        t.active = false;
                        Debug.LogError(e);
                    }
                }
                active.RemoveAll(t => !t.active);
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        // Every curve is linear here.
        public static T SetEase<T>(this T t, Ease ease) where T : Tween => t;

        /// <summary>
        /// Amplitude and period are also ignored, whereas DOTween uses them to shape elastic and
        /// back eases.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween => t;

        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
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

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    // Each shortcut reads its start value when the tween starts (after any delay), as DOTween does.
    public static class ShortcutExtensions
    {
        // Exact at both ends: p = 1 gives b itself.
        static float L(float a, float b, float p) => a * (1 - p) + b * p;

        static Tweener To(UnityEngine.Object target, float end, float duration, Func<float> get, Action<float> set)
        {
            float a = end;
            return DOTween.Make(target, duration, () => a = get(), p => set(L(a, end, p)));
        }

        static Tweener To(UnityEngine.Object target, Vector3 end, float duration, Func<Vector3> get, Action<Vector3> set)
        {
            Vector3 a = end;
            return DOTween.Make(target, duration, () => a = get(), p => set(new Vector3(L(a.x, end.x, p), L(a.y, end.y, p), L(a.z, end.z, p))));
        }

        public static Tweener DOScale(this Transform t, Vector3 end, float duration) => To(t, end, duration, () => t.localScale, v => t.localScale = v);

        public static Tweener DOScale(this Transform t, float end, float duration) => t.DOScale(new Vector3(end, end, end), duration);

        public static Tweener DOLocalMove(this Transform t, Vector3 end, float duration) => To(t, end, duration, () => t.localPosition, v => t.localPosition = v);

        public static Tweener DOLocalMoveX(this Transform t, float end, float duration)
        {
            return To(t, end, duration, () => t.localPosition.x, x => t.localPosition = new Vector3(x, t.localPosition.y, t.localPosition.z));
        }

        public static Tweener DOLocalMoveY(this Transform t, float end, float duration)
        {
            return To(t, end, duration, () => t.localPosition.y, y => t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z));
        }

        // Fast takes the shortest way to the end rotation; LocalAxisAdd turns by end about the local axes.
        public static Tweener DOLocalRotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast)
        {
            if (mode == RotateMode.LocalAxisAdd)
            {
                Quaternion a = Quaternion.identity;
                return DOTween.Make(t, duration, () => a = t.localRotation, p => t.localRotation = a * Quaternion.Euler(end.x * p, end.y * p, end.z * p));
            }
            return t.DOLocalRotateQuaternion(Quaternion.Euler(end.x, end.y, end.z), duration);
        }

        public static Tweener DOLocalRotateQuaternion(this Transform t, Quaternion end, float duration)
        {
            Quaternion a = end;
            return DOTween.Make(t, duration, () => a = t.localRotation, p => t.localRotation = p >= 1 ? end : Quaternion.Slerp(a, end, p));
        }

        // Shakes the local position towards punch and back, dying out; it ends where it started.
        public static Tweener DOPunchPosition(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1, bool snapping = false)
        {
            // snapping is ignored, although DOTween rounds the values to whole numbers when it is
            // true. The shake here is a plain damped sine, not DOTween's own punch curve.
            Vector3 a = Vector3.zero;
            return DOTween.Make(t, duration, () => a = t.localPosition, p =>
            {
                float s = (float)Math.Sin(p * Math.PI * vibrato);
                t.localPosition = a + punch * ((s < 0 ? s * elasticity : s) * (1 - p));
            });
        }

        public static Tweener DOAnchorPosX(this RectTransform t, float end, float duration)
        {
            return To(t, end, duration, () => t.anchoredPosition.x, x => t.anchoredPosition = new Vector2(x, t.anchoredPosition.y));
        }

        public static Tweener DOAnchorPosY(this RectTransform t, float end, float duration)
        {
            return To(t, end, duration, () => t.anchoredPosition.y, y => t.anchoredPosition = new Vector2(t.anchoredPosition.x, y));
        }

        public static Tweener DOColor(this Graphic g, Color end, float duration)
        {
            Color a = end;
            return DOTween.Make(g, duration, () => a = g.color, p => g.color = new Color(L(a.r, end.r, p), L(a.g, end.g, p), L(a.b, end.b, p), L(a.a, end.a, p)));
        }

        public static Tweener DOFade(this Graphic g, float end, float duration) => To(g, end, duration, () => g.color.a, v => g.color = new Color(g.color.r, g.color.g, g.color.b, v));

        // Types the text out, a share of its characters at a time.
        public static Tweener DOText(this Text t, string end, float duration)
        {
            return DOTween.Make(t, duration, null, p => t.text = end.Substring(0, (int)Math.Round(end.Length * Math.Min(p, 1f))));
        }

        /// <summary>
        /// complete is dropped, so even true only kills. DOTween would complete the tweens first,
        /// leaving targets at their end values.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target);
    }
}
