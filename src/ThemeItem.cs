/*
 * Marks an option as a theme choice. When DynamicTheme is set, Start subscribes to
 * CHANGE_DIFFICULTY and applies it at once, so Theme and both sprites follow the current
 * difficulty; OnDestroy unsubscribes.
 */
using UnityEngine;

public class ThemeItem : MonoBehaviour {

	public Mahjong.MahjongTheme Theme;
	public bool DynamicTheme;
	
	// Use this for initialization
	void Start () {
		if(DynamicTheme){
			Renvarix.EventDispatcher.Instance.addEventListener(UIEvent.CHANGE_DIFFICULTY, OnChangeDifficulty);
			OnChangeDifficulty(null);
		}
	}
	
	private void OnChangeDifficulty(Renvarix.BaseEvent evt){
		Mahjong.MahjongDifficulty difficulty = Mahjong.GameModels.MatchConfig.difficulty;
		Mahjong.MahjongTheme theme = Mahjong.DifficultyExtensions.DifficultyToTheme(difficulty);
		string spriteStr = Mahjong.ThemeExtensions.OptionSpriteName(theme);
		this.gameObject.GetComponent<UISprite>().spriteName = spriteStr;
		// The child named Activated gets the same sprite name, so both states show the same theme
		// art.
		this.transform.FindChild("Activated").gameObject.GetComponent<UISprite>().spriteName = spriteStr;

		this.Theme = theme;
	}

	void OnDestroy()
	{
		Renvarix.EventDispatcher.Instance.removeEventListener(UIEvent.CHANGE_DIFFICULTY, OnChangeDifficulty);
	}
}
