/*
 * Names the game events sent through the event dispatcher as string constants. Senders and
 * listeners match only on these strings, so two constants sharing a value could not be told apart.
 */
namespace Mahjong
{
    public class GameEvent
    {
        public const string START_GAME = "startGame";
        public const string GAME_STARTED = "gameStarted";
        public const string GAME_FINISHED = "gameFinished";
        /// <summary>
        /// This value is upper-case like its name, while most others are camel-case, so the string
        /// must be copied exactly rather than derived from the name.
        /// </summary>
        public const string RESTART_GAME = "RESTART_GAME";
        public const string QUIT_GAME = "quitGame";
        public const string NO_AVAILABLE_MOVES = "noAvailableMoves";
        public const string AVAILABLE_MOVES = "availableMoves";
        public const string SHUFFLE = "shuffle";
        public const string PAIR_REMOVED = "pairRemoved";
        public const string CHANGE_HIGHLIGHT_TILES = "changeHighlightTiles";
        public const string THEME_CHANGED = "themeChanged";
        public const string GAME_PAUSE = "gamePause";
        public const string GAME_RESUME = "gameResume";
        public const string SCORE_CHANGE = "scoreChange";
        public const string COMBO_MULTIPLIER_CHANGED = "comboMultiplierChanged";
        /// <summary>
        /// GameCombo sends these when a combo freeze ends and starts; OnFinish sends UNFREEZE_TIME
        /// with a true payload.
        /// </summary>
        public const string UNFREEZE_TIME = "unfreezeTime";
        public const string FREEZE_TIME = "freezeTime";
        public const string REVERSE_HIGHLIGHT_TIME_LOST = "reverseHighlightTimeLost";
        public const string BLOCK_REVERSE_HIGHLIGHT = "blockReverseHighlight";
        public const string UNBLOCK_REVERSE_HIGHLIGHT = "unblockReverseHighlight";
        public const string TIMER_BAR_CHANGE = "timerBarChange";
        public const string TIME_BAR_FINISH_BONUS = "timeBarFinishBonus";
        public const string QUIT_ZOOM_TUTORIAL = "quitZoomTutorial";

        /// <summary>
        /// Events about single tiles, kept apart from the game-flow events above.
        /// </summary>
        public const string TILE_TYPE_CHANGED = "tileTypeChanged";
        public const string TILE_CLICK = "tileClick";
        public const string PLAYER_CAN_MATCH_PIECE = "playerCanMatchPiece";
    }

}
