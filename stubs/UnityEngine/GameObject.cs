// Stand-in for the Unity engine's GameObject, Component and Behaviour: component lists, active flags,
// tags and layers, GetComponent(s) searches, SendMessage by name and the GameObject.Find helpers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// This stub has only RequireReceiver, so every SendMessage call logs an error when no
    /// component answers. Unity also offers DontRequireReceiver, which stays silent.
    /// </summary>
    public enum SendMessageOptions { RequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool activeSelfF = true, prefab, keep;
        /// <summary>
        /// This stub accepts any string. Unity throws when you assign a tag that is not defined in
        /// its tag list, so a misspelled tag passes silently here.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) { this.name = name; transform = new Transform(); Attach(transform); Engine.objects.Add(this); }
        public GameObject(string name, params Type[] components) : this(name) { foreach (var t in components) AddComponent(t); }

        public bool activeSelf => activeSelfF;
        public bool activeInHierarchy => !destroyed && activeSelfF && !prefab && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy);
        public void SetActive(bool value)
        {
            if (activeSelfF == value) return;
            activeSelfF = value;
            Engine.Refresh(this);
        }

        internal void Attach(Component c) { c.go = this; comps.Add(c); }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type t)
        {
            var c = Engine.NewComponent(t);
            Attach(c);
            if (c is MonoBehaviour mb) { Engine.behaviours.Add(mb); Engine.UpdateRunning(mb); }
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type t) => comps.FirstOrDefault(c => !c.destroyed && t.IsInstanceOfType(c));
        public Component GetComponent(string type) => comps.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type);
        public T[] GetComponents<T>() => comps.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();

        internal IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeSelfF) yield break;
            yield return this;
            foreach (var ch in transform.children.ToList())
                foreach (var g in ch.gameObject.Tree(includeInactive)) yield return g;
        }
        internal IEnumerable<Component> InChildren(Type t, bool inc) => Tree(inc).SelectMany(g => g.comps).Where(c => !c.destroyed && t.IsInstanceOfType(c));
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => InChildren(typeof(T), includeInactive).Cast<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => InChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        public Component[] GetComponentsInChildren(Type t, bool includeInactive = false) => InChildren(t, includeInactive).ToArray();
        internal IEnumerable<Component> InParent(Type t)
        {
            for (var tr = transform; tr != null; tr = tr.parentT)
                foreach (var c in tr.gameObject.comps) if (!c.destroyed && t.IsInstanceOfType(c)) yield return c;
        }
        public T GetComponentInParent<T>() => InParent(typeof(T)).Cast<T>().FirstOrDefault();

        public void SendMessage(string method) => SendMessage(method, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string method, object value, SendMessageOptions options)
        {
            bool any = false;
            foreach (var c in comps.OfType<MonoBehaviour>().ToList())
                if (!c.destroyed && Engine.Call(c, method, value)) any = true;
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + method + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                var parts = name.TrimStart('/').Split('/', 2);
                foreach (var g in Engine.Live()) if (g.transform.parentT == null && g.name == parts[0] && g.activeInHierarchy)
                    { var t = g.transform.Find(parts[1]); if (t != null && t.gameObject.activeInHierarchy) return t.gameObject; }
                return null;
            }
            return Engine.Live().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
        /// <summary>
        /// In this stub, a tag that is not defined gives null here and an empty array from the
        /// finder below. Unity throws for an undefined tag in both finders.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Live().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public override string name { get => go?.name; set { if (go != null) go.name = value; } }
        public string tag { get => go.tag; set => go.tag = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type t) => go.GetComponent(t);
        public Component GetComponent(string t) => go.GetComponent(t);
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
        public Component[] GetComponentsInChildren(Type t, bool includeInactive = false) => go.GetComponentsInChildren(t, includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public void SendMessage(string method) => go.SendMessage(method);
    }

    public class Behaviour : Component
    {
        internal bool enabledF = true;
        public bool enabled
        {
            get => enabledF;
            set { if (enabledF == value) return; enabledF = value; if (this is MonoBehaviour mb) Engine.UpdateRunning(mb); }
        }
    }
}
