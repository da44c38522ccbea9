/*
 * One entry of the difficulty carousel. On Start it finds its Icon, Label and Locker children and
 * compares the stars its difficulty needs with the player's total, and it repeats that check after
 * each finished game. Clicking an item that is not centered only centers it. On the centered,
 * unlocked item a click runs the onClick list, whose first entry stores the chosen difficulty and
 * dispatches the difficulty, theme and tile change events.
 */
using UnityEngine;
using System.Collections.Generic;
using static Mahjong.GameModels;
using Renvarix;
using Mahjong;

public class DifficultyItem : MonoBehaviour {
	private static GameObject currentDifficultyItem;

	private GameObject LockObject;
	
	private GameObject Icon;
	private GameObject Label;
	
	private bool _locked = true;
	
	private UICenterOnChild centerContainer;

	public bool centered;

	public MahjongDifficulty Difficulty;
	
	private int UnlockStars;
	
	public bool locked
	{
		get
		{
			return _locked;
		}
		set
		{
			_locked = value;
			// The lock icon, star requirement and locker are shown only while the item is locked.
			NGUITools.SetActive(Icon, _locked);
			NGUITools.SetActive(Label, _locked);
			NGUITools.SetActive(LockObject, _locked);
		}
	}

	public List<EventDelegate> onClick = new List<EventDelegate>();

	void Start()
	{
		Icon = transform.FindChild("Icon").gameObject;
		Label = transform.FindChild("Label").gameObject;
		LockObject = transform.FindChild("Locker").gameObject;
		centerContainer = GetComponentInParent<UICenterOnChild>();

		if(Difficulty != MahjongDifficulty.SOON)
		{
			UnlockStars = LevelProvider.getUnlockStars(Difficulty);
			int totalStars = PlayerInfo.getTotalStars();
			Label.GetComponent<UILabel>().text = UnlockStars.ToString();
			// For example, 30 stars needed with 25 collected leaves the item locked.
			locked = UnlockStars > totalStars;
			
			EventDispatcher.Instance.addEventListener(GameEvent.GAME_FINISHED, OnGameFinished);
		}
		else
		{
			// A SOON item stays locked but hides all three lock visuals, so it shows no star
			// requirement.
			locked = true;
			NGUITools.SetActive(Icon, false);
			NGUITools.SetActive(Label, false);
			NGUITools.SetActive(LockObject, false);
		}

		// Inserted first so the selection is stored before any other onClick handlers run.
		onClick.Insert(0, new EventDelegate(this, "OnClickDifficulty"));
		EventDispatcher.Instance.addEventListener(UIEvent.NEXT_DIFFICULTY, OnNextDifficulty);
	}
	
	private void OnGameFinished(BaseEvent evt)
	{
		locked = UnlockStars > PlayerInfo.getTotalStars();
	}

	private void OnClickDifficulty()
	{
		if(!_locked)
		{
			PlayerInfo.selectedDifficulty = Difficulty;
			GameModels.MatchConfig.difficulty = Difficulty;
			
			EventDispatcher.Instance.dispatchEvent(UIEvent.CHANGE_DIFFICULTY);

			MahjongTheme themeToChange = Difficulty.DifficultyToTheme();
			MahjongTheme lastTheme = PlayerInfo.themeId;
			// The theme is switched only when the new or the previous theme is special; the tile
			// always follows the difficulty.
			if(themeToChange.isSpecial() || lastTheme.isSpecial())
			{
				PlayerInfo.themeId = themeToChange;
				EventDispatcher.Instance.dispatchEvent(UIEvent.CHANGE_THEME);
			}

			MahjongTile tileToChange = Difficulty.DifficultyToTile();
			PlayerInfo.tileId = tileToChange;
			EventDispatcher.Instance.dispatchEvent(UIEvent.CHANGE_TILE);

		}
	}
	
	private void OnClick()
	{
		if(centered)
		{
			if(!_locked)
			{
				EventDelegate.Execute(onClick);
			}
		}
		else
		{
			centerContainer.CenterOn(gameObject.transform);
		}
	}

	private void Center()
	{
		centerContainer.CenterOn(gameObject.transform);
	}

	private void OnNextDifficulty(BaseEvent evt)
	{
		if(GameModels.MatchConfig.difficulty == this.Difficulty)
		{
			centerContainer.CenterOn(gameObject.transform);
			// Centering is requested at once and again after 0.4 s.
			Invoke("Center", 0.4f);
		}
	}

	void OnDestroy()
	{
		EventDispatcher.Instance.removeEventListener(GameEvent.GAME_FINISHED, OnGameFinished);
		EventDispatcher.Instance.removeEventListener(UIEvent.NEXT_DIFFICULTY, OnNextDifficulty);
	}
}
