/*
 * Drives the on-screen side of a mahjong match: it listens for game events, turns the model's
 * layered piece map into Tile views, routes tile clicks to the match logic and animates removed
 * pairs, undo, hints, pause and resume. Events from the dispatcher and button callbacks arrive
 * here, and most of them call into GameModels.MahjongGame and then redraw the highlights. State is
 * shared through _tiles, which is indexed by piece id, and _tileMap, which maps a clicked face
 * back to its Tile. A match starts with START_GAME, which loads the sprite sheet before
 * startMatch, and GAME_STARTED, which builds the tiles and begins accepting TILE_CLICK until
 * GAME_FINISHED removes that listener.
 */
using System;
using UnityEngine;
using Renvarix;
using System.Collections.Generic;
using Mahjong;
using static Mahjong.GameModels;

public class GameViewController : MonoBehaviour
{
	private static string TAG = "GameViewController";

	//IBACTION: isso aqui eh gambiarra. eh so pq nao temos como referenciar objs no prefab e por isso tem q ser public aki
	//pra poder linkar tds na cena
	public GameObject pauseBtn;
	public GameObject undoBtn;
	public GameObject highlightBtn;
	public GameObject hintBtn;
	public GameObject boardView;
	public GameObject bottomLock;

	/// <summary>
	/// Counts shuffles in the current match; it is cleared when a match starts and after it is
	/// reported in OnGameFinished.
	/// </summary>
	public int shuffleCount;
	/// <summary>
	/// Unlike shuffleCount, this is not cleared on GAME_STARTED, so it keeps adding up across
	/// restarts until OnGameFinished reports and clears it.
	/// </summary>
	public int restartCount;
	
	private SpriteSheet _spriteSheet;
	private GameBoardViewController _gameBoardViewController;

	/// <summary>
	/// One Tile per piece, in the order configLevel created them, and read as _tiles[piece.id];
	/// removed tiles are destroyed but stay in the list, so those indexes keep resolving and undo
	/// can reload them.
	/// </summary>
	private List<Tile> _tiles;
	/// <summary>
	/// The one tile waiting for a partner click, or null when nothing is selected.
	/// </summary>
	private Tile _firstSelectedTile;
	private float _firstTileTime;
	/// <summary>
	/// Maps each live tile's face GameObject to its Tile so a click can be resolved; removed pairs
	/// are taken out and undone pairs are put back.
	/// </summary>
	private Dictionary<GameObject, Tile> _tileMap = new Dictionary<GameObject, Tile>();
	/// <summary>
	/// Non-null while a hint pair is being shown, which blocks a second hint until hideHint runs.
	/// </summary>
	private List<MahjongPiece> _currentHint;
	/// <summary>
	/// Layer of the last tile built, used as the layer for the falling clones in removePieces.
	/// </summary>
	private int _maxLayer;

	void Start()
	{
        GLog.d(TAG, "GameView Start");

        // Height is fixed at 320 and width follows the aspect ratio, e.g. a 1920x1080 screen gives
        // about (568.9, 320, 0).
        BoardConfig.screenBounds = new Vector3 (Screen.width / (float)Screen.height,
                                                  1f) * 320f;
		
		_tiles = new List<Tile>();

		EventDispatcher.Instance.addEventListener(GameEvent.START_GAME, OnGameStart);
		EventDispatcher.Instance.addEventListener(GameEvent.GAME_STARTED, OnGameStarted);
		EventDispatcher.Instance.addEventListener(GameEvent.GAME_FINISHED, OnGameFinished);
		EventDispatcher.Instance.addEventListener(GameEvent.RESTART_GAME, OnRestartGame);
		EventDispatcher.Instance.addEventListener(GameEvent.AVAILABLE_MOVES, OnAvailableMoves);
		EventDispatcher.Instance.addEventListener(GameEvent.SHUFFLE, OnShuffle);
		EventDispatcher.Instance.addEventListener(GameEvent.PAIR_REMOVED, OnPairRemoved);
		EventDispatcher.Instance.addEventListener(GameEvent.QUIT_GAME, OnQuitGame);
		EventDispatcher.Instance.addEventListener(GameEvent.CHANGE_HIGHLIGHT_TILES, OnChangeHighlight);

		EventDispatcher.Instance.addEventListener(UIEvent.CHANGE_TILE, OnChangeTile);

		EventDispatcher.Instance.addEventListener(GameEvent.GAME_PAUSE, OnGamePause);
		EventDispatcher.Instance.addEventListener(GameEvent.GAME_RESUME, OnGameResume);

		// Button handlers are bound by method name, so renaming those methods breaks these
		// bindings.
		pauseBtn.GetComponent<BaseButton>().onClick.Add(new EventDelegate(this, "OnClickPause"));
		undoBtn.GetComponent<BaseButton>().onClick.Add(new EventDelegate(this, "OnClickUndo"));
		highlightBtn.GetComponent<BaseButton>().onClick.Add(new EventDelegate(this, "OnClickHighlight"));
		hintBtn.GetComponent<BaseButton>().onClick.Add(new EventDelegate(this, "OnClickHint"));

		// Stretches the bottom blocker's collider to the full screen width and keeps its other
		// dimensions.
		Vector3 newSize = bottomLock.GetComponent<BoxCollider>().size;
		newSize.x = GameRoot.ScreenWidth;
		bottomLock.GetComponent<BoxCollider>().size = newSize;

		_gameBoardViewController = boardView.GetComponent<GameBoardViewController>();
	}

	public void OnGameStart(BaseEvent evt)
	{
		MahjongDifficulty difficult = GameModels.MatchConfig.difficulty;
		int level = GameModels.MatchConfig.level;
		MahjongTile tileTheme = PlayerInfo.tileId;
		// The previous sheet is disposed before the new one is loaded, so only one tile atlas is
		// held at a time.
		_maxLayer = 0;
		
		if(_spriteSheet != null) {
			_spriteSheet.dispose();
		}
		
		_spriteSheet = SpriteSheet.load(tileTheme.AtlasPath());
		
		GameModels.MahjongGame.startMatch(difficult, level);
	}
	
	public void OnGameStarted(BaseEvent evt)
	{
		GLog.d(TAG, "OnGameStarted");

		// Puts the view back at the origin in case a pause tween left it slid off-screen.
		transform.localPosition = Vector3.zero;
		// Rebuilds every Tile from the model's current layout; configLevel calls reset first, so
		// old tiles are destroyed.
		configLevel(GameModels.MahjongGame.piecesLayerMap, GameModels.MahjongGame.pieces);
		_gameBoardViewController.reset();
		_gameBoardViewController.resizeAndAdjustPosition(false);
		_firstSelectedTile = null;
		GameModels.MahjongGame.highlight = PlayerInfo.highlight;
		EventDispatcher.Instance.dispatchEvent(UIEvent.CHANGE_HIGHLIGHT);
		updateHighlightedPieces();

		EventDispatcher.Instance.dispatchEvent(SoundEvent.START_MUSIC);

		GLog.d(TAG, "Match started!");

		// restartCount is left alone here so restarts are counted over the whole play session of
		// this level.
		this.shuffleCount = 0;
		AnalyticsController.googleAnalytics.LogEvent (GameModels.MatchConfig.difficulty.ToString(),GameModels.MatchConfig.level.ToString (), "Game Started", 0);
		// Tile clicks are only handled from here until OnGameFinished removes this listener.
		EventDispatcher.Instance.addEventListener(GameEvent.TILE_CLICK, OnTileClicked);

		GLog.d(TAG, "Invoking tutorial in 1s");
		// The tutorial check runs 0.9 s later through Unity's Invoke, which finds the method by
		// name.
		Invoke("showTutorialIfFirstUse", 0.9f);
	}

	void showTutorialIfFirstUse()
	{
		GLog.d(TAG, "Show TUTORIAL");
		// Only shows from level 3 on, and clears firstTime so it shows once.
		if (PlayerInfo.firstTime && GameModels.MatchConfig.level >= 3)
		{
			EventDispatcher.Instance.dispatchEvent(new BaseEvent(UIEvent.SHOW_ZOOM_TUTORIAL_POPUP));
			PlayerInfo.firstTime = false;
		}
	}

	void OnGamePause(BaseEvent evt)
	{
		Rect tileArea = _gameBoardViewController.tileArea;
		// Slides the whole view left until the scaled board is off-screen: past the left bound,
		// minus half the scaled tile area, minus the board's own offset, minus another 100 units.
		TweenPosition tween = TweenPosition.Begin(gameObject, 0.25f,
		                                          new Vector3(
			-BoardConfig.screenBounds.x - (tileArea.width * 0.5f * _gameBoardViewController.scale) - _gameBoardViewController.transform.localPosition.x - 100f,
			0f,
			0f));
		tween.method = UITweener.Method.EaseOut;

		// The tween component is destroyed when it finishes.
		EventDelegate.Callback delegateRemove = delegate() {
			UnityEngine.Object.Destroy(tween);
		};
		EventDelegate.Add(tween.onFinished, delegateRemove);

	}

	void OnGameResume(BaseEvent evt)
	{
		// Slides the view back to the origin over the same 0.25 s used by the pause slide.
		TweenPosition tween = TweenPosition.Begin(gameObject, 0.25f, new Vector3(0f,0f,0f));
		tween.method = UITweener.Method.EaseOut;

		EventDelegate.Callback delegateRemove = delegate() {
			UnityEngine.Object.Destroy(tween);
		};
		EventDelegate.Add(tween.onFinished, delegateRemove);
	}

	private void OnGameFinished(BaseEvent evt)
	{
		// Args holds points, bonus and stars in that order; they are cast to int below.
		GLog.d(TAG, "OnGameFinished! points: " + evt.Args[0] + ", bonus: " + evt.Args[1] + ", stars: " + evt.Args[2]);
		EventDispatcher.Instance.removeEventListener(GameEvent.TILE_CLICK, OnTileClicked);

		sendScoreToLeaderBord((int)evt.Args[0] + (int) evt.Args[1]);

		if (!GameModels.MahjongGame.highlight) {
			// When highlight mode is off, this clears the highlighted flag on every tile left.
			updateHighlightedPieces();
		}

		EventDispatcher.Instance.dispatchEvent(SoundEvent.ENDGAME_SOUND);
		EventDispatcher.Instance.dispatchEvent(SoundEvent.STOP_MUSIC);

		//	GA -- GAME FINISHED
		AnalyticsController.googleAnalytics.LogEvent("Game", "Finished", GameModels.MatchConfig.difficulty.ToString() + " - " +  GameModels.MatchConfig.level.ToString(), (int)evt.Args[2]);
		AnalyticsController.googleAnalytics.LogEvent("Shuffle", "qtd", GameModels.MatchConfig.difficulty.ToString() + " - " +  GameModels.MatchConfig.level.ToString(), shuffleCount);
		AnalyticsController.googleAnalytics.LogEvent("Restart", "qtd", GameModels.MatchConfig.difficulty.ToString() + " - " +  GameModels.MatchConfig.level.ToString(), restartCount);
		// Both counters are cleared after they are reported so the next match starts at zero.
		restartCount = 0;
		shuffleCount = 0;

		// Sums the last unlocked level over the six difficulties and takes 12 off; if they add up
		// to 20, 8 is compared with the threshold.
		int totalLevelsCompleted = PlayerInfo.getLastUnlockedLevel(MahjongDifficulty.EASY) +
							PlayerInfo.getLastUnlockedLevel(MahjongDifficulty.MEDIUM) +
							PlayerInfo.getLastUnlockedLevel(MahjongDifficulty.HARD) +
							PlayerInfo.getLastUnlockedLevel(MahjongDifficulty.CASINO) +
							PlayerInfo.getLastUnlockedLevel(MahjongDifficulty.FOOTBALL) +
							PlayerInfo.getLastUnlockedLevel(MahjongDifficulty.FRUITS);
		totalLevelsCompleted -= 12;
		
		// Once the threshold is reached the in-game interstitial flag is set and is never cleared
		// here.
		if (totalLevelsCompleted >= MainScene.levelsToEnableFullscreenAds) {
			GLog.d("GameViewController", "Number of unlocked levels to show in game interstitial reached (min: "+MainScene.levelsToEnableFullscreenAds+", current: "+ totalLevelsCompleted +")");
			
			// Enable in-game interstitial ad
			MainScene.smartAds.InGameInterstitialEnabled = true;
		}
		
		// Show appropriate ad
		MainScene.smartAds.ShowEndMatch();
	}
	
	private void OnAvailableMoves(BaseEvent evt)
	{
		GLog.d(TAG, "OnAvailableMoves");
	}

	/// <summary>
	/// Clears any pending selection before the model shuffles, because the selected tile is about
	/// to be rebuilt.
	/// </summary>
	public void OnClickShuffle()
	{
		if (_firstSelectedTile != null) {
			_firstSelectedTile.selected = false;
			_firstSelectedTile = null;
		}
		EventDispatcher.Instance.dispatchEvent (SoundEvent.BUTTON_SOUND);
		GameModels.MahjongGame.shuffle();		
	}

	private void OnShuffle(BaseEvent evt)
	{
		GLog.d(TAG, "On Shuffle");
		// A shuffle rebuilds every tile from the model, just as a match start does, and then
		// refits the board.
		configLevel(GameModels.MahjongGame.piecesLayerMap, GameModels.MahjongGame.pieces);
		_gameBoardViewController.resizeAndAdjustPosition(false);
		updateHighlightedPieces();
		shuffleCount ++;
	}
	
	/// <summary>
	/// Args[0] is the RemovedPieces pair that the model has already taken off.
	/// </summary>
	private void OnPairRemoved(BaseEvent evt)
	{
		RemovedPieces removedPieces = (RemovedPieces)evt.Args[0];
		
		Tile firstTileSelected = _tiles[removedPieces.piece1.id];
		Tile secondTileSelected = _tiles[removedPieces.piece2.id];

		// Faces leave the click map first, so a click during the fall animation resolves to
		// nothing.
		_tileMap.Remove(firstTileSelected.face);
		_tileMap.Remove(secondTileSelected.face);

		removePieces(_tiles[firstTileSelected.id], _tiles[secondTileSelected.id]);
		
		// With no pieces left nothing is resized or highlighted, since the match is ending.
		if (GameModels.MahjongGame.piecesOnBoard == 0) {
			return;
		}

		// Either refits the board to the pieces that are left or only resets the offset, depending
		// on the board's autoResize flag.
		if (_gameBoardViewController.autoResize) {
			_gameBoardViewController.resizeAndAdjustPosition();
		} else {
			_gameBoardViewController.resetOffset();
		}

		updateHighlightedPieces();
	}
	
	private void OnQuitGame(BaseEvent evt)
	{
		GLog.d(TAG, "OnQuitGame");
		reset();
		EventDispatcher.Instance.dispatchEvent(SoundEvent.STOP_MUSIC);
	}
	
	/// <summary>
	/// QUIT_GAME runs first so reset destroys the old tiles before START_GAME loads and starts the
	/// new match.
	/// </summary>
	private void OnRestartGame(BaseEvent evt)
	{
		EventDispatcher.Instance.dispatchEvent(GameEvent.QUIT_GAME);
		EventDispatcher.Instance.dispatchEvent(GameEvent.START_GAME);
		restartCount ++;
	}

	/// <summary>
	/// The old sheet is kept until every tile points at the new one and is only disposed after
	/// that.
	/// </summary>
	private void OnChangeTile(BaseEvent evt)
	{
		SpriteSheet tempSpriteSheet = _spriteSheet;
		_spriteSheet = SpriteSheet.load(PlayerInfo.tileId.AtlasPath());
		foreach (Tile tile in _tiles) {
			tile.changeImage(_spriteSheet);
		}

		if (tempSpriteSheet != null) {
			tempSpriteSheet.dispose();
		}
	}
	
	private void OnChangeHighlight(BaseEvent evt)
	{
		updateHighlightedPieces();
	}
	
	/// <summary>
	/// The total score for the difficulty is read from PlayerInfo and reported, not the value
	/// passed in.
	/// </summary>
	void sendScoreToLeaderBord(int levelScore){
		long leaderBordScore = (long)PlayerInfo.getTotalScore(GameModels.MatchConfig.difficulty);
		GLog.d(TAG, "Send score to leaderboard: " + leaderBordScore);
		GameServicesController.Instance.ReportScore(GameModels.MatchConfig.difficulty.LeaderboardId(), leaderBordScore);
	}

	/// <summary>
	/// Walks layers (l), rows (i) and columns (j) and counts non-null cells with k, so pieces must
	/// be listed in that same layer, row, column order.
	/// </summary>
	public void configLevel(MahjongPiece[][][] levelMap, List<MahjongPiece> pieces)
	{
		reset();
		int k = 0;
		string imageName;
		for (int l=0;l<levelMap.Length;l++)
		{
			MahjongPiece piece = null;
			for(int i=0;i<levelMap[l].Length;i++)
			{
				for(int j=0;j<levelMap[l][i].Length;j++)
				{
					if (levelMap[l][i][j] != null)
					{
						piece = pieces[k];
						k++;

						if (piece == null) {
							GLog.d(TAG, "inside configLevel() - piece is null");
							continue;
						}

						// Sprite names are one-based and padded to two digits: value 0 gives
						// "Tiles_01", 8 gives "Tiles_09" and 9 gives "Tiles_10".
						imageName = "Tiles_";
						if(piece.value<9)
						{
							imageName += "0"+(piece.value+1);
						}
						else
						{
							imageName+=(piece.value+1);
						}

						Tile tileView = new Tile(piece.id, piece.value, _spriteSheet, imageName, _gameBoardViewController.tileContainer);
						tileView.addedToBoardAt = piece.addedToBoardAt;
						tileView.layer = l;
						tileView.indexX = j;
						tileView.indexY = i;
						// k has already been increased, so depth runs from 1 in build order and
						// later layers draw over earlier ones.
						tileView.depth = k;
						// Columns advance by half a tile plus spacing, and each layer shifts left
						// and up; width 40, spacing 2, j=3, l=1, offset 4 gives x = 3*22 - 4 = 62.
						tileView.x = j * (tileView.width * 0.5f + BoardConfig.piecesDistanceX) - l * BoardConfig.piecesOffsetX;
						tileView.y = -(i * (tileView.height * 0.5f + BoardConfig.piecesDistanceY) - l * BoardConfig.piecesOffsetY);

						// The first tile built sets the shared tile size if none has been set yet;
						// removePieces uses that height.
						if (BoardConfig.tileWidth <= 0) {
							BoardConfig.tileWidth = tileView.width;
							BoardConfig.tileHeight = tileView.height;
						}

						_tiles.Add(tileView);
						_tileMap.Add(tileView.face, tileView);
					}
				}
			}
		}

		// Reads the last tile, so at least one tile must have been built here.
		_maxLayer = _tiles[_tiles.Count - 1].layer;
	}

	/// <summary>
	/// The highlighted flag is set according to highlight mode and is always cleared on removable
	/// pieces, so in highlight mode only blocked tiles carry the default highlight color.
	/// </summary>
	public void updateHighlightedPieces()
	{
		MahjongPiece removablePiece;
		if (GameModels.MahjongGame.highlight)
		{
			for(int j = 0; j < _tiles.Count; j++) {
				_tiles[j].highlightColor = Tile.DEFAULT_HIGHLIGHT_COLOR;
				_tiles[j].highlighted = true;
			}
		}
		else
		{
			for(int j = 0; j < _tiles.Count; j++) {
				_tiles[j].highlighted = false;
			}
		}
		
		for (int i = 0; i < GameModels.MahjongGame.removablePieces.Count; i++) {
			removablePiece = GameModels.MahjongGame.removablePieces[i];
			_tiles[removablePiece.id].highlighted = false;
		}
	}

	/// <summary>
	/// Destroys and forgets all tiles and any pending hint, then resets the board view; the sprite
	/// sheet is kept.
	/// </summary>
	public void reset()
	{
		GLog.d(TAG, "reset");
		foreach (Tile tile in _tiles) {
			tile.destroy();
		}
		_tiles.Clear();
		_tileMap.Clear();
		// A hint still showing goes with its tiles, so the next match can hint again.
		CancelInvoke("hideHint");
		_currentHint = null;

		_gameBoardViewController.reset();
	}

	/// <summary>
	/// Clones the pair for a falling animation and destroys the originals at once; the clones
	/// cannot be clicked and are drawn on top at _maxLayer and depth 1000.
	/// </summary>
	public void removePieces(Tile firstTileSelected, Tile secondTileSelected)
	{
		Tile firstTileClone = firstTileSelected.clone();
		firstTileClone.gameObject.name = "FirstTileClone";
        firstTileClone.isClickable = false;

		Tile secondTileClone = secondTileSelected.clone();
		secondTileClone.gameObject.name = "SecondTileClone";
        secondTileClone.isClickable = false;

		firstTileSelected.destroy();
		secondTileSelected.destroy();

		firstTileClone.layer = _maxLayer;
		secondTileClone.layer = _maxLayer;

		firstTileClone.depth = 1000;
		secondTileClone.depth = 1000;

		Vector3 pos1 = firstTileClone.gameObject.transform.localPosition;
		Vector3 pos2 = secondTileClone.gameObject.transform.localPosition;
		// The anchor is the bottom screen edge, taken from this view's space into the tile
		// container's space.
		Vector3 anchor = gameObject.transform.TransformPoint(new Vector3(0f, -BoardConfig.screenBounds.y));

		// Transform anchor to TileContainer local coordinate system
		anchor = _gameBoardViewController.tileContainer.transform.InverseTransformPoint(anchor);

		// Fall time is 0.0005 s per unit of distance, so a tile 400 units above the target falls
		// for 0.2 s.
		float fd = Mathf.Abs(anchor.y - BoardConfig.tileHeight * 0.5f - pos1.y) * 0.0005f;
		float sd = Mathf.Abs(anchor.y - BoardConfig.tileHeight * 0.5f - pos2.y) * 0.0005f;
		
		GLog.d(TAG, "fd: " + fd + ", sd: " + sd);

		// Both clones end half a tile below the bottom edge, so they leave the screen.
		pos1.y = anchor.y - BoardConfig.tileHeight * 0.5f;
		pos2.y = pos1.y;

		TweenPosition pos = TweenPosition.Begin(firstTileClone.gameObject, fd, pos1);
		pos.method = UITweener.Method.EaseIn;

		pos = TweenPosition.Begin(secondTileClone.gameObject, sd, pos2);
		pos.method = UITweener.Method.EaseIn;

		// Each clone gets its own random tilt of up to 45 degrees either way, applied over its
		// fall time.
		float rot1 = UnityEngine.Random.Range(-45f, 45f);
		float rot2 = UnityEngine.Random.Range(-45f, 45f);

		TweenRotation rot = TweenRotation.Begin(firstTileClone.gameObject, fd, Quaternion.identity);
		rot.to = new Vector3(0f, 0f, rot1);

		rot = TweenRotation.Begin(secondTileClone.gameObject, sd, Quaternion.identity);
		rot.to = new Vector3(0f, 0f, rot2);

		// By this point rot holds the second clone's rotation tween, so both clones are destroyed
		// when that one ends, and the callback unhooks itself first.
		EventDelegate.Callback delegateRemove = null;
		delegateRemove = delegate() {
			EventDelegate.Remove(rot.onFinished, delegateRemove);
			firstTileClone.destroy();
			secondTileClone.destroy();
		};
		EventDelegate.Add(rot.onFinished, delegateRemove);
	}

	/// <summary>
	/// Brings back tiles that removePieces destroyed but left in _tiles; their faces must not
	/// already be in _tileMap, or Add throws.
	/// </summary>
	public void addPieces(int piece1Id, int piece1Layer, int piece2Id, int piece2Layer) 
	{
		Tile firstTile = _tiles[piece1Id];
		Tile secondTile = _tiles[piece2Id];

		firstTile.changeImage(_spriteSheet);
		secondTile.changeImage(_spriteSheet);

		firstTile.load();
		secondTile.load();

		_tileMap.Add(firstTile.face, firstTile);
		_tileMap.Add(secondTile.face, secondTile);
	}

	private bool findInRemovablePieces(int id)
	{
		for (int i = 0; i < GameModels.MahjongGame.removablePieces.Count; i++) {
			if (GameModels.MahjongGame.removablePieces[i].id == id) {
				return true;
			}
		}

		return false;
	}
	
	/// <summary>
	/// Args[0] is the clicked GameObject; anything not in _tileMap is ignored.
	/// </summary>
	public void OnTileClicked(BaseEvent evt)
	{
		GameObject go = evt.Args[0] as GameObject;
		
		Tile tile = null;
		_tileMap.TryGetValue(go, out tile);
		
		if(tile == null) return;

		EventDispatcher.Instance.dispatchEvent(SoundEvent.HIT_SOUND);
		
		// A blocked tile shakes and does not change the current selection.
		if(!findInRemovablePieces(tile.id)) {
			//shake
			tile.shake();
			return;
		}
		
		tile.selected = true;
		
		// First pick: the tile is stored and its click time is recorded, and the code checks
		// whether a partner exists.
		if (_firstSelectedTile == null) {
			_firstSelectedTile = tile;
			_firstTileTime = Time.time;
			
			//block to find a match
			checkIfCanMatchPiece(tile);
		}
		else if (!System.Object.ReferenceEquals(tile, _firstSelectedTile)) {
			// A different second tile is matched through the model; a failed match moves the
			// selection to the new tile.
			bool isMatchingPieces = GameModels.MahjongGame.matchPieces(_firstSelectedTile.id, tile.id);
			if(isMatchingPieces) {
				EventDispatcher.Instance.dispatchEvent(SoundEvent.MATCH_SOUND);
				_firstSelectedTile.selected = false;
				tile.selected = false;
				_firstSelectedTile = null;
			} else {
				_firstSelectedTile.selected = false;
				_firstSelectedTile = tile;
				_firstTileTime = Time.time;
				
				//block to find a match
				checkIfCanMatchPiece(tile);			
				}
		} else {
			// Clicking the selected tile again deselects it.
			_firstSelectedTile.selected = false;
			tile.selected = false;
			_firstSelectedTile = null;
		}
		
		updateHighlightedPieces();
	}

	/// <summary>
	/// Fires PLAYER_CAN_MATCH_PIECE at most once if any other removable piece has the same value.
	/// </summary>
	public void checkIfCanMatchPiece(Tile t)
	{
		List<MahjongPiece> removablePieces = GameModels.MahjongGame.removablePieces;
		for (int i = 0; i < removablePieces.Count; i++) {
			if (removablePieces[i].id != t.id && removablePieces[i].value == t.value) {
				EventDispatcher.Instance.dispatchEvent(GameEvent.PLAYER_CAN_MATCH_PIECE);
				break;
			}
		}
	}

	/// <summary>
	/// Moves the model's clock forward once per frame.
	/// </summary>
	public void Update()
	{
		GameModels.MahjongGame.advanceTime();
	}

	public void OnClickPause()
	{

	}
	
	public void OnClickUndo()
	{
		GLog.d(TAG, "OnClick - undo");
		// The model returns null when there is nothing to undo, and then nothing else happens.
		RemovedPieces restoredPieces = GameModels.MahjongGame.undo();

		if (restoredPieces == null) {
			return;
		}

		EventDispatcher.Instance.dispatchEvent(new BaseEvent(SoundEvent.UNDO_SOUND));
		this.addPieces(restoredPieces.piece1.id, restoredPieces.piece1.layer, restoredPieces.piece2.id, restoredPieces.piece2.layer);

		if (_firstSelectedTile != null) {
			_firstSelectedTile.selected = false;
			_firstSelectedTile = null;
		}

		// Auto resize is switched back on so that the board is refitted around the restored pair.
		_gameBoardViewController.autoResize = true;
		updateHighlightedPieces();
		_gameBoardViewController.updatePosition();
	}
	
	public void OnClickHighlight(GameObject go)
	{
	    GLog.d(TAG, "OnClick - highlight");
        EventDispatcher.Instance.dispatchEvent(new BaseEvent(SoundEvent.HIGHLIGHT));
	}

	public void OnClickHint(GameObject go)
	{
		GLog.d(TAG, "OnClick - hint");
		// Only one hint is shown at a time; further clicks do nothing until hideHint clears
		// _currentHint.
		if (_currentHint != null) {
			return;
		}

		// A null result means the model has no hint pair to give.
		_currentHint = GameModels.MahjongGame.hint();
		
		if(_currentHint == null) {
			GLog.d(TAG, "Hint: no more moves");
			return;
		}

		EventDispatcher.Instance.dispatchEvent(new BaseEvent(SoundEvent.HINT_SOUND));

		_tiles[_currentHint[0].id].highlightColor = Tile.HINT_COLOR;
		_tiles[_currentHint[0].id].highlighted = true;
		
		_tiles[_currentHint[1].id].highlightColor = Tile.HINT_COLOR;
		_tiles[_currentHint[1].id].highlighted = true;

		// The pair stays in the hint color for 1.4 s; reset cancels this call if the tiles go away
		// first.
		Invoke("hideHint", 1.4f);
	}

	/// <summary>
	/// Turns the two hint tiles back to the default color, clears their highlighted flag and
	/// unblocks hints.
	/// </summary>
	void hideHint()
	{
		_tiles[_currentHint[0].id].highlightColor = Tile.DEFAULT_HIGHLIGHT_COLOR;
		_tiles[_currentHint[1].id].highlightColor = Tile.DEFAULT_HIGHLIGHT_COLOR;
		
		_tiles[_currentHint[0].id].highlighted = false;
		_tiles[_currentHint[1].id].highlighted = false;

		_currentHint = null;
	}
	
	public void OnStealBtnClick() 
	{
		// Asks the model for a pair and then matches it directly, without any tile clicks.
		List<MahjongPiece> hintPieces = GameModels.MahjongGame.hint(true);
		
		if(hintPieces == null) {
			GLog.d(TAG, "no more moves");
			return;
		}
		
		if(_firstSelectedTile != null) {
			_firstSelectedTile.selected = false;
			_firstSelectedTile = null;
		}	
		GameModels.MahjongGame.matchPieces(hintPieces[0].id, hintPieces[1].id);
	}

	/// <summary>
	/// Removes every listener that Start and OnGameStarted added, including TILE_CLICK, which is
	/// still registered if no match has finished.
	/// </summary>
	void OnDestroy()
	{
		EventDispatcher.Instance.removeEventListener(GameEvent.START_GAME, OnGameStart);
		EventDispatcher.Instance.removeEventListener(GameEvent.GAME_STARTED, OnGameStarted);
		EventDispatcher.Instance.removeEventListener(GameEvent.GAME_FINISHED, OnGameFinished);
		EventDispatcher.Instance.removeEventListener(GameEvent.RESTART_GAME, OnRestartGame);
		EventDispatcher.Instance.removeEventListener(GameEvent.AVAILABLE_MOVES, OnAvailableMoves);
		EventDispatcher.Instance.removeEventListener(GameEvent.SHUFFLE, OnShuffle);
		EventDispatcher.Instance.removeEventListener(GameEvent.PAIR_REMOVED, OnPairRemoved);
		EventDispatcher.Instance.removeEventListener(GameEvent.QUIT_GAME, OnQuitGame);
		EventDispatcher.Instance.removeEventListener(GameEvent.CHANGE_HIGHLIGHT_TILES, OnChangeHighlight);
		EventDispatcher.Instance.removeEventListener(UIEvent.CHANGE_TILE, OnChangeTile);
		EventDispatcher.Instance.removeEventListener(GameEvent.GAME_PAUSE, OnGamePause);
		EventDispatcher.Instance.removeEventListener(GameEvent.GAME_RESUME, OnGameResume);
		EventDispatcher.Instance.removeEventListener(GameEvent.TILE_CLICK, OnTileClicked);
	}
}
