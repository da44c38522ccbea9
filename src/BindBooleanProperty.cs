/*
 * Toggle button that mirrors a boolean property: it shows the property's value, flips the property
 * on click, and rereads it whenever the configured event fires.
 */
using UnityEngine;
using Renvarix;

public class BindBooleanProperty : ToggleButton {

	public UIEvent EventType;

	public PropertyReference BindProperty;

	protected override void OnInit()
	{
		// Read before base.OnInit runs, so the toggle starts from the bound value.
		activated = (bool) BindProperty.Get();

		base.OnInit();

		if(EventType.nameEvent != UIEvent.UIName.NONE)
		{
			EventDispatcher.Instance.addEventListener(EventType.nameEvent.ToString(), OnChange);
		}
	}

	virtual protected void OnChange(Renvarix.BaseEvent evt)
	{
		activated = (bool) BindProperty.Get();
	}

	protected override void OnClick()
	{
		base.OnClick();

		bool old = (bool) BindProperty.Get();

		BindProperty.Set(!old);
	}

	void OnDestroy()
	{
		EventDispatcher.Instance.removeEventListener(EventType.nameEvent.ToString(), OnChange);
	}
}
