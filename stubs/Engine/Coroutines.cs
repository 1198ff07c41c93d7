// Part of the plain stand-in for the Unity engine (no renderer, physics or sound): coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    /// <summary>
    /// Waits scaled time, so it never ends while timeScale is 0.
    /// </summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal Coroutine waitFor;
        internal Coroutine child;
        internal double resumeAt = -1;
        internal int yieldFrame;

        internal Coroutine() { }
    }

    /// <summary>
    /// Every running coroutine. A yield of null, 0 or any other value waits one frame; WaitForSeconds waits scaled time; a
    /// nested IEnumerator or a Coroutine waits until that one ends.
    /// </summary>
    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine();
            co.owner = owner;
            co.routine = routine;
            co.methodName = MethodName(routine);
            running.Add(co);
            Step(co);
            return co;
        }

        /// <summary>
        /// The method an iterator came from: the compiler names its class "&lt;Method&gt;d__N".
        /// </summary>
        static string MethodName(IEnumerator routine)
        {
            string name = routine.GetType().Name;
            int open = name.IndexOf('<'), close = name.IndexOf('>');
            return open >= 0 && close > open ? name.Substring(open + 1, close - open - 1) : name;
        }

        static void Step(Coroutine co)
        {
            co.waitFor = null;
            co.child = null;
            co.resumeAt = -1;
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                EngineHost.LogException(e);
                Finish(co);
                return;
            }
            if (co.done)
            {
                return;
            }
            if (!more)
            {
                Finish(co);
                return;
            }
            co.yieldFrame = EngineHost.FrameCount;
            object yielded = co.routine.Current;
            if (yielded is WaitForSeconds wait)
            {
                co.resumeAt = EngineHost.ScaledTime + wait.seconds;
            }
            else if (yielded is IEnumerator nested)
            {
                co.child = Start(co.owner, nested);
                co.waitFor = co.child;
            }
            else if (yielded is Coroutine other)
            {
                co.waitFor = other;
            }
        }

        static void Finish(Coroutine co)
        {
            if (co.done)
            {
                return;
            }
            co.done = true;
            running.Remove(co);
            if (co.child != null)
            {
                Finish(co.child);
            }
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (ReferenceEquals(co.owner, owner) && match(co))
                {
                    Finish(co);
                }
            }
        }

        /// <summary>
        /// Resumes, in start order, each coroutine whose wait is over; none resumes in the frame it yielded in.
        /// </summary>
        internal static void Resume()
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (co.done || EngineHost.FrameCount <= co.yieldFrame)
                {
                    continue;
                }
                if (co.waitFor != null ? !co.waitFor.done : co.resumeAt >= 0 && EngineHost.ScaledTime < co.resumeAt - 1e-6)
                {
                    continue;
                }
                Step(co);
            }
        }

        internal static void Clear()
        {
            running.Clear();
        }
    }
}
