/*
 * A small ini file of categories ("[Graphics]") holding "key=value" lines, as GameOptions keeps its
 * options.ini. Categories and keys keep the order they were added in; a missing value reads as "".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

public class SimpleIni
{
    private readonly List<KeyValuePair<string, List<KeyValuePair<string, string>>>> categories =
        new List<KeyValuePair<string, List<KeyValuePair<string, string>>>>();

    public void Initialize()
    {
        categories.Clear();
    }

    public void AddCategory(string category)
    {
        Find(category, true);
    }

    /// <summary>
    /// Sets key in category to value, adding the category and the key where missing.
    /// </summary>
    public void AddSetStringValue(string category, string key, string value)
    {
        var entries = Find(category, true);
        int index = entries.FindIndex(e => e.Key == key);
        var entry = new KeyValuePair<string, string>(key, value ?? "");
        if (index < 0)
        {
            entries.Add(entry);
        }
        else
        {
            entries[index] = entry;
        }
    }

    public string GetStringValue(string category, string key)
    {
        var entries = Find(category, false);
        if (entries == null)
        {
            return "";
        }
        int index = entries.FindIndex(e => e.Key == key);
        return index < 0 ? "" : entries[index].Value;
    }

    /// <summary>
    /// Number of keys in all categories.
    /// </summary>
    public int GetVariableCount()
    {
        return categories.Sum(c => c.Value.Count);
    }

    /// <summary>
    /// Reads the file into the categories; clear drops what was there before. Lines before the first
    /// category, blank lines and ";" or "#" comments are skipped.
    /// </summary>
    public void LoadIniFile(string path, bool clear)
    {
        if (clear)
        {
            Initialize();
        }
        string category = null;
        foreach (var raw in File.ReadAllLines(path))
        {
            var line = raw.Trim();
            if (line.Length == 0 || line[0] == ';' || line[0] == '#')
            {
                continue;
            }
            if (line[0] == '[' && line[line.Length - 1] == ']')
            {
                category = line.Substring(1, line.Length - 2).Trim();
                AddCategory(category);
                continue;
            }
            int equals = line.IndexOf('=');
            if (category != null && equals > 0)
            {
                AddSetStringValue(category, line.Substring(0, equals).Trim(), line.Substring(equals + 1).Trim());
            }
        }
    }

    public void WriteIniFile(string path)
    {
        var text = new StringBuilder();
        foreach (var category in categories)
        {
            text.Append('[').Append(category.Key).Append(']').AppendLine();
            foreach (var entry in category.Value)
            {
                text.Append(entry.Key).Append('=').Append(entry.Value).AppendLine();
            }
            text.AppendLine();
        }
        var folder = Path.GetDirectoryName(path);
        if (!string.IsNullOrEmpty(folder))
        {
            Directory.CreateDirectory(folder);
        }
        File.WriteAllText(path, text.ToString());
    }

    private List<KeyValuePair<string, string>> Find(string category, bool add)
    {
        foreach (var pair in categories)
        {
            if (string.Equals(pair.Key, category, StringComparison.Ordinal))
            {
                return pair.Value;
            }
        }
        if (!add)
        {
            return null;
        }
        var entries = new List<KeyValuePair<string, string>>();
        categories.Add(new KeyValuePair<string, List<KeyValuePair<string, string>>>(category, entries));
        return entries;
    }
}
