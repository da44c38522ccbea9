// Stand-in for the Google Analytics plugin's GoogleAnalyticsV4 component: prints the hits it would send.
using System;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public enum DebugMode
    {
        WARNING,
        VERBOSE
    }

    public DebugMode logLevel;
    public string androidTrackingCode;
    public string productName;
    public string bundleIdentifier;
    public string bundleVersion;

    /// <summary>
    /// The plugin's Awake sets up its tracker from these fields; here it does nothing, and hits are
    /// only printed.
    /// </summary>
    public virtual void Awake()
    {
    }

    public void StartSession()
    {
        Console.WriteLine("[analytics] session start");
    }

    public void DispatchHits()
    {
        Console.WriteLine("[analytics] dispatch hits");
    }

    public void LogScreen(string title)
    {
        Console.WriteLine("[analytics] screen " + title);
    }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Console.WriteLine("[analytics] event " + eventCategory + "/" + eventAction + "/" + eventLabel + "/" + value);
    }
}
