/*
 * One page of 15 level slots. SetItens fills the slots with consecutive levels and makes any
 * unused slots transparent.
 */
using UnityEngine;
using System.Collections.Generic;
using static Mahjong.GameModels;
using Renvarix;

public class LevelItemContainer : MonoBehaviour
{
	public static int MAX_ITENS = 15;
	
	UIGrid grid;
	
	public List<EventDelegate> onClick;
	
	//Function invoked on start.
	void Start()
	{
		grid = gameObject.GetComponent<UIGrid>();
		grid.Reposition ();
	}
	
	public void SetItens(int startLevel, int lastLevel, int lastUnlockLevel)
	{
		GameObject childObj;
		int level = 0;
		int stars = 0;
		for(int i = 0; i < MAX_ITENS; i++)
		{
			childObj = transform.GetChild(i).gameObject;
			// The test uses the level set on the previous pass, so slots are filled up to
			// lastLevel. Start 31 and last 40 fill levels 31 to 40 and hide the last five slots.
			if(level < lastLevel)
			{   //Normal
				level = startLevel + i;
				stars = PlayerInfo.getLevelStars(MatchConfig.difficulty, level);
				childObj.GetComponent<LevelItem>().setItem(level > lastUnlockLevel, stars, level);
				childObj.GetComponent<BaseButton>().onClick.AddRange(onClick);
				childObj.GetComponent<UISprite>().alpha = 1.0f;
			}
			else
			{   //Invisible
				childObj.GetComponent<UISprite>().alpha = 0f;
			}
		}
	}
	
	protected void OnClick()
	{
		EventDelegate.Execute(onClick);
	}
}
