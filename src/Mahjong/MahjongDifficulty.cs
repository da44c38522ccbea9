namespace Mahjong
{
	/// <summary>
	/// Saves, the Flash migration and nextDifficulty depend on this order.
	/// </summary>
	public enum MahjongDifficulty
	{
		EASY,
		MEDIUM,
		HARD,
		FOOTBALL,
		CASINO,
		FRUITS,
		SOON
	}
}
