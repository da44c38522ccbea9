/*
 * Data holder for one level's layout and metadata, filled field by field after the empty
 * constructor. MahjongGame reads its totalTiles and passes it to MahjongBoard.
 */
using UnityEngine;
/// <summary>
/// This class represent a simple level configuration.
/// </summary>
namespace Mahjong
{
	public class MahjongLevel {
		public string name;
		public long totalTiles;
		public long uniqueTiles;
		public long width;
		public long height;
		public int[][][] map;
		public long layers;
		public bool locked;
		public Mahjong.MahjongDifficulty difficulty;
		public long identifier;
		

		public MahjongLevel (){
		}

		/// <summary>
		/// map is concatenated as an array object, so the string shows its type name, not its
		/// cells.
		/// </summary>
		public override string ToString ()
		{
			return string.Concat(
				"MahjongLevel - difficulty: ", difficulty, 
				", identifier: ", identifier, 
				", name: ", name, 
				", totalTiles: ", totalTiles, 
				", uniqueTiles: ", uniqueTiles, 
				", layers: ", layers,
				", map: ", map);
		}
	}
}
