// Part of the plain stand-in for the Unity engine (no renderer, physics or sound): PlayerPrefs, kept in a file.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Kept in memory and in persistentDataPath/PlayerPrefs.txt, one "key TAB type TAB value" line a key (invariant
    /// culture; backslash, tab and line breaks escaped). Loaded on first use and on EngineHost.Reset; written (to the file
    /// they were loaded from) at the end of a frame in which something changed, by Save, by DeleteAll and by Reset.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string[]> values;
        static string file;
        static bool dirty;

        static Dictionary<string, string[]> Values
        {
            get
            {
                if (values == null)
                {
                    Reload();
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string text = Get(key, "int");
            return text == null ? defaultValue : int.Parse(text, CultureInfo.InvariantCulture);
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            string text = Get(key, "float");
            return text == null ? defaultValue : float.Parse(text, CultureInfo.InvariantCulture);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string text = Get(key, "string");
            return text == null ? defaultValue : text;
        }

        public static void SetInt(string key, int value) { Set(key, "int", value.ToString(CultureInfo.InvariantCulture)); }

        public static void SetFloat(string key, float value) { Set(key, "float", value.ToString(CultureInfo.InvariantCulture)); }

        public static void SetString(string key, string value) { Set(key, "string", value ?? string.Empty); }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
            {
                dirty = true;
            }
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, string[]> pair in Values)
            {
                text.Append(Escape(pair.Key)).Append('\t').Append(pair.Value[0]).Append('\t').Append(Escape(pair.Value[1])).Append('\n');
            }
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, text.ToString());
            dirty = false;
        }

        static string Get(string key, string type)
        {
            string[] entry;
            return Values.TryGetValue(key, out entry) && entry[0] == type ? entry[1] : null;
        }

        static void Set(string key, string type, string value)
        {
            string[] entry;
            if (Values.TryGetValue(key, out entry) && entry[0] == type && entry[1] == value)
            {
                return;
            }
            Values[key] = new[] { type, value };
            dirty = true;
        }

        internal static void Flush()
        {
            if (dirty)
            {
                Save();
            }
        }

        /// <summary>
        /// Saves what changed, then reads the file of the current persistentDataPath.
        /// </summary>
        internal static void Reload()
        {
            if (values != null)
            {
                Flush();
            }
            values = new Dictionary<string, string[]>();
            dirty = false;
            file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
            if (!File.Exists(file))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(file))
            {
                string[] parts = line.Split('\t');
                if (parts.Length == 3)
                {
                    values[Unescape(parts[0])] = new[] { parts[1], Unescape(parts[2]) };
                }
            }
        }

        static string Escape(string text)
        {
            return text.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string text)
        {
            StringBuilder result = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '\\' && i + 1 < text.Length)
                {
                    char next = text[++i];
                    result.Append(next == 't' ? '\t' : next == 'n' ? '\n' : next == 'r' ? '\r' : next);
                }
                else
                {
                    result.Append(c);
                }
            }
            return result.ToString();
        }
    }
}
