/*
 * Declares the player's state: sound, music, auto-theme, first-time and highlight flags, the
 * chosen theme, tile set and difficulty, and a popup timestamp as a long. It also declares
 * per-difficulty level progress, read and written by level number (unlocks, scores, stars), with
 * star and score totals.
 */
namespace Mahjong
{
	public interface IPlayerInfo
	{
		bool soundOn { get; set; }
		bool musicOn { get; set; }
		bool autoThemeOn { get; set; }
		MahjongTheme themeId { get; set; }
		MahjongTile tileId { get; set; }
		MahjongDifficulty selectedDifficulty { get; set; }
		bool firstTime { get; set; }
		long lastUpdatePopupShown { get; set; }
		bool highlight { get; set; }

		int getLastUnlockedLevel(MahjongDifficulty difficulty);
		void setLevelUnlocked(MahjongDifficulty difficulty, int level);
		void setLevelScore(MahjongDifficulty difficulty, int level, double score);
		void setLevelStars(MahjongDifficulty difficulty, int level, int stars);
		int getLevelStars(MahjongDifficulty difficulty, int level);
		int getDifficultyStarCount(MahjongDifficulty difficulty);
		double getTotalScore(MahjongDifficulty difficulty);
		/// <summary>
		/// This overload takes no difficulty, unlike the per-difficulty total above.
		/// </summary>
		double getTotalScore();
		int getTotalStars();
	}
}
