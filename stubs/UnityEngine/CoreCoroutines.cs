// Stand-in for Unity's coroutines and yield instructions (Unity is not available here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        // May be set from another thread (a web request's answer).
        internal volatile bool done;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal object waitFor;
        internal int readyFrame;
        internal float readyTime;
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        /// <summary>
        /// Runs the routine to its first yield now, as Unity does; it is scheduled at that yield, so a
        /// routine it started meanwhile resumes before it when both wait until the same time.
        /// </summary>
        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            Step(co);
            if (!co.done)
            {
                running.Add(co);
            }
            return co;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in running)
            {
                if (co.owner == (object)owner)
                {
                    co.done = true;
                }
            }
            running.RemoveAll(co => co.done);
        }

        internal static void Clear()
        {
            running.Clear();
        }

        /// <summary>True while a coroutine waits for an operation that is not done (a web request).</summary>
        internal static bool WaitingOnAsync()
        {
            foreach (Coroutine co in running)
            {
                if (!co.done && co.waitFor is AsyncOperation op && !op.done)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>The coroutine phase of a frame: resumes each routine whose wait is over.</summary>
        internal static void Resume()
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (co.done || co.owner.destroyed || Engine.FrameCount < co.readyFrame || Time.time + Engine.Epsilon < co.readyTime)
                {
                    continue;
                }
                if ((co.waitFor is Coroutine inner && !inner.done) || (co.waitFor is AsyncOperation op && !op.done))
                {
                    continue;
                }
                Step(co);
            }
            running.RemoveAll(co => co.done || co.owner.destroyed);
        }

        static void Step(Coroutine co)
        {
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Engine.LogException(e);
                more = false;
            }
            if (!more)
            {
                co.done = true;
                return;
            }
            object yielded = co.routine.Current;
            co.waitFor = yielded;
            co.readyFrame = Engine.FrameCount + 1;
            co.readyTime = 0f;
            if (yielded is WaitForSeconds wait)
            {
                co.readyTime = Time.time + wait.seconds;
            }
            else if (yielded is IEnumerator nested)
            {
                co.waitFor = Start(co.owner, nested);
            }
        }
    }
}
