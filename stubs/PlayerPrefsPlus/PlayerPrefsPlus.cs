// Replacement for PlayerPrefsPlus: bools and ints over PlayerPrefs under the same keys (a bool stored as int 1/0).
using UnityEngine;

public static class PlayerPrefsPlus
{
    public static bool GetBool(string key, bool defaultValue) { return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0; }
    public static void SetBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }
    public static int GetInt(string key, int defaultValue) { return PlayerPrefs.GetInt(key, defaultValue); }
    public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
    public static bool HasKey(string key) { return PlayerPrefs.HasKey(key); }
}
