/*
 * Fetches a remote configuration JSON at start when the Android activity reports that version
 * control is enabled, then compares its latest and minimum app versions with the running version.
 * Start launches the request, WaitForRequest stores the response in jsonData and then calls
 * CheckIfNeedsUpdate, which chooses the alert to show. A version below the minimum shows a
 * forced-update alert that reopens after its button or a cancel. An older but allowed version
 * shows an optional alert only when at least a day has passed since the last one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using static Mahjong.GameModels;
using Prime31;

public class InitialRemoteConfigController : MonoBehaviour {

	private const string APP_LAST_VERSION_KEY = "app_last_version";
	private const string APP_MINIMUM_VERSION_KEY = "app_minimum_version";
	private string jsonData;

	void Start() 
	{
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		bool canUse = currentActivity.Call<bool>("useVersionControl");

		if(!canUse)
		{
			GLog.d("RemoteConfig", "Version control DISABLED");
			return;
		}

		string url = "https://client-service.example/client-service/mobile/configuration/MAHJONGV2_ANDROID_PHONE";
		GLog.d("RemoteConfig", "Trying to get initial remote config at " + url);
		WWW www = new WWW(url);
		StartCoroutine(WaitForRequest(www));
	}

	private void CheckIfNeedsUpdate() 
	{
		InitialRemoteConfig config = JsonConvert.DeserializeObject<InitialRemoteConfig>(jsonData);

		if(config != null && config.success) 
		{
			if(config.configurationMap.ContainsKey(APP_LAST_VERSION_KEY) 
				&& config.configurationMap.ContainsKey(APP_MINIMUM_VERSION_KEY))
			{
				// Seconds since the Unix epoch, compared with the stored time of the last optional
				// update alert.
				long now = (int)(System.DateTime.UtcNow.Subtract(new System.DateTime(1970, 1, 1))).TotalSeconds;
				long lastTimeUpdatePopupShown = PlayerInfo.lastUpdatePopupShown;

				GLog.d("RemoteConfig", "Timestamp now -> " + now);
				GLog.d("RemoteConfig", "Timestamp last update popup -> " + lastTimeUpdatePopupShown);

				// Versions are compared as integers after their dots are removed, so 1.2.3 becomes
				// 123; int.Parse throws if anything non-numeric remains.
				int appLastVersion = int.Parse(config.configurationMap[APP_LAST_VERSION_KEY].Replace(".", string.Empty));
				int appMinimumVersion = int.Parse(config.configurationMap[APP_MINIMUM_VERSION_KEY].Replace(".", string.Empty));
				int currentVersion = int.Parse(MahjongApplication.VERSION.Replace(".", string.Empty));

				GLog.d("RemoteConfig", "AppLastVersion -> " + appLastVersion);
			    GLog.d("RemoteConfig", "AppMinimumVersion -> " + appMinimumVersion);
				GLog.d("RemoteConfig", "CurrentVersion -> " + currentVersion);

				bool needsUpdate = appLastVersion > currentVersion;
				bool forceUpdate = currentVersion < appMinimumVersion;

				// 86400 seconds is 24 hours.
				bool showUpdatePopup = now - lastTimeUpdatePopupShown >= 86400;

				// The forced check takes precedence over the optional one, and its handlers are
				// subscribed before the alert appears.
				if(forceUpdate) 
				{
					GLog.d("RemoteConfig", "Showing FORCE UPDATE popup...");
					EtceteraAndroidManager.alertCancelledEvent += OnBackClicked;
					EtceteraAndroidManager.alertButtonClickedEvent += OnForceUpdatePopupClicked;
					ShowForceUpdatePopup();
				}
				else if(showUpdatePopup && needsUpdate)
				{
					// The show time is saved before the alert opens, so the next day's wait counts
					// from now whichever button is pressed.
					PlayerInfo.lastUpdatePopupShown = now;

					GLog.d("RemoteConfig", "Showing update popup...");
					EtceteraAndroidManager.alertButtonClickedEvent += OnUpdatePopupClicked;
					EtceteraAndroid.showAlert(string.Empty, Localization.Get("alert.update.message"), Localization.Get("alert.updatenow"), Localization.Get("alert.later"));
				}

				return;
			}
		}

		// Reached when parsing fails, success is false, or a version key is missing.
		GLog.e("RemoteConfig", "Error getting remote config or unexpected configuration map from lanlador:");
		GLog.e("RemoteConfig", jsonData);
	}

	/// <summary>
	/// Yielding the request suspends the coroutine until the download ends; jsonData is set and the
	/// check runs only when no error was reported.
	/// </summary>
	IEnumerator<WWW> WaitForRequest(WWW www) 
	{
		yield return www;

		// check for errors
		if (www.error == null) {
			jsonData = www.text;
			GLog.d("RemoteConfig", "Config received from lanlador -> " + jsonData);

			CheckIfNeedsUpdate();
		} else {
			GLog.e("RemoteConfig", "ERROR getting initial remote config from lanlador -> " + www.error);
		}
	}

	/// <summary>
	/// Unsubscribes first so later alerts are not handled here, and opens the store only if the
	/// pressed label matches the localized update text.
	/// </summary>
	private void OnUpdatePopupClicked(string buttonLabel)
	{
		EtceteraAndroidManager.alertButtonClickedEvent -= OnUpdatePopupClicked;

		if(string.Equals(buttonLabel, Localization.Get("alert.updatenow")))
		{
			RateAppController.Instance.GoToAppMarketPage();
		}
	}

	/// <summary>
	/// Opens the store and shows the forced alert again right away, so its button never leaves it
	/// closed; OnBackClicked does the same for a cancel.
	/// </summary>
	private void OnForceUpdatePopupClicked(string buttonLabel)
	{
		RateAppController.Instance.GoToAppMarketPage();
		ShowForceUpdatePopup();
	}

	private void ShowForceUpdatePopup()
	{
		EtceteraAndroid.showAlert(string.Empty, Localization.Get("alert.forceupdate.message"), Localization.Get("alert.updatenow"));
	}

	private void OnBackClicked()
	{
		ShowForceUpdatePopup();
	}
}
