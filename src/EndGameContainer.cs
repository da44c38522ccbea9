/*
 * Animates the end-of-game panel. Show resets the stars and schedules one CreateStar per earned
 * star, at 1.2 s, 1.7 s, 2.2 s and so on. It counts the score up from zero in steps, and later
 * calls Start again to hide the star animations.
 */
using UnityEngine;
using System.Collections.Generic;
using static Mahjong.GameModels;
using Renvarix;
using Mahjong;

public class EndGameContainer : MonoBehaviour {

	public GameObject ScoreLabel;
	public GameObject DifficultyLabel;
	public GameObject LevelLabel;

	private int currentStar;

	private int currentPts;
	private int totalPts;

	public List<GameObject> starAnimation = new List<GameObject>();
	public List<StarItem> Stars = new List<StarItem>();

	void Start()
	{
		for(int i = 0; i < starAnimation.Count; i++)
		{
			NGUITools.SetActive(starAnimation[i], false);
		}
	}

	public void Show(int totalStars, int pts, int bonus)
	{
		for(int i = 0; i < Stars.Count; i++)
		{
			Stars[i].activated = false;
		}

		for(int i = 0; i < starAnimation.Count; i++)
		{
			NGUITools.SetActive(starAnimation[i], false);
		}

		currentStar = 0;
		// Stars still pending from an earlier Show would run past the lists.
		CancelInvoke("CreateStar");

		for(int i= 0; i < totalStars; i++)
		{
			// totalStars must not exceed the sizes of Stars and starAnimation, because CreateStar
			// indexes both lists in turn.
			Invoke("CreateStar", 0.5f*i + 1.2f);
		}

		totalPts = pts + bonus;
		currentPts = 0;
		CancelInvoke("AddLabel");
		InvokeRepeating("AddLabel", 0.1f, 0.01f);

		ScoreLabel.GetComponent<UILabel>().text = "0";
		LevelLabel.GetComponent<UILabel>().text = GameModels.MatchConfig.level.ToString();
		DifficultyLabel.GetComponent<UISprite>().spriteName = GameModels.MatchConfig.difficulty.OptionSpriteName();

		// For example, with 3 stars the last one appears at 2.2 s and the animations are hidden at
		// 3.0 s.
		Invoke("Start", totalStars*0.5f + 1.5f);
	}

	//Invoked Method
	private void AddLabel()
	{
		// Each tick adds a 47th of the total, rounded up. A total of 1000 adds 22 per tick and
		// passes 1000 on tick 46; the exact total is then shown and the counter stops.
		currentPts += Mathf.CeilToInt(totalPts / 47f);
		ScoreLabel.GetComponent<UILabel>().text = FormatNumbers.IntToString(currentPts);
		if(currentPts > totalPts)
		{
			ScoreLabel.GetComponent<UILabel>().text = FormatNumbers.IntToString(totalPts);
			CancelInvoke("AddLabel");
		}
	}

	//Invoked Method
	private void CreateStar()
	{
		StarItem star = Stars[currentStar];
		GameObject anim = starAnimation[currentStar];
		anim.GetComponent<UISpriteAnimation>().ResetToBeginning();
		
		EventDispatcher.Instance.dispatchEvent(SoundEvent.STAR_SOUND);
		
		NGUITools.SetActive(anim, true);
		star.activated = true;
		
		currentStar++;
	}	
}
