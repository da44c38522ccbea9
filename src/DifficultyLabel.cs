/*
 * Shows the option sprite of the current difficulty and refreshes it whenever a game starts. It
 * listens from Awake until the object is destroyed.
 */
using UnityEngine;
using Mahjong;
using Renvarix;

public class DifficultyLabel : MonoBehaviour {
	
	void Awake()
	{
		EventDispatcher.Instance.addEventListener(GameEvent.GAME_STARTED, OnChange);
	}
	
	private void OnChange(BaseEvent evt)
	{
		gameObject.GetComponent<UISprite>().spriteName = Mahjong.GameModels.MatchConfig.difficulty.OptionSpriteName();
	}

	void OnDestroy()
	{
		EventDispatcher.Instance.removeEventListener(GameEvent.GAME_STARTED, OnChange);
	}
}
