// Stand-in for the DOTween tweening library (DG.Tweening): local rotation tweens that advance with the
// engine's frames on an object of their own, turn the shortest way, follow their ease and call
// OnComplete at the end.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        Unset,
        InOutQuart
    }

    public delegate void TweenCallback();

    public class Tweener
    {
        private readonly Transform target;
        private readonly Vector3 from, change;
        private readonly float duration;
        private float elapsed;
        private Ease ease;
        private TweenCallback onComplete;

        internal Tweener(Transform target, Vector3 endValue, float duration)
        {
            this.target = target;
            this.duration = duration;
            from = target.localRotation.eulerAngles;
            change = new Vector3(Shortest(endValue.x - from.x), Shortest(endValue.y - from.y), Shortest(endValue.z - from.z));
            TweenRunner.Add(this);
        }

        private static float Shortest(float angle) => ((angle % 360 + 540) % 360) - 180;

        public Tweener SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        /// <summary>True once the tween is over, or its target is gone.</summary>
        internal bool Advance(float deltaTime)
        {
            if (target == null)
                return true;
            elapsed += deltaTime;
            var t = Math.Min(elapsed / duration, 1f);
            var eased = ease != Ease.InOutQuart ? t : t < 0.5f ? 8 * t * t * t * t : 1 - (float)Math.Pow(2 - 2 * t, 4) / 2;
            target.localRotation = Quaternion.Euler(from + change * eased);
            if (t < 1)
                return false;
            onComplete?.Invoke();
            return true;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration) =>
            new Tweener(target, endValue, duration);
    }

    /// <summary>The object that the library makes to run its tweens on the engine's frames.</summary>
    internal class TweenRunner : MonoBehaviour
    {
        private static TweenRunner instance;
        private readonly List<Tweener> tweens = new List<Tweener>();

        internal static void Add(Tweener tween)
        {
            if (instance == null)
            {
                var host = new GameObject("[DOTween]");
                DontDestroyOnLoad(host);
                instance = host.AddComponent<TweenRunner>();
            }

            instance.tweens.Add(tween);
        }

        private void Update()
        {
            foreach (var tween in tweens.ToArray())
                if (tween.Advance(Time.deltaTime))
                    tweens.Remove(tween);
        }
    }
}
