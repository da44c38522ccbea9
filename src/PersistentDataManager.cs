/*
 * Stores strings, booleans and ints in PlayerPrefs by turning each value into a string, then reads
 * them back by parsing, giving false or 0 when a key holds nothing.
 */
using UnityEngine;

public class PersistentDataManager : Singleton<PersistentDataManager>
{
    public void SaveString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
    }

    public void SaveBoolean(string key, bool value)
    {
        SaveString(key, value.ToString());
    }

    public void SaveInt(string key, int value)
    {
        SaveString(key, value.ToString());
    }

    public string GetString(string key)
    {
        return PlayerPrefs.GetString(key, string.Empty);
    }

    public bool GetBoolean(string key)
    {
         bool val = false;
         // An unset key reads as an empty string and keeps the default, but text bool.Parse cannot
         // read makes it throw.
         if (GetString(key) != string.Empty)
             val = bool.Parse(GetString (key));
         return val;
    }

    public int GetInt(string key)
    {
        int val = 0;
        if (GetString(key) != string.Empty)
            val = int.Parse(GetString(key));
        return val;
    }
}
