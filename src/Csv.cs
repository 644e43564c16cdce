/*
 * Converts single CSV field values to and from their quoted form, and turns a CSV text asset into
 * an array of objects. ExcelData.ReadCSV loads the asset and maps header names to column
 * positions. It then splits each row on commas outside quotes and passes each cell through
 * Csv.Unescape. The result is assigned by reflection to the public field whose name matches that
 * column's header.
 */
using System.Globalization;
using System.Collections.Generic;
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using System.Linq;
using System.Reflection;

public static class Csv {
    /// <summary>
    /// Any of these characters forces Escape to wrap the field in quotes.
    /// </summary>
    static char[] CHARACTERS_THAT_MUST_BE_QUOTED = new char[] { ',', '"', '\n' };

    /// <summary>
    /// 转义
    /// </summary>
    /// <param name="s"></param>
    /// <returns></returns>
    public static string Escape(string s) {
        const string QUOTE = "\"";
        const string ESCAPED_QUOTE = "\"\"";

        // Doubling comes first so the wrapping quotes added below are not themselves doubled; He
        // said "hi" becomes "He said ""hi""".
        if (s.Contains(QUOTE))
            s = s.Replace(QUOTE, ESCAPED_QUOTE);

        if (s.IndexOfAny(CHARACTERS_THAT_MUST_BE_QUOTED) > -1)
            s = QUOTE + s + QUOTE;
        return s;
    }
    /// <summary>
    /// 去转义
    /// </summary>
    /// <param name="s"></param>
    /// <returns></returns>
    public static string Unescape(string s) {
        const string QUOTE = "\"";
        const string ESCAPED_QUOTE = "\"\"";

        // Only a field that both starts and ends with a quote is unwrapped; anything else,
        // including an empty string, comes back unchanged.
        if (s.StartsWith(QUOTE) && s.EndsWith(QUOTE)) {
            s = s.Substring(1, s.Length - 2);

            if (s.Contains(ESCAPED_QUOTE))
                s = s.Replace(ESCAPED_QUOTE, QUOTE);
        }
        return s;
    }
}

public class ExcelData
{
    /// <summary>
    /// Splits on a comma only when the rest of the line holds an even number of quotes, meaning the
    /// comma lies outside any quoted field: a,"b,c",d gives a, "b,c" and d.
    /// </summary>
    private static Regex rexCsvSplitter = new Regex(@",(?=(?:[^""]*""[^""]*"")*(?![^""]*""))");

    public static T[] ReadCSV<T>(string path) where T : new()
    {
        TextAsset textAsste = Resources.Load(path, typeof(TextAsset)) as TextAsset;
        // Lines are split on CRLF only and empty lines are dropped; the first remaining line is
        // the header.
        string[] csvLines = Regex.Split(textAsste.text, "\r\n").Where(it => it.Length > 0).ToArray();
        // The header is split on plain commas, so names cannot be quoted, and a repeated name
        // makes Add throw.
        var headNames = csvLines[0].Split(',');
        Dictionary<string, int> headerRef = new Dictionary<string, int>();
        for (int i = 0; i < headNames.Length; i++)
        {
            headerRef.Add(headNames[i], i);
        }
        var excelDatas = new T[csvLines.Length - 1];
        for (int i = 1; i < csvLines.Length; i++)
        {
            var values = rexCsvSplitter.Split(csvLines[i]);
            var temp = new T();
            // Fields without a matching header keep their default value.
            foreach (var field in typeof(T).GetFields())
            {
                if (headerRef.ContainsKey(field.Name))
                {
                    var strValue = Csv.Unescape(values[headerRef[field.Name]]);
                    // int parsing uses the current culture while float parsing uses the invariant
                    // one; a failed parse is logged, the field keeps its default, and the row is
                    // still stored.
                    try
                    {
                        if (field.FieldType == typeof(string))
                            field.SetValue(temp, strValue);
                        else if (field.FieldType == typeof(int))
                            field.SetValue(temp, int.Parse(strValue));
                        else if (field.FieldType == typeof(float))
                            field.SetValue(temp, float.Parse(strValue, CultureInfo.InvariantCulture));
                        else
                            Debug.LogError(string.Format("typeof(T) = {0}, field.FieldType = {1} not define", typeof(T),
                                field.FieldType));
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogError(strValue + ":" + ex);
                    }
                }
            }
            excelDatas[i - 1] = temp;
        }


        return excelDatas;
    }
}
