/*
 * Toggle for tile highlighting. It mirrors MahjongGame.highlight on highlight changes and at game
 * start. A click flips the saved player setting, copies it to the game and announces the change.
 */
using UnityEngine;
using static Mahjong.GameModels;
using Renvarix;

public class HighlightToggle : ToggleButton {

	private static string TAG = "HighlightToggle";

	protected override void OnInit()
	{
		base.OnInit();
		EventDispatcher.Instance.addEventListener(UIEvent.CHANGE_HIGHLIGHT, OnChangeProperty);
		EventDispatcher.Instance.addEventListener(Mahjong.GameEvent.GAME_STARTED, OnChangeProperty);
	}
	
	private void OnChangeProperty(BaseEvent evt)
	{
		GLog.d (TAG, "Highlight: "+ MahjongGame.highlight);
		activated = MahjongGame.highlight;
	}
	
	protected override void OnClick()
	{
		base.OnClick();
		// The listener is removed while its own event is dispatched, so this toggle does not react
		// to the change it made itself.
		EventDispatcher.Instance.removeEventListener(UIEvent.CHANGE_HIGHLIGHT, OnChangeProperty);
		PlayerInfo.highlight = !PlayerInfo.highlight;
		MahjongGame.highlight = PlayerInfo.highlight;
		EventDispatcher.Instance.dispatchEvent(UIEvent.CHANGE_HIGHLIGHT);
		EventDispatcher.Instance.addEventListener(UIEvent.CHANGE_HIGHLIGHT, OnChangeProperty);
	}

	void OnDestroy()
	{
		EventDispatcher.Instance.removeEventListener(UIEvent.CHANGE_HIGHLIGHT, OnChangeProperty);
		EventDispatcher.Instance.removeEventListener(Mahjong.GameEvent.GAME_STARTED, OnChangeProperty);
	}
}
