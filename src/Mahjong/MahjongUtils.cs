/*
 * Decides which tiles can be taken. A piece is free when every cell of the 3×3 block centred on it
 * in the layer above is empty and at least one side of it in its own layer is open.
 * setRemovablePieces applies that test to a list of pieces. Each index is checked against the
 * relevant jagged array's Length before use, so pieces at the edges are tested only against cells
 * that exist.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Mahjong
{	
	public class MahjongUtils  {
		
		public MahjongUtils() {
			
		}
		
		/// <summary>
		/// A null piece is never removable. Example: a piece at layer 0, y 4, x 6 is blocked by any
		/// piece in layer 1 with y from 3 to 5 and x from 5 to 7.
		/// </summary>
		public static bool canRemovePiece(MahjongPiece[][][] map, MahjongPiece piece) {
			
			if (piece == null) {
				return false;
			}
			
			int layer = piece.layer;
			int indexX = piece.indexX;
			int indexY = piece.indexY;
			
			if (map.Length > (layer + 1) && map[layer + 1] != null) {
				if (map[layer + 1].Length > (indexY + 1) && map[layer + 1][indexY + 1] != null) {
					if (map[layer + 1][indexY + 1].Length > (indexX + 1) && map[layer + 1][indexY + 1][indexX + 1] != null){
						return false;
					}
					if (map[layer + 1][indexY + 1].Length > indexX && map[layer + 1][indexY + 1][indexX] != null){
						return false;
					}
					if (indexX > 0 && map[layer + 1][indexY + 1].Length > (indexX - 1) && map[layer + 1][indexY + 1][indexX - 1] != null){
						return false;
					}
				}
				
				if (map[layer + 1].Length > indexY){
					if (map[layer + 1][indexY].Length > (indexX + 1) && map[layer + 1][indexY][indexX + 1] != null){
						return false;
					}
					if (map[layer + 1][indexY].Length > indexX && map[layer + 1][indexY][indexX] != null){
						return false;
					}
					if (indexX > 0 && map[layer + 1][indexY].Length > (indexX - 1) && map[layer + 1][indexY][indexX - 1] != null){
						return false;
					}
				}
				
				if (indexY > 0 && map[layer + 1].Length > (indexY - 1) && map[layer + 1][indexY - 1] != null) {
					if (map[layer + 1][indexY - 1].Length > (indexX + 1) && map[layer + 1][indexY - 1][indexX + 1] != null){
						return false;
					}
					if (map[layer + 1][indexY - 1].Length > indexX && map[layer + 1][indexY - 1][indexX] != null){
						return false;
					}
					if (indexX > 0 && map[layer + 1][indexY - 1].Length > (indexX - 1) && map[layer + 1][indexY - 1][indexX - 1] != null){
						return false;
					}
				}
			}
			
			// A piece is blocked sideways only when both its left and its right side are occupied.
			if (!isLeftSideFree(map, layer, indexY, indexX) && !isRightSideFree(map, layer, indexY, indexX)) {
				return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// pieces may hold nulls for removed tiles, and canRemovePiece rejects them. The result
		/// therefore lists only pieces still on the board, in the same order as pieces.
		/// </summary>
		public static List<MahjongPiece> setRemovablePieces(MahjongPiece[][][] piecesMap, List<MahjongPiece> pieces) {
			
			List<MahjongPiece> removablePieces = new List<MahjongPiece>();
			
			for (int i = 0; i < pieces.Count; ++i) {
				if (canRemovePiece(piecesMap, pieces[i])) {
					removablePieces.Add(pieces[i]);
				}
			}
			
			return removablePieces;
		}
		
		/// <summary>
		/// Swaps each index with a random index in the whole list. The int overload of Random.Range
		/// excludes its upper bound, so j is always a valid index.
		/// </summary>
		public static void shuffleArray(ArrayList array) {
			
			for (int i = 0; i < array.Count; i ++) {
				int j = UnityEngine.Random.Range(0, array.Count);
				object temp = array[i];
				array[i] = array[j];
				array[j] = temp;
			}
		}
		
		/// <summary>
		/// Looks two columns to the left, at rows y-1, y and y+1. Every check needs x &gt; 1, so
		/// pieces in columns 0 and 1 always have a free left side.
		/// </summary>
		private static bool isLeftSideFree(MahjongPiece[][][] map, int layer, int y, int x) {
			
			if (map.Length > layer) {
				if (map[layer].Length > y && map[layer][y].Length > (x - 2) && x > 1 && map[layer][y][x - 2] != null) {
					return false;
				}
				
				if (y > 0 && map[layer].Length > (y - 1) && map[layer][y - 1].Length > (x - 2) && x > 1 && map[layer][y - 1][x - 2] != null) {
					return false;
				}
				
				if (y < (map[layer].Length -1) && map[layer].Length > (y + 1) && map[layer][y + 1].Length > (x - 2) && x > 1 && map[layer][y + 1][x - 2] != null) {
					return false;
				}
			}
			
			return true;
		}
		
		/// <summary>
		/// Looks two columns to the right, at rows y-1, y and y+1. Cells outside the arrays count
		/// as free.
		/// </summary>
		private static bool isRightSideFree(MahjongPiece[][][] map, int layer, int y, int x) {
			if (map.Length > layer) {
				if (map[layer].Length > y && map[layer][y].Length > (x + 2) && map[layer][y][x + 2] != null) {
					return false;
				}
				
				if (y > 0 && map[layer].Length > (y - 1) && map[layer][y - 1].Length > (x + 2) && map[layer][y - 1][x + 2] != null) {
					return false;
				}
			}
			
			if (map[layer].Length > (y + 1) && map[layer][y + 1].Length > (x + 2) && map[layer][y + 1][x + 2] != null) {
				return false;
			}
			
			return true;
		}
	}
}
