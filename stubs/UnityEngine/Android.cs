// Stand-in for Unity's engine Android bridge (AndroidJavaClass/AndroidJavaObject): the few Java classes
// the game calls, answered from the device settings. An unknown class or method throws, as JNI would.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public sealed class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message) { }
	}

	/// <summary>
	/// Unity's AndroidJavaObject wraps a live Java object and is IDisposable; this stub keeps only
	/// the class name and has no Dispose.
	/// </summary>
	public class AndroidJavaObject
	{
		internal const string UnityPlayer = "com.unity3d.player.UnityPlayer";
		internal const string Activity = "com.unity3d.player.UnityPlayerActivity";
		internal const string GLog = "com.renvarix.mobile.ads.GLog";
		internal const string ParseHelper = "com.parse.ParseUnityHelper";
		internal const string Application = "com.lanlador.mahjongv2.MahjongApplication";

		static bool? glogEnabled;
		internal readonly string className;

		/// <summary>
		/// Unity's constructor is public and takes the class name plus constructor arguments; here
		/// it is internal, so game code cannot create one directly.
		/// </summary>
		internal AndroidJavaObject(string className) { this.className = className; }

		public void Call(string methodName, params object[] args) { Invoke(methodName, args); }

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			return Convert<ReturnType>(Invoke(methodName, args), methodName);
		}

		public void CallStatic(string methodName, params object[] args) { InvokeStatic(methodName, args); }

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			if (className == UnityPlayer && fieldName == "currentActivity") return Convert<FieldType>(new AndroidJavaObject(Activity), fieldName);
			if (className == Application && fieldName == "adjustTrackerToken") return Convert<FieldType>(DeviceSettings.Get<string>("adjustTrackerToken", null), fieldName);
			throw new AndroidJavaException("java.lang.NoSuchFieldError: no static field " + fieldName + " in class " + className);
		}

		static T Convert<T>(object value, string member)
		{
			if (value == null) return default(T);
			if (value is T) return (T)value;
			if (value is JToken) return ((JToken)value).ToObject<T>();
			return (T)System.Convert.ChangeType(value, typeof(T));
		}

		// The activity's methods.
		object Invoke(string method, object[] args)
		{
			if (className == Activity)
			{
				switch (method)
				{
					case "getExternalStorageDataPath":
						return Folder("activity.externalStorageFolder", "external");
					case "getInternalStorageDataPath":
						return Folder("activity.internalStorageFolder", "internal");
					case "showLeaderboards":
					case "reportGameScore":
						Console.Out.WriteLine("[activity] " + method + "(" + string.Join(", ", args.Select(a => a == null ? "null" : a.ToString())) + ")");
						return null;
				}
				JToken answer = DeviceSettings.Data["activity"] == null ? null : DeviceSettings.Data["activity"][method];
				if (answer != null) return answer;
			}
			throw new AndroidJavaException("java.lang.NoSuchMethodError: no method " + method + " in class " + className);
		}

		static string Folder(string key, string fallback)
		{
			string path = Path.Combine(DeviceSettings.SaveFolder, DeviceSettings.Get(key, fallback));
			Directory.CreateDirectory(path);
			return path;
		}

		void InvokeStatic(string method, object[] args)
		{
			if (className == GLog)
			{
				if (glogEnabled == null) glogEnabled = DeviceSettings.Get("glogEnabled", true);
				switch (method)
				{
					case "setEnabled":
						glogEnabled = (bool)args[0];
						return;
					case "d":
					case "i":
					case "v":
					case "e":
						if (glogEnabled == true) Console.Out.WriteLine(method.ToUpperInvariant() + "/" + args[0] + ": " + args[1]);
						return;
					case "df":
						Console.Out.WriteLine("D/" + args[0] + ": " + args[1]);
						return;
				}
			}
			if (className == ParseHelper && method == "handleParsePushNotificationReceived")
			{
				Console.Out.WriteLine("[parse] handleParsePushNotificationReceived " + args[args.Length - 1]);
				return;
			}
			throw new AndroidJavaException("java.lang.NoSuchMethodError: no static method " + method + " in class " + className);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
			if (className != UnityPlayer && className != GLog && className != ParseHelper && className != Application)
			{
				throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
			}
		}
	}
}
