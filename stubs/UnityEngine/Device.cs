// Stand-in for Unity's engine device parts: Screen, Application, SystemInfo, Debug, all answered from
// the device settings (DeviceSettings.Data).
using System;
using System.IO;

namespace UnityEngine
{
	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public sealed class Screen
	{
		/// <summary>
		/// Screen size comes from the device settings in this stub (720 by 1280 when unset), not
		/// from a real display as in Unity.
		/// </summary>
		public static int width { get { return DeviceSettings.Get("screen.width", 720); } }
		public static int height { get { return DeviceSettings.Get("screen.height", 1280); } }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
		Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
		Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}

	public sealed class Application
	{
		public static SystemLanguage systemLanguage
		{
			get
			{
				SystemLanguage language;
				return Enum.TryParse(DeviceSettings.Get("systemLanguage", "English"), out language) ? language : SystemLanguage.Unknown;
			}
		}

		public static string streamingAssetsPath { get { return Path.Combine(DeviceSettings.ProjectRoot, "Assets", "StreamingAssets"); } }

		/// <summary>
		/// This stub only prints the URL, while Unity opens it in the device's browser.
		/// </summary>
		public static void OpenURL(string url) { Console.Out.WriteLine("[OpenURL] " + url); }

		public static void Quit()
		{
			Console.Out.WriteLine("[Application] Quit");
			// This stub only sets a flag for the loop's host, while Unity closes the player.
			EngineLoop.QuitRequested = true;
		}
	}

	public sealed class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return DeviceSettings.Get("deviceUniqueIdentifier", ""); } }
		public static string deviceName { get { return DeviceSettings.Get("deviceName", ""); } }
		public static string deviceModel { get { return DeviceSettings.Get("deviceModel", ""); } }
		public static string operatingSystem { get { return DeviceSettings.Get("operatingSystem", ""); } }
	}

	public sealed class Debug
	{
		public static bool isDebugBuild { get { return DeviceSettings.Get("isDebugBuild", false); } }

		public static void Log(object message) { Console.Out.WriteLine(message); }
		public static void LogError(object message) { Console.Out.WriteLine("[error] " + message); }
	}
}
