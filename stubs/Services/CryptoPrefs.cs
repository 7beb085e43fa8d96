// Stand-in for the outside encrypted-prefs helper CryptoPrefs: a working replacement that keeps
// the values in PlayerPrefs under the same keys, without a cipher.
using UnityEngine;

public static class CryptoPrefs
{
    public static int GetInt(string key, int defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }
}
