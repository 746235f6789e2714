// Stand-in for Unity's Behaviour, MonoBehaviour, Coroutine, YieldInstruction and WaitForSeconds: the script life (Awake, OnEnable, Start, Update, ...), coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        bool on = true;

        public bool enabled
        {
            get { return on; }
            set
            {
                if (on != value)
                {
                    on = value;
                    (this as MonoBehaviour)?.Refresh();
                }
            }
        }

        public bool isActiveAndEnabled => on && gameObject.activeInHierarchy;
    }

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

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly IEnumerator routine;
        internal bool done;
        object wait;
        int frame;
        float until;

        internal Coroutine(IEnumerator routine)
        {
            this.routine = routine;
        }

        internal bool Ready => wait switch
        {
            Coroutine c => c.done,
            AsyncOperation op => op.isDone,
            WaitForSeconds _ => Time.time + 1e-4f >= until,
            _ => Time.frameCount > frame
        };

        internal void Step(MonoBehaviour owner)
        {
            try
            {
                done = !routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                done = true;
            }
            if (done)
            {
                return;
            }
            wait = routine.Current;
            frame = Time.frameCount;
            if (wait is WaitForSeconds w)
            {
                until = Time.time + w.seconds;
            }
            else if (wait is IEnumerator nested)
            {
                wait = owner.StartCoroutine(nested);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;
        readonly List<Coroutine> routines = new List<Coroutine>();
        readonly List<(string name, float time)> invokes = new List<(string name, float time)>();

        internal object Call(string method, object value = null) => Engine.Call(this, method, value);

        // Brings the script's state in line with its object: Awake once active, OnEnable/OnDisable as
        // it turns on or off; an object made inactive stops its coroutines.
        internal void Refresh()
        {
            if (Engine.suspended > 0 || destroyed || (object)gameObject == null)
            {
                return;
            }
            bool runs = Engine.Runs(this);
            if (!awoken && runs && gameObject.activeInHierarchy)
            {
                awoken = true;
                Call("Awake");
            }
            bool on = awoken && runs && enabled && !destroyed && gameObject.activeInHierarchy;
            if (on != live)
            {
                live = on;
                Call(on ? "OnEnable" : "OnDisable");
            }
            if (!gameObject.activeInHierarchy)
            {
                StopAllCoroutines();
            }
        }

        internal void Tick()
        {
            foreach (var i in invokes.ToArray())
            {
                if (Time.time + 1e-4f >= i.time && invokes.Remove(i) && !destroyed)
                {
                    Call(i.name);
                }
            }
            // Newest first, so a coroutine waiting on a nested one goes on in the frame that one ends.
            for (int i = routines.Count - 1; i >= 0; i--)
            {
                if (i >= routines.Count)
                {
                    continue;
                }
                Coroutine c = routines[i];
                if (!c.done && !destroyed && c.Ready)
                {
                    c.Step(this);
                }
            }
            routines.RemoveAll(c => c.done);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(routine);
            routines.Add(c);
            c.Step(this);
            return c;
        }

        public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Call(methodName));

        public void StopAllCoroutines()
        {
            routines.ForEach(c => c.done = true);
            routines.Clear();
        }

        public void Invoke(string methodName, float time) => invokes.Add((methodName, Time.time + time));

        public void CancelInvoke() => invokes.Clear();
    }
}
