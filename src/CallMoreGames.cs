using UnityEngine;

public class CallMoreGames : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	void OnClick () {
		#if (UNITY_ANDROID || UNITY_IPHONE) && !UNITY_EDITOR
		    MoreGames.Show();
		#endif
	}
}
