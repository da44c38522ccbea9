/*
 * Builds the difficulty carousel. After a short delay it moves every child of the grid object
 * under this one, centers on this object's first child and destroys the emptied grid. Each time
 * the centering component settles on a DifficultyItem, the previous item eases back to scale 1 and
 * the new one grows to 1.18 over 0.3 s.
 */
using UnityEngine;
using System;

public class DifficultyContainer : MonoBehaviour {

	public GameObject grid;

	private GameObject currentDifficultyItem;

	private static Vector3 scaleFactor = new Vector3(1.18f, 1.18f, 1.18f);

	void Start()
	{
		Invoke ("OnStart", 0.01f);
	}

	private void OnStart()
	{
		Transform child;

		// Taken before the grid children are moved in, so it is this object's own first child.
		Transform select = this.transform.GetChild(0);

		UICenterOnChild center = gameObject.GetComponent<UICenterOnChild>();
		center.onCenter += OnCenter;

		Transform container = this.transform;
		while(grid.transform.childCount > 0)
		{
			child = grid.transform.GetChild(0);
			child.parent = container;
		}

		center.CenterOn(select);

		UnityEngine.Object.Destroy(grid);

	}

	public void OnCenter(GameObject centeredObject)
	{
		DifficultyItem difficultyItem = centeredObject != null ? centeredObject.GetComponent<DifficultyItem>() : null;
		
		if(centeredObject == null || difficultyItem == null)
		{
			return;
		}

		if(currentDifficultyItem)
		{
			TweenScale tsLast = TweenScale.Begin(currentDifficultyItem, 0.3f, Vector3.one);
			tsLast.method = UITweener.Method.EaseOut;
			currentDifficultyItem.GetComponent<DifficultyItem>().centered = false;

			EventDelegate.Callback cb = delegate {
				// Each tween component is removed once it finishes.
				UnityEngine.Object.Destroy(tsLast);
			};
			EventDelegate.Add(tsLast.onFinished, cb);
		}

		TweenScale ts = TweenScale.Begin(centeredObject, 0.3f, scaleFactor);
		ts.method = UITweener.Method.EaseOut;

		EventDelegate.Callback cb2 = delegate {
			UnityEngine.Object.Destroy(ts);
		};
		EventDelegate.Add(ts.onFinished, cb2);

		difficultyItem.centered = true;
		currentDifficultyItem = centeredObject;
	}

}
