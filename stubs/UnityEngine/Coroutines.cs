// Part of the plain stand-in of the Unity engine: coroutines and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingFor;
        internal int yieldFrame;
        internal float wakeTime;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;
        public WaitUntil(Func<bool> predicate) { _predicate = predicate; }
        public override bool keepWaiting => !_predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;
        public WaitWhile(Func<bool> predicate) { _predicate = predicate; }
        public override bool keepWaiting => _predicate();
    }

    /// <summary>A scene load or unload; done on the next frame.</summary>
    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Turns true only through Finish; Unity's AsyncOperation also has progress,
        /// allowSceneActivation and priority, which are absent here.
        /// </summary>
        public bool isDone { get; internal set; }
        public event Action<AsyncOperation> completed;

        internal void Finish()
        {
            isDone = true;
            completed?.Invoke(this);
        }
    }

    /// <summary>
    /// Runs each coroutine to its next yield: null and unknown instructions wait a frame, WaitForSeconds its time,
    /// WaitForEndOfFrame the end of the frame, AsyncOperation and Coroutine their end; a yielded IEnumerator
    /// (WaitUntil too) runs nested at once.
    /// </summary>
    internal static class Coroutines
    {
        private static readonly List<Coroutine> _all = new List<Coroutine>();

        internal static void Reset() => _all.Clear();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, root = routine };
            co.stack.Push(routine);
            _all.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var co in _all.ToArray())
                if (ReferenceEquals(co.owner, owner)) End(co);
        }

        private static void End(Coroutine co)
        {
            co.done = true;
            _all.Remove(co);
        }

        internal static void Run(bool endOfFrame)
        {
            foreach (var co in _all.ToArray())
            {
                if (co.done || !Ready(co, endOfFrame)) continue;
                Advance(co);
            }
        }

        private static bool Ready(Coroutine co, bool endOfFrame)
        {
            var w = co.waitingFor;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (co.yieldFrame >= Time.frameCount) return false;
            if (w is WaitForSeconds) return Time.time + 1e-4f >= co.wakeTime;
            if (w is AsyncOperation op) return op.isDone;
            if (w is Coroutine other) return other.done;
            return true;
        }

        private static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    End(co);
                    return;
                }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { End(co); return; }
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.waitingFor = current;
                co.yieldFrame = Time.frameCount;
                if (current is WaitForSeconds wait) co.wakeTime = Time.time + wait.seconds;
                return;
            }
        }
    }
}
