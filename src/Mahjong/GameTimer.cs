/*
 * Runs a Mahjong round's timer bar as a fraction from 0 to 1 and turns it into a star rating of 1
 * to 3. Listeners registered in the constructor freeze, pause, resume and change the drain rate.
 * The bar drains lazily, only when current is read, by the time elapsed since the previous read.
 * config sets the rates and OnStartedGame resets the state. OnPairRemoved adds the match bonus
 * through the clamping setter, which also dispatches TIMER_BAR_CHANGE.
 */
using UnityEngine; 
using System;
using Renvarix;

namespace Mahjong
{
	public class GameTimer
	{
	
	/// <summary>
	/// The zoom tutorial popup reuses the pause and resume handlers, so showing it stops the drain.
	/// </summary>
	public GameTimer ()
	{
		EventDispatcher.Instance.addEventListener(GameEvent.FREEZE_TIME, OnFreeze);
		EventDispatcher.Instance.addEventListener(GameEvent.UNFREEZE_TIME, OnUnfreeze);
		EventDispatcher.Instance.addEventListener(GameEvent.GAME_PAUSE, OnPauseGame);
		EventDispatcher.Instance.addEventListener(GameEvent.AVAILABLE_MOVES, OnAvailableMoves);
		EventDispatcher.Instance.addEventListener(GameEvent.NO_AVAILABLE_MOVES, OnNoAvailableMoves);
		EventDispatcher.Instance.addEventListener(GameEvent.GAME_RESUME, OnResumeGame);
		EventDispatcher.Instance.addEventListener(UIEvent.SHOW_ZOOM_TUTORIAL_POPUP, OnPauseGame);
		EventDispatcher.Instance.addEventListener(UIEvent.HIDE_ZOOM_TUTORIAL_POPUP, OnResumeGame);
		EventDispatcher.Instance.addEventListener(GameEvent.CHANGE_HIGHLIGHT_TILES, OnChangeHighlight);
	}
	
    private static string TAG = "GameTimer";
    private float _current = 1f;
    /// <summary>
    /// Active drain rate, switched between the two highlight rates by OnChangeHighlight.
    /// </summary>
    private float _downPerSecond;
    private float _downPerSecondHighlightOn;
    private float _downPerSecondHighlightOff;
    private float _upPerMatch;
    /// <summary>
    /// Time.time of the last drain step; it is reset wherever draining resumes so that idle time is
    /// not charged.
    /// </summary>
    private float _lastFrameTime;
    private bool _frozen;
    private bool _gamePaused;
    private int _currentStars = 3;
    private bool _availableMoves = false;


	public void config(float downPerSecondHighlightOn, float downPerSecondHighlightOff, float upPerMatch)
	{ 
		_downPerSecond = downPerSecondHighlightOn;
		_downPerSecondHighlightOn = downPerSecondHighlightOn;
		_downPerSecondHighlightOff = downPerSecondHighlightOff;
		_upPerMatch = upPerMatch;
		_lastFrameTime = Time.time;
	}
	
	public void OnFreeze(BaseEvent evt)
	{
		_frozen = true;
	}

	public void OnUnfreeze(BaseEvent evt)
	{ 
		// Resetting the reference time before unfreezing keeps the frozen span from being
		// subtracted on the next read.
		_lastFrameTime = Time.time; 
		_frozen = false;
	}
	
	public void OnAvailableMoves(BaseEvent evt)
	{	
		_lastFrameTime = Time.time; 
		_availableMoves = true;
	}
	
	public void OnNoAvailableMoves(BaseEvent evt)
	{
		_availableMoves = false;
	}
	
	public void OnPauseGame(BaseEvent evt)
	{
		_gamePaused = true;
	}

	public void OnResumeGame(BaseEvent evt)
	{
		_lastFrameTime = Time.time;
		_gamePaused = false;
	}
	
	public void OnStartedGame()
	{
		_current = 1f;
		_lastFrameTime = Time.time;
		_frozen = false;
		_gamePaused = false;
		_availableMoves = true;
	}

	public void OnPairRemoved()
	{
		// Reading current first drains the bar up to now, and then the setter clamps the sum with
		// the bonus.
		current += _upPerMatch;
	}
	
	public void OnChangeHighlight(BaseEvent evt)
	{
		GLog.d(TAG, "timer - change highlight: " + GameModels.MahjongGame.highlight);
		if(GameModels.MahjongGame.highlight){
			_downPerSecond = _downPerSecondHighlightOn;
		}else{
			_downPerSecond = _downPerSecondHighlightOff;
		}
	}

	public int stars
	{
		get {return _currentStars;}
	}

    public float current
    {
        get
        {
			if(!_frozen && !_gamePaused && _availableMoves) 
			{
				// Example: rate 0.01 and 2 seconds since the last read remove 0.01 * 2.3 * 2 =
				// 0.046.
				_current -= _downPerSecond * 2.3f * (Time.time - _lastFrameTime);
				if(_current < 0)
				{
					_current = 0;
				} else if(_current > 1) 
				{
					_current = 1;
				}
				setStars();
			}
			// This is updated even when draining is skipped, so a paused interval is never charged
			// later.
			_lastFrameTime = Time.time;
            return _current;
        }
        set
        {
            // A value of zero or below sets the bar to 0 without dispatching the change event.
            if (value > 0)
            {
                if (value >= 1)
                {
                    _current = 1;
                }
                else
                {
                    _current = value;
                }
				EventDispatcher.Instance.dispatchEvent(new BaseEvent(GameEvent.TIMER_BAR_CHANGE));
			}
			else
			{
				_current = 0;
			}
		}
	}
	
	/// <summary>
	/// Above 0.66 gives three stars, above 0.33 up to 0.66 gives two, and anything else gives one,
	/// so 0.5 yields 2; this runs only in the getter's drain branch.
	/// </summary>
	private void setStars(){
			if(_current <= 0.66f && _current > 0.33f){
				_currentStars = 2;
			} else if(_current <= 0.33){
				_currentStars = 1;
			}else{
				_currentStars = 3;
			}
	}

	
	public float upPerMatch 
	{
		get { return _upPerMatch; }
		set { _upPerMatch = value; }
	}

	public float downPerSecond 
	{
		get { return _downPerSecond; }
		set { _downPerSecond = value; }
	}
	}
}
