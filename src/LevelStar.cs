/*
 * Shows collected stars over possible stars for the current difficulty, refreshed at game start,
 * at game end and on each difficulty change.
 */
using UnityEngine;
using static Mahjong.GameModels;
using Mahjong;
using Renvarix;

public class LevelStar : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
		// Nothing is shown until one of these events fires.
		EventDispatcher.Instance.addEventListener(GameEvent.GAME_STARTED, OnChange);
		EventDispatcher.Instance.addEventListener(UIEvent.CHANGE_DIFFICULTY, OnChange);
		EventDispatcher.Instance.addEventListener(GameEvent.GAME_FINISHED, OnChange);
	}
	
	virtual protected void OnChange(Renvarix.BaseEvent evt)
	{
		int currentStar = PlayerInfo.getDifficultyStarCount(GameModels.MatchConfig.difficulty);
		int levelCount = LevelProvider.getNumLevels(GameModels.MatchConfig.difficulty);
		// Each level allows three stars; for example, 20 levels with 14 stars collected shows "14
		// / 60".
		int totalStar = levelCount * 3;
		gameObject.GetComponent<UILabel>().text = currentStar.ToString() + " / " + totalStar.ToString();
	}

	void OnDestroy()
	{
		EventDispatcher.Instance.removeEventListener(GameEvent.GAME_STARTED, OnChange);
		EventDispatcher.Instance.removeEventListener(UIEvent.CHANGE_DIFFICULTY, OnChange);
		EventDispatcher.Instance.removeEventListener(GameEvent.GAME_FINISHED, OnChange);
	}
}
