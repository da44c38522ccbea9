/*
 * Shows the current combo multiplier as a label text; for example, 3 becomes "x3", and a
 * multiplier of 1 clears the text.
 */
using UnityEngine;
using Mahjong;
using static Mahjong.GameModels;
using Renvarix;

public class ComboLabel : MonoBehaviour {

	void Start()
	{
		EventDispatcher.Instance.addEventListener(GameEvent.COMBO_MULTIPLIER_CHANGED, OnChange);
	}

	virtual protected void OnChange(BaseEvent evt)
	{
		// The first event argument must be a boxed int.
		int i = (int) evt.Args[0];
		if(i == 1)
		{
			gameObject.GetComponent<UILabel>().text = string.Empty;
		}
		else
		{
			gameObject.GetComponent<UILabel>().text = "x"+i;
		}
	}

	void OnDestroy()
	{
		EventDispatcher.Instance.removeEventListener(GameEvent.COMBO_MULTIPLIER_CHANGED, OnChange);
	}
}
