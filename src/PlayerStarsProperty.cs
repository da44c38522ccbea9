using UnityEngine;
using Renvarix;
using static Mahjong.GameModels;

/// <summary>
/// Shows the player's total stars, refreshed at start and on each "gameFinished".
/// </summary>
public class PlayerStarsProperty : MonoBehaviour {

	private int mInt;

	void Start () {
		OnChange(null);
		EventDispatcher.Instance.addEventListener("gameFinished", OnChange);
	}
	
	protected virtual void OnChange(BaseEvent evt){
		mInt = PlayerInfo.getTotalStars();

		gameObject.GetComponent<UILabel>().text = FormatNumbers.IntToString(mInt);
	}

	void OnDestroy()
	{
		EventDispatcher.Instance.removeEventListener("gameFinished", OnChange);
	}
}
