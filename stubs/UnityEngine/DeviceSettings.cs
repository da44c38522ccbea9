// Stand-in for the phone the Unity engine runs on: the device settings file (screen, language, storage
// folders, activity answers, URL map) that the engine and plugin stand-ins read.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public static class DeviceSettings
	{
		static string projectRoot;
		static JObject data;

		// The first folder holding Mahjong.sln, walking up from the program's folder, then from the
		// current folder (else the current folder).
		public static string ProjectRoot
		{
			get
			{
				if (projectRoot == null)
				{
					projectRoot = FindRoot(AppContext.BaseDirectory) ?? FindRoot(Directory.GetCurrentDirectory()) ?? Directory.GetCurrentDirectory();
				}
				return projectRoot;
			}
		}

		static string FindRoot(string start)
		{
			for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
			{
				if (File.Exists(Path.Combine(d.FullName, "Mahjong.sln"))) return d.FullName;
			}
			return null;
		}

		// The settings JSON: env MAHJONG_DEVICE, else <ProjectRoot>/stubs/device.json.
		public static JObject Data
		{
			get
			{
				if (data == null)
				{
					string path = Environment.GetEnvironmentVariable("MAHJONG_DEVICE");
					if (string.IsNullOrEmpty(path)) path = Path.Combine(ProjectRoot, "stubs", "device.json");
					data = JObject.Parse(File.ReadAllText(path));
				}
				return data;
			}
		}

		// env MAHJONG_SAVE, else <ProjectRoot>/save; created on demand.
		public static string SaveFolder
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("MAHJONG_SAVE");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(ProjectRoot, "save");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		// Base URL of the running config server stand-in.
		public static string ConfigServerUrl { get; set; }

		// Applies "urlMap" (longest matching prefix); the target "config-server" means ConfigServerUrl.
		public static string MapUrl(string url)
		{
			JObject map = Data["urlMap"] as JObject;
			if (map == null || url == null) return url;
			JProperty match = map.Properties()
				.Where(p => url.StartsWith(p.Name, StringComparison.Ordinal))
				.OrderByDescending(p => p.Name.Length)
				.FirstOrDefault();
			if (match == null) return url;
			string target = (string)match.Value;
			if (target == "config-server")
			{
				if (ConfigServerUrl == null) return url;
				target = ConfigServerUrl;
			}
			return target + url.Substring(match.Name.Length);
		}

		internal static T Get<T>(string key, T fallback)
		{
			JToken token = Data.SelectToken(key);
			return token == null || token.Type == JTokenType.Null ? fallback : token.ToObject<T>();
		}
	}
}
