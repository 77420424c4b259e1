// Stand-in for the Unity engine's Application, Debug (writes to standard output), Resources (blank placeholders)
// and WWW (no network: a request is done at once, without error, with a blank texture).
using System;
using System.Collections.Generic;

namespace UnityEngine
{

    public static class Application
    {
        public static string dataPath => EngineHost.DataPath;
        public static int targetFrameRate { get; set; } = -1;
        public static void Quit() => Debug.Log("Application.Quit");
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL " + url);
    }

    public static class Debug
    {
        public static bool isDebugBuild => false;
        public static void Log(object m) => Console.WriteLine(m);
        public static void LogError(object m) => Console.WriteLine("Error: " + m);
        public static void LogException(Exception e) => Console.WriteLine("Exception: " + e);
        public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
        public static void DrawRay(Vector3 a, Vector3 d, Color c) { }
    }

    // The art is not in the repo: Resources.Load gives a blank placeholder named after the path's last part.
    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();
        public static Object Load(string path) => Load(path, typeof(GameObject));
        public static Object Load(string path, Type t)
        {
            if (loaded.TryGetValue((path, t), out var o) && o) return o;
            string n = path.Substring(path.LastIndexOf('/') + 1);
            if (t == typeof(GameObject) || t == typeof(Object)) o = EngineHost.MakePrefab(n);
            else if (typeof(Component).IsAssignableFrom(t)) o = EngineHost.MakePrefab(n).GetComponent(t);
            else if (t == typeof(Texture2D)) o = new Texture2D(1, 1) { name = n };
            else if (t == typeof(Material)) o = new Material((Shader)null) { name = n };
            else { o = (Object)Activator.CreateInstance(t, true); o.name = n; }
            return loaded[(path, t)] = o;
        }
        internal static void Reset() => loaded.Clear();
    }

    // A request is done at once and answers without error.
    public class WWW : IDisposable
    {
        public WWW(string url) { this.url = url; }
        public string url { get; }
        public Texture2D texture => new Texture2D(8, 8) { name = url };
        public bool isDone => true;
        public string error => null;
        public void Dispose() { }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
}
