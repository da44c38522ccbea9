/*
 * Keeps the score multiplier for one game. Each removed pair scores 10 times the multiplier, and
 * fast removals raise it, doubling up to 32; the next removal after that freezes the combo for a
 * set time. advanceTime resets the multiplier to 1 when no pair is removed within the combo time,
 * or ends the freeze once its time has passed. Pause and no-moves events save and restore elapsed
 * time, so idle periods do not count. init must set both durations before the timers are
 * meaningful.
 */
using Renvarix;
using UnityEngine;

namespace Mahjong
{
    public class GameCombo
    {
        /// <summary>
        /// Removals counted since the multiplier last returned to 1. Once it reaches 3 it stays
        /// there until the next reset, so every later removal doubles the multiplier or freezes it.
        /// </summary>
        private int _countToStartCombo;
        private int _currentComboMultiplier;
        private bool _isFrozen;
        private bool _gamePaused;
        private bool _availableMoves = true;
        private float _comboDuration;
        private float _freezeDuration;
        private float _comboStartTime;
        private float _freezeStartTime;
        /// <summary>
        /// Time already run on each timer when play stopped, added back when play restarts.
        /// </summary>
        private float _comboElapsedTimeOnPause;
        private float _freezeElapsedTimeOnPause;

        public GameCombo()
        {
            EventDispatcher.Instance.addEventListener (GameEvent.GAME_PAUSE, OnPause);
            EventDispatcher.Instance.addEventListener (GameEvent.NO_AVAILABLE_MOVES, OnNoAvailableMoves);
            EventDispatcher.Instance.addEventListener (GameEvent.GAME_RESUME, OnResume);
            EventDispatcher.Instance.addEventListener (GameEvent.AVAILABLE_MOVES, OnAvailableMoves);
        }

        public void init(float comboTime, float freezeDuration)
        {
            _comboDuration = comboTime;
            _freezeDuration = freezeDuration;
        }

        public int currentComboMultiplier
        {
            get { return _currentComboMultiplier; }
            // Setting 1 also clears the streak count and restarts the combo timer. Every
            // assignment dispatches COMBO_MULTIPLIER_CHANGED, even one that leaves the value
            // unchanged.
            private set
            {
                _currentComboMultiplier = value;
                if (value == 1)
                {
                    _countToStartCombo = 0;
                    _comboStartTime = Time.time;
                }
                EventDispatcher.Instance.dispatchEvent(new BaseEvent(GameEvent.COMBO_MULTIPLIER_CHANGED, value));
            }
        }

        public void OnGameStart()
        {
            currentComboMultiplier = 1;
            _gamePaused = false;
            _availableMoves = true;
            // Passing true clears any freeze and dispatches UNFREEZE_TIME without playing the
            // unfreeze sound.
            OnFreezeTimerComplete(true);
        }

        public void OnPause(BaseEvent evt)
        {
            _gamePaused = true;
            _comboElapsedTimeOnPause = Time.time - _comboStartTime;
            _freezeElapsedTimeOnPause = Time.time - _freezeStartTime;
        }

        public void OnResume(BaseEvent evt)
        {
            _gamePaused = false;
            _comboStartTime = Time.time - _comboElapsedTimeOnPause;
            _freezeStartTime = Time.time - _freezeElapsedTimeOnPause;
        }

        public void OnAvailableMoves(BaseEvent evt)
        {
            _availableMoves = true;
            // Restores the start times from the values saved by OnNoAvailableMoves, the same way
            // OnResume does after a pause.
            _comboStartTime = Time.time - _comboElapsedTimeOnPause;
            _freezeStartTime = Time.time - _freezeElapsedTimeOnPause;
        }

        public void OnNoAvailableMoves(BaseEvent evt)
        {
            _availableMoves = false;
            _comboElapsedTimeOnPause = Time.time - _comboStartTime;
            _freezeElapsedTimeOnPause = Time.time - _freezeStartTime;
        }

        public void OnFinish()
        {
            EventDispatcher.Instance.dispatchEvent(new BaseEvent(GameEvent.UNFREEZE_TIME, true));
        }

        /// <summary>
        /// The score uses the multiplier that applied before this removal, so at 4 the pair scores
        /// 40 even if this call doubles the multiplier to 8. Starting from a reset, removals one to
        /// three only count, the fourth makes the multiplier 2, the eighth makes it 32 and the
        /// ninth freezes it.
        /// </summary>
        public int OnPairRemoved()
        {
            var pontuation = 10*currentComboMultiplier;

            if (!_isFrozen)
            {
                // Each removal restarts the combo window, but while frozen neither the timer nor
                // the streak changes.
                _comboStartTime = Time.time;
                if (_countToStartCombo == 3)
                {
                    if (_currentComboMultiplier < 32)
                    {
                        currentComboMultiplier *= 2;
                    }
                    else
                    {
                        _isFrozen = true;
                        _freezeStartTime = Time.time;

                        EventDispatcher.Instance.dispatchEvent(new BaseEvent(GameEvent.FREEZE_TIME));
                        EventDispatcher.Instance.dispatchEvent(new BaseEvent(SoundEvent.FREEZE_SOUND));
                    }
                }
                else
                {
                    _countToStartCombo++;
                }
            }

            return pontuation;
        }

        private void OnFreezeTimerComplete(bool isResetting)
        {
            currentComboMultiplier = 1;
            _isFrozen = false;
            EventDispatcher.Instance.dispatchEvent(new BaseEvent(GameEvent.UNFREEZE_TIME));
            if (!isResetting)
            {
                EventDispatcher.Instance.dispatchEvent(SoundEvent.UNFREEZE_SOUND);
            }   
        }

        /// <summary>
        /// Sets the backing field directly, so unlike the property it neither resets the streak and
        /// timer nor dispatches a change event.
        /// </summary>
        public void OnResetCombo()
        {
            _currentComboMultiplier = 1;
        }

        public void advanceTime()
        {
            // While play is stopped neither timer can expire.
            if (_gamePaused || !_availableMoves)
                return;

            var time = Time.time;

            if (_isFrozen)
            {
                // The comparison is strict: with a freeze duration of 5, the freeze ends on the
                // first call made more than 5 seconds after it started.
                if(time - _freezeStartTime > _freezeDuration)
                {
                    OnFreezeTimerComplete(false);
                }
            }
            else
            {
                if (time - _comboStartTime > _comboDuration)
                {
                    currentComboMultiplier = 1;
                }
            }
        }
    }
}
