/*
 * Option list for tile sets, kept in step with PlayerInfo.tileId. OnInit preselects the item whose
 * TileItem matches the stored tile, and CHANGE_TILE events from elsewhere reselect to match. A
 * user pick stores the tile and broadcasts CHANGE_TILE while this listener is detached, so the
 * container does not handle its own event.
 */
using UnityEngine;
using Renvarix;

public class TilesContainer : OptionContainer {

	protected override void OnInit () {
		Mahjong.MahjongTile tileId = Mahjong.GameModels.PlayerInfo.tileId;
		this._selectedItem = GetItemById(tileId);
		
		base.OnInit ();
		EventDispatcher.Instance.addEventListener(UIEvent.CHANGE_TILE, ChangeTile);
	}
	
	private GameObject GetItemById(Mahjong.MahjongTile tileId){
		for (int i = 0; i < this.optionList.Count; i++) {
			if(tileId == this.optionList[i].GetComponent<TileItem>().Tile){
				return this.optionList[i];
			}
		}
		
		// With no match the first child transform is returned, which need not be optionList[0].
		return this.transform.GetChild(0).gameObject;
	}
	
	private void ChangeTile(BaseEvent evt){
		SetSelectedItem( GetItemById( Mahjong.GameModels.PlayerInfo.tileId ) );
	}
	
	public override void SelectItem(GameObject item){
		base.SelectItem(item);

		Mahjong.GameModels.PlayerInfo.tileId = item.GetComponent<TileItem>().Tile;
		EventDispatcher.Instance.removeEventListener(UIEvent.CHANGE_TILE, ChangeTile);
		EventDispatcher.Instance.dispatchEvent(UIEvent.CHANGE_TILE);
		EventDispatcher.Instance.addEventListener(UIEvent.CHANGE_TILE, ChangeTile);		
	}

	void OnDestroy()
	{
		EventDispatcher.Instance.removeEventListener(UIEvent.CHANGE_TILE, ChangeTile);
	}
}
