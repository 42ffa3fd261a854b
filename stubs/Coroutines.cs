// Stand-in for the game engine's coroutines and yield instructions. A coroutine runs to its first
// yield at once and is resumed by Engine each frame when what it waits on is done; it ends when its
// object is destroyed or deactivated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }

    /// <summary>
    /// Unlike Unity's CustomYieldInstruction, which implements IEnumerator with MoveNext returning
    /// keepWaiting, this one is not an IEnumerator: the scheduler here only reads keepWaiting, so
    /// code that iterates an instruction itself won't compile against this stub.
    /// </summary>
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;
        public WaitForSeconds(float seconds) { Seconds = seconds; }
    }

    /// <summary>Time is never scaled here, so this waits as WaitForSeconds does.</summary>
    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly double end;
        /// <summary>
        /// The end lies on Engine's simulated clock, which moves only as the host runs frames,
        /// whereas Unity's counts real time since startup.
        /// </summary>
        public WaitForSecondsRealtime(float time) { end = Engine.Now + time; }
        public override bool keepWaiting => Engine.Now + 1e-6 < end;
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly Stack<IEnumerator> Routines = new Stack<IEnumerator>();
        internal object Waiting;
        internal long YieldFrame;
        internal bool YieldedAtEndOfFrame;
        internal double ResumeAt;
        internal bool Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            Routines.Push(routine);
        }
    }

    internal static class Scheduler
    {
        static readonly List<Coroutine> running = new List<Coroutine>();
        static bool atEndOfFrame;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("StartCoroutine was given no routine");
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(owner, routine);
            running.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        /// <summary>Runs the coroutine until it waits on something not yet done, or ends.</summary>
        static void Advance(Coroutine c)
        {
            while (!c.Done)
            {
                if (c.Routines.Count == 0) { Finish(c); return; }
                IEnumerator top = c.Routines.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Engine.Fail(e); c.Done = true; return; }
                if (!more) { c.Routines.Pop(); continue; }

                object current = top.Current;
                if (current is IEnumerator nested) { c.Routines.Push(nested); continue; }
                if (current is CustomYieldInstruction custom && !custom.keepWaiting) continue;
                if (current is Coroutine other && other.Done) continue;
                c.Waiting = current;
                c.YieldFrame = Engine.FrameCount;
                c.YieldedAtEndOfFrame = atEndOfFrame;
                if (current is WaitForSeconds seconds) c.ResumeAt = Engine.Now + seconds.Seconds;
                return;
            }
        }

        static void Finish(Coroutine c)
        {
            c.Done = true;
            foreach (Coroutine waiter in running.Where(w => !w.Done && w.Waiting == c).ToArray()) Advance(waiter);
        }

        static bool Ready(Coroutine c)
        {
            if (c.Waiting is WaitForEndOfFrame) return atEndOfFrame && !(c.YieldFrame == Engine.FrameCount && c.YieldedAtEndOfFrame);
            if (atEndOfFrame || c.YieldFrame == Engine.FrameCount) return false;
            switch (c.Waiting)
            {
                case WaitForSeconds _: return Engine.Now + 1e-6 >= c.ResumeAt;
                case CustomYieldInstruction custom: return !custom.keepWaiting;
                case Coroutine other: return other.Done;
                default: return true;
            }
        }

        /// <summary>One pass over the running coroutines: after Update, or at the end of the frame.</summary>
        internal static void Resume(bool endOfFrame)
        {
            atEndOfFrame = endOfFrame;
            foreach (Coroutine c in running.ToArray())
            {
                if (c.Done) continue;
                if (c.Owner.destroyed || !c.Owner.gameObject.activeInHierarchy) c.Done = true;
                else if (Ready(c)) Advance(c);
            }
            running.RemoveAll(c => c.Done);
            atEndOfFrame = false;
        }

        internal static void Stop(MonoBehaviour owner)
        {
            foreach (Coroutine c in running.Where(c => c.Owner == owner)) c.Done = true;
        }

        internal static void Reset() { running.Clear(); }
    }
}
