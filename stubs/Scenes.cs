// Stand-in for the Unity engine: scenes, registered by the host with the code that builds them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation
    {
        internal string scene;
        internal SceneManagement.LoadSceneMode mode;
        internal int requestedFrame;
        bool allow = true;
        /// <summary>
        /// The stub stores priority but never reads it, so pending loads always activate in list
        /// order, whereas Unity uses it to order asynchronous operations.
        /// </summary>
        public int priority { get; set; }
        public bool isDone { get; internal set; }

        public bool allowSceneActivation
        {
            get { return allow; }
            set { if (value && !allow) requestedFrame = Engine.frameCount; allow = value; }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    /// <summary>
    /// Only a name is carried here, with no buildIndex, path or isLoaded as Unity's Scene has.
    /// </summary>
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<AsyncOperation> pending = new List<AsyncOperation>();
        static string active = "";

        /// <summary>Host control: names a scene and the code that builds it.</summary>
        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        internal static void Clear() { pending.Clear(); active = ""; }

        public static Scene GetActiveScene() { return new Scene { name = active }; }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (sceneName == null || !scenes.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            AsyncOperation op = new AsyncOperation { scene = sceneName, mode = mode };
            op.requestedFrame = Engine.frameCount;
            pending.Add(op);
            return op;
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            LoadSceneAsync(sceneName, mode);
        }

        /// <summary>Host control: loads a scene at once (the first scene of a run).</summary>
        public static void Load(string sceneName)
        {
            Activate(new AsyncOperation { scene = sceneName, mode = LoadSceneMode.Single });
        }

        internal static void ActivateDue()
        {
            foreach (AsyncOperation op in pending.ToList())
                if (op.allowSceneActivation && op.requestedFrame < Engine.frameCount && pending.Contains(op))
                {
                    pending.Remove(op);
                    Activate(op);
                }
        }

        static void Activate(AsyncOperation op)
        {
            if (op.mode == LoadSceneMode.Single)
            {
                foreach (GameObject o in Engine.objects.Where(o => o.transform.parent == null).ToList()) Object.Destroy(o);
                Engine.DestroyDue();
                active = op.scene;
            }
            op.isDone = true;
            Engine.Build(scenes[op.scene]);
        }
    }
}
