// The start of the game: does Unity's part. Boot names the data folder, registers the scene table,
// hands the placeholders to PrefabsList, loads the first scene; Run executes one typed command
// (the user's touches, keys and physics events handed to the engine stand-in) and returns its output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Host
{
    public static class Boot
    {
        public const string DefaultConfigUrl = "http://127.0.0.1:8642/";
        public const string Help = "commands: frames N | tap NAME [N] | hold NAME [N] | release | drag NAME DX DY | key KEY | trigger NAME OTHER | collide NAME OTHER | screen | quit";

        static readonly Vector2 Pointer = new Vector2(400, 240);
        static readonly List<GameObject> _held = new List<GameObject>();

        /// <summary>Starts the game as the player's phone would: data folder, scenes, prefabs, first scene.</summary>
        public static void Start(string dataDir, string configUrl)
        {
            Directory.CreateDirectory(dataDir);
            EngineHost.DataPath = dataDir;
            _held.Clear();
            Scenes.ConfigUrl = configUrl;
            Scenes.Register();
            EngineHost.LoadFirstScene(Scenes.First);
            // Nothing in the game starts the properties fetch: the start does, once the first scene stands.
            Object.FindObjectOfType<BxServerStandalone>().Initialize();
        }

        /// <summary>Executes one typed command; returns what it prints (empty for most).</summary>
        public static string Run(string command)
        {
            string[] w = command.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) return "";
            try
            {
                switch (w[0])
                {
                    case "frames" when w.Length == 2 && int.TryParse(w[1], out int n):
                        for (int i = 0; i < n; i++) Frame();
                        return "";
                    case "tap" when w.Length == 2 || w.Length == 3:
                        return Tap(Find(w));
                    case "hold" when w.Length == 2 || w.Length == 3:
                        return Hold(Find(w));
                    case "drag" when w.Length == 4 && float.TryParse(w[2], out float dx) && float.TryParse(w[3], out float dy):
                        return Drag(EngineHost.FindActive(w[1]), new Vector2(dx, dy));
                    case "release" when w.Length == 1:
                        return Release();
                    case "key" when w.Length == 2 && Enum.TryParse(w[1], out KeyCode k):
                        // Down for one frame, up in the next (GetKeyDown, then GetKeyUp).
                        EngineHost.Key(k);
                        Frame();
                        Frame();
                        return "";
                    case "trigger" when w.Length == 3:
                        return Meet(w[1], w[2], "OnTriggerEnter", false);
                    case "collide" when w.Length == 3:
                        return Meet(w[1], w[2], "OnCollisionEnter", true);
                    case "screen" when w.Length == 1:
                        return EngineHost.Screen().TrimEnd('\n');
                    case "quit":
                        return "";
                }
            }
            catch (Exception e)
            {
                return "error: " + e;
            }
            return Help;
        }

        // One frame; a held touch stays down across it.
        static void Frame()
        {
            for (int i = 0; i < _held.Count; i++) EngineHost.Touch(TouchPhase.Stationary, HeldAt(i));
            EngineHost.Frame();
        }

        static Vector2 HeldAt(int i) => new Vector2(100 + 120 * i, 60);

        // NAME, or NAME N: the N-th (from 1) active object of that name, for screens that list copies.
        static GameObject Find(string[] w)
        {
            int n = 1;
            if (w.Length == 3 && !int.TryParse(w[2], out n)) return null;
            return EngineHost.AllObjects().Where(g => g.name == w[1] && g.activeInHierarchy).Skip(n - 1).FirstOrDefault();
        }

        static string Tap(GameObject go)
        {
            if (go == null) return "no such active object";
            EngineHost.PointerTarget = go;
            EngineHost.Touch(TouchPhase.Began, Pointer);
            EngineHost.Frame();
            EngineHost.PointerTarget = go;
            EngineHost.Touch(TouchPhase.Ended, Pointer);
            EngineHost.Frame();
            EngineHost.PointerTarget = null;
            return "";
        }

        static string Hold(GameObject go)
        {
            if (go == null) return "no such active object";
            // Each held object is a finger of its own: the pedal and the wheel can be down together.
            Vector2 at = HeldAt(_held.Count);
            _held.Add(go);
            EngineHost.PointerTargets[at] = go;
            for (int i = 0; i < _held.Count - 1; i++) EngineHost.Touch(TouchPhase.Stationary, HeldAt(i));
            EngineHost.Touch(TouchPhase.Began, at);
            EngineHost.Frame();
            return "";
        }

        // A finger put down on the object, moved by so many pixels, then lifted.
        static string Drag(GameObject go, Vector2 by)
        {
            if (go == null) return "no such active object";
            EngineHost.PointerTarget = go;
            EngineHost.Touch(TouchPhase.Began, Pointer);
            EngineHost.Frame();
            EngineHost.Touch(TouchPhase.Moved, Pointer + by);
            EngineHost.Frame();
            EngineHost.Touch(TouchPhase.Ended, Pointer + by);
            EngineHost.Frame();
            EngineHost.PointerTarget = null;
            return "";
        }

        static string Release()
        {
            if (_held.Count == 0) return "nothing held";
            for (int i = 0; i < _held.Count; i++) EngineHost.Touch(TouchPhase.Ended, HeldAt(i));
            _held.Clear();
            EngineHost.Frame();
            EngineHost.PointerTargets.Clear();
            return "";
        }

        // The physics event when two objects meet: each side's components hear of the other's collider.
        static string Meet(string name, string other, string message, bool collision)
        {
            GameObject a = EngineHost.FindActive(name), b = EngineHost.FindActive(other);
            if (a == null || b == null) return "no active object " + (a == null ? name : other);
            Deliver(a, message, collision ? (object)Hit(a, b) : ColliderOf(b));
            Deliver(b, message, collision ? (object)Hit(b, a) : ColliderOf(a));
            EngineHost.Frame();
            return "";
        }

        // A physics event needs a collider on both sides: an object without one gets one, as the editor would give it.
        static Collider ColliderOf(GameObject go)
        {
            return go.GetComponent<Collider>() ?? go.AddComponent<BoxCollider>();
        }

        // What `me` learns when `other` hits it: the other's collider, a contact between them and
        // the speed of one against the other.
        static Collision Hit(GameObject me, GameObject other)
        {
            Vector3 normal = me.transform.position - other.transform.position;
            normal.y = 0;
            normal = normal == Vector3.zero ? Vector3.forward : normal.normalized;
            Rigidbody ra = me.GetComponentInParent<Rigidbody>(), rb = other.GetComponentInParent<Rigidbody>();
            return new Collision
            {
                collider = ColliderOf(other),
                contacts = new[] { new ContactPoint { point = (me.transform.position + other.transform.position) * 0.5f, normal = normal } },
                relativeVelocity = (rb != null ? rb.velocity : Vector3.zero) - (ra != null ? ra.velocity : Vector3.zero),
            };
        }

        static void Deliver(GameObject go, string message, object arg)
        {
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>().ToList())
            {
                MethodInfo m = mb.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (m == null) continue;
                m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
        }
    }
}
