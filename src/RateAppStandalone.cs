using System;

using UnityEngine;
using UnionAssets.FLE;
using Prime31;

public class RateAppStandalone
{
	public static bool IS_SHOWING_RATEBOX;
	
	public string gameName;
	
	public int launchesUntilPrompt;
	public int hoursUntilFirstPrompt;
	public int hoursBetweenPrompt; 
	public int eventsUntilPrompt;

    private string _title;
    private string _msg;
    private int _eventCount;
    private bool _userDeniedToday;
	private IOSRateUsPopUp rateUsPopup = null;			
	
	#region Singleton implementation
	private RateAppStandalone ()
	{
	}
	
	private static string VERSION = "1.1.3";
	
	private static RateAppStandalone _INSTANCE;
	public static RateAppStandalone Instance {
		get{
			if(_INSTANCE == null) _INSTANCE = new RateAppStandalone();
			return _INSTANCE;
		}
	}
	#endregion
	
	public void init(string gameName, int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompt, int eventsUntilPrompt){
		this.gameName = gameName;
		this.launchesUntilPrompt = launchesUntilPrompt;
		this.hoursUntilFirstPrompt = hoursUntilFirstPrompt;
		this.hoursBetweenPrompt = hoursBetweenPrompt;
		this.eventsUntilPrompt = eventsUntilPrompt;
		
		init();
	}
	
	public void init(){
		if(this.gameName == null)
			throw new UnassignedReferenceException("the field gameName must be assigned before init() is called, try calling it through init(string, int, int, int, int)");
		
		Debug.Log("[UNITY PLUGIN] [RATE APP] ver.:" + VERSION);
		
        this._eventCount = RateAppRepository.Instance.EventCount;
		
		Debug.Log("Event Count [" + _eventCount +"]");
		
		if(TimeUtils.Instance.DateLogic(TimeUtils.Instance.GetCurrentTimeInMillis() - RateAppRepository.Instance.LastRemindMeLaterDay , TimeUtils.LogicUnit.LESS_THAN, TimeUtils.DateUnit.HOUR, hoursBetweenPrompt) || RateAppRepository.Instance.neverAskAgain){
			IS_SHOWING_RATEBOX = false;
			Debug.Log ("User already denied to rate app today. We will try tomorrow.");
			// The prompt is still set up below, so it is ready once the denial runs out.
			this._userDeniedToday = true;
		}

        string remindMeLater = EasyLocalization.Instance.getText("game.ratebox.asklater");
        string neverAskAgainText = EasyLocalization.Instance.getText("game.ratebox.neveragain");
        string rateNow = EasyLocalization.Instance.getText("game.ratebox.ratenow");

        this._title = EasyLocalization.Instance.getText("game.ratebox.title").Replace("{0}", this.gameName);
        this._msg = EasyLocalization.Instance.getText("game.ratebox.subtitle").Replace("{0}", this.gameName);

		EtceteraAndroid.askForReviewSetButtonTitles(remindMeLater, neverAskAgainText, rateNow);
		
		Prime31.EtceteraAndroidManager.askForReviewDontAskAgainEvent += OnNeverAskAgainPressed;
		Prime31.EtceteraAndroidManager.askForReviewRemindMeLaterEvent += OnRemindMeLaterPressed;
		Prime31.EtceteraAndroidManager.askForReviewWillOpenMarketEvent += OnNeverAskAgainPressed;
		


	}
	
	public void GoToAppMarketPage() {
#if UNITY_ANDROID && !UNITY_EDITOR
	    EtceteraAndroid.openReviewPageInPlayStore(false);
#endif
	}
	
	public void IOSAskForReview() {
		if(rateUsPopup != null) {
			rateUsPopup.clearEvents();
			MonoBehaviour.DestroyImmediate(rateUsPopup);
			rateUsPopup = null;
		}

        string remindMeLater = EasyLocalization.Instance.getText("game.ratebox.asklater");
        string neverAskAgainText = EasyLocalization.Instance.getText("game.ratebox.neveragain");
        string rateNow = EasyLocalization.Instance.getText("game.ratebox.ratenow");

        this._title = EasyLocalization.Instance.getText("game.ratebox.title").Replace("{0}", this.gameName);
        this._msg = EasyLocalization.Instance.getText("game.ratebox.subtitle").Replace("{0}", this.gameName);

        rateUsPopup = IOSRateUsPopUp.Create(this._title, this._msg, rateNow, remindMeLater, neverAskAgainText);
        
        rateUsPopup.addEventListener("complete", onIOSRateUsPopupHandler);
	}
	
	public void GoToMoreGamesPage(){
		 Application.OpenURL("market://search?q=pub:ExampleStudio");
	}

    private void onIOSRateUsPopupHandler(CEvent evt) {
        IS_SHOWING_RATEBOX = false;
    }
	
	
	private void OnRemindMeLaterPressed() {
		IS_SHOWING_RATEBOX = false;
		
		Debug.Log("Remind me later clicked. We'll save the date and try tomorrow");

		this._eventCount = 0;
        RateAppRepository.Instance.EventCount = this._eventCount;
        RateAppRepository.Instance.LastRemindMeLaterDay = TimeUtils.Instance.GetCurrentTimeInMillis();
		this._userDeniedToday = true;
	}
	
	private void OnNeverAskAgainPressed() {
		IS_SHOWING_RATEBOX = false;
		
		Debug.Log("Never ask again clicked. We'll save the preference and never show again");
		
		this._eventCount = 0;
        RateAppRepository.Instance.EventCount = this._eventCount;
        RateAppRepository.Instance.neverAskAgain = true;
        this._userDeniedToday = true;
	}
	
	public void RegisterEventAndTryToShow() {
		refreshTimeBasedDenial();
		
		if(_userDeniedToday)
		   return;
		
		this._eventCount++;
        RateAppRepository.Instance.EventCount = this._eventCount;
		Debug.Log("Event Count [" + this._eventCount +"]");
		if(this._eventCount % this.eventsUntilPrompt == 0) {
			RateAppStandalone.IS_SHOWING_RATEBOX = true;
			EtceteraAndroid.askForReviewNow(this._title, this._msg, false);
		}
	}
	
	public void refreshTimeBasedDenial() {
        if (!TimeUtils.Instance.DateLogic(TimeUtils.Instance.GetCurrentTimeInMillis() - RateAppRepository.Instance.LastRemindMeLaterDay , TimeUtils.LogicUnit.LESS_THAN, TimeUtils.DateUnit.HOUR, this.hoursBetweenPrompt) && !RateAppRepository.Instance.neverAskAgain)
		   this._userDeniedToday = false;
	}
}
