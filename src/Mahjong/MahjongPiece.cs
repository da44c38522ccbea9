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
		/// The place of this piece in the order in which makeBoardPlayable cleared the board; the
		/// two pieces of a pair stand next to each other.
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
