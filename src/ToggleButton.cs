/*
 * Two-state button that shows either ActivatedObject or DeactivatedObject to match activated. A
 * click flips the state, then hands the pick to the OptionContainer linked by SetContainer, if
 * any, which may set the state again. Each click also dispatches BUTTON_SOUND.
 */
using UnityEngine;

public class ToggleButton : MonoBehaviour {

	public GameObject ActivatedObject;
	public GameObject DeactivatedObject;
	
	private bool _activated;
	public bool activated {
		get{
			return this._activated;
		}
		set{
			this._activated = value;
			setActivated(_activated);
		}
	}
	
	// Use this for initialization
	void Start () {
		OnInit();
	}
	
	/// <summary>
	/// Applies whatever activated already holds, so a value set before Start shows correctly.
	/// </summary>
	protected virtual void OnInit() {
		setActivated(activated);
	}
	
	protected virtual void OnClick() {
		activated = !activated;
		
		if(_container) {
			_container.SelectItem(this.gameObject);
		}
		Renvarix.EventDispatcher.Instance.dispatchEvent(Mahjong.SoundEvent.BUTTON_SOUND);
	}
	
	private void setActivated(bool activate){
		NGUITools.SetActive(ActivatedObject, activate);
		NGUITools.SetActive(DeactivatedObject, !activate);
	}
	
	protected OptionContainer _container;
	public void SetContainer(OptionContainer container){
		this._container = container;
	}
}
