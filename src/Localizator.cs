/*
 * Reads the strings resource once, on the first GetString call, into a static dictionary that
 * answers every later call. Each line splits at its first '=' and both sides are trimmed. Lines
 * without an '=' or starting with one are skipped, and a repeated key keeps its last value.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Texts from the key=value lines of Resources/strings; a missing key returns the key.
/// </summary>
public static class Localizator {

    private static Dictionary<string, string> strings;

    public static string GetString(string key)
    {
        if (strings == null)
        {
            strings = new Dictionary<string, string>();
            TextAsset file = Resources.Load("strings") as TextAsset;
            foreach (string line in file.text.Split('\n'))
            {
                int separator = line.IndexOf('=');
                if (separator > 0)
                {
                    strings[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
                }
            }
        }

        string text;
        return strings.TryGetValue(key, out text) ? text : key;
    }
}
