/*
 * Sets up the shared Google Analytics V4 tracker at startup. It keeps the tracker object alive
 * across scene loads, sets the log level from the build type, opens a session, then sends and
 * flushes an app-open event. A static property exposes the tracker to other code.
 */
using System;
using UnityEngine;

public class AnalyticsController : MonoBehaviourPersistentSingleton<AnalyticsController> 
{
	//holds the version of the plugin 
	private const string VERSION = "2.1.0";

	[SerializeField()]
	private string _appName;
	[SerializeField()]
	private GameObject _gav4;

	private static GoogleAnalyticsV4 _googleAnalytics;
	
	protected override void Awake()
	{
		Debug.Log("AnalyticsController - initializing - version: "+VERSION);

		DontDestroyOnLoad(_gav4);
		_googleAnalytics = _gav4.GetComponent<GoogleAnalyticsV4>();

		if (Debug.isDebugBuild)
		{
			_googleAnalytics.logLevel = GoogleAnalyticsV4.DebugMode.VERBOSE;
		}
		else
		{
			_googleAnalytics.logLevel = GoogleAnalyticsV4.DebugMode.WARNING;
		}
	
		DateTime epochStart = new System.DateTime(1970, 1, 1, 8, 0, 0, System.DateTimeKind.Utc);
		// Seconds elapsed since the fixed UTC instant above. Convert.ToInt64 rounds this to a
		// whole number, which is sent as the event value.
		double cur_time = (System.DateTime.UtcNow - epochStart).TotalSeconds;

		_googleAnalytics.StartSession ();
		_googleAnalytics.LogEvent ("App Life Cycle", "Open App", "Open App", Convert.ToInt64(cur_time));
		_googleAnalytics.DispatchHits ();
		
		Debug.Log("Analytics initialized: " + _appName + ", " + AppInfo.bundleIdentifier + ", version " + AppInfo.version + ", tracking id " + _googleAnalytics.androidTrackingCode + ", android: " + AppInfo.isAndroid);
		base.Awake();
	}

	public static GoogleAnalyticsV4 googleAnalytics
	{
		get { return _googleAnalytics; }
	}
	
}
