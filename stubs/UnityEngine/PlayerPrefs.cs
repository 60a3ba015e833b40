// Stand-in for Unity's PlayerPrefs: kept in the plain text file PlayerPrefs.txt under persistentDataPath,
// one "int key = value" or "string key = value" a line, written on Save and when the program quits.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        int space = line.IndexOf(' '), eq = line.IndexOf(" = ");
                        if (space < 0 || eq < space) continue;
                        string key = line.Substring(space + 1, eq - space - 1), value = line.Substring(eq + 3);
                        values[key] = line.StartsWith("int ") ? (object)int.Parse(value) : value;
                    }
                return values;
            }
        }

        /// <summary>
        /// Not part of Unity's PlayerPrefs: clearing the cache makes the next access reread
        /// PlayerPrefs.txt, so any value set since the last Save is lost, as it would be if the
        /// program had restarted.
        /// </summary>
        internal static void Reload() { values = null; }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void Save()
        {
            var lines = new List<string>();
            foreach (KeyValuePair<string, object> pair in Values)
                lines.Add((pair.Value is int ? "int " : "string ") + pair.Key + " = " + pair.Value);
            File.WriteAllLines(FilePath, lines);
        }
    }
}
