/*
 * On OnClick, opens the app's store page through RateAppController.
 */
using UnityEngine;

public class CallAppPage : MonoBehaviour {
	void OnClick() {
        RateAppController.Instance.GoToAppMarketPage();
	}
}
