// Stand-in for Unity's coroutines and yield instructions (Coroutine, YieldInstruction, WaitForSeconds,
// WaitForSecondsRealtime, WaitForEndOfFrame, CustomYieldInstruction) and Invoke/InvokeRepeating, run on EngineLoop.
// Holds only what src calls; Coroutines is the stand-in's own scheduler.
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
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float m_Until;
        /// <summary>
        /// The deadline is fixed when the object is built. Time that passes before a coroutine
        /// yields it therefore counts, and a finished instance never waits again. Unity's version
        /// starts the countdown at the first keepWaiting check and restarts it once the wait ends.
        /// </summary>
        public WaitForSecondsRealtime(float time) { m_Until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting => Time.realtimeSinceStartup < m_Until;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, Seconds, EndOfFrame, Routine, Operation }
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Root;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal Wait m_Wait;
        int m_Frame;
        float m_Until;
        Coroutine m_Other;
        AsyncOperation m_Op;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Root = routine;
            m_Stack.Push(routine);
        }

        internal void Stop()
        {
            m_Done = true;
            m_Stack.Clear();
        }

        internal bool Ready()
        {
            switch (m_Wait)
            {
                case Wait.Frame: return Time.frameCount >= m_Frame;
                case Wait.Seconds: return Time.frameCount >= m_Frame && Time.time >= m_Until;
                case Wait.Routine: return m_Other.m_Done;
                case Wait.Operation: return m_Op.isDone;
                default: return false;
            }
        }

        internal void Advance()
        {
            while (!m_Done)
            {
                IEnumerator top = m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Stop();
                    Debug.LogException(e);
                    return;
                }
                if (m_Done) return;
                if (!moved)
                {
                    m_Stack.Pop();
                    if (m_Stack.Count == 0) m_Done = true;
                    continue;
                }
                switch (top.Current)
                {
                    case WaitForSeconds w: m_Wait = Wait.Seconds; m_Until = Time.time + w.m_Seconds; m_Frame = Time.frameCount + 1; return;
                    case WaitForEndOfFrame _: m_Wait = Wait.EndOfFrame; return;
                    case Coroutine c when !c.m_Done: m_Wait = Wait.Routine; m_Other = c; return;
                    case Coroutine _: continue;
                    case AsyncOperation op: m_Wait = Wait.Operation; m_Op = op; return;
                    case IEnumerator nested: m_Stack.Push(nested); continue;
                    default: m_Wait = Wait.Frame; m_Frame = Time.frameCount + 1; return;
                }
            }
        }
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();
        sealed class PendingInvoke { internal MonoBehaviour owner; internal string method; internal float due, repeat; }
        static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.m_Destroyed || owner.m_GameObject == null || !owner.m_GameObject.Live || !owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, routine);
            running.Add(c);
            c.Advance();
            return c;
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var c in running) if (c.m_Owner == owner && c.m_Root == routine) c.Stop();
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var c in running) if (c.m_Owner == owner) c.Stop();
        }

        static bool Alive(Coroutine c) =>
            !c.m_Done && !c.m_Owner.m_Destroyed && c.m_Owner.m_GameObject.Live && c.m_Owner.m_GameObject.activeInHierarchy;

        internal static void RunFrame()
        {
            foreach (var c in running.ToArray())
            {
                if (!Alive(c)) c.Stop();
                else if (c.m_Wait != Coroutine.Wait.EndOfFrame && c.Ready()) c.Advance();
            }
            running.RemoveAll(c => c.m_Done);
            foreach (var inv in invokes.ToArray())
            {
                if (!invokes.Contains(inv) || Time.time < inv.due) continue;
                if (inv.owner.m_Destroyed) { invokes.Remove(inv); continue; }
                if (inv.repeat > 0f) inv.due += inv.repeat;
                else invokes.Remove(inv);
                var m = Lifecycle.FindMethod(inv.owner.GetType(), inv.method);
                if (m == null) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
                else Lifecycle.Guard(() => m.Invoke(inv.owner, null));
            }
        }

        internal static void RunEndOfFrame()
        {
            foreach (var c in running.ToArray())
                if (c.m_Wait == Coroutine.Wait.EndOfFrame && Alive(c)) c.Advance();
            running.RemoveAll(c => c.m_Done);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat) =>
            invokes.Add(new PendingInvoke { owner = owner, method = method, due = Time.time + Math.Max(0f, time), repeat = repeat });

        internal static void CancelInvokes(MonoBehaviour owner) => invokes.RemoveAll(i => i.owner == owner);

        internal static void ResetState()
        {
            running.Clear();
            invokes.Clear();
        }
    }
}
