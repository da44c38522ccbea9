/*
 * Plays matches on GameModels.MahjongGame and checks the scoring pieces around it: pair matching,
 * undo and hint costs, level completion, the GameCombo multiplier and GameTimer's star bands.
 * EngineLoop.Frame and Run advance the engine, and EventDispatcher carries events between the game
 * and its listeners. Listeners added in a test are removed before asserting, so later tests don't
 * hit them. MatchConfig is set to the same difficulty and level passed to startMatch.
 */
using System.Collections.Generic;
using System.Linq;
using Renvarix;
using UnityEngine;
using Xunit;

namespace Mahjong.Tests
{
    public class ScoringTests
    {
        // Taking the pairs in the order the generator dealt them always finds them free.
        static List<MahjongPiece> DealOrder(MahjongGame game)
        {
            // Consecutive entries form pairs: 0 with 1, 2 with 3, and so on.
            return game.pieces.OrderBy(p => p.addedToBoardAt).ToList();
        }

        [Fact]
        public void LabelsThatAreGoneNoLongerListen()
        {
            var labels = new GameObject("labels");
            labels.AddComponent<UILabel>();
            labels.AddComponent<ComboLabel>();
            labels.AddComponent<ScoreChangeBinder>();
            labels.AddComponent<TotalStars>();
            labels.AddComponent<UnlockLevelLabel>();
            // One frame lets the components start and register their listeners before anything is
            // dispatched.
            EngineLoop.Frame();
            EventDispatcher.Instance.dispatchEvent(new BaseEvent("comboMultiplierChanged", 3));
            Assert.Equal("x3", labels.GetComponent<UILabel>().text);

            // After the labels are destroyed, every event they handled is sent again. The test
            // passes only if none of these throws.
            UnityEngine.Object.Destroy(labels);
            EngineLoop.Frame();
            EventDispatcher.Instance.dispatchEvent(new BaseEvent("comboMultiplierChanged", 2));
            EventDispatcher.Instance.dispatchEvent("scoreChange");
            EventDispatcher.Instance.dispatchEvent(UIEvent.CHANGE_TOTAL_STARS);
            EventDispatcher.Instance.dispatchEvent(UIEvent.CHANGE_DIFFICULTY);
        }

        [Fact]
        public void MatchUndoAndHintMoveTheScoreAndClampItAtZero()
        {
            var game = GameModels.MahjongGame;
            GameModels.MatchConfig.difficulty = MahjongDifficulty.MEDIUM;
            GameModels.MatchConfig.level = 1;
            game.startMatch(MahjongDifficulty.MEDIUM, 1);
            int tiles = game.piecesOnBoard;

            var first = game.removablePieces[0];
            // Two tiles of different values must be refused and score nothing. The check is
            // skipped when every removable tile shares one value.
            var other = game.removablePieces.FirstOrDefault(p => p.value != first.value);
            if (other != null)
                Assert.False(game.matchPieces(first.id, other.id));
            Assert.Equal(0, game.points);

            var order = DealOrder(game);
            Assert.True(game.matchPieces(order[0].id, order[1].id));
            Assert.True(game.matchPieces(order[2].id, order[3].id));
            // Two pairs at 10 points each give 20.
            Assert.Equal(20, game.points);
            Assert.Equal(tiles - 4, game.piecesOnBoard);
            Assert.True(game.canUndo);

            // Undo gives back the last pair and its 10 points, and returns two tiles to the board.
            RemovedPieces undone = game.undo();
            Assert.Equal(10, undone.points);
            Assert.Equal(10, game.points);
            Assert.Equal(tiles - 2, game.piecesOnBoard);
            // The restored piece is the same object, stored again at the index of its id.
            Assert.Same(undone.piece1, game.pieces[undone.piece1.id]);

            // A hint returns a matching pair and costs 10, bringing 10 down to 0.
            List<MahjongPiece> hint = game.hint();
            Assert.Equal(2, hint.Count);
            Assert.Equal(hint[0].value, hint[1].value);
            Assert.Equal(0, game.points);

            // Undoing the first pair would take 10 from 0, but the score stays at 0. With nothing
            // left to undo, undo returns null.
            game.undo();
            Assert.Null(game.undo());
            Assert.Equal(0, game.points);
        }

        [Fact]
        public void FinishingTheBoardSavesScoreStarsAndUnlocksTheNextLevel()
        {
            var game = GameModels.MahjongGame;
            GameModels.MatchConfig.difficulty = MahjongDifficulty.EASY;
            GameModels.MatchConfig.level = 3;
            object[] finished = null;
            EventHandler onFinished = evt => finished = evt.Args;
            EventDispatcher.Instance.addEventListener("gameFinished", onFinished);
            game.startMatch(MahjongDifficulty.EASY, 3);
            var order = DealOrder(game);
            for (int i = 0; i < order.Count; i += 2)
                Assert.True(game.matchPieces(order[i].id, order[i + 1].id));
            EventDispatcher.Instance.removeEventListener("gameFinished", onFinished);

            Assert.Equal(0, game.piecesOnBoard);
            Assert.NotNull(finished);
            // The gameFinished arguments come in the order points, bonus, stars.
            int points = (int)finished[0], bonus = (int)finished[1], stars = (int)finished[2];
            var player = (LocalFilePlayerInfo)GameModels.PlayerInfo;
            Assert.Equal(game.points, points);
            // The saved level score includes the bonus, and finishing level 3 unlocks level 4.
            Assert.Equal(points + bonus, player.getLevelScore(MahjongDifficulty.EASY, 3));
            Assert.Equal(stars, player.getLevelStars(MahjongDifficulty.EASY, 3));
            Assert.Equal(4, player.getLastUnlockedLevel(MahjongDifficulty.EASY));
        }

        [Fact]
        public void ComboDoublesAfterFourQuickPairsThenFreezesAndThawsAfterItsTime()
        {
            var combo = new GameCombo();
            combo.init(5f, 5f);
            combo.OnGameStart();
            bool froze = false;
            EventHandler onFreeze = evt => froze = true;
            EventDispatcher.Instance.addEventListener(GameEvent.FREEZE_TIME, onFreeze);

            // Ten quick pairs score 10 each for the first four, then double each time up to 320,
            // where the tenth stays.
            var points = Enumerable.Range(0, 10).Select(i => combo.OnPairRemoved()).ToArray();
            EventDispatcher.Instance.removeEventListener(GameEvent.FREEZE_TIME, onFreeze);

            Assert.Equal(new[] { 10, 10, 10, 10, 20, 40, 80, 160, 320, 320 }, points);
            Assert.True(froze);

            // Four seconds later the multiplier still holds at 320. At 5.5 seconds it has dropped
            // to 1.
            EngineLoop.Run(4f);
            combo.advanceTime();
            Assert.Equal(320, combo.OnPairRemoved());
            EngineLoop.Run(1.5f);
            combo.advanceTime();
            Assert.Equal(1, combo.currentComboMultiplier);

            // One pair followed by a 5.5-second wait leaves the next pair worth the base 10.
            combo.OnPairRemoved();
            EngineLoop.Run(5.5f);
            combo.advanceTime();
            Assert.Equal(10, combo.OnPairRemoved());
        }

        [Fact]
        public void TimerDrainsWhileRunningStopsWhilePausedAndBandsTheStars()
        {
            var timer = new GameTimer();
            timer.config(0.01f, 0.005f, 0.06f);
            timer.OnStartedGame();
            EngineLoop.Run(2f);
            // The timer starts full and after two seconds sits between 0.95 and 0.96, which earns
            // 3 stars.
            Assert.InRange(timer.current, 0.95f, 0.96f);
            Assert.Equal(3, timer.stars);

            timer.OnPauseGame(null);
            float paused = timer.current;
            EngineLoop.Run(2f);
            Assert.Equal(paused, timer.current);
            timer.OnResumeGame(null);

            // At 0.5 the timer earns 2 stars, and at 0.2 it earns 1.
            timer.current = 0.5f;
            Assert.InRange(timer.current, 0.49f, 0.5f);
            Assert.Equal(2, timer.stars);
            timer.current = 0.2f;
            float low = timer.current;
            Assert.Equal(1, timer.stars);
            // A removed pair adds between 0.05 and 0.06 back.
            timer.OnPairRemoved();
            Assert.InRange(timer.current, low + 0.05f, low + 0.06f);
            // Negative values are clamped to 0.
            timer.current = -1f;
            Assert.Equal(0f, timer.current);
        }
    }
}
