// Stand-in for DOTween (DG.Tweening, DG.Tweening.Core): value and punch-scale tweens stepped in game
// time by a DontDestroyOnLoad object of its own; no easing, the values move linearly.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);
}

namespace DG.Tweening
{
    public class Tweener
    {
        readonly float duration;
        readonly Action<float> apply;
        float elapsed;
        Action onComplete;

        internal Tweener(float duration, Action<float> apply)
        {
            this.duration = duration;
            this.apply = apply;
            DOTween.Run(this);
        }

        public Tweener OnComplete(Action action)
        {
            onComplete = action;
            return this;
        }

        public void Kill(bool complete = false)
        {
            if (DOTween.tweens.Remove(this) && complete)
                Finish();
        }

        internal void Step()
        {
            elapsed += Time.deltaTime;
            if (elapsed < duration)
                apply(elapsed / duration);
            else if (DOTween.tweens.Remove(this))
                Finish();
        }

        void Finish()
        {
            apply(1);
            onComplete?.Invoke();
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tweener> tweens = new();
        static GameObject runner;

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            // The start value is read when the tween is made, unlike DOTween, which reads the
            // getter when the tween starts playing.
            var start = getter();
            return new Tweener(duration, t => setter(start + (endValue - start) * t));
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            var start = getter();
            return new Tweener(duration, t => setter(start + (endValue - start) * t));
        }

        internal static void Run(Tweener tween)
        {
            if (runner == null)
            {
                runner = new GameObject("[DOTween]");
                runner.AddComponent<TweenRunner>();
                Object.DontDestroyOnLoad(runner);
            }
            tweens.Add(tween);
        }
    }

    class TweenRunner : MonoBehaviour
    {
        void Update()
        {
            foreach (var tween in DOTween.tweens.ToArray())
            {
                try
                {
                    tween.Step();
                }
                catch (Exception e)
                {
                    Engine.Error(e);
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// Shakes the scale around where it was, fading out, and leaves it there at the end.
        /// </summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato)
        {
            var start = target.localScale;
            return new Tweener(duration, t => target.localScale = start + punch * ((1 - t) * MathF.Sin(t * vibrato * MathF.PI)));
        }
    }
}
