// The engine's frame loop for the host (not a Unity class): scenes by builder, BeforeSceneLoad methods, frames, quitting.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static int suspended;
        static readonly List<Action> later = new List<Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<Type, bool> editMode = new Dictionary<Type, bool>();
        static bool initialized;

        public static bool Quitting { get; private set; }

        public static void RegisterScene(string name, Action build) => SceneManager.builders[name] = build;

        public static void Start(string firstScene)
        {
            if (!initialized)
            {
                foreach (Type t in typeof(Engine).Assembly.GetTypes())
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Only static methods marked BeforeSceneLoad in this assembly run, and
                        // only once, on the first Start; unlike Unity, AfterSceneLoad methods are
                        // never invoked and no other assembly is scanned.
                        if (m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>()?.loadType == RuntimeInitializeLoadType.BeforeSceneLoad)
                        {
                            m.Invoke(null, null);
                        }
                    }
                }
                initialized = true;
            }
            SceneManager.Load(firstScene);
        }

        public static void Later(Action action) => later.Add(action);

        public static void Step()
        {
            Time.Tick();
            Action[] actions = later.ToArray();
            later.Clear();
            foreach (Action a in actions)
            {
                a();
            }
            SceneManager.Advance();
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            MonoBehaviour[] list = behaviours.ToArray();
            foreach (MonoBehaviour b in list)
            {
                if (!b.awoken && !b.destroyed && b.gameObject.activeInHierarchy)
                {
                    b.Refresh();
                }
                if (b.live && !b.started && !b.destroyed)
                {
                    b.started = true;
                    if (b.Call("Start") is IEnumerator routine)
                    {
                        b.StartCoroutine(routine);
                    }
                }
            }
            Each(list, "Update");
            foreach (MonoBehaviour b in list)
            {
                if (!b.destroyed && Runs(b))
                {
                    b.Tick();
                }
            }
            Each(list, "LateUpdate");
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
            Input.EndFrame();
        }

        static void Each(MonoBehaviour[] list, string method)
        {
            foreach (MonoBehaviour b in list)
            {
                if (b.started && b.live && !b.destroyed && Runs(b))
                {
                    b.Call(method);
                }
            }
        }

        public static void Run(float seconds)
        {
            // Frames are counted at a fixed 60 a second, whatever targetFrameRate holds, unlike
            // Unity's real-time loop: Run(0.5f) steps 30 times, and Run(0.01f) rounds 0.6 up to
            // one step; a Quit stops it early.
            int frames = (int)Math.Round(seconds * 60);
            for (int i = 0; i < frames && !Quitting; i++)
            {
                Step();
            }
        }

        public static void Quit()
        {
            if (Quitting)
            {
                return;
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.awoken && !b.destroyed && b.gameObject.activeInHierarchy)
                {
                    b.Call("OnApplicationQuit");
                }
            }
            // Unlike Unity, no teardown follows: objects are not destroyed, so no OnDisable or
            // OnDestroy runs, and Quitting only ends Run.
            Quitting = true;
        }

        // Unity's edit mode: with isPlaying false only [ExecuteInEditMode] scripts run.
        internal static bool Runs(MonoBehaviour b)
        {
            if (Application.isPlaying)
            {
                return true;
            }
            Type t = b.GetType();
            if (!editMode.TryGetValue(t, out bool runs))
            {
                editMode[t] = runs = t.IsDefined(typeof(ExecuteInEditMode), false);
            }
            return runs;
        }

        internal static void Refresh(GameObject g)
        {
            if (suspended > 0 || g.destroyed)
            {
                return;
            }
            foreach (Component c in g.components.ToArray())
            {
                (c as MonoBehaviour)?.Refresh();
            }
            foreach (Transform child in g.transform.children.ToArray())
            {
                Refresh(child.gameObject);
            }
        }

        // A script's method by name, private ones and those of base scripts included (cached).
        internal static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                {
                    m = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), x => x.Name == name && x.GetParameters().Length <= 1);
                }
                methods[(type, name)] = m;
            }
            return m;
        }

        // Calls it as the engine does: an exception is logged and the frame goes on.
        internal static object Call(MonoBehaviour target, string name, object value)
        {
            MethodInfo m = Method(target.GetType(), name);
            try
            {
                return m?.Invoke(target, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        internal static void DestroyNow(Object o)
        {
            // A Transform is skipped silently, where Unity logs an error refusing to destroy it.
            if (o.destroyed || o is Transform)
            {
                return;
            }
            if (o is GameObject g)
            {
                Component[] all = g.GetComponentsInChildren<Component>(true);
                foreach (Component c in all)
                {
                    Disable(c);
                }
                foreach (Component c in all)
                {
                    Kill(c);
                }
                foreach (Component c in all)
                {
                    c.gameObject.destroyed = true;
                }
                g.transform.parentTransform?.children.Remove(g.transform);
            }
            else if (o is Component c)
            {
                Disable(c);
                Kill(c);
                c.gameObject.components.Remove(c);
            }
            else
            {
                o.destroyed = true;
            }
        }

        static void Disable(Component c)
        {
            if (c is MonoBehaviour m && m.live)
            {
                m.live = false;
                m.Call("OnDisable");
            }
        }

        static void Kill(Component c)
        {
            if (c is MonoBehaviour m)
            {
                if (m.awoken)
                {
                    m.Call("OnDestroy");
                }
                m.StopAllCoroutines();
                m.CancelInvoke();
            }
            c.destroyed = true;
        }
    }
}
