/*
 * Builds and scrolls the pages of level buttons for the current difficulty. OnInit clones the
 * hidden template page once per 15 levels, fills each clone through SetItens and notifies the
 * onCreateLevelItems listeners. It then repositions the grid and centers on the page of the last
 * unlocked level. A difficulty change rebuilds the pages only when the difficulty differs from the
 * one already built. After a finished game, the played level's stars and the lock state of each
 * level up to the last unlocked one are updated in place, and the next level's page is centered.
 */
using UnityEngine;
using System.Collections.Generic;
using static Mahjong.GameModels;
using Mahjong;
using Renvarix;

public class LevelItemScrollView : MonoBehaviour
{
	[SerializeField]
	public LevelItemContainer container;
	private UICenterOnChild centerOnChild;
	private UIGrid grid;

	public int LevelCount{get;private set;}
	public int PageCount{get;private set;}
	
	private MahjongDifficulty currentDifficulty;

	List<GameObject> _levelPageList = new List<GameObject>();
	public List<EventDelegate> onCreateLevelItems = new List<EventDelegate>();

	private static string TAG = "LevelItemScrollView";

	void Awake()
	{
		NGUITools.SetActive(container.gameObject, false);
		
		centerOnChild = gameObject.GetComponent<UICenterOnChild>();
		// Pages are laid out in a grid of 900 by 600 cells from a left pivot.
		grid = (UIGrid) gameObject.AddComponent (typeof(UIGrid));
		grid.cellWidth = 900;
		grid.cellHeight = 600;
		grid.pivot = UIWidget.Pivot.Left;

		// Starting at SOON means the first change to another difficulty triggers a build.
		this.currentDifficulty = MahjongDifficulty.SOON;
	}

	void Start ()
	{
		EventDispatcher.Instance.addEventListener(UIEvent.CHANGE_DIFFICULTY, OnChangeDifficulty);
		EventDispatcher.Instance.addEventListener(GameEvent.GAME_FINISHED, OnGameFinished);
	}

	private void OnGameFinished(BaseEvent evt)
	{
		//Configuração final da fase terminada.
		int level = GameModels.MatchConfig.level;
		MahjongDifficulty difficulty = GameModels.MatchConfig.difficulty;
		
		int stars = PlayerInfo.getLevelStars(difficulty, level);
		
		// Level 16 maps to page 1, slot 0. Page children must stay in the order OnInit created
		// them.
		int pageIndex = Mathf.CeilToInt((level-1)/LevelItemContainer.MAX_ITENS);
		int slotIndex = (level - 1) % LevelItemContainer.MAX_ITENS;
		
		GameObject page = transform.GetChild(pageIndex).gameObject;
		GameObject slot = page.transform.GetChild(slotIndex).gameObject;
		
		LevelItem item = slot.GetComponent<LevelItem>();
		item.setStars(stars);
		
		int lastUnlocked = PlayerInfo.getLastUnlockedLevel(difficulty);
		
		// Unlocks each level from the one just played up to the last unlocked level; if the last
		// unlocked level is lower, nothing changes.
		for(int i = lastUnlocked, j = level; j <= i; j++)
		{
			pageIndex = Mathf.CeilToInt((j-1)/LevelItemContainer.MAX_ITENS);
			slotIndex = (j - 1) % LevelItemContainer.MAX_ITENS;
			
			page = transform.GetChild(pageIndex).gameObject;
			slot = page.transform.GetChild(slotIndex).gameObject;
			
			item = slot.GetComponent<LevelItem>();
			item.setLocked(false);
		}
		
		CenterOnNextLevel();
	}
	
	private void OnChangeDifficulty(BaseEvent evt)
	{
		if(currentDifficulty != GameModels.MatchConfig.difficulty)
		{
			// Destroy takes effect at the end of the frame, so the old pages are still children
			// while OnInit adds the new ones.
			DestroyChildren();
			OnInit ();
			gameObject.transform.localPosition = Vector3.zero;
			currentDifficulty = GameModels.MatchConfig.difficulty;
		}
		// Repositioning and centering are scheduled even when nothing was rebuilt.
		Invoke ("Reposition", 0.05f);
		Invoke ("CenterOnLastUnlockLevel", 0.2f);
	}
	
	public void DestroyChildren()
	{
		for(int i = transform.childCount - 1; i > -1; i--)
		{
			Destroy(transform.GetChild(i).gameObject);
		}
	}
	
	public void CenterOnLastUnlockLevel()
	{
		int lastUnlocked = PlayerInfo.getLastUnlockedLevel(currentDifficulty);
		GLog.d(TAG, "lastUnlockLevel: " + lastUnlocked);
		centerOnChild.CenterOn(getLevelPageByLevel(lastUnlocked).transform);
		GLog.d(TAG, "CenterOnLastUnlockLevel");
	}

	public void CenterOnCurrentLevel()
	{
		int currLevel = GameModels.MatchConfig.level;
		centerOnChild.CenterOn(getLevelPageByLevel(currLevel).transform);
		GLog.d(TAG, "CenterOnCurrentLevel");
	}

	public void CenterOnNextLevel()
	{
		int nextLevel = GameModels.MatchConfig.level + 1;
		// For example, with 30 levels, finishing level 30 asks for page 2, which
		// getLevelPageByIndex clamps to page 1.
		centerOnChild.CenterOn(getLevelPageByLevel(nextLevel).transform);
	}

	public void OnInit()
	{		
		MahjongDifficulty diff = GameModels.MatchConfig.difficulty;
		
		int levelCount = LevelProvider.getNumLevels(diff);
		int lastUnlockedLevel = PlayerInfo.getLastUnlockedLevel(diff);
		
		_levelPageList.Clear();
		// For example, with 40 levels, 40/15 gives 2 pages, and the remainder of 10 adds a third.
		int pageCount = Mathf.CeilToInt(levelCount / LevelItemContainer.MAX_ITENS);
		if(levelCount % LevelItemContainer.MAX_ITENS > 0)
		{
			pageCount++;
		}

		GameObject go;
		int startItemIndex, lastItemIndex;
		for(int i = 0; i < pageCount; i++)
		{
			go = NGUITools.AddChild(gameObject, container.gameObject);
			NGUITools.SetActive(go, true);
			grid.AddChild(go.transform);

			startItemIndex = (i * LevelItemContainer.MAX_ITENS) + 1;
			// For 40 levels the pages get starts 1, 16 and 31 and lasts 16, 31 and 40. SetItens
			// stops filling once it reaches the last value.
			if(startItemIndex + LevelItemContainer.MAX_ITENS > levelCount)
			{
				lastItemIndex = levelCount;
			}
			else
			{
				lastItemIndex = (startItemIndex + LevelItemContainer.MAX_ITENS);
			}

			go.GetComponent<LevelItemContainer>().SetItens(startItemIndex, lastItemIndex, lastUnlockedLevel);
			_levelPageList.Add(go);
		}
		LevelCount = levelCount;
		PageCount = pageCount;
		
		// Listeners such as the dot bar read PageCount, so PageCount is set before they are
		// notified.
		EventDelegate.Execute(onCreateLevelItems);

		Invoke ("Reposition", 0.05f);
		Invoke ("CenterOnLastUnlockLevel", 0.4f);
	}
	
	void Reposition()
	{
		grid.Reposition();
		centerOnChild.Recenter();
	}

	public int getLevelPageIndex(GameObject page)
	{
		return _levelPageList.IndexOf(page);
	}

	public GameObject getLevelPageByIndex(int pageIndex)
	{
		GLog.d(TAG, "Page index: " + pageIndex);
		GLog.d(TAG, "LevelPageList.Count " + _levelPageList.Count);
		// Out-of-range indexes are clamped to the first or last page, which requires at least one
		// page to exist.
		if(pageIndex < 0)
		{
			return _levelPageList[0];
		}
		if(pageIndex >= _levelPageList.Count)
		{
			return _levelPageList[_levelPageList.Count-1];
		}
		return _levelPageList[pageIndex];
	}

	public GameObject getLevelPageByLevel(int level)
	{
		int containerIndex = Mathf.CeilToInt((level - 1)/LevelItemContainer.MAX_ITENS);
		GLog.d(TAG, "containerIndex: " + containerIndex);
		return getLevelPageByIndex(containerIndex);
	}

	void OnDestroy()
	{
		EventDispatcher.Instance.removeEventListener(UIEvent.CHANGE_DIFFICULTY, OnChangeDifficulty);
		EventDispatcher.Instance.removeEventListener(GameEvent.GAME_FINISHED, OnGameFinished);
	}
}
