/*
 * Persistent application singleton. On Awake it records the app version, creates the local player
 * info, turns logging on only in debug builds, starts loading localization dictionaries and
 * forwards Parse push notifications to an Android helper class. Start then asks the rate-app
 * controller to register and possibly show its prompt.
 */
using UnityEngine;
using Mahjong;
using System;
using Parse;

public class MahjongApplication : MonoBehaviourPersistentSingleton<MahjongApplication> {
    public static string VERSION;

    protected override void Awake()
    {
        base.Awake();
        VERSION = AppInfo.version;
        GLog.d("MahjongApplication", "Version: " + VERSION);
        var playerInfo = Singleton<LocalFilePlayerInfo>.Instance;
        GLog.d("MahjongApplication", "Player info initialized - " + playerInfo.firstTime);
        if (Debug.isDebugBuild) {
            GLog.setLogEnabled(true);
        } else {
            GLog.setLogEnabled(false);
        }
        EasyLocalization.loadDicsAsync();

        // The handler passes the current Android activity and the raw push payload string to a
        // static Java method.
        ParsePush.ParsePushNotificationReceived += (object sender, ParsePushNotificationEventArgs args) => {
            AndroidJavaClass parseHelper = new AndroidJavaClass("com.parse.ParseUnityHelper");
            AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");
            parseHelper.CallStatic("handleParsePushNotificationReceived", activity, args.StringPayload);
        };

    }

    // Use this for initialization
    void Start()
    {
        RateAppController.Instance.RegisterEventAndTryToShow();
    }    
}
