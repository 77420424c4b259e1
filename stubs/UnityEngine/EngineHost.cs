// Stand-in for the part of the Unity engine that the editor and the device do: the host's handle on the
// engine stand-in (data folder, scenes, frames, input, blank placeholder prefabs, what is on screen).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        static string dataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-data");
        public static string DataPath { get => dataPath; set { dataPath = value; Random.Reset(); } }
        public static GameObject PointerTarget { get; set; }
        // Where more than one finger is down: the object under the touch at each screen point.
        public static readonly System.Collections.Generic.Dictionary<Vector2, GameObject> PointerTargets = new System.Collections.Generic.Dictionary<Vector2, GameObject>();
        // Exceptions thrown by the game's callbacks in the loop (logged and survived, as the engine does).
        public static IReadOnlyList<Exception> Errors => Engine.errors;

        public static void RegisterScene(string name, Action build)
        {
            SceneManager.scenes[name] = build;
            if (!SceneManager.order.Contains(name)) SceneManager.order.Add(name);
        }
        public static void LoadFirstScene(string name) => SceneManager.LoadScene(name);
        public static void Frame() => Engine.Frame();

        public static void Touch(TouchPhase phase, Vector2 pos) => Input.AddTouch(phase, pos);
        public static void Key(KeyCode k) => Input.PressKey(k);

        public static IEnumerable<GameObject> AllObjects() => Engine.Live();
        public static GameObject FindActive(string name) => Engine.Live().FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public static string Path(GameObject g) => g.transform.parentT == null ? g.name : Path(g.transform.parentT.gameObject) + "/" + g.name;
        // The renderer's stand-in: every active text, one per line, "path = text"; a drawn sprite or mesh
        // without text, "path @ (x, y, z)" where it is drawn.
        public static string Screen()
        {
            var b = new StringBuilder();
            foreach (var g in Engine.Live().Where(g => g.activeInHierarchy))
            {
                var r = g.GetComponent<Renderer>();
                if (r != null && !r.enabled) continue;
                int length = b.Length;
                foreach (var c in g.comps)
                {
                    string t = c is TextMesh tm ? tm.text : c is UI.Text ut && ut.enabled ? ut.text : null;
                    if (t != null) b.Append(Path(g)).Append(" = ").Append(t.Replace("\n", "\\n")).Append('\n');
                }
                if (b.Length == length && (r is SpriteRenderer || r is MeshRenderer)) b.Append(Path(g)).Append(" @ ").Append(Where(g.transform.position)).Append('\n');
            }
            return b.ToString();
        }

        static string Where(Vector3 p) => $"({p.x:F2}, {p.y:F2}, {p.z:F2})";

        static readonly Dictionary<string, Type> behaviourTypes = new Dictionary<string, Type>();
        static Type BehaviourType(string name)
        {
            if (behaviourTypes.TryGetValue(name, out var t)) return t;
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] ts;
                try { ts = a.GetTypes(); } catch (ReflectionTypeLoadException e) { ts = e.Types.Where(x => x != null).ToArray(); }
                t = ts.FirstOrDefault(x => x.Name == name && !x.IsAbstract && typeof(MonoBehaviour).IsAssignableFrom(x));
                if (t != null) break;
            }
            return behaviourTypes[name] = t;
        }

        // A blank placeholder prefab (not in any scene; Instantiate makes live copies).
        public static GameObject MakePrefab(string name)
        {
            var g = new GameObject(name) { prefab = true };
            var t = BehaviourType(name);
            if (t != null) Fill(g.AddComponent(t), 0);
            return g;
        }
        // Unset serialized fields: a blank child for GameObject/Component fields (its own fields filled one level
        // further), empty strings, arrays and lists, new [Serializable] values, as the editor's data would give.
        static void Fill(Component c, int depth)
        {
            for (var t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Clone.Serialized(f)) continue;
                    var v = f.GetValue(c);
                    var ft = f.FieldType;
                    if (v is Object o ? o : v != null) continue;
                    if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
                    {
                        if (depth > 1 || ft.IsAbstract && ft != typeof(Component)) continue;
                        var child = new GameObject(f.Name);
                        child.transform.SetParent(c.transform, false);
                        if (ft == typeof(GameObject)) v = child;
                        else if (ft == typeof(Transform) || ft == typeof(Component)) v = child.transform;
                        else { var nc = child.AddComponent(ft); if (nc is MonoBehaviour) Fill(nc, depth + 1); v = nc; }
                    }
                    else if (ft == typeof(string)) v = "";
                    else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
                    else if (ft.IsClass && !ft.IsAbstract && ft.IsDefined(typeof(SerializableAttribute)) && !typeof(Object).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null) v = Activator.CreateInstance(ft);
                    else continue;
                    f.SetValue(c, v);
                }
        }

        // Tests: destroy everything and forget scenes, time, input, prefs in memory (the file stays).
        public static void Reset()
        {
            Engine.Reset();
            SceneManager.Reset();
            PlayerPrefs.Reset();
            Resources.Reset();
            Networking.NetworkTransport.Reset();
            AndroidJavaObject.Calls.Clear();
            Social.Active = null;
            PointerTarget = null;
            PointerTargets.Clear();
        }
    }
}
