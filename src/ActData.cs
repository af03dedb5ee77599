using System.Collections.Generic;
using UnityEngine;

namespace Act
{
    /// <summary>
    /// The app settings, read from Resources/ActData: review address, toolbar offsets and the
    /// address that cleared stages are sent to.
    /// </summary>
    public static class ActData
    {
        static Dictionary<string, string> data;

        public static string GetString(string key)
        {
            data ??= ReadPairs("ActData");
            return data[key];
        }

        public static int GetInt(string key)
        {
            return int.Parse(GetString(key));
        }

        /// <summary>
        /// Reads a text resource of "key=value" lines, the form of the settings, hint and item files.
        /// </summary>
        public static Dictionary<string, string> ReadPairs(string path)
        {
            var pairs = new Dictionary<string, string>();
            foreach (var line in Resources.Load<TextAsset>(path).text.Split('\n'))
            {
                int split = line.IndexOf('=');
                if (split > 0)
                {
                    pairs[line.Substring(0, split)] = line.Substring(split + 1).TrimEnd('\r');
                }
            }
            return pairs;
        }
    }
}
