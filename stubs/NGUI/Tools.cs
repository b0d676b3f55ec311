// Stand-in for NGUI's text measuring (NGUIText) and its Localization: a glyph is half the font size wide, a
// full-width (CJK) glyph the whole font size; the strings come from the "Localization" text in Resources.
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public static class NGUIText
{
    // Settings loaded by UILabel.UpdateNGUIText (or set directly) and settled by Update.
    public static int fontSize = 16;
    public static float rectWidth = 0f;

    static int finalSize = 16;
    static float finalWidth = 0f;

    static readonly Regex encoding = new Regex(@"\[(?:[0-9a-fA-F]{6}|[0-9a-fA-F]{8}|-|/?[bisu]|/?sub|/?sup|/?url(?:=[^\]]*)?)\]");

    public static void Update(bool request)
    {
        finalSize = fontSize;
        finalWidth = rectWidth;
    }

    // The printed size of the text with the settled settings: lines wrap at the rectangle's width when it has one.
    public static Vector2 CalculatePrintedSize(string text)
    {
        return Measure(text, finalSize, finalWidth);
    }

    internal static Vector2 Measure(string text, int size, float wrapWidth)
    {
        if (string.IsNullOrEmpty(text)) return Vector2.zero;
        text = encoding.Replace(text, "");
        float maxWidth = 0f;
        int lines = 0;
        foreach (string line in text.Split('\n'))
        {
            float w = 0f;
            foreach (char c in line) w += c >= 0x2E80 ? size : size * 0.5f;
            if (wrapWidth > 0f && w > wrapWidth)
            {
                lines += Mathf.CeilToInt(w / wrapWidth);
                w = wrapWidth;
            }
            else lines++;
            maxWidth = Mathf.Max(maxWidth, w);
        }
        return new Vector2(maxWidth, lines * size);
    }
}

public static class Localization
{
    static string mLanguage;
    static Dictionary<string, string> mDictionary;

    // Setting the language loads its strings: the column of that name in the CSV text "Localization"
    // (first row "KEY,<language>,..."), or else the text named after the language with "key = value" lines.
    public static string language
    {
        get { return mLanguage; }
        set
        {
            if (mLanguage == value && mDictionary != null) return;
            mLanguage = value;
            mDictionary = Load(value);
        }
    }

    // The string of the key in the current language, or the key itself when there is none.
    public static string Get(string key)
    {
        if (mDictionary == null) mDictionary = Load(mLanguage);
        string val;
        return key != null && mDictionary.TryGetValue(key, out val) ? val : key;
    }

    static Dictionary<string, string> Load(string lang)
    {
        var dict = new Dictionary<string, string>();
        TextAsset csv = Resources.Load<TextAsset>("Localization");
        if (csv != null)
        {
            string[] rows = csv.text.Replace("\r", "").Split('\n');
            List<string> header = ReadCsv(rows[0]);
            int col = lang == null ? 1 : header.IndexOf(lang);
            if (col > 0)
            {
                for (int i = 1; i < rows.Length; i++)
                {
                    List<string> cells = ReadCsv(rows[i]);
                    if (cells.Count > col && cells[0].Length > 0) dict[cells[0]] = cells[col].Replace("\\n", "\n");
                }
                return dict;
            }
        }
        TextAsset pairs = lang == null ? null : Resources.Load<TextAsset>(lang);
        if (pairs != null)
        {
            foreach (string line in pairs.text.Replace("\r", "").Split('\n'))
            {
                int eq = line.IndexOf('=');
                if (eq > 0 && !line.StartsWith("//")) dict[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
            }
        }
        return dict;
    }

    // One CSV row: cells split at commas, a quoted cell may hold commas and doubled quotes.
    static List<string> ReadCsv(string row)
    {
        var cells = new List<string>();
        var cell = new StringBuilder();
        bool quoted = false;
        for (int i = 0; i < row.Length; i++)
        {
            char c = row[i];
            if (quoted)
            {
                if (c == '"' && i + 1 < row.Length && row[i + 1] == '"') { cell.Append('"'); i++; }
                else if (c == '"') quoted = false;
                else cell.Append(c);
            }
            else if (c == '"') quoted = true;
            else if (c == ',') { cells.Add(cell.ToString()); cell.Length = 0; }
            else cell.Append(c);
        }
        cells.Add(cell.ToString());
        return cells;
    }
}
