/*
 * String and Transform extension helpers. Parameter lists are stored as single strings separated
 * by '|', and these helpers split, append and convert them. Numeric parsing throws on malformed
 * pieces.
 */
using System.Globalization;
using System;
using UnityEngine;

/// <summary>
/// 扩展
/// </summary>
public static class MyTools
{
    /// <summary>
    /// Returns only the direct children, in sibling order, because enumerating a Transform yields
    /// its immediate children.
    /// </summary>
    public static Transform[] GetChildren(this Transform transform)
    {
        Transform[] transforms = new Transform[transform.childCount];
        int num = 0;
        foreach (Transform item in transform)
        {
            transforms[num] = item;
            num++;
        }
        return transforms;
    }

    public static string[] GetParameter(this string s)
    {
        return s.Split('|');
    }

    /// <summary>
    /// If the last piece is empty, the whole result is empty, not just trimmed. Both "" and "a|"
    /// give an empty array.
    /// </summary>
    public static string[] GetNonEmptyParameter(this string s)
    {
        string[] properties = s.Split('|');
        if (properties[properties.Length - 1] == ""){
            return new string[0];
        }
        return properties;
    }

    /// <summary>
    /// A null or empty s yields just the parameter. "1|2" with "3" yields "1|2|3".
    /// </summary>
    public static string AddParameter(this string s,string parameter)
    {
        if (string.IsNullOrEmpty(s)){
            s += parameter;
        }else{
            s = s + "|" + parameter;
        }
        return s;
    }

    /// <summary>
    /// Any empty piece, such as the middle one in "1||2", makes int.Parse throw.
    /// </summary>
    public static int[] GetParameterToInt(this string s)
    {
        string[] str = GetParameter(s);
        int[] properties = new int[str.Length];
        for (int i = 0; i < str.Length; i++){
            properties[i] = int.Parse(str[i]);
        }
        return properties;
    }

    public static float[] GetParameterToFloat(this string s)
    {
        string[] str = GetParameter(s);
        float[] properties = new float[str.Length];
        for (int i = 0; i < str.Length; i++){
            // The invariant culture makes "1.5" parse the same way whatever the device locale is.
            properties[i] = float.Parse(str[i], CultureInfo.InvariantCulture);
        }
        return properties;
    }

    public static int ToInt(this string s)
    {
        return int.Parse(s);
    }

    public static bool ToBool(this string s)
    {
        return Boolean.Parse(s);
    }
    public static float ToFloat(this string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }
}
