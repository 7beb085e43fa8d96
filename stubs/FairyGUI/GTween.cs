// Stand-in for FairyGUI's tweens and transitions (GTween, GTweener, TweenValue, Transition). They run
// on the engine's frames (Engine.Updating, Time.deltaTime), linearly, and land on their end value.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public class TweenValue
    {
        public Vector2 vec2;
    }

    public class GTweener
    {
        private readonly Vector2 start;
        private readonly Vector2 end;
        private readonly float duration;
        private float elapsed;
        private Action<GTweener> onUpdate;
        private Action onComplete;

        internal bool killed;

        public readonly TweenValue value = new TweenValue();

        internal GTweener(Vector2 start, Vector2 end, float duration)
        {
            this.start = start;
            this.end = end;
            this.duration = duration;
            value.vec2 = start;
        }

        public GTweener OnUpdate(Action<GTweener> callback)
        {
            onUpdate = callback;
            return this;
        }

        public GTweener OnComplete(Action callback)
        {
            onComplete = callback;
            return this;
        }

        // Advances by dt; false once it has completed.
        internal bool Step(float dt)
        {
            elapsed += dt;
            bool done = elapsed + 1e-4f >= duration; // 1/60 s frames add up with rounding
            // Progress grows linearly with time, while FairyGUI's GTweener eases by default
            // (QuadOut), so values in between differ, though both land on the same end value.
            float p = done ? 1f : elapsed / duration;
            value.vec2 = done ? end : new Vector2(start.x + (end.x - start.x) * p, start.y + (end.y - start.y) * p);
            if (onUpdate != null)
            {
                onUpdate(this);
            }
            if (done && onComplete != null)
            {
                onComplete();
            }
            return !done;
        }
    }

    public static class GTween
    {
        private static readonly List<GTweener> running = new List<GTweener>();

        static GTween()
        {
            Engine.Updating += Tick;
            Engine.Resetting += () =>
            {
                foreach (GTweener t in running)
                {
                    t.killed = true;
                }
                running.Clear();
            };
        }

        public static GTweener To(Vector2 startValue, Vector2 endValue, float duration)
        {
            GTweener t = new GTweener(startValue, endValue, duration);
            running.Add(t);
            return t;
        }

        private static void Tick()
        {
            foreach (GTweener t in running.ToArray())
            {
                if (!t.killed && !t.Step(Time.deltaTime))
                {
                    t.killed = true;
                }
            }
            running.RemoveAll(t => t.killed);
        }
    }

    // Animates nothing visible; it completes after its duration (from the view) in engine time.
    public class Transition
    {
        internal readonly string name;
        private readonly float duration;
        private GTweener playing;

        internal Transition(string name, float duration)
        {
            this.name = name;
            this.duration = duration;
        }

        public void Play(Action onComplete)
        {
            Stop();
            playing = GTween.To(Vector2.zero, Vector2.one, duration).OnComplete(onComplete);
        }

        public void PlayReverse()
        {
            Stop();
            playing = GTween.To(Vector2.one, Vector2.zero, duration);
        }

        internal void Stop()
        {
            if (playing != null)
            {
                playing.killed = true;
                playing = null;
            }
        }
    }
}
