using UnityEngine;

/// <summary>
/// Gives the localized texts of the table in Resources/Localization (a CSV: a header
/// "game.localization,English,..." then one row per key with a column per language).
/// </summary>
public class EasyLocalization : Singleton<EasyLocalization> {

	private static string TAG = "EasyLocalization";
	private static string DIC_PATH = "Localization";

	private static EasyLocalizationDic _dic;
	private static bool _loaded;

	/// <summary>
	/// Reads the table into an EasyLocalizationDic. Runs at once; a second call does nothing. The
	/// first getText loads it too, for callers that run before this.
	/// </summary>
	public static void loadDicsAsync() {
		if (_loaded) {
			return;
		}
		// Marked first, so a table that fails to parse is not read again on every lookup.
		_loaded = true;

		TextAsset csv = Resources.Load(DIC_PATH, typeof(TextAsset)) as TextAsset;
		if (csv == null) {
			GLog.e(TAG, "No localization table at Resources/" + DIC_PATH);
			return;
		}

		EasyLocalizationDic dic = ScriptableObject.CreateInstance<EasyLocalizationDic>();
		dic.parseCVS(csv.text);
		_dic = dic;
		GLog.d(TAG, "Loaded " + dic.GetDicName + ": " + dic.keys.Count + " keys, languages " + string.Join(", ", dic.languages.ToArray()));
	}

	/// <summary>
	/// The text of key in the current language. A language the table lacks falls back to English;
	/// a missing key gives "!-key-!".
	/// </summary>
	public string getText(string key) {
		loadDicsAsync();
		if (_dic == null) {
			return "!-" + key + "-!";
		}
		return _dic.GetText(currentLanguage(), key);
	}

	/// <summary>
	/// NGUI's language (set from the system language at start), else the system language.
	/// </summary>
	private static string currentLanguage() {
		string language = Localization.language;
		if (string.IsNullOrEmpty(language)) {
			language = Application.systemLanguage.ToString();
		}
		return language;
	}
}
