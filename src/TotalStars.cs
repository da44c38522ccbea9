/*
 * Writes PlayerInfo.getTotalScore() into this object's UILabel at Start and on each
 * CHANGE_TOTAL_STARS event, unsubscribing in OnDestroy.
 */
using UnityEngine;

public class TotalStars : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Renvarix.EventDispatcher.Instance.addEventListener(UIEvent.CHANGE_TOTAL_STARS, OnChange);
		OnChange(null);
	}
	
	private void OnChange(Renvarix.BaseEvent evt){
		// Plain ToString gives unformatted digits.
		gameObject.GetComponent<UILabel>().text = Mahjong.GameModels.PlayerInfo.getTotalScore().ToString();
	}

	void OnDestroy()
	{
		Renvarix.EventDispatcher.Instance.removeEventListener(UIEvent.CHANGE_TOTAL_STARS, OnChange);
	}
}
