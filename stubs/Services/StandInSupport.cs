// Shared plumbing of the service stand-ins (no vendor counterpart): a hidden object that delivers the services'
// callbacks on a later frame, as the real services answer asynchronously, and a small key=value file store under
// the data folder (EngineHost.DataPath) where the stand-ins keep what the game sends them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace ServicesStandIn
{
    internal class Deferred : MonoBehaviour
    {
        static Deferred runner;
        static readonly List<Action> queue = new List<Action>();

        // Runs the action during the next frame's Update.
        public static void Post(Action action)
        {
            if (runner == null)
            {
                // A destroyed runner means the engine was reset: whatever was queued before belongs to the old run.
                queue.Clear();
                var go = new GameObject("ServicesStandIn");
                DontDestroyOnLoad(go);
                runner = go.AddComponent<Deferred>();
            }
            queue.Add(action);
        }

        void Update()
        {
            var now = queue.ToArray();
            queue.Clear();
            foreach (var a in now) a();
        }
    }

    // A file DataPath/<relativePath> of "key=value" lines, read and written whole on each call.
    internal class FileStore
    {
        readonly string relativePath;
        public FileStore(string relativePath) { this.relativePath = relativePath; }
        string FilePath => Path.Combine(EngineHost.DataPath, relativePath);

        public Dictionary<string, string> Read()
        {
            var d = new Dictionary<string, string>();
            if (!File.Exists(FilePath)) return d;
            foreach (var line in File.ReadAllLines(FilePath))
            {
                int i = line.IndexOf('=');
                if (i > 0) d[line.Substring(0, i)] = line.Substring(i + 1);
            }
            return d;
        }

        public string Get(string key) => Read().TryGetValue(key, out var v) ? v : null;

        public void Set(string key, string value)
        {
            var d = Read();
            d[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            var lines = new List<string>();
            foreach (var kv in d) lines.Add(kv.Key + "=" + kv.Value);
            File.WriteAllLines(FilePath, lines);
        }

        public long GetLong(string key) => long.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : 0;
        public double GetDouble(string key) => double.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : 0;
        public void Set(string key, long value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public void Set(string key, double value) => Set(key, value.ToString("R", CultureInfo.InvariantCulture));
    }
}
