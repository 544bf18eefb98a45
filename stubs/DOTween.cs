// Stand-in for DOTween (DG.Tweening): tweens of a transform's place and scale and of a text's alpha, and
// sequences of them, advanced by game time from the frame loop, with only the members that src/ uses.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        InOutSine
    }

    public enum LoopType
    {
        Yoyo
    }

    // Takes its start value when it starts and ends exactly on its target; stops when its object is destroyed.
    public class Tween
    {
        readonly Component target;
        readonly Func<Action<float>> begin;
        Action<float> apply;
        Func<float, float> ease = progress => progress;
        int loops = 1;
        float delay;
        float elapsed;
        Action onComplete;
        bool killed;
        internal float duration;

        // begin takes the start value and gives what sets the value at a progress from 0 (start) to 1 (target).
        internal Tween(Component target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            DOTween.tweens.Add(this);
        }

        internal float length => loops < 0 ? float.PositiveInfinity : duration * loops;

        internal virtual bool Alive => target;

        // Stops where it is, with no completion.
        public void Kill()
        {
            killed = true;
        }

        public Tween SetEase(Ease ease)
        {
            this.ease = progress => (float)(1.0 - Math.Cos(progress * Math.PI)) / 2f;
            return this;
        }

        public Tween SetEase(AnimationCurve curve)
        {
            ease = curve.Evaluate;
            return this;
        }

        // -1 loops for ever; Yoyo goes back and forth.
        public Tween SetLoops(int loops, LoopType loopType)
        {
            this.loops = loops;
            return this;
        }

        public Tween SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        public Tween OnComplete(Action action)
        {
            onComplete = action;
            return this;
        }

        // Moves on by the frame's time; false once it is over.
        internal bool Advance(float seconds)
        {
            if (killed || !Alive) return false;
            elapsed += seconds;
            if (elapsed < delay) return true;
            Goto(Math.Min(elapsed - delay, length));
            if (elapsed - delay < length) return true;
            killed = true;
            onComplete?.Invoke();
            return false;
        }

        // Sets the value for the given time since the start.
        internal virtual void Goto(float time)
        {
            apply ??= begin();
            int loop = duration > 0f ? (int)(time / duration) : loops;
            float progress = duration > 0f ? time / duration - loop : 1f;
            if (loops >= 0 && loop >= loops)
            {
                loop = loops - 1;
                progress = 1f;
            }
            if (loop % 2 == 1) progress = 1f - progress;
            apply(ease(progress));
        }
    }

    // Appended tweens run one after another, joined ones alongside the last appended.
    public class Sequence : Tween
    {
        readonly List<(float at, Tween tween)> parts = new List<(float, Tween)>();
        float lastAt;

        internal Sequence() : base(null, 0f, null)
        {
        }

        internal override bool Alive => parts.TrueForAll(part => part.tween.Alive);

        public Sequence Append(Tween tween)
        {
            lastAt = duration;
            return Join(tween);
        }

        public Sequence Join(Tween tween)
        {
            DOTween.tweens.Remove(tween);
            parts.Add((lastAt, tween));
            duration = Math.Max(duration, lastAt + tween.length);
            return this;
        }

        internal override void Goto(float time)
        {
            foreach ((float at, Tween tween) in parts)
            {
                if (time >= at) tween.Goto(time - at);
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        public static Sequence Sequence() => new Sequence();

        // Driven by the frame loop.
        internal static void Update(float seconds)
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (!tween.Advance(seconds)) tweens.Remove(tween);
            }
        }
    }

    public static class TweenShortcuts
    {
        public static Tween DOLocalMove(this Transform target, Vector3 to, float duration) =>
            new Tween(target, duration, () =>
            {
                Vector3 from = target.localPosition;
                return progress => target.localPosition = progress >= 1f ? to : Vector3.Lerp(from, to, progress);
            });

        public static Tween DOScale(this Transform target, float to, float duration) =>
            new Tween(target, duration, () =>
            {
                Vector3 from = target.localScale;
                return progress => target.localScale = progress >= 1f ? Vector3.one * to : Vector3.Lerp(from, Vector3.one * to, progress);
            });

        public static Tween DOFade(this TMP_Text target, float to, float duration) =>
            new Tween(target, duration, () =>
            {
                float from = target.color.a;
                return progress => target.color.a = progress >= 1f ? to : Mathf.Lerp(from, to, progress);
            });
    }
}
