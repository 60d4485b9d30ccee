using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// Reads and writes Windows INI files ("[section]" lines followed by "key=value" lines) as the
/// Windows profile functions do: section and key names ignore case, values are trimmed, and a
/// missing file, section or key reads as "". The files are ANSI (windows-1252).
/// </summary>
public class IniFile
{
    private static readonly Encoding Ansi = Encoding.GetEncoding(1252);

    public string IniReadValue(string section, string key, string path)
    {
        bool inSection = false;
        foreach (string line in ReadLines(path))
        {
            string s = line.Trim();
            if (s.StartsWith("["))
            {
                inSection = IsSection(s, section);
            }
            else if (inSection && IsKey(s, key))
            {
                return s.Substring(s.IndexOf('=') + 1).Trim();
            }
        }
        return "";
    }

    /// <summary>
    /// Replaces the key's value, or adds the key at the end of its section, or adds the section
    /// at the end of the file; the file is created when it does not exist.
    /// </summary>
    public void IniWriteValue(string section, string key, string value, string path)
    {
        // A doubled separator counts as one, as in a Windows path; Mono would create the file
        // under the unmapped name.
        path = path.Replace("\\\\", "\\");
        List<string> lines = ReadLines(path);
        int insertAt = -1;
        bool inSection = false;
        for (int i = 0; i < lines.Count; ++i)
        {
            string s = lines[i].Trim();
            if (s.StartsWith("["))
            {
                if (inSection) break;
                inSection = IsSection(s, section);
                if (inSection) insertAt = i + 1;
            }
            else if (inSection && IsKey(s, key))
            {
                lines[i] = $"{key}={value}";
                File.WriteAllLines(path, lines, Ansi);
                return;
            }
            else if (inSection && s.Length > 0)
            {
                insertAt = i + 1;
            }
        }
        if (insertAt == -1)
        {
            lines.Add($"[{section}]");
            insertAt = lines.Count;
        }
        lines.Insert(insertAt, $"{key}={value}");
        File.WriteAllLines(path, lines, Ansi);
    }

    // A missing file reads as empty. The file is opened rather than looked up, since the lookup
    // does not map the backslashes of a relative path such as "c:\tmp\agenda.inf" on Mono.
    private static List<string> ReadLines(string path)
    {
        try
        {
            return new List<string>(File.ReadAllLines(path, Ansi));
        }
        catch (Exception e) when (e is FileNotFoundException || e is DirectoryNotFoundException)
        {
            return new List<string>();
        }
    }

    private static bool IsSection(string line, string section)
    {
        return line.EndsWith("]") && string.Equals(line.Substring(1, line.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase);
    }

    private static bool IsKey(string line, string key)
    {
        int pos = line.IndexOf('=');
        return pos > 0 && string.Equals(line.Substring(0, pos).Trim(), key, StringComparison.OrdinalIgnoreCase);
    }
}
