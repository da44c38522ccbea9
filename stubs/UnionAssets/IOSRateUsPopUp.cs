// Stand-in for the UnionAssets iOS native "rate us" popup: Create prints it on a new GameObject; listeners are kept.
using System;
using System.Collections.Generic;
using UnionAssets.FLE;
using UnityEngine;

public class IOSRateUsPopUp : MonoBehaviour
{
    private readonly Dictionary<string, List<CEventListener>> listeners = new Dictionary<string, List<CEventListener>>();

    public static IOSRateUsPopUp Create(string title, string message, string rate, string remind, string declined)
    {
        IOSRateUsPopUp popup = new GameObject("IOSRateUsPopUp").AddComponent<IOSRateUsPopUp>();
        Console.WriteLine("[dialog] rate us \"" + title + "\" \"" + message + "\" buttons: " + rate + " | " + remind + " | " + declined);
        return popup;
    }

    public void addEventListener(string eventName, CEventListener listener)
    {
        List<CEventListener> list;
        if (!listeners.TryGetValue(eventName, out list))
        {
            list = new List<CEventListener>();
            listeners[eventName] = list;
        }
        // Listeners are only stored here and never called, while the plugin calls them when a
        // popup button is pressed.
        list.Add(listener);
    }

    public void clearEvents()
    {
        listeners.Clear();
    }
}
