/*
 * Mutable holder for one game's level, board, move flag, hint use, points, removed pairs and
 * highlight setting.
 */
using System.Collections.Generic;

namespace Mahjong
{
    public class GameState
    {
        public MahjongLevel currentLevel;
        public MahjongBoard board;
        public bool canMove;
        public int hintUsage;
        public int points;

        public List<RemovedPieces> lastMoves = new List<RemovedPieces>();

        public bool highlightOn;
    }
}
