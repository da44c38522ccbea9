/*
 * Maps each MahjongTheme to a background asset path and an options-screen sprite name, using
 * dictionaries that the static constructor builds once. It also sorts themes into classic and
 * special. Lookups go through TryGetValue, so a theme without an entry returns null instead of
 * throwing. Dictionary.Add throws on a repeated key, so a new theme needs one new line in each
 * map.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Mahjong
{
	public static class ThemeExtensions
	{
		private static Dictionary<MahjongTheme, string> atlasPaths;

		private static Dictionary<MahjongTheme, string> optionSpriteNames;

		static ThemeExtensions(){
			atlasPaths = new Dictionary<MahjongTheme, string> ();
			atlasPaths.Add(MahjongTheme.BG1, "Background/bg1");
			atlasPaths.Add(MahjongTheme.BG2, "Background/bg2");
			atlasPaths.Add(MahjongTheme.BG3, "Background/bg3");
			atlasPaths.Add(MahjongTheme.BG4, "Background/bg4");
			atlasPaths.Add(MahjongTheme.BG5, "Background/bg5");
			atlasPaths.Add(MahjongTheme.BG6, "Background/bg6");
			atlasPaths.Add(MahjongTheme.BG_FOOTBALL, "Background/bg-soccer");
			atlasPaths.Add(MahjongTheme.BG_CASINO, "Background/bg-casino");
			atlasPaths.Add(MahjongTheme.BG_FRUITS, "Background/bg-fruits");

			optionSpriteNames = new Dictionary<MahjongTheme, string> ();
			// BG1 to BG5 all share the Options_Theme01 sprite, and each special background has its
			// own.
			optionSpriteNames.Add(MahjongTheme.BG1, "Options_Theme01");
			optionSpriteNames.Add(MahjongTheme.BG2, "Options_Theme01");
			optionSpriteNames.Add(MahjongTheme.BG3, "Options_Theme01");
			optionSpriteNames.Add(MahjongTheme.BG4, "Options_Theme01");
			optionSpriteNames.Add(MahjongTheme.BG5, "Options_Theme01");
			optionSpriteNames.Add(MahjongTheme.BG_FOOTBALL, "Options_ThemeSoccer");
			optionSpriteNames.Add(MahjongTheme.BG_CASINO, "Options_ThemeCasino");
			optionSpriteNames.Add(MahjongTheme.BG_FRUITS, "Options_ThemeFruits");
		}

		public static string AtlasPath (this MahjongTheme theme){
			string path = null;
			atlasPaths.TryGetValue (theme, out path);
			return path;
		}

		public static string OptionSpriteName (this MahjongTheme theme){
			string spriteName = null;
			optionSpriteNames.TryGetValue (theme, out spriteName);
			return spriteName;
		}

		/// <summary>
		/// BG1 to BG6 are classic. Every other value is special, including the football, casino and
		/// fruits backgrounds that special difficulties map to.
		/// </summary>
		public static bool isSpecial(this MahjongTheme theme){
			if(theme == MahjongTheme.BG1 || theme == MahjongTheme.BG2 || theme == MahjongTheme.BG3 || theme == MahjongTheme.BG4 || theme == MahjongTheme.BG5 || theme == MahjongTheme.BG6){
				return false;
			}
			return true;
		}
	}
}
