/*
 * Mirrors MahjongGame.points into this object's UILabel on SCORE_CHANGE and GAME_STARTED events.
 */
using UnityEngine;
using Renvarix;
using static Mahjong.GameModels;

public class ScoreChangeBinder : MonoBehaviour {	

	private int points;

	/// <summary>
	/// OnChange is not called here, so the label keeps its scene text until one of these events
	/// arrives.
	/// </summary>
	void Start () {
		EventDispatcher.Instance.addEventListener(Mahjong.GameEvent.SCORE_CHANGE, OnChange);
		EventDispatcher.Instance.addEventListener(Mahjong.GameEvent.GAME_STARTED, OnChange);
	}
	
	protected virtual void OnChange(BaseEvent evt){
		points = MahjongGame.points;
		gameObject.GetComponent<UILabel>().text = FormatNumbers.IntToString(points);
	}

	void OnDestroy()
	{
		EventDispatcher.Instance.removeEventListener(Mahjong.GameEvent.SCORE_CHANGE, OnChange);
		EventDispatcher.Instance.removeEventListener(Mahjong.GameEvent.GAME_STARTED, OnChange);
	}
}
