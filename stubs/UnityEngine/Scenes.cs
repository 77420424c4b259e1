// Stand-in for the Unity engine's scene loading (UnityEngine.SceneManagement): a scene is a build action the
// host registers; loading destroys what DontDestroyOnLoad did not keep, then builds the scene's root objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        internal void Done() => isDone = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<string> order = new List<string>();
        static readonly List<(string name, AsyncOperation op)> pending = new List<(string, AsyncOperation)>();
        static Scene active;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;
        public static void LoadScene(string name) => LoadScene(name, LoadSceneMode.Single);
        public static void LoadScene(string name, LoadSceneMode mode)
        {
            // Outside a frame and any other load, this builds the scene before returning; Unity
            // finishes LoadScene in the next frame.
            if (Engine.inFrame || busy) pending.Add((name, null));
            else Load(name);
        }
        public static AsyncOperation LoadSceneAsync(string name) => LoadSceneAsync(name, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            // An unregistered name still gives an operation, which is marked done after the error
            // is logged; Unity returns null for such a name.
            pending.Add((name, op));
            return op;
        }

        // End of frame: the scene loads asked for during it.
        internal static void RunPending()
        {
            foreach (var p in pending.ToList())
            {
                pending.Remove(p);
                Load(p.name);
                p.op?.Done();
            }
        }

        static bool busy;
        internal static void Load(string name)
        {
            busy = true;
            try { LoadNow(name); } finally { busy = false; }
        }
        static void LoadNow(string name)
        {
            if (!scenes.TryGetValue(name, out var build)) { Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not registered."); return; }
            foreach (var g in Engine.Live().Where(g => g.transform.parentT == null && !g.keep && !g.prefab).ToList()) Engine.DestroyNow(g);
            Engine.destroyQueue.RemoveAll(d => d.o.destroyed);
            active = new Scene { name = name };
            var before = new HashSet<GameObject>(Engine.Live());
            Engine.loading = true;
            try { build(); }
            finally { Engine.loading = false; }
            foreach (var g in Engine.Live().Where(g => !before.Contains(g) && g.transform.parentT == null).ToList()) Engine.Refresh(g);
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }
        internal static void Reset() { scenes.Clear(); order.Clear(); pending.Clear(); active = default; sceneLoaded = null; }
    }
}
