/*
 * Lists the backgrounds: six numbered ones, then one each for football, casino and fruits.
 */
namespace Mahjong
{
	public enum MahjongTheme
	{
		BG1,
		BG2,
		BG3,
		BG4,
		BG5,
		BG6,
		BG_FOOTBALL,
		BG_CASINO,
		BG_FRUITS
	}
}
