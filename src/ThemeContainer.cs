/*
 * Option list for board themes, kept in step with PlayerInfo.themeId. OnInit preselects the item
 * whose ThemeItem matches the stored theme, and CHANGE_THEME from elsewhere reselects to match. A
 * user pick stores the theme and broadcasts CHANGE_THEME with this listener detached, so the
 * container does not handle its own event, then switches auto theme off and broadcasts
 * CHANGE_AUTOTHEME.
 */
using UnityEngine;
using Renvarix;

public class ThemeContainer : OptionContainer {

	protected override void OnInit ()
	{
		Mahjong.MahjongTheme themeId = Mahjong.GameModels.PlayerInfo.themeId;
		this._selectedItem = GetItemById(themeId);
		
		base.OnInit ();
		EventDispatcher.Instance.addEventListener(UIEvent.CHANGE_THEME, ChangeTheme);
	}
	
	private GameObject GetItemById(Mahjong.MahjongTheme themeId){
		for (int i = 0; i < this.optionList.Count; i++) {
			if(themeId == this.optionList[i].GetComponent<ThemeItem>().Theme){
				return this.optionList[i];
			}
		}
		
		// With no match the first child transform is returned, which need not be optionList[0].
		return this.transform.GetChild(0).gameObject;
	}
	
	private void ChangeTheme(BaseEvent evt){
		SetSelectedItem( GetItemById( Mahjong.GameModels.PlayerInfo.themeId ) );
	}
	
	public override void SelectItem(GameObject item){
		base.SelectItem(item);
		Mahjong.GameModels.PlayerInfo.themeId = item.GetComponent<ThemeItem>().Theme;

		EventDispatcher.Instance.removeEventListener(UIEvent.CHANGE_THEME, ChangeTheme);
		EventDispatcher.Instance.dispatchEvent(UIEvent.CHANGE_THEME);
		EventDispatcher.Instance.addEventListener(UIEvent.CHANGE_THEME, ChangeTheme);
		
		Mahjong.GameModels.PlayerInfo.autoThemeOn = false;
		EventDispatcher.Instance.dispatchEvent(UIEvent.CHANGE_AUTOTHEME);
	}

	void OnDestroy()
	{
		EventDispatcher.Instance.removeEventListener(UIEvent.CHANGE_THEME, ChangeTheme);
	}
}
