// Stand-in for Unity's PlayerPrefs (UnityEngine): typed keys kept in a text file, written on every
// change and on Save, so a later run reads them. The file is the one named by the environment
// variable UNITY_PLAYERPREFS, else PlayerPrefs.txt in the working folder. One key a line:
// type (i, f, s), tab, key, tab, value; backslash, tab and line breaks escaped.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, KeyValuePair<char, string>> _keys;

        static string FilePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
                return string.IsNullOrEmpty(path) ? "PlayerPrefs.txt" : path;
            }
        }

        static Dictionary<string, KeyValuePair<char, string>> Keys
        {
            get
            {
                if (_keys == null)
                    Load();
                return _keys;
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            KeyValuePair<char, string> v;
            if (Keys.TryGetValue(key, out v) && v.Key == 'i')
                return int.Parse(v.Value, CultureInfo.InvariantCulture);
            return defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            KeyValuePair<char, string> v;
            if (Keys.TryGetValue(key, out v) && v.Key == 'f')
                return float.Parse(v.Value, CultureInfo.InvariantCulture);
            return defaultValue;
        }

        public static string GetString(string key, string defaultValue)
        {
            KeyValuePair<char, string> v;
            if (Keys.TryGetValue(key, out v) && v.Key == 's')
                return v.Value;
            return defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture));
        }

        public static void SetString(string key, string value)
        {
            Set(key, 's', value ?? "");
        }

        public static bool HasKey(string key)
        {
            return Keys.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (Keys.Remove(key))
                Write();
        }

        public static void DeleteAll()
        {
            Keys.Clear();
            Write();
        }

        public static void Save()
        {
            Write();
        }

        static void Set(string key, char type, string value)
        {
            Keys[key] = new KeyValuePair<char, string>(type, value);
            Write();
        }

        // Forget the cache so the next access reads the file again (EngineHost.Reset).
        internal static void Forget()
        {
            _keys = null;
        }

        static void Load()
        {
            _keys = new Dictionary<string, KeyValuePair<char, string>>();
            if (!File.Exists(FilePath))
                return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3 || parts[0].Length != 1)
                    continue;
                _keys[Unescape(parts[1])] = new KeyValuePair<char, string>(parts[0][0], Unescape(parts[2]));
            }
        }

        static void Write()
        {
            var sb = new StringBuilder();
            foreach (var pair in Keys)
                sb.Append(pair.Value.Key).Append('\t').Append(Escape(pair.Key)).Append('\t')
                  .Append(Escape(pair.Value.Value)).Append('\n');
            File.WriteAllText(FilePath, sb.ToString());
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                }
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
