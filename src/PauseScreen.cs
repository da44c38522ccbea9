/*
 * Shows or hides the auto-theme label and checkbox together, and autoEnabled reads back the
 * label's flag only.
 */
using UnityEngine;

public class PauseScreen : MonoBehaviour {
	
	public GameObject autoThemeLabel;
	public GameObject autoThemeCheckbox;

	// Use this for initialization
	public void Start () {
	}
	
	public bool autoEnabled {
		get{ return this.autoThemeLabel.activeSelf; }
		set{
			autoThemeLabel.SetActive (value);
			autoThemeCheckbox.SetActive (value);
		}
	}
}
