// Stand-in for Unity's coroutines and yield instructions: a coroutine runs to its first yield at
// once; null waits a frame, WaitForSeconds waits on Time, WaitForEndOfFrame for the frame's end,
// a nested IEnumerator, Coroutine or AsyncOperation is waited for.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool finished;
        internal int resumeFrame;
        internal float resumeTime;
        internal bool atEndOfFrame;
        internal object waitFor;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// Such a coroutine resumes here right after LateUpdate, since nothing renders; Unity resumes
    /// it once cameras and GUI have rendered the frame.
    /// </summary>
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }

        public bool MoveNext() { return this.keepWaiting; }

        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float until;

        public WaitForSecondsRealtime(float time) { this.until = Time.realtimeSinceStartup + time; }

        public override bool keepWaiting { get { return Time.realtimeSinceStartup < this.until; } }
    }

    /// <summary>
    /// Only isDone is kept; Unity's AsyncOperation also has progress, priority,
    /// allowSceneActivation and a completed event.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        private bool done;

        public bool isDone { get { return this.done; } }

        internal void Complete()
        {
            this.done = true;
        }
    }

    internal static class Coroutines
    {
        private static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            co.stack.Push(routine);
            Advance(co);
            if (!co.finished) running.Add(co);
            return co;
        }

        internal static void Stop(Coroutine co)
        {
            if (co != null) co.finished = true;
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var co in running)
            {
                if (ReferenceEquals(co.owner, owner) && co.routine == routine) co.finished = true;
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var co in running)
            {
                if (ReferenceEquals(co.owner, owner)) co.finished = true;
            }
        }

        /// <summary>Resumes every coroutine whose wait is over: the update pass, or the end of the frame.</summary>
        internal static void Step(bool endOfFrame)
        {
            foreach (var co in running.ToArray())
            {
                if (co.finished || co.atEndOfFrame != endOfFrame || !IsReady(co)) continue;
                Advance(co);
            }
            running.RemoveAll(c => c.finished);
        }

        private static bool IsReady(Coroutine co)
        {
            if (co.atEndOfFrame) return true;
            if (Time.frameCount < co.resumeFrame || Time.time < co.resumeTime) return false;
            switch (co.waitFor)
            {
                case Coroutine other: return other.finished;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        private static void Advance(Coroutine co)
        {
            co.resumeFrame = 0;
            co.resumeTime = 0f;
            co.atEndOfFrame = false;
            co.waitFor = null;
            while (!co.finished)
            {
                var top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.finished = true;
                    return;
                }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.finished = true;
                    continue;
                }
                switch (top.Current)
                {
                    case IEnumerator nested:
                        co.stack.Push(nested);
                        continue;
                    case WaitForSeconds wait:
                        co.resumeTime = Time.time + wait.seconds;
                        co.resumeFrame = Time.frameCount + 1;
                        return;
                    case WaitForEndOfFrame _:
                        co.atEndOfFrame = true;
                        return;
                    case Coroutine other:
                        if (other.finished) continue;
                        co.waitFor = other;
                        return;
                    case AsyncOperation op:
                        if (op.isDone) continue;
                        co.waitFor = op;
                        return;
                    default:
                        co.resumeFrame = Time.frameCount + 1;
                        return;
                }
            }
        }

        internal static void Reset() { running.Clear(); }
    }
}
