using UnityEngine;

/// <summary>
/// Rewrites the Awake to insert calls to Mahjong actual plugins wrapped in Unity classes.
/// </summary>
public class MahjongGoogleAnalytics : GoogleAnalyticsV4
{
	private static string TAG = "MahjongGoogleAnalytics";
	
	
	///<summary>
	/// Rewrites the awake of GA returning the proper Bundle values at runtime.
	/// </summary>
	public override void Awake()
	{		
		AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity= unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
				
		// These three activity methods must exist on the host activity. They run before base.Awake
		// so the tracker initializes with the runtime app values instead of the inspector ones.
		productName = currentActivity.Call<string>("getApplicationName");
		bundleIdentifier = currentActivity.Call<string>("getBundleIdentifier");
		bundleVersion = currentActivity.Call<string>("getBundleVersion");		
		
		
		GLog.d(TAG, "Initializing Google Analytics tracker");
		GLog.d(TAG, "Application: " + productName);
		GLog.d(TAG, "Bundle identifier: " + bundleIdentifier);
		GLog.d(TAG, "Bundle version: " + bundleVersion);
		
		base.Awake();
	}
}
