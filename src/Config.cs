using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Settings read from config.txt in Application.persistentDataPath: one key=value per line, both
/// trimmed. Lines without '=' are ignored, and a missing file gives no keys.
/// </summary>
public class Config
{
    private Dictionary<string, string> _values = new Dictionary<string, string>();

    private static string FilePath => Application.persistentDataPath + "/config.txt";

    public void Load()
    {
        _values.Clear();

        if (!File.Exists(FilePath))
        {
            return;
        }

        foreach (string line in File.ReadAllLines(FilePath))
        {
            int separator = line.IndexOf('=');
            if (separator >= 0)
            {
                string key = line.Substring(0, separator).Trim();
                string value = line.Substring(separator + 1).Trim();
                _values[key] = value;
            }
        }
    }

    public string GetString(string key, string defaultValue)
    {
        string value;
        if (_values.TryGetValue(key, out value))
        {
            return value;
        }

        return defaultValue;
    }
}
