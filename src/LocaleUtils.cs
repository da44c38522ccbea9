/*
 * Maps Unity system languages to two-letter language codes and country codes through two lookup
 * tables filled once by the static constructor. Languages missing from a table fall back to en or
 * US.
 */
using UnityEngine;
using System.Collections.Generic;

public static class LocaleUtils {
    
    private static Dictionary<SystemLanguage, string> _locales;
    private static Dictionary<SystemLanguage, string> _country;
    
    static LocaleUtils() {
        _locales = new Dictionary<SystemLanguage, string> ();
        _country = new Dictionary<SystemLanguage, string> ();

        _locales.Add (SystemLanguage.German, "de");
        _locales.Add (SystemLanguage.English, "en");
        _locales.Add (SystemLanguage.Spanish, "es");
        _locales.Add (SystemLanguage.French, "fr");
        _locales.Add (SystemLanguage.Italian, "it");
        _locales.Add (SystemLanguage.Japanese, "ja");
        _locales.Add (SystemLanguage.Korean, "ko");
        _locales.Add (SystemLanguage.Portuguese, "pt");
        _locales.Add (SystemLanguage.Chinese, "zh");
        // All three Chinese variants share the code zh.
        _locales.Add (SystemLanguage.ChineseSimplified, "zh");
        _locales.Add (SystemLanguage.ChineseTraditional, "zh");

        _country.Add (SystemLanguage.German, "DE");
        // Japanese, Korean and the Chinese variants have no country entry, so GetCountry returns
        // US for them.
        _country.Add (SystemLanguage.English, "US");
        _country.Add (SystemLanguage.Spanish, "ES");
        _country.Add (SystemLanguage.French, "FR");
        _country.Add (SystemLanguage.Italian, "IT");
        _country.Add (SystemLanguage.Portuguese, "BR");
    }
    

    
    /// <summary>
    /// Uses the device's current language, e.g. SystemLanguage.Russian has no entry and gives en.
    /// </summary>
    public static string GetLocale() {
        return LocaleUtils.GetLocale(Application.systemLanguage);
    }
    
    public static string GetLocale(SystemLanguage lang) {
        string locale = string.Empty;
        if (!_locales.TryGetValue(lang, out locale))
            locale = "en";
        return locale;
    }
    
    /// <summary>
    /// Only the language table is checked, so Japanese counts as existing even though GetCountry
    /// has no entry for it.
    /// </summary>
    public static bool LocaleExists(SystemLanguage lang) {
        return _locales.ContainsKey(lang);
    }
    
    public static string GetCountry(SystemLanguage lang) {
        string country = string.Empty;
        if (!_country.TryGetValue (lang, out country))
            country = "US";
        return country;
    }

    
}
