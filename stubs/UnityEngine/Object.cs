// Stand-in for the Unity engine's Object base: Unity's null test (a destroyed object equals null),
// Instantiate (copies a whole object tree, remapping references inside it), Destroy and the Find helpers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objName = "";
        public virtual string name { get => objName; set => objName = value; }
        /// <summary>
        /// The ID here is the runtime hash code, which two live objects can share, unlike Unity,
        /// where every object has its own instance ID.
        /// </summary>
        public int GetInstanceID() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object ob ? this == ob : o == null && destroyed;
        public override int GetHashCode() => GetInstanceID();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static void Destroy(Object o) => Destroy(o, 0f);
        public static void Destroy(Object o, float t) { if (!IsNull(o)) Engine.destroyQueue.Add((o, Time.time + t)); }
        public static void DestroyImmediate(Object o) => Engine.DestroyNow(o);
        public static void DontDestroyOnLoad(Object o)
        {
            var go = o as GameObject ?? (o as Component)?.gameObject;
            // A child, or a component on a child, marks its whole root tree to be kept here,
            // unlike Unity, which applies DontDestroyOnLoad only to root objects and warns
            // otherwise.
            if (go != null) go.transform.root.gameObject.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type t) => Engine.FindObjects(t).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.FindObjects(typeof(T)).Cast<T>().ToArray();
        // An array of the asked type, as the engine's is (callers cast it to T[]).
        public static Object[] FindObjectsOfType(Type t) { Object[] a = Engine.FindObjects(t).ToArray(); Object[] r = (Object[])Array.CreateInstance(t, a.Length); a.CopyTo(r, 0); return r; }

        public static T Instantiate<T>(T original) where T : Object => (T)Clone.Copy(original, null, null, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone.Copy(original, null, null, parent, false);
        public static T Instantiate<T>(T original, Vector3 pos, Quaternion rot) where T : Object => (T)Clone.Copy(original, pos, rot, null, true);
        public static Object Instantiate(Object original) => Clone.Copy(original, null, null, null, false);
    }


    // Instantiate: copies a GameObject tree the way Unity's serializer does: serialized fields of the
    // game's components, every field of the engine's own holders; references to objects of the copied
    // tree point at the copies; arrays, lists and [Serializable] classes are copied deeply.
    static class Clone
    {
        internal static Object Copy(Object original, Vector3? pos, Quaternion? rot, Transform parent, bool worldStays)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                // Objects that are neither GameObjects nor components get a shallow copy here, so
                // any arrays or lists they hold stay shared with the original, unlike Unity, which
                // copies their serialized data.
                var o = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                o.name = original.name + "(Clone)";
                return o;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            bool wasLoading = Engine.loading;
            Engine.loading = true; // no callbacks until the whole tree is made
            GameObject root;
            try
            {
                root = MakeTree(src, map);
                foreach (var kv in map.ToList())
                    if (kv.Key is Component c && !(c is Transform)) CopyFields(c, (Component)kv.Value, c.GetType(), map);
                root.name = src.name + "(Clone)";
                if (parent != null) root.transform.SetParent(parent, worldStays);
                if (pos.HasValue) { root.transform.position = pos.Value; root.transform.rotation = rot.Value; }
            }
            finally { Engine.loading = wasLoading; }
            if (!wasLoading) Engine.Refresh(root);
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject MakeTree(GameObject s, Dictionary<object, object> map)
        {
            var d = new GameObject(s.name) { tag = s.tag, layer = s.layer };
            d.activeSelfF = s.activeSelfF;
            map[s] = d; map[s.transform] = d.transform;
            var st = s.transform; var dt = d.transform;
            dt.lp = st.lp; dt.lr = st.lr; dt.ls = st.ls;
            foreach (var c in s.comps)
            {
                if (c is Transform) continue;
                var nc = Engine.NewComponent(c.GetType());
                map[c] = nc;
                d.Attach(nc);
                if (nc is MonoBehaviour m) Engine.behaviours.Add(m);
                if (c is Behaviour b) ((Behaviour)nc).enabledF = b.enabledF;
            }
            foreach (var ch in st.children.ToList())
            {
                var nch = MakeTree(ch.gameObject, map);
                nch.transform.parentT = dt; dt.children.Add(nch.transform);
            }
            return d;
        }

        static readonly HashSet<Type> Bookkeeping = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(GameObject) };

        static void CopyFields(object s, object d, Type t, Dictionary<object, object> map)
        {
            for (; t != null && t != typeof(object) && !Bookkeeping.Contains(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool engine = t.Assembly == typeof(Object).Assembly;
                    if (!engine && !Serialized(f)) continue;
                    f.SetValue(d, Value(f.GetValue(s), map, engine));
                }
        }

        internal static bool Serialized(FieldInfo f) =>
            !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute)) &&
            (f.IsPublic || f.IsDefined(typeof(SerializeField), true));

        static object Value(object v, Dictionary<object, object> map, bool shallow)
        {
            if (v == null) return null;
            if (map.TryGetValue(v, out var m)) return m;
            if (v is Object || v is string || v.GetType().IsValueType || shallow && !(v is Array)) return v;
            var t = v.GetType();
            if (v is Array a)
            {
                var na = (Array)a.Clone();
                if (!t.GetElementType().IsValueType || t.GetElementType().IsDefined(typeof(SerializableAttribute)))
                    for (int i = 0; i < na.Length; i++) na.SetValue(Value(a.GetValue(i), map, false), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) nl.Add(Value(e, map, false));
                return nl;
            }
            if (t.IsDefined(typeof(SerializableAttribute)) && t.IsClass && !t.IsGenericType && t.Namespace?.StartsWith("System") != true)
            {
                var n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
                map[v] = n;
                CopyFields(v, n, t, map);
                return n;
            }
            // A public field whose type Unity can't serialize, such as a Dictionary, is handed to
            // the copy by reference here, so both share it; Unity would leave that field at the
            // value the new component was constructed with.
            return v;
        }
    }
}
