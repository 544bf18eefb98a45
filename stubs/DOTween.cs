// Stand-in for DOTween (DG.Tweening): tweens of a transform's place and scale and of a text's alpha,
// and sequences of them, with only the members that src/ uses.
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

    public class Tween
    {
        public void Kill()
        {
        }

        public Tween SetEase(Ease ease) => this;
        public Tween SetEase(AnimationCurve curve) => this;
        public Tween SetLoops(int loops, LoopType loopType) => this;
        public Tween SetDelay(float delay) => this;
        public Tween OnComplete(Action action) => this;
    }

    public class Sequence : Tween
    {
        public Sequence Append(Tween tween) => this;
        public Sequence Join(Tween tween) => this;
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        public static Sequence Sequence() => new Sequence();

        internal static void Update(float seconds)
        {
        }
    }

    public static class TweenShortcuts
    {
        public static Tween DOLocalMove(this Transform target, Vector3 to, float duration) => new Tween();
        public static Tween DOScale(this Transform target, float to, float duration) => new Tween();
        public static Tween DOFade(this TMP_Text target, float to, float duration) => new Tween();
    }
}
