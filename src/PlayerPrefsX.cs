/*
 * Splits the string stored under a key at '|'; missing or empty values give an empty array.
 */
using UnityEngine;

public static class PlayerPrefsX
{
    /// <summary>
    /// 以'|'分隔保存的字符串数组
    /// </summary>
    public static string[] GetStringArray(string key)
    {
        string value = PlayerPrefs.GetString(key);
        if (string.IsNullOrEmpty(value))
        {
            return new string[0];
        }
        return value.Split('|');
    }
}
