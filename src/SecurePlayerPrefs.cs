/*
 * Reads prefer ZPlayerPrefs. A getter returns the ZPlayerPrefs value when the key exists there;
 * otherwise it reads plain PlayerPrefs with the default and copies the result into ZPlayerPrefs
 * for later reads. Setters write to ZPlayerPrefs only.
 */
using UnityEngine;

/// <summary>
/// SecurePlayerPrefs to be used instead of PlayerPrefs
/// Set and Get player prefs protected with a key.
/// </summary>

public static class SecurePlayerPrefs
{
    public static float GetFloat(string key, float defaultValue = 0)
    {
        if (ZPlayerPrefs.HasKey(key)) return ZPlayerPrefs.GetFloat(key);

        var f = PlayerPrefs.GetFloat(key, defaultValue);

        ZPlayerPrefs.SetFloat(key, f);
        
        return f;
    }

    public static int GetInt(string key, int defaultValue = 0)
    {
        if (ZPlayerPrefs.HasKey(key)) return ZPlayerPrefs.GetInt(key);

        var i = PlayerPrefs.GetInt(key, defaultValue);

        ZPlayerPrefs.SetInt(key, i);
        
        return i;
    }

    public static string GetString(string key, string defaultValue = "")
    {
        if(ZPlayerPrefs.HasKey(key))  return ZPlayerPrefs.GetString(key);

        var s = PlayerPrefs.GetString(key, defaultValue);

        // A missing key still stores the default, so later calls with a different default get the
        // first one.
        ZPlayerPrefs.SetString(key, s);
        
        return s;
    }

    public static void SetFloat(string key, float value)
    {
        ZPlayerPrefs.SetFloat(key, value);
    }

    public static void SetInt(string key, int value)
    {
        ZPlayerPrefs.SetInt(key, value);
    }

    public static void SetString(string key, string value)
    {
        ZPlayerPrefs.SetString(key, value);
    }
    
    public static bool HasKey(string key)
    {
        // Checks the ZPlayerPrefs store that the other methods use, and the plain PlayerPrefs that
        // the getters fall back to.
        return ZPlayerPrefs.HasKey(key) || PlayerPrefs.HasKey(key);
    }
}
