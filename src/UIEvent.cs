// UIEvent.cs
using System;

[Serializable]
public class UIEvent
{
    /// <summary>
    /// Event names for UI changes dispatched through EventDispatcher; SoundHandler listens for
    /// CHANGE_MUSIC and CHANGE_SOUND. They are static fields, not constants, so they can be
    /// reassigned at run time.
    /// </summary>
    public static string CHANGE_THEME = "CHANGE_THEME";
    public static string CHANGE_BACKGROUND = "CHANGE_BACKGROUND";
    public static string CHANGE_AUTOTHEME = "CHANGE_AUTOTHEME";
    public static string SHOW_WEBVIEW = "SHOW_WEBVIEW";
    public static string CHANGE_SOUND = "CHANGE_SOUND";
    public static string CHANGE_MUSIC = "CHANGE_MUSIC";
    public static string CHANGE_TILE = "CHANGE_TILE";
    public static string CHANGE_HIGHLIGHT = "CHANGE_HIGHLIGHT";
    public static string CHANGE_TOTAL_STARS = "CHANGE_TOTAL_STARS";
    public static string CHANGE_DIFFICULTY = "CHANGE_DIFFICULTY";
    public static string NEXT_DIFFICULTY = "NEXT_DIFFICULTY";
    public static string CHANGE_SCORE = "CHANGE_SCORE";
    public static string SHOW_ZOOM_TUTORIAL_POPUP = "SHOW_ZOOM_TUTORIAL_POPUP";
    public static string HIDE_ZOOM_TUTORIAL_POPUP = "HIDE_ZOOM_TUTORIAL_POPUP";

    /// <summary>
    /// Repeats most of the string names as enum members, with NONE first as the default value 0;
    /// CHANGE_BACKGROUND has no member.
    /// </summary>
    public enum UIName
    {
        NONE,
        SHOW_WEBVIEW,
        CHANGE_AUTOTHEME,
        CHANGE_THEME,
        CHANGE_MUSIC,
        CHANGE_SOUND,
        CHANGE_TILE,
        CHANGE_HIGHLIGHT,
        CHANGE_TOTAL_STARS,
        CHANGE_DIFFICULTY,
        NEXT_DIFFICULTY,
        CHANGE_SCORE,
        SHOW_ZOOM_TUTORIAL_POPUP,
        HIDE_ZOOM_TUTORIAL_POPUP
    }
    

    /// <summary>
    /// Serialized with the instance, since the class is marked Serializable, and NONE until it is
    /// set.
    /// </summary>
    public UIName nameEvent;

}
