// Stand-in for DOTween (DG.Tweening), the tween engine the game ships with (not available here).
// Tweens run on the engine's frames (Engine.Updating, Time.deltaTime), interpolate linearly
// whatever ease is set, and land exactly on their end value.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.DemiLib
{
    // Only `using` lines name this namespace; a namespace without a type is not visible to other assemblies.
    internal static class NamespaceMarker
    {
    }
}

namespace DG.Tweening.Core
{
    internal static class NamespaceMarker
    {
    }
}

namespace DG.Tweening.Plugins.Options
{
    internal static class NamespaceMarker
    {
    }
}

namespace DG.Tweening
{
    public enum Ease
    {
        OutBounce,
        InOutCubic,
        OutBack
    }

    public enum LoopType
    {
        Yoyo
    }

    public class Tween
    {
        internal readonly UnityEngine.Object target;
        private readonly Func<Tween, Action<float>> begin;
        private Action<float> apply;
        private float duration;
        private float elapsed;
        private int loops = 1;
        private bool speedBased;
        private Action onUpdate;
        private Action onComplete;

        // Set by `begin` from the start value: the length a speed-based tween travels.
        internal float distance;
        internal bool killed;

        // begin reads the start value on the first step and returns the setter for progress 0..1.
        internal Tween(UnityEngine.Object target, float duration, Func<Tween, Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            DOTween.running.Add(this);
        }

        public Tween SetEase(Ease ease)
        {
            return this;
        }

        // Loops go back and forth (Yoyo); -1 loops forever.
        public Tween SetLoops(int loops, LoopType loopType)
        {
            this.loops = loops;
            return this;
        }

        // The duration given becomes a speed in units per second.
        public Tween SetSpeedBased(bool isSpeedBased)
        {
            speedBased = isSpeedBased;
            return this;
        }

        public Tween OnUpdate(Action action)
        {
            onUpdate = action;
            return this;
        }

        public Tween OnComplete(Action action)
        {
            onComplete = action;
            return this;
        }

        // Frames of 1/60 s add up with rounding; this keeps a 0.3 s tween at exactly 18 frames.
        private const float Epsilon = 1e-4f;

        internal static float Lerp(float a, float b, float p)
        {
            return p >= 1f ? b : a + (b - a) * p;
        }

        // Advances by dt; false once the tween is over (completed or its target destroyed).
        internal bool Step(float dt)
        {
            if ((object)target != null && !target)
            {
                return false;
            }
            if (apply == null)
            {
                apply = begin(this);
                if (speedBased)
                {
                    duration = duration > 0f ? distance / duration : 0f;
                }
            }
            elapsed += dt;
            bool done = duration <= 0f || (loops >= 0 && elapsed + Epsilon >= duration * Math.Max(loops, 1));
            float p;
            if (done)
            {
                p = loops > 1 && loops % 2 == 0 ? 0f : 1f;
            }
            else
            {
                float cycles = elapsed / duration;
                int n = (int)cycles;
                p = n % 2 == 0 ? cycles - n : 1f - (cycles - n);
            }
            apply(p);
            if (onUpdate != null)
            {
                onUpdate();
            }
            if (done && onComplete != null)
            {
                onComplete();
            }
            return !done;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> running = new List<Tween>();

        static DOTween()
        {
            Engine.Updating += Tick;
            Engine.Resetting += () => KillAll(false);
        }

        private static void Tick()
        {
            foreach (Tween t in running.ToArray())
            {
                if (!t.killed && !t.Step(Time.deltaTime))
                {
                    t.killed = true;
                }
            }
            running.RemoveAll(t => t.killed);
        }

        // The callers pass complete = false: the tweens stop where they are.
        public static void KillAll(bool complete)
        {
            foreach (Tween t in running)
            {
                t.killed = true;
            }
            running.Clear();
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, Action callback)
        {
            return new Tween(null, delay, t => p => { }).OnComplete(callback);
        }
    }
}
