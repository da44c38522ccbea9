// Stand-in for NGUI's Localization: texts from the CSV text asset "Localization" in Resources
// (a header row "key,Language1,Language2,...", then a row per key).
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
    private static List<string> languages;
    private static Dictionary<string, List<string>> rows;

    // The language chosen by the game; before that, the first language of the file.
    private static string mLanguage;

    public static string language
    {
        get
        {
            if (mLanguage == null && Load() && languages.Count > 0)
                return languages[0];
            return mLanguage;
        }
        set { mLanguage = value; }
    }

    // The text of the key in the current language (the first language if the file has no column for it); the key if missing.
    public static string Get(string key)
    {
        if (key == null || !Load())
            return key;
        List<string> row;
        if (!rows.TryGetValue(key, out row))
            return key;
        int column = mLanguage != null ? languages.IndexOf(mLanguage) + 1 : 0;
        if (column <= 0)
            column = 1;
        return column < row.Count ? row[column] : key;
    }

    private static bool Load()
    {
        if (rows != null)
            return true;
        TextAsset asset = Resources.Load("Localization") as TextAsset;
        if (asset == null)
            return false;
        List<List<string>> table = ParseCsv(asset.text.TrimStart('\uFEFF'));
        if (table.Count == 0)
            return false;
        languages = table[0].GetRange(1, table[0].Count - 1);
        rows = new Dictionary<string, List<string>>();
        for (int i = 1; i < table.Count; i++)
        {
            if (table[i].Count > 0 && table[i][0].Length > 0)
                rows[table[i][0]] = table[i];
        }
        return true;
    }

    // CSV: fields split by commas; a quoted field may hold commas, line breaks and doubled quotes.
    private static List<List<string>> ParseCsv(string text)
    {
        List<List<string>> table = new List<List<string>>();
        List<string> row = new List<string>();
        StringBuilder field = new StringBuilder();
        bool quoted = false;
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (quoted)
            {
                if (c != '"')
                    field.Append(c);
                else if (i + 1 < text.Length && text[i + 1] == '"')
                {
                    field.Append('"');
                    i++;
                }
                else
                    quoted = false;
            }
            else if (c == '"')
                quoted = true;
            else if (c == ',')
            {
                row.Add(field.ToString());
                field.Clear();
            }
            else if (c == '\n' || c == '\r')
            {
                if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                    i++;
                row.Add(field.ToString());
                field.Clear();
                if (row.Count > 1 || row[0].Length > 0)
                    table.Add(row);
                row = new List<string>();
            }
            else
                field.Append(c);
        }
        row.Add(field.ToString());
        if (row.Count > 1 || row[0].Length > 0)
            table.Add(row);
        return table;
    }
}
