/*
 * Lists the tile sets: three numbered ones, then football, casino and fruits ones.
 */
namespace Mahjong
{
	public enum MahjongTile
	{
		TILE_1,
		TILE_2,
		TILE_3,
		TILE_FOOTBALL,
		TILE_CASINO,
		TILE_FRUITS
	}
}
