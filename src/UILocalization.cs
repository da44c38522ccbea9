/*
 * Sets the UILabel on the same object to the localized text for key when the object starts, or
 * whenever UpdateText is called again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UILocalization : MonoBehaviour {
    public bool forceUpperCase;
	public string key = string.Empty;
	public List<string> Params = new List<string>();
	
	void Start() {
		UpdateText ();
	}
	
	public void UpdateText() {
		string text = EasyLocalization.Instance.getText(key);
		UILabel label = GetComponent<UILabel>();

		if(Params.Count > 0){
			// Params fill the {0}, {1} placeholders in order; string.Format throws if the text
			// uses more placeholders than there are params.
			text = string.Format(text, Params.ToArray());
		}

		if (label != null) {
		    // Upper-casing happens after formatting, so inserted params are upper-cased too.
		    label.text = forceUpperCase ? text.ToUpper() : text;
		} 
	}
}
