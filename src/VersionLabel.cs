using UnityEngine;
using Renvarix;
using static Mahjong.GameModels;

public class VersionLabel : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		string label = MahjongApplication.VERSION;
		// The version is shown with a "v" prefix, as in "v1.2".
		gameObject.GetComponent<UILabel>().text = "v" + label;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
