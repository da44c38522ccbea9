/*
 * Draws a vertical timer bar by scaling Bar's y axis to the game's timerBarSize every frame. It
 * also shows a frozen overlay between FREEZE_TIME and UNFREEZE_TIME events, which Start subscribes
 * to and OnDestroy removes. On freeze the animation restarts at once and FrozenBar appears 0.2 s
 * later through Invoke. Unfreeze cancels that pending call, so FrozenBar cannot pop back up after
 * it has been hidden.
 */
using Renvarix;
using UnityEngine;
using static Mahjong.GameModels;

public class MahjongTimerBar : MonoBehaviour {
	
	public GameObject Bar;
	public GameObject FrozenBar;
	public UISpriteAnimation FrozenAnimation;

	public float Decay = 0.03f;
	protected float maxValue = 100.0f;
	
	private float _percent = 100.0f;

	void Start() {
		maxValue = Bar.GetComponent<UIWidget>().localSize.y;
		Percent = _percent;
		EventDispatcher.Instance.addEventListener(Mahjong.GameEvent.FREEZE_TIME, OnFreeze);
		EventDispatcher.Instance.addEventListener(Mahjong.GameEvent.UNFREEZE_TIME, OnUnfreeze);
	}

	public float Percent {
		get {
			return this._percent;
		}
		set {
			// Negative values clamp to 0 but there is no upper clamp, so 150 gives a y scale of
			// 1.5; x keeps whatever scale it already has.
			if(value <= 0) value = 0;
			this._percent = value;
			Vector3 scale = new Vector3(Bar.transform.localScale.x, this._percent/100, 1);
			Bar.transform.localScale = scale;
		}
	}

	// Update is called once per frame
	public void Update () {
		// timerBarSize is scaled by 100, so 0.4 gives Percent 40 and a y scale of 0.4.
		Percent = Mahjong.GameModels.MahjongGame.timerBarSize*100;
	}
	
	private void OnFreeze(BaseEvent evt)
	{
		NGUITools.SetActive(FrozenAnimation.gameObject, true);
		FrozenAnimation.ResetToBeginning();
		Invoke("SetVisibleFrozenBar", 0.2f);
	}
	
	private void SetVisibleFrozenBar()
	{
		NGUITools.SetActive(FrozenBar, true);
	}
	
	private void SetInvisibleFrozenBar()
	{
		NGUITools.SetActive(FrozenBar, false);
	}
	
	private void OnUnfreeze(BaseEvent evt)
	{
		CancelInvoke("SetVisibleFrozenBar");
		SetInvisibleFrozenBar();
		NGUITools.SetActive(FrozenAnimation.gameObject, false);
	}

	void OnDestroy()
	{
		EventDispatcher.Instance.removeEventListener(Mahjong.GameEvent.FREEZE_TIME, OnFreeze);
		EventDispatcher.Instance.removeEventListener(Mahjong.GameEvent.UNFREEZE_TIME, OnUnfreeze);
	}
}
