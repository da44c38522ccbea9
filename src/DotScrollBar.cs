/*
 * Draws one dot per level page and keeps the dots in step with the page scroller. When the level
 * view rebuilds its pages, OnCreate resizes the dot list and lights the first dot. When the
 * centering component settles on a page, the matching dot lights up and the arrows hide at either
 * end. The arrow buttons center the neighbouring page, clamped to the first and last pages.
 */
using UnityEngine;
using System.Collections.Generic;
using Renvarix;

public class DotScrollBar : MonoBehaviour {

	public GameObject ScrollItemPrefab;
	public UICenterOnChild CenterContainer;

	public LevelItemScrollView levelItemView;

	public GameObject LeftArrow;
	public GameObject RightArrow;

	private int currentIndex;

	List<ScrollItem> dots = new List<ScrollItem>();

	// Use this for initialization
	void Start () {
		// The prefab is hidden, so each clone is activated when it is created.
		NGUITools.SetActive(ScrollItemPrefab, false);

		CenterContainer.onCenter += OnCenter;
		EventDelegate.Add(LeftArrow.GetComponent<BaseButton>().onClick, OnLeftClick);
		EventDelegate.Add(RightArrow.GetComponent<BaseButton>().onClick, OnRightClick);
		EventDelegate.Add(levelItemView.onCreateLevelItems, OnCreate);
	}

	private void OnCreate()
	{
		dots.Clear();
		ScrollItem si;
		for(int i = 0; i < levelItemView.PageCount; i++)
		{
			if(i >= transform.childCount)
			{   //Create Item
				si = createScrollItem();
			}
			else
			{
				si = transform.GetChild(i).gameObject.GetComponent<ScrollItem>();
			}
			
			si.activated = false;
			dots.Add(si);
		}
		
		while(transform.childCount > levelItemView.PageCount)
		{
			GameObject g = transform.GetChild(transform.childCount - 1).gameObject;
			// Detaching lowers childCount at once, which lets the loop end.
			g.transform.parent = null;
			DestroyImmediate(g);
		}
		currentIndex = 0;
		// Needs at least one page.
		dots[currentIndex].activated = true;

		Invoke ("Reposition", 0.1f);
	}

	ScrollItem createScrollItem()
	{
		GameObject si = NGUITools.AddChild(this.gameObject, ScrollItemPrefab);
		NGUITools.SetActive(si, true);
		return si.AddComponent<ScrollItem>();
	}
	
	void Reposition ()
	{
		gameObject.GetComponent<UIGrid>().Reposition();
	}

	private void OnCenter(GameObject centeredObject)
	{
		int index = levelItemView.getLevelPageIndex(centeredObject);
		// An index of -1 means the centered object is not a page, so the dots stay unchanged.
		if(index > -1 && currentIndex < dots.Count)
		{
			dots[currentIndex].activated	= false;
		}
		if(index > -1 && index < dots.Count)
		{
			dots[index].activated = true;
			currentIndex = index;
		}

		NGUITools.SetActive(LeftArrow, currentIndex != 0);
		// For example, with 3 pages at index 2 the left arrow shows and the right arrow hides.
		NGUITools.SetActive(RightArrow, currentIndex < dots.Count-1);
		
		Reposition ();
	}

	private void OnLeftClick()
	{
		int index = currentIndex-1;
		if(index < 0)
		{
			index = 0;
		}
		GameObject go = levelItemView.getLevelPageByIndex(index);
		CenterContainer.CenterOn(go.transform);
	}

	private void OnRightClick()
	{
		int index = currentIndex+1;
		if(index >= dots.Count)
		{
			index = dots.Count-1;
		}
		GameObject go = levelItemView.getLevelPageByIndex(index);
		CenterContainer.CenterOn(go.transform);
	}
}
