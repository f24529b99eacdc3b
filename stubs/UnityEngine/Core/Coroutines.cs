// Stand-in for Unity's coroutine types: Coroutine, YieldInstruction and the wait instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly string methodName;
        internal readonly IEnumerator Root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        object waitFor;
        float wakeTime;
        int waitFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner; this.methodName = methodName; Root = routine;
            stack.Push(routine);
        }

        internal void Wait(object instruction)
        {
            waitFor = instruction;
            waitFrame = Time.frameCount;
            if (instruction is WaitForSeconds s) wakeTime = Time.time + s.seconds;
            else if (instruction is WaitForSecondsRealtime r) wakeTime = Time.realtimeSinceStartup + r.waitTime;
        }

        // phase: null for the pass after Update, or the type of WaitForFixedUpdate / WaitForEndOfFrame.
        internal bool Ready(Type phase)
        {
            if (waitFor is WaitForFixedUpdate || waitFor is WaitForEndOfFrame) return phase == waitFor.GetType();
            if (phase != null || Time.frameCount <= waitFrame) return false;
            switch (waitFor)
            {
                case WaitForSeconds s: return Time.time >= wakeTime;
                case WaitForSecondsRealtime r: return Time.realtimeSinceStartup >= wakeTime;
                case CustomYieldInstruction y: return !y.keepWaiting;
                case Coroutine c: return c.done;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        public float waitTime { get; set; }
        /// <summary>
        /// The end is fixed when this object is built, so keepWaiting counts from construction, and
        /// a later change to waitTime does not move that end; Unity instead starts the count at the
        /// first keepWaiting check.
        /// </summary>
        readonly float until;
        public WaitForSecondsRealtime(float time) { waitTime = time; until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < until; } }
    }
}
