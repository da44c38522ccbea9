using UnityEngine;

/// <summary>
/// Base of every screen. MainScene.MoveContents slides screens in and out through these calls and
/// reads SceneName for analytics and sceneHasRemoveAd for the remove-ads option.
/// </summary>
public class BaseScene : MonoBehaviour {

	/// <summary>
	/// Slide time in seconds. MainScene waits this long, plus a small margin, before it unlocks
	/// input and hides the screens it left.
	/// </summary>
	public static float timeAnimation = 0.3f;

	public string SceneName;
	public bool sceneHasRemoveAd;

	/// <summary>
	/// Starts one view width to the left and slides to the centre.
	/// </summary>
	public void fromLeft() {
		slideIn(-viewWidth());
	}

	/// <summary>
	/// Starts one view width to the right and slides to the centre.
	/// </summary>
	public void fromRight() {
		slideIn(viewWidth());
	}

	public void fromCenter() {
		transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Slides from where it is to one view width on the left.
	/// </summary>
	public void toLeft() {
		slideTo(-viewWidth());
	}

	/// <summary>
	/// Slides from where it is to one view width on the right.
	/// </summary>
	public void toRight() {
		slideTo(viewWidth());
	}

	public void toCenter() {
		transform.localPosition = Vector3.zero;
	}

	private void slideIn(float startX) {
		transform.localPosition = new Vector3(startX, 0f, 0f);
		slideTo(0f);
	}

	private void slideTo(float x) {
		// Begin starts from the current local position.
		TweenPosition tween = TweenPosition.Begin(gameObject, timeAnimation, new Vector3(x, 0f, 0f));
		tween.method = UITweener.Method.EaseOut;
	}

	/// <summary>
	/// The width of the virtual screen, read from the panel this screen is drawn in.
	/// </summary>
	private float viewWidth() {
		return GetComponentInParent<UIPanel>().GetViewSize().x;
	}
}
