using UnityEngine;

/// <summary>
/// Client side class to represent a pair of pieces removed. Used to undo a removed pair.
/// </summary>
namespace Mahjong
{
	/// <summary>
	/// One undo entry. points is subtracted again on undo, and the score is clamped at 0.
	/// </summary>
	public class RemovedPieces {
		public MahjongPiece piece1;
		public MahjongPiece piece2;
		public int points;

		public RemovedPieces () {

		}
	}
}
