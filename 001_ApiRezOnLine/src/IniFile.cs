using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ApiRezOnLine
{
    /// <summary>
    /// An INI file of [section] key=value lines. A missing file, section or key gives the
    /// default; writing keeps the other lines. The path's backslashes become this system's
    /// directory separator.
    /// </summary>
    public class IniFile
    {
        string path;

        public IniFile(string path)
        {
            this.path = path.Replace('\\', Path.DirectorySeparatorChar);
        }

        public string ReadValue(string section, string key, string def)
        {
            List<string> lines = Lines();
            int i = Find(lines, section, key);
            return i < 0 ? def : lines[i].Substring(lines[i].IndexOf('=') + 1).Trim();
        }

        public int ReadValue(string section, string key, int def)
        {
            int value;
            return int.TryParse(ReadValue(section, key, ""), out value) ? value : def;
        }

        public void WriteValue(string section, string key, string value)
        {
            List<string> lines = Lines();
            int i = Find(lines, section, key);
            if (i >= 0)
                lines[i] = key + "=" + value;
            else
            {
                int s = lines.FindIndex(l => l.Trim().Equals("[" + section + "]", StringComparison.OrdinalIgnoreCase));
                if (s < 0)
                {
                    lines.Add("[" + section + "]");
                    s = lines.Count - 1;
                }
                lines.Insert(s + 1, key + "=" + value);
            }
            File.WriteAllLines(path, lines.ToArray(), Encoding.UTF8);
        }

        public void WriteValue(string section, string key, int value)
        {
            WriteValue(section, key, value.ToString());
        }

        List<string> Lines()
        {
            return File.Exists(path) ? new List<string>(File.ReadAllLines(path, Encoding.UTF8)) : new List<string>();
        }

        /// <summary>Index of the key's line inside the section, or -1.</summary>
        static int Find(List<string> lines, string section, string key)
        {
            bool inSection = false;
            for (int i = 0; i < lines.Count; i++)
            {
                string l = lines[i].Trim();
                if (l.StartsWith("["))
                    inSection = l.Equals("[" + section + "]", StringComparison.OrdinalIgnoreCase);
                else if (inSection && l.Contains("=") && l.Substring(0, l.IndexOf('=')).Trim().Equals(key, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }
    }
}
