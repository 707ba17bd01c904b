// Stand-in for the Unity engine: coroutines, yield instructions and AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) => this.predicate = predicate;
        public override bool keepWaiting => !predicate();
    }

    // Counts unscaled time; the wait starts when it is first asked, so one instance can be yielded again.
    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float seconds;
        private float until = -1;
        public WaitForSecondsRealtime(float time) => seconds = time;

        public override bool keepWaiting
        {
            get
            {
                if (until < 0) until = Time.unscaledTime + seconds;
                if (Time.unscaledTime < until) return true;
                until = -1;
                return false;
            }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int readyFrame;

        public AsyncOperation() => EngineHost.pendingOperations.Add(this);

        public virtual bool isDone => Time.frameCount >= readyFrame;
        public virtual float progress => isDone ? 1f : 0f;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        private readonly Stack<IEnumerator> stack = new();
        private object wait;
        private int yieldFrame;
        private float until;
        private Coroutine waiter;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            root = routine;
            stack.Push(routine);
        }

        // Runs the routine to its next yield; a nested IEnumerator runs in place.
        internal void Run()
        {
            while (!done)
            {
                bool more;
                try { more = stack.Peek().MoveNext(); }
                catch (Exception e) { done = true; Debug.LogException(e); break; }
                if (done) break;
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) done = true;
                    continue;
                }
                var current = stack.Peek().Current;
                if (current is IEnumerator nested) { stack.Push(nested); continue; }
                if (current is Coroutine other)
                {
                    if (other.done) continue;
                    other.waiter = this;
                }
                wait = current;
                yieldFrame = Time.frameCount;
                if (current is WaitForSeconds w) until = Time.time + w.seconds;
                return;
            }
            if (waiter != null && !waiter.done && waiter.wait == this) { waiter.wait = null; waiter.yieldFrame = -1; waiter.Run(); }
        }

        internal bool Ready(EngineHost.Phase phase)
        {
            if (wait is WaitForEndOfFrame) return phase == EngineHost.Phase.EndOfFrame;
            if (phase != EngineHost.Phase.Update || yieldFrame >= Time.frameCount) return false;
            switch (wait)
            {
                case WaitForSeconds: return Time.time >= until;
                case Coroutine c: return c.done;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }
    }
}
