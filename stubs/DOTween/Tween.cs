// Stand-in for DOTween's tweens, settings, eases and tween manager (DOTween is not here).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// This stub has only a few of DOTween's eases; Unset and any ease without its own case fall
    /// back to OutQuad in EaseCurve.
    /// </summary>
    public enum Ease
    {
        Unset,
        Linear,
        InSine,
        OutSine,
        InOutSine,
        InQuad,
        OutQuad,
        InOutQuad,
        InBack,
        OutBack
    }

    /// <summary>
    /// DOTween's Incremental loop type is missing here.
    /// </summary>
    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360,
        WorldAxisAdd,
        LocalAxisAdd
    }

    /// <summary>
    /// One running animation: waits its delay, reads its start value, then moves its target's
    /// value along the eased time and fires OnComplete once at the end (never for infinite loops).
    /// </summary>
    public class Tween
    {
        // Time sums are compared with this slack, so float rounding of the steps does not cost a frame.
        private const float Epsilon = 1e-5f;

        internal object target;
        internal float duration;
        internal float delay;
        internal Ease easeType = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal bool isIndependentUpdate;
        internal TweenCallback onStart;
        internal TweenCallback onComplete;
        internal bool active = true;

        private Action startup;
        private Action<float> apply;
        private bool started;
        private double delayElapsed;
        private double elapsed;
        private int completedLoops;

        internal Tween(object target, float duration, Action startup, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            this.apply = apply;
        }

        internal bool TargetDestroyed
        {
            get
            {
                UnityEngine.Object unityTarget = target as UnityEngine.Object;
                return target is UnityEngine.Object && unityTarget == null;
            }
        }

        internal void Update(float deltaTime)
        {
            if (!started)
            {
                delayElapsed += deltaTime;
                if (delayElapsed < delay - Epsilon)
                {
                    return;
                }
                deltaTime = (float)Math.Max(0, delayElapsed - delay);
                Begin(true);
                if (!active)
                {
                    return;
                }
            }
            elapsed += deltaTime;
            while (elapsed >= duration - Epsilon)
            {
                if (loops >= 0 && completedLoops + 1 >= loops)
                {
                    Complete();
                    return;
                }
                completedLoops++;
                elapsed = duration > 0 ? elapsed - duration : 0;
                if (duration <= 0)
                {
                    break;
                }
            }
            Apply(duration > 0 ? (float)(elapsed / duration) : 1f);
        }

        /// <summary>
        /// Jumps to the end value, then fires OnComplete. Infinite loops have no end and stay.
        /// </summary>
        internal bool Complete()
        {
            if (!active || loops < 0)
            {
                return false;
            }
            if (!started)
            {
                Begin(false);
            }
            int lastLoop = Math.Max(loops, 1) - 1;
            completedLoops = lastLoop;
            Apply(1f);
            active = false;
            Invoke(onComplete);
            return true;
        }

        internal void Kill()
        {
            active = false;
        }

        // Reads the start value; OnStart fires only when the tween starts by playing, as in DOTween.
        private void Begin(bool fireOnStart)
        {
            started = true;
            startup();
            if (fireOnStart)
            {
                Invoke(onStart);
            }
        }

        private void Apply(float progress)
        {
            if (loopType == LoopType.Yoyo && completedLoops % 2 == 1)
            {
                progress = 1f - progress;
            }
            apply(EaseCurve.Evaluate(easeType, progress));
        }

        private static void Invoke(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception e)
            {
                // DOTween's safe mode: a failing callback is logged and the other tweens go on.
                Debug.LogError("DOTween callback error: " + e);
            }
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(object target, float duration, Action startup, Action<float> apply)
            : base(target, duration, startup, apply)
        {
        }
    }

    public static class DOTween
    {
        /// <summary>
        /// Unlike DOTween's Init, this takes no settings and returns nothing. Calling it only runs
        /// TweenManager's static constructor, which hooks Update to Engine.FrameUpdate and KillAll
        /// to Engine.Resetting.
        /// </summary>
        public static void Init()
        {
            TweenManager.EnsureHooked();
        }
    }

    /// <summary>
    /// Holds the running tweens and advances them in each Engine.FrameUpdate.
    /// </summary>
    internal static class TweenManager
    {
        private static readonly List<Tween> tweens = new List<Tween>();

        static TweenManager()
        {
            Engine.FrameUpdate += Update;
            Engine.Resetting += KillAll;
        }

        internal static void EnsureHooked()
        {
        }

        internal static Tweener Add(object target, float duration, Action startup, Action<float> apply)
        {
            Tweener tween = new Tweener(target, duration, startup, apply);
            tweens.Add(tween);
            return tween;
        }

        /// <summary>
        /// Kills the target's tweens; with complete, each first jumps to its end and fires OnComplete.
        /// </summary>
        internal static int Kill(object target, bool complete)
        {
            int count = 0;
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.active && ReferenceEquals(tween.target, target))
                {
                    if (complete)
                    {
                        tween.Complete();
                    }
                    tween.Kill();
                    count++;
                }
            }
            tweens.RemoveAll(t => !t.active);
            return count;
        }

        internal static int Complete(object target)
        {
            int count = 0;
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.active && ReferenceEquals(tween.target, target) && tween.Complete())
                {
                    count++;
                }
            }
            tweens.RemoveAll(t => !t.active);
            return count;
        }

        private static void Update(float deltaTime, float unscaledDeltaTime)
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (!tween.active)
                {
                    continue;
                }
                if (tween.TargetDestroyed)
                {
                    tween.Kill();
                    continue;
                }
                tween.Update(tween.isIndependentUpdate ? unscaledDeltaTime : deltaTime);
            }
            tweens.RemoveAll(t => !t.active);
        }

        private static void KillAll()
        {
            foreach (Tween tween in tweens)
            {
                tween.Kill();
            }
            tweens.Clear();
        }
    }

    internal static class EaseCurve
    {
        private const float BackOvershoot = 1.70158f;

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InSine:
                    return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine:
                    return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine:
                    return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
                case Ease.InQuad:
                    return t * t;
                case Ease.InOutQuad:
                    return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                case Ease.InBack:
                    return t * t * ((BackOvershoot + 1f) * t - BackOvershoot);
                case Ease.OutBack:
                    float u = t - 1f;
                    return u * u * ((BackOvershoot + 1f) * u + BackOvershoot) + 1f;
                default:
                    // OutQuad, DOTween's default ease.
                    return t * (2f - t);
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// With isIndependentUpdate the tween runs on unscaled time, ignoring Time.timeScale.
        /// </summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.easeType = ease;
            return t;
        }

        /// <summary>
        /// loops -1 repeats forever (then OnComplete never fires).
        /// </summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStart = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}

namespace DG.Tweening.Core
{
    /// <summary>
    /// DOTween's core namespace; src imports it without using a member.
    /// </summary>
    internal static class CoreNamespace
    {
    }
}
