using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts in each language, from the StringTable data: a line a key, its texts separated
/// by tabs, under a first line that names the languages.
/// </summary>
public static class StringTable
{
    private const string RESOURCE_STRING_TABLE = "StringTable";

    private static string[] s_languages;
    private static Dictionary<string, string[]> s_texts;

    public static string Language { get; private set; } = "en";

    public static void SetLanguage(string language)
    {
        Language = language;
    }

    /// <summary>
    /// The key's text in the current language, or in the first language where the table lacks it;
    /// a key missing from the table is given back as it is.
    /// </summary>
    public static string Localise(string key)
    {
        if (s_texts == null)
        {
            Load();
        }
        string[] texts;
        if (!s_texts.TryGetValue(key, out texts))
        {
            return key;
        }
        return texts[Math.Max(Array.IndexOf(s_languages, Language), 0)];
    }

    private static void Load()
    {
        string[] lines = Resources.Load<TextAsset>(RESOURCE_STRING_TABLE).text.Split('\n', StringSplitOptions.RemoveEmptyEntries);
        string[] header = lines[0].Split('\t');
        s_languages = header[1..];
        s_texts = new Dictionary<string, string[]>();
        for (int i = 1; i < lines.Length; i++)
        {
            string[] cells = lines[i].Split('\t');
            s_texts[cells[0]] = cells[1..];
        }
    }
}
