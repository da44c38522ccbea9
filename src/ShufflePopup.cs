using UnityEngine;

/// <summary>
/// Popup that slides in from the right edge and slides back out when a shuffle is chosen.
/// </summary>
public class ShufflePopup : MonoBehaviour {
	
	private TweenPosition t;

	public bool isActivated { get; set; }
	
	void Start () {
		NGUITools.SetActive(this.gameObject, false);
		isActivated = false;
	}

	public void Show(){
		NGUITools.SetActive(this.gameObject, true);

		UIRoot ui = (UIRoot) FindObjectOfType(typeof(UIRoot));
		float width = ui.GetComponent<UIPanel>().GetViewSize().x;
			
		// It starts one view width to the right, so 800 wide gives x = 800 easing to 0 over 0.3
		// seconds.
		gameObject.transform.localPosition = new Vector3( width, 0, 0);
		t = TweenPosition.Begin(gameObject, 0.3f, Vector3.zero);

		t.method = UITweener.Method.EaseOut;
		t.from = new Vector3( width, 0, 0);
		t.to = Vector3.zero;
		EventDelegate.Callback cb = delegate() {
			// The tween destroys itself on finish, so OnShuffle can begin a fresh one.
			Destroy(t);
		};
		EventDelegate.Add(t.onFinished, cb);
		isActivated = true;
		Renvarix.EventDispatcher.Instance.dispatchEvent(Mahjong.SoundEvent.OPENPOPUP_SOUND);
	}
	
	/// <summary>
	/// Slides the popup out to the right over 0.4 seconds, then deactivates it in
	/// OnAnimationFinished.
	/// </summary>
	public void OnShuffle() {

		UIRoot ui = (UIRoot) FindObjectOfType(typeof(UIRoot));
		float width = ui.GetComponent<UIPanel>().GetViewSize().x;
		
		gameObject.transform.localPosition = new Vector3( 0, 0, 0);
		t = TweenPosition.Begin(gameObject, 0.4f, new Vector3(width, 0 ,0));
		t.method = UITweener.Method.EaseOut;

		//Cadeia de eventos para executar animaçao e desativar componente
		EventDelegate.Add(t.onFinished, OnAnimationFinished);
		// isActivated clears at once, while the popup is still visible during the slide out.
		isActivated = false;
		Renvarix.EventDispatcher.Instance.dispatchEvent(Mahjong.SoundEvent.CLOSEPOUP_SOUND);
	}
	
	void OnAnimationFinished() {
		NGUITools.SetActive(this.gameObject, false);
		//Finaliza o ciclo de eventos e garante que somente uma cadeia esta atrelada ao objeto
		//pois esse código e executado outras vezes alem do evento do componente
		EventDelegate.Remove(t.onFinished, OnAnimationFinished);
		// The finished tween is removed so a later Show starts with no leftover component.
		Destroy(gameObject.GetComponent<TweenPosition>());
	}
}
