/*
 * One level button on a page. setItem fills in its lock state, shown stars, level number and the
 * sprite for the current difficulty. A click on an unlocked item stores the level, dispatches
 * START_GAME and requests a start-of-match ad.
 */
using UnityEngine;
using static Mahjong.GameModels;
using Mahjong;
using System.Collections.Generic;
using Renvarix;

public class LevelItem : MonoBehaviour
{
	public GameObject LockObject;
	public int stars;

	private bool _locked;

	public List<GameObject> Stars;

	private BaseButton ButtonComponent;

	protected string texture;

	public bool locked
	{
		get
		{
			return _locked;
		}
		set
		{
			_locked = value;
			// Locking also disables the BaseButton, so its press animation and handlers do not
			// run.
			gameObject.GetComponent<BaseButton>().isEnabled = !value;
		}
	}

	public int level;

	void Start()
	{
		NGUITools.SetActive(LockObject, locked);
		
		ButtonComponent = gameObject.GetComponent<BaseButton>();
		// Inserted first, so GameModels.MatchConfig.level is set before the other onClick handlers run.
		ButtonComponent.onClick.Insert(0, new EventDelegate(this, "OnClickHandler"));
	}
	
	
	void OnClickHandler()
	{
		if(!locked)
		{
			GameModels.MatchConfig.level = level;
			
			EventDispatcher.Instance.dispatchEvent(GameEvent.START_GAME);
			MainScene.smartAds.ShowStartMatch();
		}
	}

	public void setItem(bool locked, int stars, int level)
	{
		setLocked(locked);
		setStars(stars);
		setLevel(level);

		MahjongDifficulty diff = GameModels.MatchConfig.difficulty;
		// The difficulty is read when this is called, so the sprite matches whatever difficulty is
		// set at that moment.
		gameObject.GetComponent<UISprite>().spriteName = diff.LevelSpriteName();
	}

	public void setLocked(bool locked)
	{
		this.locked = locked;
		NGUITools.SetActive(LockObject, locked);
	}

	public void setLevel(int level)
	{
		this.level = level;
		// Expects a child named Label.
		transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = level.ToString();
	}

	public void setStars(int pStars)
	{
		for(int i = Stars.Count - 1; i >= 0; i--)
		{
			// Shows the first pStars stars; for example, 2 lights Stars[0] and Stars[1].
			NGUITools.SetActive(Stars[i], i < pStars);
		}
		stars = pStars;
	}

	public void randomItem()
	{
		stars = NGUITools.RandomRange(0, 3);
		level = NGUITools.RandomRange(1, 3);
		locked = NGUITools.RandomRange(1, 10) == 1; //10%
	}
}
