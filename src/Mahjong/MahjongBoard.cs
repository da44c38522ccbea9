/*
 * Builds a tile-matching board from a level layout and gives the tiles values so that the board
 * can be cleared. The level map is indexed by layer, row and column, with 1 marking a tile;
 * generateBoard turns each such cell into a MahjongPiece, fills the layer map and lists the
 * removable pieces. shuffle, which runs at construction and again in game, compacts and renumbers
 * the pieces and may move a lone stuck piece. makeBoardPlayable then plays a random removal order
 * on clones, and setPiecesValues writes each pair's value and order back.
 * MahjongUtils.setRemovablePieces recomputes removablePieces after each change to the shared map.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Mahjong {
    public class MahjongBoard {

        /// <summary>
        /// Set by generateBoard; generatePieceValues makes half this many pair values.
        /// </summary>
        public int piecesOnBoard;
        /// <summary>
        /// Indexed [layer][row][column], null where a cell is empty; holds the same objects as
        /// pieces.
        /// </summary>
        public MahjongPiece[][][] piecesLayerMap = null;
        public List<MahjongPiece> pieces = null;
        public List<MahjongPiece> removablePieces = null;
        private MahjongLevel level;


        /// <summary>
        /// The lists and the outer map array must exist before generateBoard fills them, and
        /// shuffle(false) needs the built board; a null level throws.
        /// </summary>
        public MahjongBoard(MahjongLevel level) {
            if (level == null) {
                throw new UnityException("Level cannot be null");
            }
            this.level = level;
			
GLog.d("MahjongBoard", "new pieces");
			
            pieces = new List<MahjongPiece>();
            
GLog.d("MahjongBoard", "new removablepieces");
			
            removablePieces = new List<MahjongPiece>();

GLog.d("MahjongBoard", "new pieceLayerMap");
			
            piecesLayerMap = new MahjongPiece[level.map.Length][][];

GLog.d("MahjongBoard", "generateBoard");
			
            generateBoard();

GLog.d("MahjongBoard", "shuffle");
			
            shuffle(false);
        }

        private void generateBoard() {
            int id = 0;
            // Ids follow layer, then row, then column order, so pieces[i].id equals i, which
            // setPiecesValues relies on. A map with 144 ones gets ids 0 to 143.
            for (int i = 0; i < level.map.Length; i++) {
                piecesLayerMap[i] = new MahjongPiece[level.map[i].Length][];
                for (int j = 0; j < level.map[i].Length; j++) {
                    piecesLayerMap[i][j] = new MahjongPiece[level.map[i][j].Length];
                    for (int k = 0; k < level.map[i][j].Length; k++) {
                        if (level.map[i][j][k] == 1) {
                            MahjongPiece piece = new MahjongPiece();
                            piece.id = id;
                            piece.indexX = k;
                            piece.indexY = j;
                            piece.layer = i;
                            pieces.Add(piece);
                            piecesLayerMap[i][j][k] = piece;
                            id++;
                        } else {
                            piecesLayerMap[i][j][k] = null;
                        }
                    }
                }
            }
            // Tiles are matched in pairs, so an odd count cannot be cleared and is rejected.
            if(id % 2 != 0)
            {
                throw new UnityException("Invalid level map - odd number of pieces");
            }
            piecesOnBoard = id;
            removablePieces = MahjongUtils.setRemovablePieces(piecesLayerMap, pieces);
        }

        public void shuffle(bool inGame) {
GLog.d("MahjongBoard", "Shuffle");
            ArrayList previousTilesInTheBoard = null;
            // In game, the distinct values still on the board become the value pool, so a
            // reshuffle only deals tiles already present.
            if (inGame) {
                // Store the the tiles in the previous board (not null ones)
                previousTilesInTheBoard = new ArrayList();
                for (int i = 0; i < pieces.Count; i++) {
                    if (pieces[i] != null && previousTilesInTheBoard.IndexOf(pieces[i].value) == -1) {
                        previousTilesInTheBoard.Add(pieces[i].value);
                    }
                }
            }

            List<MahjongPiece> actualBoardPieces = new List<MahjongPiece>();
            int newId = 0;
            // Drops removed (null) slots and renumbers from 0, which restores the rule that an id
            // equals its index for setPiecesValues.
            for (int i = 0; i < pieces.Count; i++) {
                if (pieces[i] != null) {
                    pieces[i].id = newId++;
                    actualBoardPieces.Add(pieces[i]);
                }
            }
            pieces = actualBoardPieces;

            /* Hmm specific case:								*/
            /*	  0	1	2	3	4	5	6	7	8	9	10	11		*/
            /*		t1								t4     		*/
            /*	  0	1	2	3	4	5	6	7	8	9	10	11		*/
            /*		r	t1						t2	t3     		*/
            /*	  0	1	2	3	4	5	6	7	8	9	10	11		*/
            /*											r		*/
            /*	  0	1	2	3	4	5	6	7	8	9	10	11		*/
            /*											r		*/
            /********************************************************/
            /* In this case we need to change this condition:	*/
            /* 1 	if(removablePieces.Count == 1) 				*/
            /* by	if(pieces.Count == 2)						*/
            if (removablePieces.Count == 1 && pieces.Count == 2 && pieces[0].layer != pieces[1].layer) {
                // With two tiles left on different layers, both move to layer 0 and the first is
                // shifted 2 columns away from its old cell; for example indexX 5 becomes 3, and
                // indexX 1 becomes 3.
                piecesLayerMap[pieces[0].layer][pieces[0].indexY][pieces[0].indexX] = null;
                piecesLayerMap[pieces[1].layer][pieces[1].indexY][pieces[1].indexX] = null;
                if (pieces[0].indexX > 2) {
                    pieces[0].indexX -= 2;
                } else {
                    pieces[0].indexX += 2;
                }

                pieces[0].layer = pieces[1].layer = 0;
                piecesLayerMap[pieces[0].layer][pieces[0].indexY][pieces[0].indexX] = pieces[0];
                piecesLayerMap[pieces[1].layer][pieces[1].indexY][pieces[1].indexX] = pieces[1];
                removablePieces = MahjongUtils.setRemovablePieces(piecesLayerMap, pieces);
            } else if (removablePieces.Count == 1) {
                // Save piece that have to be moved and remove it from the piecesLayerMap
                piecesLayerMap[removablePieces[0].layer][removablePieces[0].indexY][removablePieces[0].indexX] = null;

                // A single removable tile cannot form a pair, so it is taken off the map and
                // placed on layer 0 past every occupied row and column.
                Vector2 emptySpot = findFreePlace(piecesLayerMap);
                removablePieces[0].layer = 0;
                removablePieces[0].indexX = Convert.ToInt32(emptySpot.x);
                removablePieces[0].indexY = Convert.ToInt32(emptySpot.y);

                // The spot lies past the furthest piece, so layer 0 grows to hold it.
                Array.Resize(ref piecesLayerMap[0], Math.Max(piecesLayerMap[0].Length, removablePieces[0].indexY + 1));
                // Array.Resize on a null row creates it, so every row of layer 0 becomes long
                // enough for the new column.
                for (int y = 0; y < piecesLayerMap[0].Length; y++) {
                    Array.Resize(ref piecesLayerMap[0][y], Math.Max(piecesLayerMap[0][y] == null ? 0 : piecesLayerMap[0][y].Length, removablePieces[0].indexX + 1));
                }

                piecesLayerMap[removablePieces[0].layer][removablePieces[0].indexY][removablePieces[0].indexX] = removablePieces[0];

                removablePieces = MahjongUtils.setRemovablePieces(piecesLayerMap, pieces);
            }
			
            // previousTilesInTheBoard stays null at construction, so fresh values come from the
            // level's unique tile count.
            Dictionary<int, Vector2> map = makeBoardPlayable(previousTilesInTheBoard);

            setPiecesValues(map);
            // Recomputed from the real map, since makeBoardPlayable changed only clones.
            removablePieces = MahjongUtils.setRemovablePieces(piecesLayerMap, pieces);
        }

        /// <summary>
        /// Returns (maxX+2, maxY+2) over all occupied cells. For example, max x 10 and max y 7 give
        /// (12, 9). The caller writes to layer 0 at that spot, growing that layer's arrays to hold it.
        /// </summary>
        private Vector2 findFreePlace(MahjongPiece[][][] levelMap) {
            int minY = 9999;
            int minX = 9999;
            int minL = -1;
            int maxY = -1;
            int maxX = -1;
            int maxL = -1;
            // Null layers and rows are skipped. The maxima start at -1, so an empty map gives (1,
            // 1).
            for (int l = 0; l < levelMap.Length; l++) {
                if (levelMap[l] == null) {
                    continue;
                }

                for (int y = 0; y < levelMap[l].Length; y++) {
                    if (levelMap[l][y] == null) {
                        continue;
                    }

                    for (int x = 0; x < levelMap[l][y].Length; x++) {
                        if (levelMap[l][y][x] != null) {
                            if (y <= minY) {
                                minY = y;
                                if(l > minL)
                                    minL = l;
                            }
                            if (y > maxY) {
                                maxY = y;
                            }
                            if (x <= minX) {
                                minX = x;
                                if(l > maxL)
                                    maxL = l;
                            }
                            if (x > maxX) {
                                maxX = x;
                            }
                        }
                    }
                }
            }
            Vector2 pos = new Vector2 {
                x = maxX + 2,
                y = maxY + 2
            };
            return pos;
        }
		
		/// <summary>
		/// Returns 0 to 41 in random order: each position swaps with a random one from the whole
		/// list, and the int overload of Random.Range excludes its upper bound.
		/// </summary>
		private List<int> createRandomList() {
			List<int> retorno = new List<int>();
			for(int i = 0; i < 42; i ++)
				retorno.Add(i);
			for(int i = 0; i < retorno.Count; i ++) {
				int tmp = UnityEngine.Random.Range(0, retorno.Count);
				int aux = retorno[i];
				retorno[i] = retorno[tmp];
				retorno[tmp] = aux;
			}
			return retorno;
		}

        /// <summary>
        /// Returns one value per pair, piecesOnBoard / 2 of them, cycling through the pool and then
        /// shuffling. With 8 tiles and the pool [a, b, c] that gives a, b, c, a; with 144 tiles and
        /// 36 unique tiles each value appears twice. Without a pool, values run from 0 to
        /// uniqueTiles - 1.
        /// </summary>
        private ArrayList generatePieceValues(ArrayList values) {
            ArrayList pairValues = new ArrayList();

            int index = 0;
			
            if (values != null) {

                while (pairValues.Count * 2 < piecesOnBoard) {
                    index = 0;
                    while (index < values.Count && pairValues.Count * 2 < piecesOnBoard) {
                        pairValues.Add(values[index++]);
                    }
                }
            } else {
                while (pairValues.Count * 2 < piecesOnBoard) {
                    index = 0;
                    while (index < level.uniqueTiles && pairValues.Count * 2 < piecesOnBoard) {
                        pairValues.Add(index++);
                    }
                }
            }
			
            MahjongUtils.shuffleArray(pairValues);
            return pairValues;
        }

        private ArrayList generatePieceValues() {
            return generatePieceValues(null);
        }

        /// <summary>
        /// Deals values in a random order that is itself a valid way to clear the board. Two
        /// removable clones are picked, given the last value in the list and the next order
        /// numbers, and removed, and then the removables are recomputed. Keys are piece ids, x
        /// holds the value and y the deal order; the clones leave the real board untouched.
        /// </summary>
        private Dictionary<int, Vector2> makeBoardPlayable(ArrayList values) {			
			ArrayList piecesValues = this.generatePieceValues(values);
            Dictionary<int, Vector2> piecesMap = new Dictionary<int, Vector2>();
            List<MahjongPiece> piecesClone = Cloner.cloneObject(pieces);
            List<MahjongPiece> removablePiecesClone = Cloner.cloneObject(removablePieces);
            MahjongPiece[][][] piecesLayerMapClone = Cloner.cloneArray(piecesLayerMap);

            int actualPieceInBoard = 0;
            int left = piecesClone.Count;
            while (left > 0) {
                // A single removable tile cannot be paired. In game, the remaining tiles are
                // paired at random among all of them, whether removable or not; at construction,
                // the whole deal restarts with a new random order.
                if (removablePiecesClone.Count == 1) {
                    if (values != null) {
                        while (left > 0) {
							List<MahjongPiece> clonedPieces = new List<MahjongPiece>();
							for(int i=0; i<piecesClone.Count; i ++) {
								if(piecesClone[i] != null) {
									clonedPieces.Add(piecesClone[i]);
								}
							}

                            int value = Convert.ToInt32(piecesValues[piecesValues.Count - 1]);
                            piecesValues.RemoveAt(piecesValues.Count - 1);

                            int index1 = UnityEngine.Random.Range(0, clonedPieces.Count);
                            int index2 = index1;

                            // Redraws until the second pick differs, which needs at least two
                            // candidates.
                            while (index2 == index1) {
                                index2 = UnityEngine.Random.Range(0, clonedPieces.Count);
                            }
                            MahjongPiece pieceClone1 = clonedPieces[index1];
                            MahjongPiece pieceClone2 = clonedPieces[index2];
                            piecesMap[pieceClone1.id] = new Vector2(value, actualPieceInBoard);
                            actualPieceInBoard++;
                            piecesMap[pieceClone2.id] = new Vector2(value, actualPieceInBoard);
                            actualPieceInBoard++;
                            left -= 2;
                            removePiece(pieceClone1, piecesLayerMapClone, piecesClone);
                            removePiece(pieceClone2, piecesLayerMapClone, piecesClone);
                            removablePiecesClone = MahjongUtils.setRemovablePieces(piecesLayerMapClone, piecesClone);
                        }
                    } else {
                        return this.makeBoardPlayable(null);
                    }

                } else {
                    int index1 = UnityEngine.Random.Range(0, removablePiecesClone.Count);
                    int index2 = index1;

                    while (index2 == index1) {
                        index2 = UnityEngine.Random.Range(0, removablePiecesClone.Count);
                    }
                    int value = Convert.ToInt32(piecesValues[piecesValues.Count - 1]);
                    piecesValues.RemoveAt(piecesValues.Count - 1);
                    MahjongPiece pieceClone1 = removablePiecesClone[index1];
                    MahjongPiece pieceClone2 = removablePiecesClone[index2];
                    piecesMap[pieceClone1.id] = new Vector2(value, actualPieceInBoard);
                    actualPieceInBoard++;
                    piecesMap[pieceClone2.id] = new Vector2(value, actualPieceInBoard);
                    actualPieceInBoard++;
                    left -= 2;
                    removePiece(pieceClone1, piecesLayerMapClone, piecesClone);
                    removePiece(pieceClone2, piecesLayerMapClone, piecesClone);
                    removablePiecesClone = MahjongUtils.setRemovablePieces(piecesLayerMapClone, piecesClone);

                }
            }

            return piecesMap;
        }

        /// <summary>
        /// Clears the clone's cell and sets the list entry with the same id to null instead of
        /// removing it, so list positions stay fixed.
        /// </summary>
        private void removePiece(MahjongPiece piece, MahjongPiece[][][] piecesLayerMapClone, List<MahjongPiece> piecesClone) {
            piecesLayerMapClone[piece.layer][piece.indexY][piece.indexX] = null;
            for (int j = 0; j < piecesClone.Count; j++) {
                if (piecesClone[j] != null && piecesClone[j].id == piece.id) {
                    piecesClone[j] = null;
                    break;
                }
            }
        }

        /// <summary>
        /// map is read by position i, which works because shuffle renumbers ids to match positions;
        /// the value is also written through the layer map cell at the piece's coordinates.
        /// </summary>
        private void setPiecesValues(Dictionary<int, Vector2> map) {

            for (int i = 0; i < pieces.Count; i++) {
                pieces[i].value = (int)map[i].x;
                pieces[i].addedToBoardAt = (int)map[i].y;
                MahjongPiece piece = pieces[i];
                piecesLayerMap[piece.layer][piece.indexY][piece.indexX].value = (int)map[i].x;
            }
        }
    }
}
