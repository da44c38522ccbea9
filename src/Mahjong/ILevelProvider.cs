/*
 * Declares level lookup by difficulty and level number, plus per-difficulty counts of levels and
 * unlock stars.
 */
namespace Mahjong
{
	public interface ILevelProvider
	{
		MahjongLevel getLevel(MahjongDifficulty difficulty, int level);
		int getNumLevels(MahjongDifficulty difficulty);
		int getUnlockStars(MahjongDifficulty difficulty);
	}
}
