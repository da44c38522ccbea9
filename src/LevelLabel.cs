/*
 * Shows the current level number and refreshes it each time a game starts. It listens from Awake
 * until the object is destroyed.
 */
using UnityEngine;
using Renvarix;

public class LevelLabel : MonoBehaviour {
	void Awake()
	{
		EventDispatcher.Instance.addEventListener(Mahjong.GameEvent.GAME_STARTED, OnChange);
	}
	
	private void OnChange(BaseEvent evt)
	{
		gameObject.GetComponent<UILabel>().text = Mahjong.GameModels.MatchConfig.level.ToString();
	}

	void OnDestroy()
	{
		EventDispatcher.Instance.removeEventListener(Mahjong.GameEvent.GAME_STARTED, OnChange);
	}
}
