// Stand-in for Unity's engine Resources and TextAsset: assets the host registers, else files under
// <ProjectRoot>/Assets/Resources (.png -> blank Sprite sized from the PNG header; .txt/.csv/.json ->
// TextAsset). Loaded assets are kept, so a second load gives the same object.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly string content;

		public TextAsset(string text) { content = text; }

		public string text { get { return content; } }

		public override string ToString() { return content; }
	}

	public sealed class Resources
	{
		static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		static readonly string[] extensions = { ".png", ".txt", ".csv", ".json" };

		static string Folder { get { return Path.Combine(DeviceSettings.ProjectRoot, "Assets", "Resources"); } }

		// A registered GameObject leaves the scene: it becomes a prefab (no messages, not found,
		// not hit) that Instantiate copies.
		public static void Register(string path, Object asset)
		{
			GameObject go = asset as GameObject;
			if (asset is Component) go = ((Component)asset).gameObject;
			if (go != null && go.transform.parent == null)
			{
				go.isAsset = true;
				EngineLoop.RemoveRoot(go);
			}
			registered[path] = asset;
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset;
			if (!registered.TryGetValue(path, out asset))
			{
				string file = extensions.Select(e => Path.Combine(Folder, path + e)).FirstOrDefault(File.Exists);
				asset = file == null ? null : FromFile(file);
			}
			return asset != null && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}

		// Every asset of that type in the folder (and below it).
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			var result = new List<Object>();
			string prefix = path.TrimEnd('/') + "/";
			foreach (var pair in registered)
			{
				if ((pair.Key == path || pair.Key.StartsWith(prefix, StringComparison.Ordinal)) && systemTypeInstance.IsInstanceOfType(pair.Value)) result.Add(pair.Value);
			}
			string folder = Path.Combine(Folder, path);
			if (Directory.Exists(folder))
			{
				foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
				{
					if (!extensions.Contains(Path.GetExtension(file).ToLowerInvariant())) continue;
					Object asset = FromFile(file);
					if (systemTypeInstance.IsInstanceOfType(asset)) result.Add(asset);
				}
			}
			return result.ToArray();
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (string key in loaded.Where(p => p.Value == (object)assetToUnload).Select(p => p.Key).ToList()) loaded.Remove(key);
		}

		static Object FromFile(string file)
		{
			Object asset;
			if (loaded.TryGetValue(file, out asset)) return asset;
			string name = Path.GetFileNameWithoutExtension(file);
			if (Path.GetExtension(file).ToLowerInvariant() == ".png")
			{
				byte[] header = new byte[24];
				using (FileStream stream = File.OpenRead(file)) stream.ReadExactly(header, 0, 24);
				asset = new Sprite(name, BigEndian(header, 16), BigEndian(header, 20));
			}
			else
			{
				asset = new TextAsset(File.ReadAllText(file)) { name = name };
			}
			loaded[file] = asset;
			return asset;
		}

		static int BigEndian(byte[] b, int i) { return (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3]; }
	}
}
