/*
 * Zoom tutorial popup that slides in from one view width to the right and back out again. Start
 * hides it. Show activates it, tweens it to the centre in 0.3 s and plays the open sound. OnClick
 * tweens it out in 0.4 s and dispatches HIDE_ZOOM_TUTORIAL_POPUP at once. When that tween ends,
 * OnFineshed hides the object, removes the tween and plays the close sound. isActivated changes as
 * each slide starts, not when it ends.
 */
using UnityEngine;
using Renvarix;

public class ZoomTutorialPopup : MonoBehaviour
{
	
	private static string TAG = "ZoomTutorial";

	public bool isActivated { get; set;}
	
	void Start ()
	{
		NGUITools.SetActive (this.gameObject, false);
		isActivated = false;

	}
	
	public void Show ()
	{
		GLog.d (TAG, "Show");
		NGUITools.SetActive (this.gameObject, true);	 
		UIRoot ui = (UIRoot)FindObjectOfType (typeof(UIRoot));
		float width = ui.GetComponent<UIPanel> ().GetViewSize ().x;
		gameObject.transform.localPosition = new Vector3 (width, 0, 0);
		TweenPosition t = TweenPosition.Begin (gameObject, 0.3f, Vector3.zero);
		
		t.method = UITweener.Method.EaseOut;
		t.from = new Vector3 (width, 0, 0);
		t.to = Vector3.zero;
		EventDelegate.Callback cb = delegate() {
			// Snaps the popup to zero once the slide-in ends, so it rests exactly at the centre.
			gameObject.transform.localPosition = new Vector3 (0, 0, 0);
			Destroy(t);
		};
		EventDelegate.Add (t.onFinished, cb);
		isActivated = true;
		
		EventDispatcher.Instance.dispatchEvent(Mahjong.SoundEvent.OPENPOPUP_SOUND);
	}

	public void OnClick() {
		UIRoot ui = (UIRoot)FindObjectOfType (typeof(UIRoot));
		float width = ui.GetComponent<UIPanel> ().GetViewSize ().x;
		gameObject.transform.localPosition = new Vector3 (0, 0, 0);
		TweenPosition t = TweenPosition.Begin (gameObject, 0.4f, new Vector3 (width, 0, 0));
		
		t.method = UITweener.Method.EaseOut;	
		EventDelegate.Add (t.onFinished, OnFineshed);
		EventDispatcher.Instance.dispatchEvent (UIEvent.HIDE_ZOOM_TUTORIAL_POPUP);
		isActivated = false;
	}	
	
	private void OnFineshed() {
		NGUITools.SetActive (this.gameObject, false);
		Destroy (this.gameObject.GetComponent<TweenPosition>());
		EventDispatcher.Instance.dispatchEvent(Mahjong.SoundEvent.CLOSEPOUP_SOUND);
	}	
}
