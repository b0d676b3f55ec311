using System;
using UnityEngine;

/// <summary>
/// PlayerPrefs for the value types PlayerPrefs lacks: a bool is kept as the int 1 or 0, a
/// DateTime as the text of its binary form.
/// </summary>
public class PlayerPrefsX
{
    public static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    public static bool GetBool(string key)
    {
        return PlayerPrefs.GetInt(key) == 1;
    }

    public static void SetDateTime(string key, DateTime value)
    {
        PlayerPrefs.SetString(key, value.ToBinary().ToString());
    }

    /// <summary>
    /// With nothing stored the result is DateTime.MinValue.
    /// </summary>
    public static DateTime GetDateTime(string key)
    {
        return DateTime.FromBinary(long.Parse(PlayerPrefs.GetString(key, "0")));
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    public static string GetString(string key, string defaultValue)
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }
}
