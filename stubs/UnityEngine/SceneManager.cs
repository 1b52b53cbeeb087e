// Stand-in for the Unity engine: SceneManager. A scene is what the host registered under its name
// (Host.RegisterScene); loading one destroys every object not kept by DontDestroyOnLoad, then builds it.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // takes effect at the end of the current frame (at once when called outside a frame)
        public static void LoadScene(string sceneName)
        {
            if (Engine.inFrame) Scenes.Request(sceneName, null);
            else Scenes.LoadNow(sceneName);
        }

        // progress rises to 0.9; the scene is loaded on the frame after activation is allowed
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return Scenes.LoadAsync(sceneName);
        }
    }
}

namespace UnityEngine
{
    internal static class Scenes
    {
        internal static readonly Dictionary<string, Action> registry = new Dictionary<string, Action>();
        internal static string current = "";
        static string pendingName;
        static AsyncOperation pendingOp;
        static readonly List<AsyncOperation> loading = new List<AsyncOperation>();

        internal static void Request(string name, AsyncOperation op)
        {
            pendingName = name;
            pendingOp = op;
        }

        internal static AsyncOperation LoadAsync(string name)
        {
            AsyncOperation op = new AsyncOperation { scene = name };
            loading.Add(op);
            return op;
        }

        // at the end of each frame: async loads move on
        internal static void StepAsync()
        {
            foreach (AsyncOperation op in loading.ToArray())
            {
                if (op.progress < 0.9f) op.progress = Math.Min(0.9f, op.progress + 0.45f);
                if (op.progress < 0.9f || !op.allowSceneActivation) continue;
                if (op.activateFrame < 0) op.activateFrame = Time.frameCount + 1;
                else if (Time.frameCount >= op.activateFrame)
                {
                    loading.Remove(op);
                    Request(op.scene, op);
                }
            }
        }

        internal static void RunPending()
        {
            if (pendingName == null) return;
            string name = pendingName;
            AsyncOperation op = pendingOp;
            pendingName = null;
            pendingOp = null;
            LoadNow(name);
            if (op != null)
            {
                op.progress = 1f;
                op.isDone = true;
            }
        }

        internal static void LoadNow(string name)
        {
            Engine.DestroyAll(false);
            current = name;
            Action build;
            if (!registry.TryGetValue(name, out build) || build == null)
            {
                Debug.Log("Scene '" + name + "' has no contents here: loaded empty");
                return;
            }
            bool outer = Engine.inFrame;
            Engine.inFrame = true;   // a load asked for while building waits for the frame's end
            try { build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { Engine.inFrame = outer; }
        }

        internal static void Clear()
        {
            current = "";
            pendingName = null;
            pendingOp = null;
            loading.Clear();
        }
    }
}
