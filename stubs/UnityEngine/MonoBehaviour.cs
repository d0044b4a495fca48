// Stand-in for the Unity engine: MonoBehaviour with coroutines (Coroutine, YieldInstruction,
// WaitForSeconds) and Invoke / InvokeRepeating / CancelInvoke, all driven by EngineHost.Step.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;   // when started by name
        internal double resumeAt;     // game time the current wait ends
        internal int yieldFrame;      // frame of the last yield: resumes in a later frame
        internal Coroutine waitingOn, waiter, parent; // parent: the coroutine that yielded this IEnumerator
        internal bool done;
    }

    public class MonoBehaviour : Behaviour {
        public Coroutine StartCoroutine(IEnumerator routine) {
            // A null routine gives null here, while Unity's StartCoroutine throws a
            // NullReferenceException for it.
            return Scheduler.Start(this, routine, null, null);
        }
        public Coroutine StartCoroutine(string methodName) {
            var m = Lifecycle.Method(GetType(), methodName, false);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            var routine = (IEnumerator)m.Invoke(this, null);
            return Scheduler.Start(this, routine, methodName, null);
        }
        public void StopCoroutine(string methodName) { Scheduler.Stop(c => c.owner == this && c.methodName == methodName); }
        public void StopCoroutine(IEnumerator routine) { Scheduler.Stop(c => c.owner == this && c.routine == routine); }
        public void StopAllCoroutines() { Scheduler.Stop(c => c.owner == this); }

        public void Invoke(string methodName, float time) { Scheduler.AddInvoke(this, methodName, time, -1); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) {
            Scheduler.AddInvoke(this, methodName, time, repeatRate);
        }
        public void CancelInvoke(string methodName) {
            Scheduler.invokes.RemoveAll(i => i.target == this && i.name == methodName);
        }
    }

    internal static class Scheduler {
        internal class Invocation {
            public MonoBehaviour target;
            public string name;
            public double due;
            public float rate; // < 0: once
        }

        internal static readonly List<Coroutine> running = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name, Coroutine parent) {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy) {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, methodName = name, parent = parent };
            running.Add(c);
            Advance(c); // the first step runs at once
            return c;
        }

        // Runs the coroutine to its next yield and records what it waits for.
        static void Advance(Coroutine c) {
            object current;
            try {
                if (!c.routine.MoveNext()) { Finish(c); return; }
                current = c.routine.Current;
            } catch (Exception e) {
                Lifecycle.LogException(e);
                Finish(c);
                return;
            }
            if (c.done) return; // stopped from inside its own step
            c.yieldFrame = Lifecycle.frame;
            c.resumeAt = Lifecycle.clock;
            if (current is WaitForSeconds w) c.resumeAt += w.seconds;
            Coroutine inner = current as Coroutine;
            if (current is IEnumerator nested) inner = Start(c.owner, nested, null, c);
            if (inner != null && !inner.done) {
                c.waitingOn = inner;
                inner.waiter = c;
            }
        }

        static void Finish(Coroutine c) {
            if (c.done) return;
            c.done = true;
            running.Remove(c);
            Coroutine w = c.waiter;
            if (w != null && !w.done && w.waitingOn == c) {
                w.waitingOn = null;
                Advance(w);
            }
        }

        internal static void Stop(Predicate<Coroutine> which) {
            foreach (Coroutine c in running.ToArray()) {
                if (c.done || !which(c)) continue;
                c.done = true;
                running.Remove(c);
                for (Coroutine child = c.waitingOn; child != null && child.parent != null && !child.done; child = child.waitingOn) {
                    child.done = true;
                    running.Remove(child);
                }
            }
        }

        // Resumes every coroutine whose wait is over.
        internal static void Tick() {
            foreach (Coroutine c in running.ToArray()) {
                if (c.done || c.waitingOn != null) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { Stop(x => x == c); continue; }
                if (Lifecycle.frame > c.yieldFrame && Lifecycle.Reached(c.resumeAt)) Advance(c);
            }
        }

        internal static void AddInvoke(MonoBehaviour target, string name, float time, float rate) {
            if (Lifecycle.Method(target.GetType(), name, false) == null) {
                Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + name + " couldn't be called.");
                return;
            }
            invokes.Add(new Invocation { target = target, name = name, due = Lifecycle.clock + time, rate = rate });
        }

        internal static void TickInvokes() {
            foreach (Invocation i in invokes.ToArray()) {
                if (!invokes.Contains(i)) continue;
                if (i.target.destroyed) { invokes.Remove(i); continue; }
                if (!Lifecycle.Reached(i.due)) continue;
                if (i.rate > 0) i.due += i.rate; else invokes.Remove(i);
                Lifecycle.Call(i.target, i.name, null);
            }
        }

        internal static void Forget(MonoBehaviour mb) {
            Stop(c => c.owner == mb);
            invokes.RemoveAll(i => i.target == mb);
        }

        internal static void Clear() {
            running.Clear();
            invokes.Clear();
        }
    }
}
