/*
 * Works on the file's lines with no caching: each read scans the whole file, and each write reads
 * it, edits the line list and rewrites it. Section and key names match case-insensitively after
 * trimming, and values are trimmed on read. The int overloads go through the string ones.
 */
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Settings file in INI form ([Section] and Key=Value lines), read and written in place.
/// A missing file, section or key gives the default; writing creates what is missing. The path's
/// backslashes become this system's directory separator.
/// </summary>
public class IniFile
{
    private readonly string path;

    public IniFile(string path)
    {
        this.path = path.Replace('\\', Path.DirectorySeparatorChar);
    }

    public string ReadValue(string section, string key, string def)
    {
        if (!File.Exists(path)) return def;
        string current = null;
        foreach (string raw in File.ReadAllLines(path))
        {
            string line = raw.Trim();
            // A bracketed line switches the current section; lines before the first header belong
            // to no section and never match.
            if (line.StartsWith("[") && line.EndsWith("]")) { current = line.Substring(1, line.Length - 2).Trim(); continue; }
            int eq = line.IndexOf('=');
            // eq > 0 skips lines without '=' or starting with it; the first match wins, so with "a
            // = 5" then "a=6" the result is 5.
            if (eq > 0 && string.Equals(current, section, StringComparison.OrdinalIgnoreCase)
                && string.Equals(line.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
                return line.Substring(eq + 1).Trim();
        }
        return def;
    }

    public int ReadValue(string section, string key, int def)
    {
        int value;
        // A missing key reads as "", which fails to parse and yields def.
        return int.TryParse(ReadValue(section, key, ""), out value) ? value : def;
    }

    public void WriteValue(string section, string key, string value)
    {
        List<string> lines = File.Exists(path) ? new List<string>(File.ReadAllLines(path)) : new List<string>();
        string current = null;
        int sectionEnd = -1;
        for (int i = 0; i < lines.Count; i++)
        {
            string line = lines[i].Trim();
            if (line.StartsWith("[") && line.EndsWith("]")) current = line.Substring(1, line.Length - 2).Trim();
            if (!string.Equals(current, section, StringComparison.OrdinalIgnoreCase)) continue;
            // sectionEnd ends up just past the section's last non-blank line, counting its header,
            // so a new key goes after the section's content and before any trailing blank lines.
            if (line.Length > 0) sectionEnd = i + 1;
            int eq = line.IndexOf('=');
            if (eq > 0 && string.Equals(line.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
            {
                // The whole line is replaced, so indentation and the key's old casing are lost.
                lines[i] = key + "=" + value;
                File.WriteAllLines(path, lines.ToArray());
                return;
            }
        }
        // A missing section, or a missing file, gets its header appended at the end, with the key
        // right after it.
        if (sectionEnd < 0) { lines.Add("[" + section + "]"); sectionEnd = lines.Count; }
        lines.Insert(sectionEnd, key + "=" + value);
        File.WriteAllLines(path, lines.ToArray());
    }

    public void WriteValue(string section, string key, int value)
    {
        WriteValue(section, key, value.ToString());
    }
}
