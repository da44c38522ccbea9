using UnityEngine;

public static class GLog
{
	private static AndroidJavaClass gLog;

	/// <summary>
	/// The Java class must exist in the Android build; on other platforms, creating an
	/// AndroidJavaClass fails.
	/// </summary>
	static GLog()
	{
		gLog = new AndroidJavaClass("com.renvarix.mobile.ads.GLog");
	}

	/**
	 *  Log debug messages
	 */
	public static void d(string tag, string msg)
	{
		// Every tag is prefixed with "unity:renvarix:", for example "GameServicesController"
		// becomes "unity:renvarix:GameServicesController".
		gLog.CallStatic("d", "unity:renvarix:" + tag, msg);
	}
	
	/**
	 *  Log debug-force messages
	 */
	public static void df(string tag, string msg)
	{
		gLog.CallStatic("df", "unity:renvarix:" + tag, msg);
	}

	/**
	 *  Log informational messages
	 */
	public static void i(string tag, string msg)
	{		
		gLog.CallStatic("i", "unity:renvarix:" + tag, msg);
	}

	/**
	 *  Log verbose messages
	 */
	public static void v(string tag, string msg)
	{
		gLog.CallStatic("v", "unity:renvarix:" + tag, msg);
	}

	/**
	 *  Log error messages
	 */
	public static void e(string tag, string msg)
	{
		gLog.CallStatic("e", "unity:renvarix:" + tag, msg);
	}
	
	
	///<summary>
	/// Sets the log to enabled or disabled at runtime
	///</summary>
	public static void setLogEnabled(bool enabled)
 	{
		Debug.Log("[GLog.cs] Logging enabled: " + enabled);
 		gLog.CallStatic("setEnabled", enabled);
		
 	}
	
}
