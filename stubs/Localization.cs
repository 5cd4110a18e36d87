// Stand-in for the localization library: looks texts up in the game's string table
// "Strings.txt" (one KEY=text per line, UTF-8) next to the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Opencoding.Shared.Loc
{
    public static class Localization
    {
        static Dictionary<string, string> table;

        /// <summary>The text stored under the key, or the key itself when there is none.</summary>
        public static string Localize(string key)
        {
            if (table == null) table = Load();
            string text;
            return key != null && table.TryGetValue(key, out text) ? text : key;
        }

        static Dictionary<string, string> Load()
        {
            var result = new Dictionary<string, string>();
            string path = Path.Combine(AppContext.BaseDirectory, "Strings.txt");
            if (!File.Exists(path)) return result;
            foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
            {
                int eq = line.IndexOf('=');
                if (eq > 0) result[line.Substring(0, eq).Trim()] = line.Substring(eq + 1);
            }
            return result;
        }
    }
}
