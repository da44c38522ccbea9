using UnityEngine;

public class RateAppController: MonoBehaviourPersistentSingleton<RateAppController> {
	
	public string gameNameOrTag;
	public int launchesUntilPrompt;
	public int hoursUntilFirstPrompt;
	public int hoursBetweenPrompt;
	public int eventsUntilPrompt;
	public bool useLocalization = true;
    private bool rateBoxEnabled = true;
	
	public static bool IS_SHOWING_RATEBOX {
		get {
			return RateAppStandalone.IS_SHOWING_RATEBOX;
		}
		set{
			RateAppStandalone.IS_SHOWING_RATEBOX = value;
		}
	}
	
	void Awake(){
		#if UNITY_ANDROID && !UNITY_EDITOR
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		rateBoxEnabled = currentActivity.Call<bool>("canShowRateBox");
		#endif

        if(!rateBoxEnabled){
            GLog.d("RateAppController", "RateBox is DISABLED");
            return;
        }

		#if (UNITY_ANDROID || UNITY_IPHONE) && !UNITY_EDITOR
			if(useLocalization){
			    RateAppStandalone.Instance.gameName = EasyLocalization.Instance.getText(gameNameOrTag);
			}else{
			    RateAppStandalone.Instance.gameName = gameNameOrTag;
			}
			
			RateAppStandalone.Instance.launchesUntilPrompt = this.launchesUntilPrompt;
			RateAppStandalone.Instance.hoursUntilFirstPrompt = this.hoursUntilFirstPrompt;
			RateAppStandalone.Instance.hoursBetweenPrompt = this.hoursBetweenPrompt;
			RateAppStandalone.Instance.eventsUntilPrompt = this.eventsUntilPrompt;
			
			RateAppStandalone.Instance.init();
		#endif
	}
	
	public void RegisterEventAndTryToShow(){
        if(rateBoxEnabled){
		    RateAppStandalone.Instance.RegisterEventAndTryToShow();
        }
	}
	
	public void GoToMoreGamesPage(){
		RateAppStandalone.Instance.GoToMoreGamesPage();
	}
	
	public void GoToAppMarketPage(){
		RateAppStandalone.Instance.GoToAppMarketPage();
	}
}
