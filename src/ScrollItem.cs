/*
 * Start finds the child named Activated and reapplies the stored flag; after that, activated shows
 * or hides it.
 */
using UnityEngine;

public class ScrollItem : MonoBehaviour {

	private GameObject activatedObject;
	
	private bool _activated;
	public bool activated {
		get{
			return _activated;
		}
		set{
			_activated = value;
			NGUITools.SetActive(activatedObject, _activated);
		}
	}
	
	void Start () {
		activatedObject = transform.Find("Activated").gameObject;
		activated = _activated;
	}
}
