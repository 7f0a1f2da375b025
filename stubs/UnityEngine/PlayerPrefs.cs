// Stand-in for the Unity engine, not Unity: PlayerPrefs kept in a text file, one "key=value" a line, so they last from one launch to the next.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // Где лежит файл: настройка хоста (тесты указывают свой файл)
        public static string path = "PlayerPrefs.txt";
        static Dictionary<string, int> values;
        static string loadedPath;

        static Dictionary<string, int> Values()
        {
            if (values == null || loadedPath != path)
            {
                values = new Dictionary<string, int>();
                loadedPath = path;
                if (File.Exists(path))
                {
                    foreach (string line in File.ReadAllLines(path))
                    {
                        string[] pair = line.Split('=');
                        values[pair[0]] = int.Parse(pair[1]);
                    }
                }
            }
            return values;
        }

        internal static void Reload()
        {
            values = null;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values().TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values()[key] = value;
        }

        public static void DeleteKey(string key)
        {
            Values().Remove(key);
        }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in Values()) lines.Add(pair.Key + "=" + pair.Value);
            File.WriteAllLines(path, lines);
        }
    }
}
