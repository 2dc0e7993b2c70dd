// Stands in for Unity's MonoBehaviour, coroutines and yield instructions.
// Not Unity: the engine's messages (Awake, Start, FixedUpdate, Update, LateUpdate, OnDestroy) are found by name, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }
    public class WaitForFixedUpdate : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waiting;
        internal int yieldFrame, yieldFixed;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        /// <summary>Runs the routine up to its next yield.</summary>
        internal void Advance()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    // As in Unity, a failing coroutine is logged and ends.
                    Debug.LogError(e);
                    done = true;
                    return;
                }
                if (done) return;
                if (!more)
                {
                    stack.Pop();
                    done = stack.Count == 0;
                    continue;
                }
                if (top.Current is IEnumerator inner)
                {
                    stack.Push(inner);
                    continue;
                }
                waiting = top.Current;
                yieldFrame = Time.frameCount;
                yieldFixed = Engine.fixedCount;
                return;
            }
        }

        internal bool Ready(bool fixedPhase)
        {
            if (waiting is WaitForFixedUpdate) return fixedPhase && yieldFixed < Engine.fixedCount;
            if (fixedPhase) return false;
            if (waiting is Coroutine c) return c.done;
            return yieldFrame < Time.frameCount;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal List<Coroutine> coroutines = new List<Coroutine>();
        [NonSerialized] internal bool awoken, started;

        /// <summary>
        /// Unity refuses, with an error, to start a coroutine on an inactive GameObject, but this
        /// stub starts one whatever the object's active state.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(this, routine);
            coroutines.Add(co);
            co.Advance();
            if (co.done) coroutines.Remove(co);
            return co;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null) return;
            routine.done = true;
            coroutines.Remove(routine);
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in coroutines) co.done = true;
            coroutines.Clear();
        }
    }
}
