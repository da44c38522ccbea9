/*
 * Maps each MahjongTile set to its atlas path and options sprite name, using dictionaries that the
 * static constructor fills once. It also sorts tile sets into classic and special. A missing key
 * gives null through TryGetValue.
 */
using UnityEngine;
using System.Collections.Generic;


namespace Mahjong
{
	public static class TileExtensions
	{
		private static Dictionary<MahjongTile, string> atlasPaths;
		
		private static Dictionary<MahjongTile, string> optionSpriteNames;

		/// <summary>
		/// Each of the six tile sets gets one entry per dictionary. Dictionary.Add throws on a
		/// repeated key, so a new set needs one new line in each.
		/// </summary>
		static TileExtensions(){
			atlasPaths = new Dictionary<MahjongTile, string> ();
			atlasPaths.Add(MahjongTile.TILE_1, "Tiles/Tile_1");
			atlasPaths.Add(MahjongTile.TILE_2, "Tiles/Tile_2");
			atlasPaths.Add(MahjongTile.TILE_3, "Tiles/Tile_3");
			atlasPaths.Add(MahjongTile.TILE_FOOTBALL, "Tiles/Tile_Football");
			atlasPaths.Add(MahjongTile.TILE_CASINO, "Tiles/Tile_Casino");
			atlasPaths.Add(MahjongTile.TILE_FRUITS, "Tiles/Tile_Fruits");

			optionSpriteNames = new Dictionary<MahjongTile, string> ();
			optionSpriteNames.Add(MahjongTile.TILE_1, "Options_Tile01");
			optionSpriteNames.Add(MahjongTile.TILE_2, "Options_Tile02");
			optionSpriteNames.Add(MahjongTile.TILE_3, "Options_Tile03");
			optionSpriteNames.Add(MahjongTile.TILE_FOOTBALL, "Options_Tile04");
			optionSpriteNames.Add(MahjongTile.TILE_CASINO, "Options_Tile05");
			optionSpriteNames.Add(MahjongTile.TILE_FRUITS, "Options_Tile06");
		}

		public static string AtlasPath (this MahjongTile tile){
			string path = null;
			atlasPaths.TryGetValue (tile, out path);
			return path;
		}

		public static string OptionSpriteName (this MahjongTile tile){
			string spriteName = null;
			optionSpriteNames.TryGetValue (tile, out spriteName);
			return spriteName;
		}

		/// <summary>
		/// TILE_1 to TILE_3 are classic and every other value is special. These are the three tile
		/// sets that DifficultyExtensions gives the classic difficulties.
		/// </summary>
		public static bool isSpecial(this MahjongTile tile){
			if(tile == MahjongTile.TILE_1 || tile == MahjongTile.TILE_2 || tile == MahjongTile.TILE_3){
				return false;
			}
			return true;
		}

	}
}
