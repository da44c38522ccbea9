/*
 * Holds the difficulty and level number chosen for a match.
 */
using UnityEngine;

namespace Mahjong
{
	public class MatchConfig {

		public MahjongDifficulty difficulty;
		public int level;

		public MatchConfig () {

		}
	}
}
