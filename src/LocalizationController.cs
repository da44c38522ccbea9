/*
 * At startup, sets Localization.language from the system language, treating both Chinese variants
 * as plain Chinese, and makes the shared reference atlas use that locale's atlas as its
 * replacement; if no atlas prefab exists for the language, it throws UnityException.
 */
using UnityEngine;

public class LocalizationController : MonoBehaviour
{
    private static string TAG = "LocalizationController";
    // Use this for initialization
    void Start()
    {
        var sysLanguage = Application.systemLanguage;
        if (sysLanguage == SystemLanguage.ChineseSimplified || sysLanguage == SystemLanguage.ChineseTraditional)
        {
            sysLanguage = SystemLanguage.Chinese;
        }
        var language = sysLanguage.ToString();
        Localization.language = language;

        GLog.df(TAG, "System language: " + language + "(" + Application.systemLanguage.ToString() + ")");

        var go = Resources.Load("LocalizedReferenceAtlas") as GameObject;
        var ref_atlas = go.GetComponent<UIAtlas>();

        // For the language English this builds Locale/English/English.
        var path = "Locale/" + language + "/" + language;
        var go_new = Resources.Load(path, typeof(GameObject)) as GameObject;
        if (go_new == null)
            throw new UnityException();

        var new_atlas = go_new.GetComponent<UIAtlas>();
        ref_atlas.replacement = new_atlas;

    }
}
