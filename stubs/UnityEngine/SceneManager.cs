// Stand-in for Unity's UnityEngine.SceneManagement (SceneManager, Scene, LoadSceneMode) and AsyncOperation: scenes are made by builders the host registers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal string scene;

        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<AsyncOperation> loading = new List<AsyncOperation>();
        static Scene active;

        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        // As in Unity, the scene is there from the next frame.
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            loading.Add(new AsyncOperation { scene = sceneName, progress = 0.9f });
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            AsyncOperation op = new AsyncOperation { scene = sceneName };
            loading.Add(op);
            return op;
        }

        // Once a frame: loading reaches 0.9 over three frames, then waits for allowSceneActivation.
        internal static void Advance()
        {
            foreach (AsyncOperation op in loading.ToArray())
            {
                if (op.progress < 0.9f)
                {
                    op.progress = Math.Min(0.9f, op.progress + 0.3f);
                }
                else if (op.allowSceneActivation)
                {
                    loading.Remove(op);
                    Load(op.scene);
                    op.progress = 1f;
                    op.isDone = true;
                }
            }
        }

        // Every object of the old scene goes (DontDestroyOnLoad ones stay), then the builder makes the
        // new one; its scripts wake once it is all built, as after a scene file is read.
        internal static void Load(string sceneName)
        {
            if (!builders.TryGetValue(sceneName, out Action build))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject g in Engine.objects.ToArray())
            {
                if (!g.destroyed && g.transform.parent == null && !g.keep)
                {
                    Engine.DestroyNow(g);
                }
            }
            active = new Scene { name = sceneName };
            Engine.suspended++;
            try
            {
                build();
            }
            finally
            {
                Engine.suspended--;
            }
            foreach (GameObject g in Engine.objects.ToArray())
            {
                if (!g.destroyed && g.transform.parent == null)
                {
                    Engine.Refresh(g);
                }
            }
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }
    }
}
