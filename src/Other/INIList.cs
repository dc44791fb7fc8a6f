/*
 * Stores an ordered list of key/value pairs as text and writes them out one "key=value" line each,
 * in UTF-8. Load reads such text back into a dictionary, so a key repeated in the file keeps only
 * its last value. Reading stops at the first line that has no '=', and anything after that line is
 * ignored.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
namespace Telnorel.Other
{
    class INIList
    {
        /// <summary>
        /// Kept as a list rather than a dictionary so Save writes entries in the order they were
        /// added, repeated keys included.
        /// </summary>
        private List<KeyValuePair<string, string>> values;
        public INIList()
        {
            values = new List<KeyValuePair<string, string>>();
        }
        public void Add(string key, object value)
        {
            // The value is turned into a string with the culture held in
            // LibraryCompiler.Form1.cul.
            values.Add(new KeyValuePair<string, string>(key, (string)Convert.ChangeType(value, typeof(string), LibraryCompiler.Form1.cul)));
        }
        public void Save(string file)
        {
            // The second argument, false, overwrites any existing file instead of appending to it.
            using (StreamWriter sw = new StreamWriter(file, false, Encoding.UTF8))
            {
                Save(sw);
            }
        }
        public void Save(StreamWriter sw)
        {
            foreach (KeyValuePair<string, string> kv in values)
            {
                sw.WriteLine(kv.Key + "=" + kv.Value);
            }
        }

        public static IDictionary<string, string> Load(string file)
        {
            using (StreamReader sr = new StreamReader(file, Encoding.UTF8))
            {
                return Load(sr);
            }
        }
        public static IDictionary<string, string> Load(StreamReader sr)
        {
            Dictionary<string, string> m = new Dictionary<string, string>();
            string line;
            while ((line = sr.ReadLine()) != null)
            {
                // Splits at the first '=', so a value may contain '=': "a=b=c" gives key "a" and
                // value "b=c".
                int i = line.IndexOf("=");
                if (i == -1)
                {
                    // A line with no '=', an empty line included, ends parsing.
                    break;
                }
                string k = line.Substring(0, i);
                string v = line.Substring(i + 1);
                m[k] = v;
            }
            return m;
        }
    }

}
