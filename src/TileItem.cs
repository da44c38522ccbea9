/*
 * Marks an option as a tile set choice. When DynamicTile is set, Start subscribes to
 * CHANGE_DIFFICULTY and applies it at once so Tile follows the current difficulty; OnDestroy
 * unsubscribes.
 */
using UnityEngine;

public class TileItem : MonoBehaviour {
	
	public Mahjong.MahjongTile Tile;
	public bool DynamicTile;
	
	// Use this for initialization
	void Start () {
		if(DynamicTile){
			Renvarix.EventDispatcher.Instance.addEventListener(UIEvent.CHANGE_DIFFICULTY, OnChangeDifficulty);
			OnChangeDifficulty(null);
		}
	}
	
	private void OnChangeDifficulty(Renvarix.BaseEvent evt){
		Mahjong.MahjongDifficulty difficulty = Mahjong.GameModels.MatchConfig.difficulty;
		Mahjong.MahjongTile tile = Mahjong.DifficultyExtensions.DifficultyToTile(difficulty);
		// If the difficulty maps to TILE_1, TILE_2 or TILE_3 the option is hidden and Tile keeps
		// its earlier value; otherwise the option is shown with that tile's sprite on itself and
		// on its Activated child.
		if( tile == Mahjong.MahjongTile.TILE_1 || tile == Mahjong.MahjongTile.TILE_2 || tile == Mahjong.MahjongTile.TILE_3) {
			NGUITools.SetActive(this.gameObject, false);
		} else {
			NGUITools.SetActive(this.gameObject, true);
			string spriteStr = Mahjong.TileExtensions.OptionSpriteName(tile);
			this.gameObject.GetComponent<UISprite>().spriteName = spriteStr;
			this.transform.FindChild("Activated").gameObject.GetComponent<UISprite>().spriteName = spriteStr;
			this.Tile = tile;
		}
	}

	void OnDestroy()
	{
		Renvarix.EventDispatcher.Instance.removeEventListener(UIEvent.CHANGE_DIFFICULTY, OnChangeDifficulty);
	}
}
