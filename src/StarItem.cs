/*
 * Shows StarObject while activated is true; Start turns it off, so each star begins hidden.
 */
using UnityEngine;

public class StarItem : MonoBehaviour {

	private bool _activated;
	public bool activated {
		get{
			return this._activated;
		}
		set{
			this._activated = value;
			NGUITools.SetActive(StarObject, value);
		}
	}
	
	public GameObject StarObject;

	// Use this for initialization
	void Start () {
		activated = false;
	}
}
