using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Every sprite of one Resources folder, looked up by name (for tiles: "Tiles_Depth", "Tiles_01",
/// "Tiles_02" and so on).
/// </summary>
public class SpriteSheet {

	private static string TAG = "SpriteSheet";

	private string _path;
	private Dictionary<string, Sprite> _sprites = new Dictionary<string, Sprite>();

	private SpriteSheet(string path) {
		_path = path;
	}

	/// <summary>
	/// Loads every sprite found in the Resources folder at path. A folder with no sprites gives an
	/// empty sheet.
	/// </summary>
	public static SpriteSheet load(string path) {
		SpriteSheet sheet = new SpriteSheet(path);
		Object[] assets = Resources.LoadAll(path, typeof(Sprite));
		for (int i = 0; i < assets.Length; i++) {
			Sprite sprite = assets[i] as Sprite;
			if (sprite != null) {
				sheet._sprites[sprite.name] = sprite;
			}
		}
		GLog.d(TAG, "Loaded " + sheet._sprites.Count + " sprites from " + path);
		return sheet;
	}

	/// <summary>
	/// Returns null when the sheet has no sprite of that name, or after dispose.
	/// </summary>
	public Sprite getSpriteByName(string name) {
		Sprite sprite = null;
		if (!_sprites.TryGetValue(name, out sprite)) {
			GLog.e(TAG, "No sprite " + name + " in " + _path);
		}
		return sprite;
	}

	/// <summary>
	/// Unloads the sheet's sprites and forgets them; tiles that still hold one keep it.
	/// </summary>
	public void dispose() {
		foreach (Sprite sprite in _sprites.Values) {
			Resources.UnloadAsset(sprite);
		}
		_sprites.Clear();
	}
}
