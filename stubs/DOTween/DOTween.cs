// Stand-in for DOTween (DG.Tweening): linear tweens of anchoredPosition and sequences, run in game time.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        /// <summary>
        /// Only Linear is defined here; DOTween offers many easing curves.
        /// </summary>
        Linear
    }

    /// <summary>Plays from its first tick, driven by the engine's tween phase unless a Sequence holds it.</summary>
    public abstract class Tween
    {
        internal readonly Promise end = new Promise();
        internal bool inSequence;
        internal bool isRelative;
        float elapsed;

        internal Tween()
        {
            EngineLoop.AddTicker(() =>
            {
                if (inSequence || end.done)
                {
                    return false;
                }
                elapsed += Time.deltaTime;
                return !Goto(elapsed);
            });
        }

        internal abstract float Duration { get; }

        /// <summary>Moves to the given time since start; true (and completed) once at the end.</summary>
        internal abstract bool Goto(float time);
    }

    public sealed class Tweener : Tween
    {
        readonly UnityEngine.Object target;
        readonly Func<float> getter;
        readonly Action<float> setter;
        readonly float endValue;
        readonly float duration;
        bool started;
        float from;
        float to;

        internal Tweener(UnityEngine.Object target, Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
        }

        internal override float Duration => duration;

        internal override bool Goto(float time)
        {
            if (target == null)
            {
                // The target was destroyed: the tween ends where it is.
                end.Finish(null);
                return true;
            }
            if (!started)
            {
                started = true;
                from = getter();
                to = isRelative ? from + endValue : endValue;
            }
            bool finished = time >= duration - 0.0001f;
            // Values always move linearly in this stub, whereas DOTween's tweens follow their ease
            // curve, which is OutQuad unless another is set.
            float v = finished ? to : from + (to - from) * time / duration;
            setter(v);
            if (finished)
            {
                end.Finish(null);
            }
            return finished;
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<(float start, Tween tween)> items = new List<(float, Tween)>();
        internal float lastStart;

        internal override float Duration
        {
            get
            {
                float d = 0;
                foreach (var (start, tween) in items)
                {
                    d = Math.Max(d, start + tween.Duration);
                }
                return d;
            }
        }

        internal Sequence Add(Tween t, float start)
        {
            t.inSequence = true;
            lastStart = start;
            items.Add((start, t));
            return this;
        }

        internal override bool Goto(float time)
        {
            bool all = true;
            foreach (var (start, tween) in items)
            {
                if (tween.end.done)
                {
                    continue;
                }
                if (time >= start)
                {
                    all &= tween.Goto(time - start);
                }
                else
                {
                    all = false;
                }
            }
            if (!all)
            {
                return false;
            }
            end.Finish(null);
            return true;
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence()
        {
            return new Sequence();
        }
    }

    /// <summary>A YieldInstruction that keeps a coroutine waiting until the tween ends.</summary>
    sealed class WaitForTween : YieldInstruction
    {
        readonly Tween tween;

        internal WaitForTween(Tween tween)
        {
            this.tween = tween;
        }

        protected internal override bool keepWaiting => !tween.end.done;
    }

    public static class TweenExtensions
    {
        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return new Tweener(target, () => target.anchoredPosition.x,
                v => target.anchoredPosition = new Vector2(v, target.anchoredPosition.y), endValue, duration);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return new Tweener(target, () => target.anchoredPosition.y,
                v => target.anchoredPosition = new Vector2(target.anchoredPosition.x, v), endValue, duration);
        }

        /// <summary>Plays t after everything already in the sequence.</summary>
        public static Sequence Append(this Sequence s, Tween t)
        {
            return s.Add(t, s.Duration);
        }

        /// <summary>Plays t together with the last appended tween.</summary>
        public static Sequence Join(this Sequence s, Tween t)
        {
            return s.Add(t, s.lastStart);
        }

        /// <summary>Only linear easing is modelled.</summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            // The ease argument is ignored and the tween is returned unchanged, whereas DOTween
            // sets the curve the tween then follows.
            return t;
        }

        /// <summary>The end value is added to the start value.</summary>
        public static T SetRelative<T>(this T t) where T : Tween
        {
            t.isRelative = true;
            return t;
        }

        public static YieldInstruction WaitForCompletion(this Tween t)
        {
            return new WaitForTween(t);
        }

        public static Task AsyncWaitForCompletion(this Tween t)
        {
            var tcs = new TaskCompletionSource<bool>();
            t.end.OnCompleted(() => tcs.SetResult(true));
            return tcs.Task;
        }
    }
}
