/*
 * Shows the player's total stars, formatted by FormatNumbers, in this object's UILabel, filled at
 * Start and refreshed on each GAME_FINISHED.
 */
using UnityEngine;
using Renvarix;
using static Mahjong.GameModels;

public class PlayerStarsProperty : MonoBehaviour {

	private int totalStars;

	void Start () {
		OnChange(null);
		EventDispatcher.Instance.addEventListener(Mahjong.GameEvent.GAME_FINISHED, OnChange);
	}
	
	protected virtual void OnChange(BaseEvent evt){
		totalStars = PlayerInfo.getTotalStars();

		gameObject.GetComponent<UILabel>().text = FormatNumbers.IntToString(totalStars);
	}

	void OnDestroy()
	{
		EventDispatcher.Instance.removeEventListener(Mahjong.GameEvent.GAME_FINISHED, OnChange);
	}
}
