using UnityEngine;
using System;

namespace Mahjong
{
	/// <summary>
	/// Must stay serializable, because Cloner deep-copies pieces through BinaryFormatter.
	/// </summary>
	[Serializable]
	public class MahjongPiece {
		
		public int value;
		public int layer;
		public int indexX;
		public int indexY;
		public int id;
		/// <summary>
		/// Kept as plain data. id is the piece's index into the board's pieces list.
		/// </summary>
		public int addedToBoardAt;

		public MahjongPiece ()
		{

		}
		
		public override string ToString(){
			return "value: " + value +
					", layer: " + layer +
					", x:" +  indexX + 
					", y: " + indexY +
					", id: " + id +
					", addedToBoardAt: " + addedToBoardAt;
		}
		
	}
	
}
