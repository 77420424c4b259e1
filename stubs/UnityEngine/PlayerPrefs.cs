// Stand-in for the Unity engine's PlayerPrefs: a real key/value store kept in DataPath/prefs.txt.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> store;
        static string loadedFrom;

        /// <summary>
        /// Values live in prefs.txt under EngineHost.DataPath here, whereas Unity keeps them in a
        /// platform store, such as the registry on Windows.
        /// </summary>
        static string FilePath => Path.Combine(EngineHost.DataPath, "prefs.txt");
        static Dictionary<string, object> S
        {
            get
            {
                if (store != null && loadedFrom == FilePath) return store;
                store = new Dictionary<string, object>();
                loadedFrom = FilePath;
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        // line: type TAB escaped-key TAB escaped-value (i = int, f = float, s = string)
                        var p = line.Split('\t');
                        if (p.Length != 3) continue;
                        string k = Unescape(p[1]), v = Unescape(p[2]);
                        store[k] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                    }
                return store;
            }
        }
        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
                char c = s[++i];
                b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return b.ToString();
        }

        static bool dirty;
        static void Set(string key, object v) { S[key] = v; dirty = true; }
        public static void SetInt(string key, int v) => Set(key, v);
        public static void SetFloat(string key, float v) => Set(key, v);
        public static void SetString(string key, string v) => Set(key, v ?? "");
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int def) => S.TryGetValue(key, out var v) && v is int i ? i : def;
        public static float GetFloat(string key, float def) => S.TryGetValue(key, out var v) && v is float f ? f : def;
        public static string GetString(string key, string def) => S.TryGetValue(key, out var v) && v is string s ? s : def;
        public static bool HasKey(string key) => S.ContainsKey(key);
        public static void DeleteKey(string key) => dirty |= S.Remove(key);
        public static void DeleteAll() { S.Clear(); dirty = true; }
        // The engine also saves at the end of each frame where something changed.
        internal static void SaveIfChanged() { if (dirty) Save(); }
        public static void Save()
        {
            Directory.CreateDirectory(EngineHost.DataPath);
            var b = new StringBuilder();
            foreach (var kv in S)
            {
                string t = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                b.Append(t).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
            }
            File.WriteAllText(FilePath, b.ToString());
            dirty = false;
        }
        // Forget what is in memory (the file stays); the next access reads the file again.
        internal static void Reset() { store = null; loadedFrom = null; dirty = false; }
    }
}
