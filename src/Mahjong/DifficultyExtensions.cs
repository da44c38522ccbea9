/*
 * Maps each MahjongDifficulty to its background theme, tile set, UI sprite names and leaderboard
 * key through extension methods. Each method reads a dictionary that the static constructor fills
 * once, before any member is first used. Lookups go through TryGetValue, so a difficulty with no
 * entry gives the type's default value (null for the string maps) instead of throwing. isSpecial
 * and nextDifficulty use no dictionary: one compares against the three classic values, and the
 * other walks the enum's declared values.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Mahjong
{
	public static class DifficultyExtensions
	{
        #region Mapping Difficulty Enum to Enum in other Subsystems
        private static Dictionary<MahjongDifficulty, MahjongTheme> ThemeDifficulty;
		private static Dictionary<MahjongDifficulty, MahjongTile> TileDifficulty;
		
		/// <summary>
		/// Every dictionary gets the same six keys: EASY, MEDIUM, HARD, FOOTBALL, CASINO and
		/// FRUITS. Dictionary.Add throws on a repeated key, so a new difficulty needs exactly one
		/// new line in each map.
		/// </summary>
		static DifficultyExtensions(){
			ThemeDifficulty = new Dictionary<MahjongDifficulty, MahjongTheme> ();
			// The three classic difficulties share the BG1 background, and each special difficulty
			// has its own.
			ThemeDifficulty.Add(MahjongDifficulty.EASY, MahjongTheme.BG1);
			ThemeDifficulty.Add(MahjongDifficulty.MEDIUM, MahjongTheme.BG1);
			ThemeDifficulty.Add(MahjongDifficulty.HARD, MahjongTheme.BG1);
			ThemeDifficulty.Add(MahjongDifficulty.FOOTBALL, MahjongTheme.BG_FOOTBALL);
			ThemeDifficulty.Add(MahjongDifficulty.CASINO, MahjongTheme.BG_CASINO);
			ThemeDifficulty.Add(MahjongDifficulty.FRUITS, MahjongTheme.BG_FRUITS);

			TileDifficulty = new Dictionary<MahjongDifficulty, MahjongTile> ();
			// The classic difficulties each get their own tile set, TILE_1 to TILE_3, so tiles,
			// not backgrounds, tell them apart.
			TileDifficulty.Add(MahjongDifficulty.EASY, MahjongTile.TILE_1);
			TileDifficulty.Add(MahjongDifficulty.MEDIUM, MahjongTile.TILE_2);
			TileDifficulty.Add(MahjongDifficulty.HARD, MahjongTile.TILE_3);
			TileDifficulty.Add(MahjongDifficulty.FOOTBALL, MahjongTile.TILE_FOOTBALL);
			TileDifficulty.Add(MahjongDifficulty.CASINO, MahjongTile.TILE_CASINO);
			TileDifficulty.Add(MahjongDifficulty.FRUITS, MahjongTile.TILE_FRUITS);

			// This map is read by OptionSpriteName, not by a method named after it.
			endgameSpriteNames = new Dictionary<MahjongDifficulty, string> ();
			endgameSpriteNames.Add(MahjongDifficulty.EASY, "Txt_PausedClassicEasy");
			endgameSpriteNames.Add(MahjongDifficulty.MEDIUM, "Txt_PausedClassicMedium");
			endgameSpriteNames.Add(MahjongDifficulty.HARD, "Txt_PausedClassicHard");
			endgameSpriteNames.Add(MahjongDifficulty.FOOTBALL, "Txt_PausedSoccer");
			endgameSpriteNames.Add(MahjongDifficulty.CASINO, "Txt_PausedCasino");
			endgameSpriteNames.Add(MahjongDifficulty.FRUITS, "Txt_PausedFruits");

			levelSpriteNames = new Dictionary<MahjongDifficulty, string> ();
			levelSpriteNames.Add(MahjongDifficulty.EASY, "Level_BtEasy02");
			levelSpriteNames.Add(MahjongDifficulty.MEDIUM, "Level_BtMedium02");
			levelSpriteNames.Add(MahjongDifficulty.HARD, "Level_BtHard02");
			// The special difficulties reuse the HARD level-button sprite.
			levelSpriteNames.Add(MahjongDifficulty.FOOTBALL, "Level_BtHard02");
			levelSpriteNames.Add(MahjongDifficulty.CASINO, "Level_BtHard02");
			levelSpriteNames.Add(MahjongDifficulty.FRUITS, "Level_BtHard02");

			titleSpriteNames = new Dictionary<MahjongDifficulty, string> ();
			titleSpriteNames.Add(MahjongDifficulty.EASY, "Txt_DifficultyEasy");
			titleSpriteNames.Add(MahjongDifficulty.MEDIUM, "Txt_DifficultyMedium");
			titleSpriteNames.Add(MahjongDifficulty.HARD, "Txt_DifficultyHard");
			titleSpriteNames.Add(MahjongDifficulty.FOOTBALL, "Txt_TitleSoccer");
			titleSpriteNames.Add(MahjongDifficulty.CASINO, "Txt_TitleCasino");
			titleSpriteNames.Add(MahjongDifficulty.FRUITS, "Txt_TitleFruits");

			leaderboardNames = new Dictionary<MahjongDifficulty, string> ();
			
			leaderboardNames.Add(MahjongDifficulty.EASY, "LEADERBOARD_ID_EASY");
			leaderboardNames.Add(MahjongDifficulty.MEDIUM, "LEADERBOARD_ID_MEDIUM");
			leaderboardNames.Add(MahjongDifficulty.HARD, "LEADERBOARD_ID_HARD");
			leaderboardNames.Add(MahjongDifficulty.FOOTBALL, "LEADERBOARD_ID_FOOTBALL");
			leaderboardNames.Add(MahjongDifficulty.CASINO, "LEADERBOARD_ID_CASINO");
			leaderboardNames.Add(MahjongDifficulty.FRUITS, "LEADERBOARD_ID_FRUITS");
		}

		public static MahjongTheme DifficultyToTheme(this MahjongDifficulty difficulty){
			MahjongTheme theme = MahjongTheme.BG1;
			ThemeDifficulty.TryGetValue(difficulty, out theme);
			return theme;
		}

		/// <summary>
		/// On a miss, TryGetValue sets tile to the zero value of MahjongTile.
		/// </summary>
		public static MahjongTile DifficultyToTile(this MahjongDifficulty difficulty){
			MahjongTile tile;
			TileDifficulty.TryGetValue(difficulty, out tile);
			return tile;
		}
		#endregion

		private static Dictionary<MahjongDifficulty, string> endgameSpriteNames;
		
		private static Dictionary<MahjongDifficulty, string> levelSpriteNames;
		
		private static Dictionary<MahjongDifficulty, string> titleSpriteNames;
		
		/// <summary>
		/// Returns the pause-screen text sprite from endgameSpriteNames, or null for a difficulty
		/// without an entry.
		/// </summary>
		public static string OptionSpriteName(this MahjongDifficulty difficulty){
			string value;
			endgameSpriteNames.TryGetValue(difficulty, out value);
			return value;
		}
		
		public static string LevelSpriteName(this MahjongDifficulty difficulty){
			string value;
			levelSpriteNames.TryGetValue(difficulty, out value);
			return value;
		}
		
		public static string TitleSpriteName(this MahjongDifficulty difficulty){
			string value;
			titleSpriteNames.TryGetValue(difficulty, out value);
			return value;
		}
		
		/// <summary>
		/// Only EASY, MEDIUM and HARD are classic. Every other value counts as special, including
		/// any value that has no map entries.
		/// </summary>
		public static bool isSpecial(this MahjongDifficulty difficulty){
			if(difficulty == MahjongDifficulty.EASY || difficulty == MahjongDifficulty.MEDIUM || difficulty == MahjongDifficulty.HARD){
				return false;
			}
			return true;
		}

		private static Dictionary<MahjongDifficulty, string> leaderboardNames;
		
		/// <summary>
		/// SOON returns null before the lookup. It has no entry in leaderboardNames either, so
		/// every unmapped difficulty gives null.
		/// </summary>
		public static string LeaderboardId(this MahjongDifficulty difficulty){
			if (difficulty == MahjongDifficulty.SOON){
				return null;
			}
			string value;
			leaderboardNames.TryGetValue(difficulty, out value);
			return value;
		}

		/// <summary>
		/// Enum.GetValues returns the declared values sorted by their underlying value. The loop
		/// stops one short of the end, so GetValue(i + 1) always stays in range and the last value
		/// is never matched. The last value, and any value that is not declared, falls through to
		/// EASY, so the sequence wraps around.
		/// </summary>
		public static MahjongDifficulty nextDifficulty(this MahjongDifficulty difficulty){
			System.Array enumArray = System.Enum.GetValues(typeof(MahjongDifficulty));
			for (int i = 0; i < enumArray.Length - 1; i++) {
				if(object.Equals(difficulty,enumArray.GetValue(i))) {
					return (MahjongDifficulty)enumArray.GetValue(i + 1);		
				}
			}
			return MahjongDifficulty.EASY;
		}

	}
}
