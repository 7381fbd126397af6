// Stand-in for the Unity engine (not the real UnityEngine): PlayerPrefs as a key/value file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>A real key/value store kept in the file the host names (PlayerPrefs.FilePath); saved on every change.
    /// One entry a line: kind (s/i/f), tab, key, tab, value; backslash, tab and newlines are escaped.</summary>
    public sealed class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static readonly object sync = new object();

        /// <summary>Set by the host before first use; null keeps the prefs in memory only.</summary>
        public static string FilePath { get; set; }

        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static void SetInt(string key, int value) => Set(key, value);
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Get(key) is string s ? s : defaultValue;
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Get(key) is int i ? i : defaultValue;
        public static bool HasKey(string key) { lock (sync) return Load().ContainsKey(key); }

        public static void Save()
        {
            lock (sync)
            {
                if (FilePath == null || values == null) return;
                var sb = new StringBuilder();
                foreach (var kv in values)
                {
                    string kind = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                    string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                    sb.Append(kind).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
                }
                string dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
                if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
                File.WriteAllText(FilePath, sb.ToString(), new UTF8Encoding(false));
            }
        }

        /// <summary>
        /// Every Set rewrites the whole file through Save. Unity writes its prefs to disk only on
        /// Save or when the application quits.
        /// </summary>
        static void Set(string key, object value) { lock (sync) { Load()[key] = value; Save(); } }
        static object Get(string key) { lock (sync) return Load().TryGetValue(key, out var v) ? v : null; }

        static Dictionary<string, object> Load()
        {
            if (values != null) return values;
            values = new Dictionary<string, object>();
            if (FilePath == null || !File.Exists(FilePath)) return values;
            foreach (var line in File.ReadAllLines(FilePath, Encoding.UTF8))
            {
                var p = line.Split('\t');
                if (p.Length != 3) continue;
                string key = Unescape(p[1]), v = Unescape(p[2]);
                switch (p[0])
                {
                    case "i": if (int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i)) values[key] = i; break;
                    case "f": if (float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var f)) values[key] = f; break;
                    default: values[key] = v; break;
                }
            }
            return values;
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\r", "\\r").Replace("\n", "\\n");
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'r' ? '\r' : c == 'n' ? '\n' : c);
            }
            return sb.ToString();
        }

        /// <summary>Forget the loaded values; the next use reads FilePath again.</summary>
        internal static void ResetCache() { lock (sync) values = null; }
    }
}
