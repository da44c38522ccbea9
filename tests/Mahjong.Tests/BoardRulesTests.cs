/*
 * Checks when a tile may be taken (MahjongUtils.canRemovePiece on a layer map), that boards built
 * from the shipped levels clear pair by pair, how shuffle treats a board in play, and the limits
 * of EmbeddedAssetLevelProvider. Hand-made maps come from EmptyMap and Put. The board tests share
 * ClearInGenerationOrder, which takes pairs off the layer map in the order the board added them
 * and checks each pair first.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Mahjong.Tests
{
    public class BoardRulesTests
    {
        /// <summary>
        /// Stores the piece in the cell its own layer, indexY and indexX name, so piece and map
        /// agree.
        /// </summary>
        static MahjongPiece Put(MahjongPiece[][][] map, int layer, int y, int x)
        {
            var piece = new MahjongPiece { layer = layer, indexY = y, indexX = x };
            map[layer][y][x] = piece;
            return piece;
        }

        /// <summary>
        /// Indexed [layer][y][x]; every cell starts null, which counts as empty.
        /// </summary>
        static MahjongPiece[][][] EmptyMap(int layers, int height, int width)
        {
            return Enumerable.Range(0, layers)
                .Select(l => Enumerable.Range(0, height).Select(y => new MahjongPiece[width]).ToArray())
                .ToArray();
        }

        [Fact]
        public void PieceIsRemovableOnlyWhenUncoveredAndFreeOnOneSide()
        {
            // A cell is half a tile, so pieces at x 0, 2 and 4 sit side by side: each outer one
            // has one open side, the middle one none.
            var map = EmptyMap(2, 4, 10);
            var left = Put(map, 0, 0, 0);
            var middle = Put(map, 0, 0, 2);
            var right = Put(map, 0, 0, 4);

            Assert.True(MahjongUtils.canRemovePiece(map, left));
            Assert.False(MahjongUtils.canRemovePiece(map, middle));
            Assert.True(MahjongUtils.canRemovePiece(map, right));

            // A tile on the next layer half over the left one covers it.
            Put(map, 1, 1, 1);
            Assert.False(MahjongUtils.canRemovePiece(map, left));
            Assert.False(MahjongUtils.canRemovePiece(map, null));

            // Neighbours half a tile higher block both sides too.
            var lower = Put(map, 0, 3, 6);
            Put(map, 0, 2, 8);
            Put(map, 0, 2, 4);
            Assert.False(MahjongUtils.canRemovePiece(map, lower));
        }

        [Fact]
        public void EveryShippedLevelBuildsABoardWhosePairsCanAllBeCleared()
        {
            var provider = new EmbeddedAssetLevelProvider();
            // Levels 1 to 3 of six difficulties; levels are numbered from 1.
            foreach (MahjongDifficulty difficulty in new[] { MahjongDifficulty.EASY, MahjongDifficulty.MEDIUM, MahjongDifficulty.HARD,
                MahjongDifficulty.FOOTBALL, MahjongDifficulty.CASINO, MahjongDifficulty.FRUITS })
            {
                for (int n = 1; n <= 3; n++)
                {
                    MahjongLevel level = provider.getLevel(difficulty, n);
                    var board = new MahjongBoard(level);
                    Assert.Equal(level.totalTiles, board.piecesOnBoard);
                    ClearInGenerationOrder(board);
                }
            }
        }

        [Fact]
        public void ALoneFreeTileMovesPastTheLayoutSoTheBoardCanBePlayed()
        {
            // A pyramid sized to its tiles: only the top one is free.
            var level = new MahjongLevel { totalTiles = 6, uniqueTiles = 3, map = new[] {
                new[] { new[] { 1, 0, 1, 0, 1 } }, new[] { new[] { 0, 1, 0, 1, 0 } }, new[] { new[] { 0, 0, 1, 0, 0 } } } };
            var board = new MahjongBoard(level);
            // The board must put one tile at layer 0, row 2, column 6, past the layout, so that
            // the pairs can still be cleared.
            Assert.Contains(board.pieces, p => (p.layer, p.indexY, p.indexX) == (0, 2, 6));
            ClearInGenerationOrder(board);
        }

        // The generator plays the board backwards: taking the pairs in the order they were added must always work.
        static void ClearInGenerationOrder(MahjongBoard board)
        {
            // Consecutive entries form the pairs, so the piece count must be even or order[i + 1]
            // runs off the list.
            var order = board.pieces.OrderBy(p => p.addedToBoardAt).ToList();
            for (int i = 0; i < order.Count; i += 2)
            {
                MahjongPiece a = order[i], b = order[i + 1];
                Assert.Equal(a.value, b.value);
                Assert.True(MahjongUtils.canRemovePiece(board.piecesLayerMap, a));
                Assert.True(MahjongUtils.canRemovePiece(board.piecesLayerMap, b));
                // Only the layer map is cleared, since canRemovePiece decides from the map; the
                // pieces list and piecesOnBoard stay stale.
                board.piecesLayerMap[a.layer][a.indexY][a.indexX] = null;
                board.piecesLayerMap[b.layer][b.indexY][b.indexX] = null;
            }
        }

        [Fact]
        public void InGameShuffleKeepsThePlacesAndGivesEveryValueInPairs()
        {
            var board = new MahjongBoard(new EmbeddedAssetLevelProvider().getLevel(MahjongDifficulty.MEDIUM, 2));
            // The two earliest-added pieces are a pair that is free at the start, so taking them
            // leaves a legal mid-game board.
            var pair = board.pieces.OrderBy(p => p.addedToBoardAt).Take(2).ToList();
            foreach (var p in pair)
            {
                // pieces is indexed by id, so the removed slots become null holes that shuffle
                // must drop.
                board.pieces[p.id] = null;
                board.piecesLayerMap[p.layer][p.indexY][p.indexX] = null;
            }
            board.piecesOnBoard -= 2;
            board.removablePieces = MahjongUtils.setRemovablePieces(board.piecesLayerMap, board.pieces);
            var places = board.pieces.Where(p => p != null).Select(p => (p.layer, p.indexY, p.indexX)).OrderBy(t => t).ToList();

            board.shuffle(true);

            // The holes are gone and ids are renumbered 0..n-1 in list order.
            Assert.Equal(places.Count, board.pieces.Count);
            Assert.Equal(Enumerable.Range(0, board.pieces.Count), board.pieces.Select(p => p.id));
            Assert.All(board.pieces.GroupBy(p => p.value), g => Assert.Equal(0, g.Count() % 2));
            // With at most one free tile the shuffle may move tiles, as in the pyramid test, so
            // places are compared only when more than one is removable.
            if (board.removablePieces.Count > 1)
                Assert.Equal(places, board.pieces.Select(p => (p.layer, p.indexY, p.indexX)).OrderBy(t => t).ToList());
        }

        [Fact]
        public void LevelProviderKeepsToItsBounds()
        {
            var provider = new EmbeddedAssetLevelProvider();
            // Level numbers run from 1 to getNumLevels; 0 and one past the end give null.
            Assert.Null(provider.getLevel(MahjongDifficulty.EASY, 0));
            Assert.Null(provider.getLevel(MahjongDifficulty.EASY, provider.getNumLevels(MahjongDifficulty.EASY) + 1));
            Assert.Equal(0, provider.getNumLevels(MahjongDifficulty.SOON));
            Assert.True(provider.getUnlockStars(MahjongDifficulty.HARD) > provider.getUnlockStars(MahjongDifficulty.MEDIUM));

            MahjongLevel level = provider.getLevel(MahjongDifficulty.HARD, 2);
            Assert.Equal(2, level.identifier);
            Assert.Equal(MahjongDifficulty.HARD, level.difficulty);
            // totalTiles must equal the number of map cells holding 1.
            Assert.Equal(level.totalTiles, level.map.SelectMany(l => l).SelectMany(r => r).Count(c => c == 1));
        }
    }
}
