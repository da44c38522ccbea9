/*
 * Turns a GameObject into a pressable button: a click shrinks it to 0.9 scale over 0.1 s, then
 * after 0.1 s runs the onClick delegates and tweens it back to full size. The clicked flag blocks
 * further clicks until endAnimation clears it, and a disabled button ignores clicks.
 */
using UnityEngine;
using System.Collections.Generic;
using Renvarix;

public class BaseButton : MonoBehaviour {

	private static Vector3 scaleFactor = new Vector3(0.9f,0.9f,0.9f);

	private bool clicked;

	private bool _isEnabled = true;

	public bool isEnabled
	{
		get
		{
			return _isEnabled;
		}
		set
		{
			_isEnabled = value;
		}
	}

	public Vector3 normalScale;
	public Vector3 reducedScale;
	
	public List<EventDelegate> onClick = new List<EventDelegate>();

	public void Awake()
	{
		// Set on Awake, so any inspector values are overwritten.
		normalScale = Vector3.one;
		reducedScale = scaleFactor;
	}

	// Use this for initialization
	void Start()
	{
		OnInit();
	}

	virtual protected void OnInit(){}

	void OnClick()
	{
		if(!clicked && isEnabled)
		{
			TweenScale ts = TweenScale.Begin(gameObject, 0.1f, reducedScale);
			ts.method = UITweener.Method.EaseOut;

			Invoke ("BaseOnClick", 0.1f);
			Invoke ("endAnimation",0.1f);

			clicked = true;

			// Blocks all input for 0.8 s, which outlasts the 0.1 s press cycle.
			LockContainer.Lock(0.8f);
			
			EventDispatcher.Instance.dispatchEvent(Mahjong.SoundEvent.BUTTON_SOUND);
		}
	}

	virtual protected void BaseOnClick()
	{
		EventDelegate.Execute(onClick);
	}

	void endAnimation()
	{
		TweenScale ts = TweenScale.Begin(gameObject, 0.1f, normalScale);
		ts.method = UITweener.Method.EaseOut;
		
		clicked = false;
	}
}
