/*
 * Runs the app's screen flow: panels are kept in contentList, and currentIndex names the one on
 * display. Every move goes through MoveContents, which locks input, plays the slide-in and
 * slide-out, and records the new panel. Once BaseScene.timeAnimation has passed, it unlocks, and
 * CleanContents deactivates the other panels and decides whether the theme overlay shows. The
 * class also creates the shared SmartAds instance, gates in-game interstitials on progress, opens
 * the end-game and popup panels on game events, and confirms leaving or restarting through native
 * alert dialogs whose handlers subscribe for a single answer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Prime31;
using Mahjong;
using static Mahjong.GameModels;
using Renvarix;

public class MainScene : BaseScene {
    /// <summary>
    /// Side a panel slides in from or out to; NONE shows or hides it at once, with no slide.
    /// </summary>
    public enum DirectionScene{
	    CENTER,
	    LEFT,
	    RIGHT,
	    NONE
    };
    /// <summary>
    /// Full-screen input blocker; while it is active, Back returns at once.
    /// </summary>
    public GameObject lockContainer;
    public GameObject home;
    public GameObject info;
    public GameObject help;
    public GameObject level;
    public GameObject difficulty;
    public GameObject game;
    public GameObject pause;
    public GameObject theme;
    public GameObject endgame;
    public GameObject zoomTutorial;
    public GameObject shufflePopup;
    public GameObject blackScreen;
    public GameObject moreGamesButton;
    /// <summary>
    /// Navigable panels in Awake's order: home 0, info 1, help 2, level 3, difficulty 4, game 5,
    /// pause 6, endgame 7. The theme overlay is not listed and is shown or hidden separately.
    /// </summary>
    protected List<GameObject> contentList = new List<GameObject>();
    /// <summary>
    /// Index into contentList of the panel on display, set by setCurrentContent.
    /// </summary>
    protected int currentIndex;
    /// <summary>
    /// Unlocked levels beyond the first twelve needed before in-game interstitials stay enabled;
    /// read from an ads attribute in OnInitComplete.
    /// </summary>
    public static int levelsToEnableFullscreenAds;

    private static string TAG = "MainScene";
	/// <summary>
	/// Created in Awake and shared statically, so BannerView and the ad callbacks here use this one
	/// instance.
	/// </summary>
	public static Renvarix.Android.SmartAds smartAds;

    private void Awake(){
		GLog.d(TAG, "Awake");

		// Static handlers are attached before the SmartAds instance is built, and OnDestroy
		// detaches them.
		Renvarix.Android.SmartAds.OnInitCompleted += OnInitComplete;
		Renvarix.Android.SmartAds.OnBannerAvailable += OnBannerAvailable;
		smartAds = new Renvarix.Android.SmartAds();

		// The banner starts hidden and is revealed by OnBannerAvailable; its container spans the
		// parent and sits at the bottom.
		smartAds.SetBannerHidden(true);
		smartAds.SetupBannerContainerSize(Renvarix.Android.LayoutParams.MATCH_PARENT, Renvarix.Android.LayoutParams.MATCH_PARENT);
		smartAds.SetupBannerContainerGravity(Renvarix.Android.Gravity.BOTTOM);

        // The whole UI stays transparent until StartGame runs, after CleanContents has hidden the
        // extra panels.
        GetComponent<UIWidget>().alpha = 0f;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Localization.language = Application.systemLanguage.ToString();
        NGUITools.SetActive(lockContainer, true);
        // Each panel is activated as it is listed, and CleanContents then deactivates all but
        // index 0, home. The theme overlay is switched on and straight off, and endgame is
        // activated before it is listed.
        contentList.Add(home);
        NGUITools.SetActive(home, true);
        contentList.Add(info);
        NGUITools.SetActive(info, true);
        contentList.Add(help);
        NGUITools.SetActive(help, true);
        contentList.Add(level);
        NGUITools.SetActive(level, true);
        contentList.Add(difficulty);
        NGUITools.SetActive(difficulty, true);
        contentList.Add(game);
        NGUITools.SetActive(game, true);
        contentList.Add(pause);
        NGUITools.SetActive(pause, true);
        NGUITools.SetActive(theme, true);
        NGUITools.SetActive(theme, false);
        NGUITools.SetActive(endgame, true);
        contentList.Add(endgame);
        NGUITools.SetActive(blackScreen, false);
        
        bool hasMoreGamesButton = true;
        // Asks the current Android activity through JNI whether a more-games button may be shown;
        // only a false answer hides the button.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        hasMoreGamesButton = jo.Call<bool>("canShowMoreGamesButton");

        if (!hasMoreGamesButton)
        {
            NGUITools.SetActive(moreGamesButton, false);
        }

        currentIndex = 0;
        // The delayed calls run in order: panels cleaned at 0.01 s, UI made visible at 0.02 s,
        // lobby sound at 0.03 s.
        Invoke("CleanContents", 0.01f);
        Invoke("StartGame", 0.02f);

        // The remove-ads control starts disabled; MoveContents later sets it from each destination
        // panel's sceneHasRemoveAd.
        if (MonoBehaviourPersistentSingleton<RemoveAd>.Instance)
        {
            MonoBehaviourPersistentSingleton<RemoveAd>.Instance.RemoveAdsEnabled = false;
        }

        EventDispatcher.Instance.addEventListener(GameEvent.GAME_FINISHED, OnGameFineshed);
        EventDispatcher.Instance.addEventListener(UIEvent.SHOW_ZOOM_TUTORIAL_POPUP, OnShowZoomTutorial);
        EventDispatcher.Instance.addEventListener(GameEvent.NO_AVAILABLE_MOVES, OnShowShufflePopup);
        Invoke("PlaySoundLobby", 0.03f);
	}

	private void OnInitComplete(object sender, EventArgs args)
	{
		GLog.d(TAG, "***** INIT COMPLETE ******");

		smartAds.RestorePurchases();

		// If the attribute is missing or not an integer, TryParse leaves the threshold at 0.
		levelsToEnableFullscreenAds = 0;
		Int32.TryParse(smartAds.GetAttribute("levels_to_enable_fullscreen"), out levelsToEnableFullscreenAds);

		int unlockedLevels = PlayerInfo.getLastUnlockedLevel(MahjongDifficulty.EASY);
		unlockedLevels += PlayerInfo.getLastUnlockedLevel(MahjongDifficulty.MEDIUM);
		unlockedLevels += PlayerInfo.getLastUnlockedLevel(MahjongDifficulty.HARD);
		unlockedLevels += PlayerInfo.getLastUnlockedLevel(MahjongDifficulty.CASINO);
		unlockedLevels += PlayerInfo.getLastUnlockedLevel(MahjongDifficulty.FOOTBALL);
		unlockedLevels += PlayerInfo.getLastUnlockedLevel(MahjongDifficulty.FRUITS);

		// Twelve levels are subtracted before comparing. Example: unlocked values 5, 3, 2, 2, 2, 2
		// sum to 16, leaving 4; with a threshold of 10, in-game interstitials are disabled.
		unlockedLevels -= 12;

		GLog.d(TAG, "Number of unlocked levels to start showing in-game fullscreen ads: " + levelsToEnableFullscreenAds + 
			       ", currently unlocked: " + unlockedLevels);

		// Only disables; nothing here turns interstitials back on once the count is reached.
		if (unlockedLevels < levelsToEnableFullscreenAds){
			smartAds.InGameInterstitialEnabled = false;
		}
	}

    void StartGame()
    {
        GetComponent<UIWidget>().alpha = 1f;
    }

    void PlaySoundLobby()
    {
        EventDispatcher.Instance.dispatchEvent(SoundEvent.LOBBY_SOUND);
    }

	private void OnBannerAvailable(object sender, EventArgs args)
	{
		GLog.d(TAG, "On banner available");
		smartAds.SetBannerHidden(false);
	}

	private void OnGameFineshed(BaseEvent evt)
    {
        // Switches to the end-game panel first, then reads the results and fills the panel in.
        GotoEndFromGame();
        // The event arguments are expected in this order: points, time bonus, stars, each boxed as
        // an int, or the casts throw.
        int points = (int)evt.Args[0];
        int bonus = (int)evt.Args[1];
        int stars = (int)evt.Args[2];
        endgame.GetComponent<EndGameContainer>().Show(stars, points, bonus);
    }

    void OnGameStarted(BaseEvent evt)
    {
        AnalyticsController.googleAnalytics.LogEvent("Game", "Start", GameModels.MatchConfig.difficulty + " - " + GameModels.MatchConfig.level, 0);
    }

    void Lock()
    {
        NGUITools.SetActive(lockContainer, true);
    }

    void Lock(float delay)
    {
        NGUITools.SetActive(lockContainer, true);
        Invoke("Unlock", delay);
    }

    /// <summary>
    /// Also cancels any Unlock still scheduled, so one unlock clears every pending one.
    /// </summary>
    void Unlock()
    {
        NGUITools.SetActive(lockContainer, false);
        CancelInvoke("Unlock");
    }

    /// <summary>
    /// Deactivates every listed panel but the current one, recentres it, and sets the theme
    /// overlay. It is shown for game and pause. On level it is shown only for special difficulties,
    /// which also broadcast CHANGE_BACKGROUND so the background switches to that difficulty's
    /// theme. Everywhere else it is hidden.
    /// </summary>
    void CleanContents()
    {
        for (int i = 0; i < contentList.Count; i++)
        {
            NGUITools.SetActive(contentList[i], (i == currentIndex));
        }
        GLog.d(TAG, "Current index: " + currentIndex + " -> " + contentList[currentIndex].name);
        // Puts the current panel at the origin whatever position its animation ended on.
        contentList[currentIndex].transform.localPosition = Vector3.zero;

        if (currentIndex == contentList.IndexOf(game) || currentIndex == contentList.IndexOf(pause))
        {
            NGUITools.SetActive(theme, true);
        }
        else if (currentIndex == contentList.IndexOf(level))
        { 
            if(GameModels.MatchConfig.difficulty.isSpecial())
            {
                if (!theme.activeSelf)
                {
                    NGUITools.SetActive(theme, true);
                }

                EventDispatcher.Instance.dispatchEvent(new BaseEvent(UIEvent.CHANGE_BACKGROUND));
            }
            else
            {
                NGUITools.SetActive(theme, false);
            }
        }
        else
        {
            NGUITools.SetActive(theme, false);
        }
        UIWidget uiWidget = gameObject.GetComponent<UIWidget>();
        // Forces the widget tree to refresh after the visibility changes above.
        uiWidget.Invalidate(true);
    }

    void setCurrentContent(GameObject content)
    {
        NGUITools.SetActive(content, true);
        // Callers pass listed panels; IndexOf would give -1 for any other object.
        currentIndex = contentList.IndexOf(content);

        // Level screen views are logged with the difficulty and " - " before the scene name.
        if (content == level)
        {
            AnalyticsController.googleAnalytics.LogScreen(GameModels.MatchConfig.difficulty + " - " + content.GetComponent<BaseScene>().SceneName);
        }
        else
        {
            AnalyticsController.googleAnalytics.LogScreen(content.GetComponent<BaseScene>().SceneName);
        }
    }

    void MoveContents(GameObject toContent, DirectionScene fromDirection, GameObject fromContent, DirectionScene toDirection)
    {
        // Input is locked for the whole transition, so Back is ignored until Unlock runs.
        Lock();
        setCurrentContent(toContent);

        // NONE shows the incoming panel without a slide; further down, NONE also hides the
        // outgoing panel at once.
        if (fromDirection == DirectionScene.LEFT)
        {
            toContent.GetComponent<BaseScene>().fromLeft();
        }
        else if (fromDirection == DirectionScene.RIGHT)
        {
            toContent.GetComponent<BaseScene>().fromRight();
        }
        else if (fromDirection == DirectionScene.CENTER)
        {
            toContent.GetComponent<BaseScene>().fromCenter();
        }
        else
        {
            NGUITools.SetActive(toContent, true);
            toContent.GetComponent<BaseScene>().fromCenter();
        }

        if (toDirection == DirectionScene.LEFT)
        {
            fromContent.GetComponent<BaseScene>().toLeft();
        }
        else if (toDirection == DirectionScene.RIGHT)
        {
            fromContent.GetComponent<BaseScene>().toRight();
        }
        else if (toDirection == DirectionScene.CENTER)
        {
            fromContent.GetComponent<BaseScene>().toCenter();
        }
        else
        {
            NGUITools.SetActive(fromContent, false);
            fromContent.GetComponent<BaseScene>().toCenter();
        }

        // The remove-ads control follows the destination panel's sceneHasRemoveAd flag.
        if (MonoBehaviourPersistentSingleton<RemoveAd>.Instance)
        {
            MonoBehaviourPersistentSingleton<RemoveAd>.Instance.RemoveAdsEnabled = toContent.GetComponent<BaseScene>().sceneHasRemoveAd;
        }

        // Both wait 0.01 s past the animation, so the slides finish before input returns and the
        // other panels are deactivated.
        Invoke("Unlock", BaseScene.timeAnimation + 0.01f); 
        Invoke("CleanContents", BaseScene.timeAnimation + 0.01f);
    }

    public void GotoInfoFromHome()
    {
        MoveContents(info, DirectionScene.RIGHT, home, DirectionScene.LEFT);
    }

    public void GotoHomeFromInfo()
    {
        MoveContents(home, DirectionScene.LEFT, info, DirectionScene.RIGHT);
    }

    public void GotoHelpFromInfo()
    {
        MoveContents(help, DirectionScene.RIGHT, info, DirectionScene.LEFT);
    }

    public void GotoCommentsFromInfo()
    { 
    }

    public void GotoInfoFromHelp()
    {
        MoveContents(info, DirectionScene.LEFT, help, DirectionScene.RIGHT);
    }

    public void GotoDifficultyFromHome()
    {
        MoveContents(difficulty, DirectionScene.RIGHT, home, DirectionScene.LEFT);
    }

    public void GotoHomeFromDifficulty()
    {
        MoveContents(home, DirectionScene.LEFT, difficulty, DirectionScene.RIGHT);
    }

    public void GotoLevelFromDifficulty()
    {
        MoveContents(level, DirectionScene.RIGHT, difficulty, DirectionScene.LEFT);
    }

    public void GotoDifficultyFromLevel()
    {
        MoveContents(difficulty, DirectionScene.LEFT, level, DirectionScene.RIGHT);
    }

    public void GotoGameFromLevel()
    {
        // The theme overlay is activated and brought in before the move, and NONE on both sides
        // swaps level for game without a slide.
        NGUITools.SetActive(theme, true);
        theme.GetComponent<BaseScene>().fromCenter();
        MoveContents(game, DirectionScene.NONE, level, DirectionScene.NONE);
    }

    public void GotoPauseFromGame()
    {
        // The game is paused before the screen starts to move.
        GameModels.MahjongGame.pause();
        var pauseScreen = pause.GetComponent<PauseScreen>();
        // Casino and football games get autoEnabled false on the pause screen; every other
        // difficulty gets true.
        pauseScreen.autoEnabled = !(GameModels.MatchConfig.difficulty == MahjongDifficulty.CASINO ||
                                    GameModels.MatchConfig.difficulty == MahjongDifficulty.FOOTBALL);
        MoveContents(pause, DirectionScene.RIGHT, game, DirectionScene.LEFT);
        theme.GetComponent<BaseScene>().toCenter();
    }

    public void GotoGameFromPause()
    {
		GLog.d(TAG, "GotoGameFromPause");
        MoveContents(game, DirectionScene.LEFT, pause, DirectionScene.RIGHT);
        // The game resumes as the slide back begins, not after it ends.
        GameModels.MahjongGame.resume();
    }

    public void GotoEndFromGame()
    {
		GLog.d(TAG, "GotoEndFromGame");
        MoveContents(endgame, DirectionScene.RIGHT, game, DirectionScene.LEFT);
    }

    public void GotoLevelFromEndGame()
    {
		GLog.d(TAG, "GotoLevelFromEndGame");
		MoveContents(level, DirectionScene.LEFT, endgame, DirectionScene.RIGHT);
    }

	/// <summary>
	/// Runs after an interstitial: lifts the black screen and re-enables the banner, then makes the
	/// same move as GotoLevelFromEndGame.
	/// </summary>
	private void onAdViewed_GotoLevelFromEndGame()
	{
		GLog.d(TAG, "onAdViewed_GotoLevelFromEndGame");
		NGUITools.SetActive(blackScreen, false);
		smartAds.EnableBanner();
		MoveContents(level, DirectionScene.LEFT, endgame, DirectionScene.RIGHT);
	}

    public void GotoGameFromEndGame()
    {
		GLog.d(TAG, "GotoGameFromEndGame");
        NGUITools.SetActive(theme, true);
        theme.GetComponent<BaseScene>().fromCenter();
        MoveContents(game, DirectionScene.LEFT, endgame, DirectionScene.RIGHT);
        // START_GAME after the move lets listeners such as BackgroundController pick the next
        // theme.
        EventDispatcher.Instance.dispatchEvent(GameEvent.START_GAME);
    }

	private void onAdViewed_GotoGameFromEndGame(double timeWatched, double totalDuration)
	{
		GLog.d(TAG, "onAdViewed_GotoGameFromEndGame");
		NGUITools.SetActive(blackScreen, false);
		smartAds.EnableBanner();
		NGUITools.SetActive(theme, true);
		theme.GetComponent<BaseScene>().fromCenter();
		MoveContents(game, DirectionScene.LEFT, endgame, DirectionScene.RIGHT);
		EventDispatcher.Instance.dispatchEvent(GameEvent.START_GAME);
	}

    public void GotoDifficultyFromEndGame()
    {
		GLog.d(TAG, "GotoDifficultyFromEndGame");
		MoveContents(difficulty, DirectionScene.LEFT, endgame, DirectionScene.RIGHT);
    }

    public void GotoNextGameFromEndGame()
    {
		GLog.d(TAG, "GotoNextGameFromEndGame");
        // The locals level and difficulty shadow the panel fields of the same names. Example:
        // finishing level 24 of a 24-level difficulty gives 25, which exceeds the count, so the
        // next difficulty is chosen and the difficulty screen shown. Level 10 instead becomes 11
        // and the game starts.
        int level = GameModels.MatchConfig.level + 1;
        MahjongDifficulty difficulty = GameModels.MatchConfig.difficulty;
        if (level > LevelProvider.getNumLevels(difficulty))
        {
            GameModels.MatchConfig.difficulty = difficulty.nextDifficulty();
            GLog.d(TAG, "Difficulty: " + GameModels.MatchConfig.difficulty);
            EventDispatcher.Instance.dispatchEvent(UIEvent.NEXT_DIFFICULTY);
            GotoDifficultyFromEndGame();
        }
        else
        {
            GameModels.MatchConfig.level++;
            GotoGameFromEndGame();
        }
    }

	private void onAdViewed_GotoNextGameFromEndGame(double timeWatched, double totalDuration)
	{
		GLog.d(TAG, "onAdViewed_GotoNextGameFromEndGame");
		NGUITools.SetActive(blackScreen, false);
		smartAds.EnableBanner();
		// Unlike GotoNextGameFromEndGame, this always goes to the difficulty screen with
		// NEXT_DIFFICULTY, without changing MatchConfig.difficulty.
		EventDispatcher.Instance.dispatchEvent(UIEvent.NEXT_DIFFICULTY);
		GotoDifficultyFromEndGame();
	}

    public void GotoLevelFromPause()
    {
        // Debug builds skip the dialog and act as if yes were pressed.
        if (Debug.isDebugBuild)
        {
            GotoLevelFromAlert(EasyLocalization.Instance.getText("alert.yes"));
        }
        else
        {
            // Subscribed for one answer only; the handler unsubscribes whichever button is
            // pressed, and OnAlertCancelled when the dialog is dismissed.
            EtceteraAndroidManager.alertButtonClickedEvent += GotoLevelFromAlert;
            EtceteraAndroidManager.alertCancelledEvent += OnAlertCancelled;
            EtceteraAndroid.showAlert(EasyLocalization.Instance.getText("alert.title"), EasyLocalization.Instance.getText("alert.leavegame"), EasyLocalization.Instance.getText("alert.yes"), EasyLocalization.Instance.getText("alert.no"));
        }
    }

	void OnApplicationPause(bool paused) {
		GLog.d(TAG, "ON APPLICATION PAUSE: " + paused);
	}

    void GotoLevelFromAlert(string alertResponse)
    {
        // The answer is matched against the localised yes label, so any other button leaves the
        // game as it is.
        if (alertResponse.Equals(EasyLocalization.Instance.getText("alert.yes")))
        {
            // CENTER brings level in while NONE hides pause at once. The theme is then sent off,
            // the game is told to quit and the end-of-match ad is requested.
            MoveContents(level, DirectionScene.CENTER, pause, DirectionScene.NONE);
            theme.GetComponent<BaseScene>().toCenter();
			EventDispatcher.Instance.dispatchEvent(GameEvent.QUIT_GAME);
			smartAds.ShowEndMatch();
        }
        // Both handlers are removed whatever the answer, so the next dialog starts with no
        // leftover subscribers.
        EtceteraAndroidManager.alertButtonClickedEvent -= GotoLevelFromAlert;
        EtceteraAndroidManager.alertCancelledEvent -= OnAlertCancelled;
    }

    public void RestartGameFromPause()
    {
        if (Debug.isDebugBuild)
        {
            RestartGameFromAlert(EasyLocalization.Instance.getText("alert.yes"));
        }
        else
        {
            EtceteraAndroidManager.alertButtonClickedEvent += RestartGameFromAlert;
            EtceteraAndroidManager.alertCancelledEvent += OnAlertCancelled;
            EtceteraAndroid.showAlert(EasyLocalization.Instance.getText("alert.title"), EasyLocalization.Instance.getText("alert.restartgame"), EasyLocalization.Instance.getText("alert.yes"), EasyLocalization.Instance.getText("alert.no"));
        }
    }

    void RestartGameFromAlert(string alertResponse)
    {
        if (alertResponse.Equals(EasyLocalization.Instance.getText("alert.yes")))
        {
            // RESTART_GAME is sent before sliding back from pause to game.
            EventDispatcher.Instance.dispatchEvent(GameEvent.RESTART_GAME);
            MoveContents(game, DirectionScene.LEFT, pause, DirectionScene.RIGHT);
        }
        EtceteraAndroidManager.alertButtonClickedEvent -= RestartGameFromAlert;
        EtceteraAndroidManager.alertCancelledEvent -= OnAlertCancelled;
        // Logged whether or not the restart was confirmed.
        AnalyticsController.googleAnalytics.LogEvent("Game", "Restart", GameModels.MatchConfig.difficulty + " - " + GameModels.MatchConfig.level, 0);
    }

    public void GotoHomeFromPause()
    {
        if (Debug.isDebugBuild)
        {
            OnGoHomeFromPauseAlertPress(EasyLocalization.Instance.getText("alert.yes"));
        }
        else
        {
            EtceteraAndroidManager.alertButtonClickedEvent += OnGoHomeFromPauseAlertPress;
            EtceteraAndroidManager.alertCancelledEvent += OnAlertCancelled;
            EtceteraAndroid.showAlert(EasyLocalization.Instance.getText("alert.title"), EasyLocalization.Instance.getText("alert.leavegame"), EasyLocalization.Instance.getText("alert.yes"), EasyLocalization.Instance.getText("alert.no"));
        }
    }

    private void OnGoHomeFromPauseAlertPress(string alertResponse)
    {
        if (alertResponse.Equals(EasyLocalization.Instance.getText("alert.yes")))
        {
            MoveContents(home, DirectionScene.CENTER, pause, DirectionScene.NONE);
            theme.GetComponent<BaseScene>().toCenter();
            // Unlike the leave-to-level path, this one also deactivates the theme overlay.
            NGUITools.SetActive(theme, false);
			EventDispatcher.Instance.dispatchEvent(GameEvent.QUIT_GAME);
			smartAds.ShowEndMatch();
        }
        EtceteraAndroidManager.alertButtonClickedEvent -= OnGoHomeFromPauseAlertPress;
        EtceteraAndroidManager.alertCancelledEvent -= OnAlertCancelled;
    }

    /// <summary>
    /// Always shows the dialog, even in debug builds.
    /// </summary>
    public void QuitGame()
    {
        EtceteraAndroidManager.alertButtonClickedEvent += QuitGameFromAlert;
        EtceteraAndroidManager.alertCancelledEvent += OnAlertCancelled;
        EtceteraAndroid.showAlert(EasyLocalization.Instance.getText("alert.title"), EasyLocalization.Instance.getText("alert.leavegame"), EasyLocalization.Instance.getText("alert.yes"), EasyLocalization.Instance.getText("alert.no"));
    }

    void QuitGameFromAlert(string alertResponse)
    {
        // Unsubscribes before acting, so nothing is left attached if the app quits.
        EtceteraAndroidManager.alertButtonClickedEvent -= QuitGameFromAlert;
        EtceteraAndroidManager.alertCancelledEvent -= OnAlertCancelled;
        if (alertResponse.Equals(EasyLocalization.Instance.getText("alert.yes")))
        {
            Application.Quit();
        }
    }

    // A dismissed dialog answers no button, so its handler is dropped here.
    void OnAlertCancelled()
    {
        // Removes every button handler; removing one that was never added has no effect on a C#
        // event.
        EtceteraAndroidManager.alertCancelledEvent -= OnAlertCancelled;
        EtceteraAndroidManager.alertButtonClickedEvent -= GotoLevelFromAlert;
        EtceteraAndroidManager.alertButtonClickedEvent -= RestartGameFromAlert;
        EtceteraAndroidManager.alertButtonClickedEvent -= OnGoHomeFromPauseAlertPress;
        EtceteraAndroidManager.alertButtonClickedEvent -= QuitGameFromAlert;
    }

    void OnShowZoomTutorial(BaseEvent evt)
    {
		GLog.d(TAG, "OnShowZoomTutorial");
        zoomTutorial.GetComponent<ZoomTutorialPopup>().Show();
		GLog.d(TAG, "OnShowZoomTutorial - after Show()");
        AnalyticsController.googleAnalytics.LogScreen(zoomTutorial.GetComponent<BaseScene>().SceneName);
    }

    void OnShowShufflePopup (BaseEvent evt)
    {
        shufflePopup.GetComponent<ShufflePopup>().Show();
        AnalyticsController.googleAnalytics.LogScreen(shufflePopup.GetComponent<BaseScene>().SceneName);
    }

    public void Back()
    {
        // Back does nothing during a transition or at any other time the lock is up.
        if (lockContainer.activeSelf)
        {
            return;
        }
        
        GameObject content = contentList[currentIndex];
        
        // Open popups take Back first: the shuffle popup runs its button's onClick handlers, and
        // the zoom tutorial its own OnClick.
        if (shufflePopup.activeInHierarchy)
        {
            EventDelegate.Execute(shufflePopup.GetComponentInChildren<BaseButton>().onClick);
        }
        else if (zoomTutorial.activeInHierarchy)
        {
            zoomTutorial.GetComponent<ZoomTutorialPopup>().OnClick();
        }
        else if (content == help)
        {
            // Otherwise each panel steps back: help to info, info and difficulty to home, level to
            // difficulty, game to pause, pause to game, endgame to level, and home to the quit
            // dialog.
            MoveContents(info, DirectionScene.LEFT, contentList[currentIndex], DirectionScene.RIGHT);
        }
        else if (content == difficulty || content == info)
        {
            MoveContents(home, DirectionScene.LEFT, contentList[currentIndex], DirectionScene.RIGHT);
        }
        else if (content == level)
        {
            MoveContents(difficulty, DirectionScene.LEFT, contentList[currentIndex], DirectionScene.RIGHT);
        }
        else if (content == game)
        {
            GotoPauseFromGame();
        }
        else if (content == pause)
        {
            GotoGameFromPause();
        }
        else if (content == endgame)
        {
            GotoLevelFromEndGame();
        }
        else if (content == home)
        {
            QuitGame();
        }
    }

    void OnDestroy()
    {
        // The static SmartAds events would keep calling this destroyed scene unless they are
        // detached.
        Renvarix.Android.SmartAds.OnInitCompleted -= OnInitComplete;
        Renvarix.Android.SmartAds.OnBannerAvailable -= OnBannerAvailable;
        EventDispatcher.Instance.removeEventListener(GameEvent.GAME_FINISHED, OnGameFineshed);
        EventDispatcher.Instance.removeEventListener(UIEvent.SHOW_ZOOM_TUTORIAL_POPUP, OnShowZoomTutorial);
        EventDispatcher.Instance.removeEventListener(GameEvent.NO_AVAILABLE_MOVES, OnShowShufflePopup);
    }
}
