// Stand-in for Unity's engine PlayerPrefs: string values kept in a JSON file in the device's save folder.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	/// <summary>
	/// SetString writes the whole file at once in this stub, while Unity keeps changes in memory
	/// until Save or quit.
	/// </summary>
	public sealed class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(DeviceSettings.SaveFolder, "playerprefs.json"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				string path = FilePath;
				if (values == null || loadedFrom != path)
				{
					values = File.Exists(path)
						? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>()
						: new Dictionary<string, string>();
					loadedFrom = path;
				}
				return values;
			}
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value;
			Save();
		}

		public static string GetString(string key, string defaultValue)
		{
			string value;
			return Values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void Save()
		{
			File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented));
		}
	}
}
