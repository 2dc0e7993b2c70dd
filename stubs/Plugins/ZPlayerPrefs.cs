// Replacement for the ZPlayerPrefs plug-in (not its code): the game's calls, kept in PlayerPrefs as plain values.
using UnityEngine;

public static class ZPlayerPrefs
{
    public static void SetInt(string key, int value) => PlayerPrefs.SetInt(key, value);
    public static int GetInt(string key, int defaultValue = 0) => PlayerPrefs.GetInt(key, defaultValue);
}
