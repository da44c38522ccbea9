/*
 * Exposes the app's bundle identifier, version and platform flags as read-only static properties,
 * all filled once by the static constructor before first use. The constructor asks the current
 * Android activity for the identifier and version, and it sets the platform flags to Android as
 * fixed values rather than detecting them.
 */
using UnityEngine;

using System.Reflection;

public class AppInfo
{
    private static string _version;
    private static string _bundleIdentifier;
    private static bool _isAndroid;
    private static bool _isIOS;
    private static bool _isIpad;
    private static bool _isIphone;

    /// <summary>
    /// Runs once, before any static member is first read; the defaults are replaced by whatever
    /// getBundleIdentifier and getBundleVersion return.
    /// </summary>
    static AppInfo()
    {
        //default values
        _version = "0.0.0";
        _bundleIdentifier = "com.lanlador.NOT_DEFINED";

        Assembly.Load("Assembly-CSharp");

		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");   
        
        _bundleIdentifier = currentActivity.Call<string>("getBundleIdentifier");
        _version = currentActivity.Call<string>("getBundleVersion");
        
        _isIpad = false;
        _isIphone = false;
        _isIOS = false;
        _isAndroid = true;
    }

    public static string version
    {
        get
        {
            return _version;
        }
    }

    public static string bundleIdentifier
    {
        get
        {
            return _bundleIdentifier;
        }
    }

    public static bool isAndroid
    {
        get
        {
            return _isAndroid;
        }
    }

    public static bool isIOS
    {
        get
        {
            return _isIOS;
        }
    }

    public static bool isIpad
    {
        get
        {
            return _isIpad;
        }
    }

    public static bool isIphone
    {
        get
        {
            return _isIphone;
        }
    }

    /// <summary>
    /// Reads a public instance field by name through reflection and returns default(T) when the
    /// object is null or has no such field; the cast throws if the value is not a T.
    /// </summary>
    private static T GetMember<T>(object o, string name)
    {
        if (o != null)
        {
            FieldInfo field = o.GetType().GetField(name);
            if (field != null) {
                return (T)field.GetValue(o);
            }
        }
        return default(T);
    }
}
