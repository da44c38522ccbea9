/*
 * Opens a support contact page in an in-app web view when clicked, after appending device, locale,
 * version, screen and tracking details as query parameters.
 */
using UnityEngine;
using Prime31;

public class CallCommentsPage : MonoBehaviour {
    /// <summary>
    /// Static, so the built query string persists across clicks and instances; the check for a
    /// question mark in OnClick keeps the parameters from being appended twice.
    /// </summary>
    private static string SEND_COMMENT_URL = "https://www.support.example/site/contactus/view";
    public string gameName;

    void OnClick() {
        GLog.d("CallCommentsPage", "OnClick");
        if (SEND_COMMENT_URL.IndexOf("?") == -1) {
            // Upper-cased once and reused for both parameters, e.g. a gameName of mahjong gives
            // game=MAHJONG and appName=MAHJONG_ANDROID_PHONE.
            gameName = gameName.ToUpper();
            SEND_COMMENT_URL += "?";
            SEND_COMMENT_URL += "game=" + gameName + "&";
            SEND_COMMENT_URL += "lang=" + LocaleUtils.GetLocale() + "&";
            SEND_COMMENT_URL += "appName=" + gameName + "_" + GetPlatform() + "&";
            SEND_COMMENT_URL += "appVersion=" + new TrackedBundleVersion().current.version + "&";
            SEND_COMMENT_URL += "deviceId=" + SystemInfo.deviceUniqueIdentifier + "&";
            SEND_COMMENT_URL += "deviceModel=" + System.Uri.EscapeDataString(SystemInfo.deviceName + "-" + SystemInfo.deviceModel) + "&";
            SEND_COMMENT_URL += "osVersion=" + System.Uri.EscapeDataString(SystemInfo.operatingSystem) + "&";
            SEND_COMMENT_URL += "deviceDimensions=" + Screen.width.ToString() + "x" + Screen.height.ToString();

			// The tracker token is read through JNI from a static field of the Android application
			// class and appended last.
			AndroidJavaClass player = new AndroidJavaClass("com.lanlador.mahjongv2.MahjongApplication");

			string token = player.GetStatic<string>("adjustTrackerToken");
			SEND_COMMENT_URL += "&adjustToken=" + token;

			
			// The device's own texts are escaped above; spaces left elsewhere are percent-encoded here.
			SEND_COMMENT_URL = SEND_COMMENT_URL.Replace(" ", "%20");
        }
        
        GLog.d("CallCommentsPage", "On click");
		EtceteraAndroid.showCustomWebView(SEND_COMMENT_URL, true, false);
    }

    private string GetPlatform() {
        return "ANDROID_PHONE";
    }
}
