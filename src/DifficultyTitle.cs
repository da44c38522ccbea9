/*
 * Shows the title sprite of the current difficulty and updates it on each difficulty change event.
 * It listens from Awake until the object is destroyed.
 */
using UnityEngine;
using Mahjong;
using Renvarix;

public class DifficultyTitle : MonoBehaviour {
	void Awake()
	{
		EventDispatcher.Instance.addEventListener(UIEvent.CHANGE_DIFFICULTY, OnChange);
	}
	
	private void OnChange(BaseEvent evt)
	{
		gameObject.GetComponent<UISprite>().spriteName = Mahjong.GameModels.MatchConfig.difficulty.TitleSpriteName();
	}

	void OnDestroy()
	{
		EventDispatcher.Instance.removeEventListener(UIEvent.CHANGE_DIFFICULTY, OnChange);
	}
}
