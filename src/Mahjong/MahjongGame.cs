/*
 * Runs one match. startMatch builds a new GameState from a level. matchPieces, hint, undo and
 * shuffle then change that state's board, points and move history, and raise EventDispatcher
 * events for the UI. The board keeps three views that must stay in step: pieces indexed by id,
 * piecesLayerMap indexed [layer][y][x], and removablePieces, which is rebuilt from the first two
 * after each change; getAvailableMove then refreshes canMove. The timer and combo models outlive
 * matches and are reset at each start.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Mahjong;
using Renvarix;

namespace Mahjong
{
	public class MahjongGame {

		/// <summary>
		/// Replaced by a new instance on each startMatch and null before the first one. Of the
		/// members that read it, only totalTiles checks for null.
		/// </summary>
		private GameState _state;

		private GameTimer _timerModel;

		private GameCombo _comboModel;
		
		/// <summary>
		/// The timer and combo are created once here and reconfigured by every startMatch, not
		/// recreated.
		/// </summary>
		public MahjongGame () {
			_timerModel = new GameTimer ();
			_comboModel = new GameCombo ();
		}

		private static string TAG = "MahjongGame";

		/// <summary>
		/// The level and board are built first, then the combo and timer are configured and
		/// started, and the events go out last, so listeners find a ready board.
		/// </summary>
		public void startMatch(MahjongDifficulty difficulty, int level){
			GLog.d(TAG, "startMatch ***");
			_state = new GameState ();

			_state.currentLevel 		= GameModels.LevelProvider.getLevel (difficulty, level);

			_state.board 				= new MahjongBoard(_state.currentLevel);

			_state.canMove				= true;

			_comboModel.init (5f, 5f);
			
			int totalTiles = GameModels.MahjongGame.totalTiles;
			
			// Float division: with 144 tiles the step is 1/720 ≈ 0.00139, so config receives about
			// 0.00278, 0.00139 and 0.00833. With zero tiles the step is infinite rather than an
			// exception.
			float damageDone = 1.0f / (totalTiles * 5);
			
			_timerModel.config (damageDone * 2f, damageDone, damageDone * 6f);

			_comboModel.OnGameStart ();

			_timerModel.OnStartedGame ();

			GLog.d(TAG, "startMatch will dispatch events");

			EventDispatcher.Instance.dispatchEvent (new BaseEvent(GameEvent.GAME_STARTED)); 
			EventDispatcher.Instance.dispatchEvent(new BaseEvent(GameEvent.UNBLOCK_REVERSE_HIGHLIGHT)); 
		}

		/// <summary>
		/// Returns 0 before any match, otherwise the loaded level's long count cast to int.
		/// </summary>
		public int totalTiles {
			get {
				if (_state == null) {
					return 0;
				}
				return (int) _state.currentLevel.totalTiles;
			}
		}

		public float timerBarSize {
			get {
				return _timerModel.current;		
			}
		}
		
		public int stars {
			get {
				return _timerModel.stars;		
			}
		}

		public int piecesOnBoard {
			get {
				return _state.board.piecesOnBoard;		
			}
		}

		/// <summary>
		/// Both ids must belong to pieces still on the board, because removed slots in pieces hold
		/// null. The code also relies on a piece's id equalling its index in pieces. A pair matches
		/// when both values are equal and canRemovePiece accepts each piece.
		/// </summary>
		public bool matchPieces(int id1, int id2) {

			MahjongPiece piece1 = _state.board.pieces[id1];
			MahjongPiece piece2 = _state.board.pieces[id2];


			if(piece1.value == piece2.value && MahjongUtils.canRemovePiece(_state.board.piecesLayerMap, piece1)
			   && MahjongUtils.canRemovePiece(_state.board.piecesLayerMap, piece2)){

				RemovedPieces removedPieces = new RemovedPieces();
				removedPieces.piece1 = piece1;
				removedPieces.piece2 = piece2;

				// The combo points are taken before any state changes and stored in the move, so
				// undo can subtract exactly that amount.
				int points = _comboModel.OnPairRemoved();

				removedPieces.points = points;
				
				_state.lastMoves.Add(removedPieces);

				// Both the id slot and the layer-map cell must be cleared before
				// setRemovablePieces, which rebuilds the free list from these two views.
				_state.board.pieces[piece1.id] = null;
				_state.board.pieces[piece2.id] = null;

				_state.board.piecesLayerMap[piece1.layer][piece1.indexY][piece1.indexX] = null;
				_state.board.piecesLayerMap[piece2.layer][piece2.indexY][piece2.indexX] = null;

				_state.board.removablePieces = MahjongUtils.setRemovablePieces(_state.board.piecesLayerMap, _state.board.pieces);

				_state.board.piecesOnBoard -= 2;

				// Called only to refresh canMove; the pair it returns is ignored here.
				getAvailableMove();

				_state.points += points;

				_timerModel.OnPairRemoved();

                EventDispatcher.Instance.dispatchEvent (new BaseEvent(GameEvent.PAIR_REMOVED, removedPieces));

                if(_state.board.piecesOnBoard == 0) {

					// Example: a timer at 0.6 with 1000 points gives a bonus of floor(300) = 300,
					// and 1300 is saved as the level score.
					int remainingTimeBonus = Mathf.FloorToInt(_timerModel.current * _state.points * 0.5f);

					GameModels.PlayerInfo.setLevelScore (_state.currentLevel.difficulty, (int) _state.currentLevel.identifier, _state.points + remainingTimeBonus);
					EventDispatcher.Instance.dispatchEvent(new BaseEvent(UIEvent.CHANGE_TOTAL_STARS));
					GameModels.PlayerInfo.setLevelUnlocked (_state.currentLevel.difficulty, (int) _state.currentLevel.identifier + 1);
					_comboModel.OnFinish();
					GameModels.PlayerInfo.setLevelStars(GameModels.MatchConfig.difficulty, GameModels.MatchConfig.level, _timerModel.stars);
					EventDispatcher.Instance.dispatchEvent(new BaseEvent(GameEvent.GAME_FINISHED, _state.points, remainingTimeBonus, _timerModel.stars));
				}

				else if(!_state.canMove){
					EventDispatcher.Instance.dispatchEvent (new BaseEvent (GameEvent.NO_AVAILABLE_MOVES));
				}

				EventDispatcher.Instance.dispatchEvent (new BaseEvent (GameEvent.SCORE_CHANGE, _state.points));

				return true;
			}

			return false;
		}

		public void pause(){
			EventDispatcher.Instance.dispatchEvent (GameEvent.GAME_PAUSE);
		}

		public void resume(){
			EventDispatcher.Instance.dispatchEvent (GameEvent.GAME_RESUME);
		}

		public List<MahjongPiece> hint(){
			return hint (false);
		}

		/// <summary>
		/// With cheating false, the nth hint subtracts n × 50 points, so three hints cost 50 + 100
		/// + 150 = 300 in total, with the score floored at 0. Each such hint also drains the timer
		/// by eight seconds' worth of downPerSecond. With cheating true those penalties are
		/// skipped, but the combo is still reset and the events still fire. When no pair exists the
		/// method returns null and changes nothing.
		/// </summary>
		public List<MahjongPiece> hint(bool cheating)
		{
			List<MahjongPiece> evtParams = getAvailableMove();

			if(evtParams != null){

				EventDispatcher.Instance.dispatchEvent (new BaseEvent(SoundEvent.HINT_SOUND));

				if(!cheating){
					_state.hintUsage++;
					_state.points -= _state.hintUsage * 50;
					if(_state.points < 0){
						_state.points = 0;
					}
					_timerModel.current -= _timerModel.downPerSecond * 8f;
				}

				EventDispatcher.Instance.dispatchEvent (new BaseEvent(GameEvent.SCORE_CHANGE, _state.points));

				_comboModel.OnResetCombo();

				EventDispatcher.Instance.dispatchEvent (new BaseEvent (GameEvent.UNFREEZE_TIME));

				EventDispatcher.Instance.dispatchEvent (new BaseEvent (GameEvent.TIMER_BAR_CHANGE));

			}

			return evtParams;

		}

		/// <summary>
		/// Pops the newest move and returns it, or returns null when the history is empty. Both
		/// pieces go back into the same id slot and layer cell they left, and then the free list is
		/// rebuilt.
		/// </summary>
		public RemovedPieces undo(){

			if(_state.lastMoves.Count == 0){
				return null;
			}

			EventDispatcher.Instance.dispatchEvent (new BaseEvent(SoundEvent.UNDO_SOUND, _state.points)); //Must be sended before the RemovePiece event

			RemovedPieces lastPairRemoved = _state.lastMoves[_state.lastMoves.Count - 1];
			_state.lastMoves.RemoveAt(_state.lastMoves.Count - 1);
			
			_comboModel.OnResetCombo();

			// Subtracts exactly the points the pair earned. The result is clamped at 0 because
			// hint penalties may have lowered the total since that move.
			_state.points -= lastPairRemoved.points;
			
			if(_state.points < 0){
				_state.points = 0;
			}
			
			_state.board.pieces[lastPairRemoved.piece1.id] = lastPairRemoved.piece1;
			_state.board.pieces[lastPairRemoved.piece2.id] = lastPairRemoved.piece2;

			_state.board.piecesLayerMap[lastPairRemoved.piece1.layer][lastPairRemoved.piece1.indexY][lastPairRemoved.piece1.indexX] = lastPairRemoved.piece1;
			_state.board.piecesLayerMap[lastPairRemoved.piece2.layer][lastPairRemoved.piece2.indexY][lastPairRemoved.piece2.indexX] = lastPairRemoved.piece2;

			_state.board.removablePieces = MahjongUtils.setRemovablePieces(_state.board.piecesLayerMap, _state.board.pieces);
			_state.board.piecesOnBoard += 2;
			
			getAvailableMove();
			
			// Raised only while more than two pieces are on the board.
			if(_state.board.piecesOnBoard > 2) {
				EventDispatcher.Instance.dispatchEvent (new BaseEvent(GameEvent.AVAILABLE_MOVES, _state.points));
			}
			
			EventDispatcher.Instance.dispatchEvent (new BaseEvent(GameEvent.SCORE_CHANGE, _state.points));

			return lastPairRemoved;
		}

		/// <summary>
		/// Finds the first removable piece, in list order, that has another removable piece with
		/// the same value at an index j ≥ i. For that piece the inner loop keeps the last such
		/// partner. Example: removable values [3,5,3,3] give the pieces at indexes 0 and 3. Returns
		/// the pair, or null when there is none, and sets canMove to match.
		/// </summary>
		private List<MahjongPiece> getAvailableMove(){
			List<MahjongPiece> evtParams = null;

			MahjongPiece enabledPiece = null;
			
			MahjongPiece findPiece = null;
			
			int i = 0;
			while(findPiece == null && i < _state.board.removablePieces.Count) {
				enabledPiece = _state.board.removablePieces[i];
				for (int j = i; j < _state.board.removablePieces.Count; ++j) {
					if (_state.board.removablePieces[j].value == enabledPiece.value && _state.board.removablePieces[j].id != enabledPiece.id) {
						findPiece = _state.board.removablePieces[j];
					}
				}
				++i;
			}
			
			if (findPiece != null) {
				evtParams = new List<MahjongPiece>();
				evtParams.Add(enabledPiece);
				evtParams.Add(findPiece);
				
				_state.canMove = true;
			}
			
			else {
				_state.canMove = false;
			}

			return evtParams;
		}
		
		public void shuffle() {
			
			_state.board.shuffle(true);
			// The move history is cleared, so canUndo stays false until another pair is removed.
			_state.lastMoves = new List<RemovedPieces>();
			
			EventDispatcher.Instance.dispatchEvent (new BaseEvent(GameEvent.SHUFFLE, _state.points));
			EventDispatcher.Instance.dispatchEvent (new BaseEvent(GameEvent.AVAILABLE_MOVES));
		}
		
		/// <summary>
		/// Finds the piece with tileSelectedId by scanning pieces and skipping null slots.
		/// tileSelectedId must belong to a piece still on the board. Returns only the piece in the
		/// exact same [y][x] cell one layer up, or null when that cell is out of range or empty.
		/// canRemovePiece, by contrast, checks the whole 3×3 block above.
		/// </summary>
		public MahjongPiece getPieceOver(int tileSelectedId){
			
			
			MahjongPiece tileSelecionado = null;
			
			for(int j = 0; j < pieces.Count; j++){
				if(pieces[j] != null && pieces[j].id == tileSelectedId){
					tileSelecionado = pieces[j];
				}
			}
			
			if(piecesLayerMap.Length > tileSelecionado.layer + 1){
				if(piecesLayerMap[tileSelecionado.layer + 1].Length > tileSelecionado.indexY){
					if(piecesLayerMap[tileSelecionado.layer + 1] != null && piecesLayerMap[tileSelecionado.layer + 1][tileSelecionado.indexY] != null){
						if(piecesLayerMap[tileSelecionado.layer + 1][tileSelecionado.indexY].Length > tileSelecionado.indexX){
							return piecesLayerMap[tileSelecionado.layer + 1][tileSelecionado.indexY][tileSelecionado.indexX];
						}
					}
				}
			}
			
			
			return null;
		}

		public void tracePieceById(int id){
		}

		public bool canUndo {
			get {
				return _state.lastMoves.Count > 0;		
			}
			private set {
			}
		}
		
		public bool canMove {
			get {
				return _state.canMove;		
			}
			private set {
				_state.canMove = value;
			}
		}

		/// <summary>
		/// Every set raises CHANGE_HIGHLIGHT_TILES, even when the value does not change.
		/// </summary>
		public bool highlight{
			get {
				return _state.highlightOn;
			}
			
			set {
				_state.highlightOn = value;
				EventDispatcher.Instance.dispatchEvent(new BaseEvent(GameEvent.CHANGE_HIGHLIGHT_TILES, _state.points));
			}
		}
		
		public int points {
			get {
				return _state.points;		
			}
			private set {
				_state.points = value;
			}
		}

		public MahjongPiece[][][] piecesLayerMap{
			get{
				return _state.board.piecesLayerMap;
			}
			private set{
			}
		}

		public List<MahjongPiece> removablePieces{
			get{
				return _state.board.removablePieces;
			}
			private set{
			}
		}

		public List<MahjongPiece> pieces{
			get{
				return _state.board.pieces;
			}
			private set{
			}
		}

		/// <summary>
		/// Forwards only to the combo model; the timer is not advanced here.
		/// </summary>
		public void advanceTime(){
			_comboModel.advanceTime ();
		}
		
	}
}
