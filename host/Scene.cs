// The game's one scene, built as the Unity editor would hold it: the persistent controllers, the
// camera, GameRoot with the board, and under the UI root MainScene with every screen and popup.
using System;
using System.Collections.Generic;
using System.Reflection;
using Mahjong;
using UnityEngine;

/// <summary>
/// The builder fills the public static fields, which Program reads. Build must run before any
/// command, because those fields are null until then.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Program uses this camera to turn tile faces into tap points on the screen.
    /// </summary>
    public static Camera Camera;
    /// <summary>
    /// Its UIPanel view width decides what Program counts as slid out of view, and its children are
    /// where Show starts.
    /// </summary>
    public static GameObject UiRoot;
    public static MainScene Main;
    /// <summary>
    /// This is set in BuildGameRoot, which must run before BuildGame, because BuildGame wires the
    /// HUD buttons into it.
    /// </summary>
    public static GameViewController GameView;

    /// <summary>
    /// One atlas prefab is registered per entry under "Locale/&lt;name&gt;/&lt;name&gt;".
    /// </summary>
    static readonly string[] Languages = { "German", "English", "Spanish", "French", "Italian", "Japanese", "Korean", "Portuguese", "Chinese" };

    /// <summary>
    /// Prefabs are registered before BeginScene, and every scene object is made between BeginScene
    /// and EndScene. BuildGameRoot runs before BuildUi because BuildUi hands the theme object to
    /// MainScene and BuildGame needs GameView.
    /// </summary>
    public static void Build()
    {
        RegisterPrefabs();
        EngineLoop.BeginScene();

        GameObject cam = Make("Camera", null, typeof(Camera));
        Camera = cam.GetComponent<Camera>();
        Camera.orthographicSize = 1f; // at the origin; GameRoot maps its 640 units of height onto 2 world units
        UICamera.currentCamera = Camera;

        Make("MahjongApplication", null, typeof(MahjongApplication));
        GameObject gav4 = Make("GAv4", null, typeof(MahjongGoogleAnalytics));
        // The string is only passed to the component and has no meaning here.
        gav4.GetComponent<MahjongGoogleAnalytics>().androidTrackingCode = "UA-MAHJONG-1";
        GameObject analytics = Make("AnalyticsController", null, typeof(AnalyticsController));
        // Private fields are set through Set by reflection, the way an editor would store them.
        // _gav4 receives the GameObject itself, not its component.
        Set(analytics.GetComponent<AnalyticsController>(), "_appName", "Mahjong");
        Set(analytics.GetComponent<AnalyticsController>(), "_gav4", gav4);
        BuildSound();
        Make("GameServicesController", null, typeof(GameServicesController));
        Make("FacebookController", null, typeof(FacebookController));
        // The prompt thresholds are plain values: 3 launches, 24 hours before the first prompt, 24
        // hours between prompts and 3 events.
        RateAppController rate = Make("RateAppController", null, typeof(RateAppController)).GetComponent<RateAppController>();
        rate.gameNameOrTag = "game.name";
        rate.launchesUntilPrompt = 3;
        rate.hoursUntilFirstPrompt = 24;
        rate.hoursBetweenPrompt = 24;
        rate.eventsUntilPrompt = 3;
        Make("InitialRemoteConfigController", null, typeof(InitialRemoteConfigController));
        Make("LocalizationController", null, typeof(LocalizationController));
        KeyPressHandler keys = Make("KeyPressHandler", null, typeof(KeyPressHandler)).GetComponent<KeyPressHandler>();

        GameObject theme = BuildGameRoot();
        BuildUi(theme);
        // Escape is wired to MainScene.Back only after BuildUi, because Main is null before it
        // runs.
        keys.onEscape.Add(new EventDelegate(Main, "Back"));

        // The two demo GUI objects are made last, after the UI, and get their own named clips.
        DemoGUI demo = Make("DemoGUI", null, typeof(DemoGUI)).GetComponent<DemoGUI>();
        demo.backgroundAudio = Clip("DemoMusic");
        demo.fxAudio = Clip("DemoFX");
        Make("GameServicesDemoGUI", null, typeof(GameServicesDemoGUI));

        EngineLoop.EndScene();
    }

    // The prefabs LocalizationController loads: the reference atlas and one atlas per language.
    static void RegisterPrefabs()
    {
        // Each prefab is a bare GameObject with a UIAtlas, kept outside the scene hierarchy; for
        // German the key is "Locale/German/German".
        Resources.Register("LocalizedReferenceAtlas", Prefab("LocalizedReferenceAtlas", typeof(UIAtlas)));
        foreach (string lang in Languages)
            Resources.Register("Locale/" + lang + "/" + lang, Prefab(lang, typeof(UIAtlas)));
    }

    /// <summary>
    /// One object carries three AudioSources next to the controller and handler.
    /// </summary>
    static void BuildSound()
    {
        GameObject box = Make("SoundBoxController", null, typeof(AudioSource), typeof(AudioSource), typeof(AudioSource),
            typeof(SoundBoxController), typeof(SoundHandler));
        SoundHandler h = box.GetComponent<SoundHandler>();
        // Every public AudioClip field of SoundHandler is found by reflection and gets a clip
        // named after the field, so a new clip field is filled without any change here.
        foreach (FieldInfo f in typeof(SoundHandler).GetFields(BindingFlags.Public | BindingFlags.Instance))
            if (f.FieldType == typeof(AudioClip))
                f.SetValue(h, Clip(f.Name));
    }

    // GameRoot (640 units high), its static background, the theme background and the board.
    static GameObject BuildGameRoot()
    {
        GameObject root = Make("GameRoot", null, typeof(GameRoot));
        GameObject bg = Make("Background", root, typeof(SpriteRenderer));
        // The sprite is loaded by path, and the cast leaves it null when Load returns nothing.
        bg.GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("Background/bg1", typeof(Sprite));
        root.GetComponent<GameRoot>().staticBackground = bg;

        // The theme carries a BaseScene named "Theme" but lives under GameRoot, not UiRoot, so
        // Show reports it on its own background line instead of in the screen walk.
        GameObject theme = Make("Theme", root, typeof(SpriteRenderer), typeof(BaseScene), typeof(BackgroundController));
        theme.GetComponent<BaseScene>().SceneName = "Theme";

        GameObject view = Make("GameView", root, typeof(GameViewController));
        GameView = view.GetComponent<GameViewController>();
        GameObject board = Make("Board", view, typeof(GameBoardViewController));
        GameObject bottomLock = Make("BottomLock", view, typeof(BoxCollider));
        bottomLock.layer = GameRoot.LAYER;
        // GameRoot is 640 units high, so y = -320 is its bottom edge. A bottomMargin of 100
        // centres the lock at -270, covering -320 to -220.
        bottomLock.transform.localPosition = new Vector3(0f, -320f + BoardConfig.bottomMargin / 2f, 0f);
        bottomLock.GetComponent<BoxCollider>().size = new Vector3(0f, BoardConfig.bottomMargin, 1f); // width: GameViewController.Start
        // The board and the bottom lock are given to both GameViewController and the board
        // controller, and the board also gets the camera.
        GameView.boardView = board;
        GameView.bottomLock = bottomLock;
        board.GetComponent<GameBoardViewController>().gameCamera = Camera;
        board.GetComponent<GameBoardViewController>().bottomLock = bottomLock;
        return theme;
    }

    /// <summary>
    /// MainScene gets a reference to every screen it navigates between. The screens are made as its
    /// children, in the order built here, and that order is the one Show prints and Find searches.
    /// </summary>
    static void BuildUi(GameObject theme)
    {
        UiRoot = Make("UI Root", null, typeof(UIRoot), typeof(UIPanel));
        GameObject ms = Make("MainScene", UiRoot, typeof(UIWidget), typeof(MainScene));
        MainScene m = Main = ms.GetComponent<MainScene>();
        m.SceneName = "Main";
        m.theme = theme;

        // Home is the only screen created with removeAd set to true.
        GameObject home = m.home = Screen(ms, "Home", true);
        Label(home, "Title", "home.title");
        Button(home, "Play", "home.play", m, "GotoDifficultyFromHome");
        Button(home, "Info", "home.info", m, "GotoInfoFromHome");
        // Buttons given no target get no onClick entry; what they do comes from their extra
        // component.
        m.moreGamesButton = Button(home, "MoreGames", "home.moregames", null, null, typeof(CallMoreGames));
        Button(home, "Leaderboards", "home.leaderboards", null, null, typeof(ShowLeaderboards));
        Button(home, "Rate", "info.rate", null, null, typeof(CallAppPage));
        Label(home, "Version", null, typeof(VersionLabel));
        Label(home, "ScoreCaption", "home.score");
        Label(home, "TotalScore", null, typeof(TotalStars));
        Label(home, "StarsCaption", "home.stars");
        Label(home, "Stars", null, typeof(PlayerStarsProperty));
        Toggle(home, "Sound", "pause.sound", typeof(SoundToggle));
        Toggle(home, "Music", "pause.music", typeof(MusicToggle));

        GameObject info = m.info = Screen(ms, "Info", false);
        Label(info, "Title", "info.title");
        Button(info, "Back", "info.back", m, "GotoHomeFromInfo");
        Button(info, "Help", "info.help", m, "GotoHelpFromInfo");
        Button(info, "Comments", "info.comments", m, "GotoCommentsFromInfo", typeof(CallCommentsPage)).GetComponent<CallCommentsPage>().gameName = "Mahjong";
        Button(info, "Rate", "info.rate", null, null, typeof(CallAppPage));
        Button(info, "MoreGames", "info.moregames", null, null, typeof(CallMoreGames));
        Label(info, "VersionCaption", "info.version");
        Label(info, "Version", null, typeof(VersionLabel));

        // Level is built before Difficulty, so it comes earlier in the hierarchy, and Find returns
        // a match there first when a path fits both screens.
        m.help = BuildHelp(ms, m);
        m.level = BuildLevel(ms, m);
        m.difficulty = BuildDifficulty(ms, m);
        m.game = BuildGame(ms, m);
        m.pause = BuildPause(ms, m);
        m.endgame = BuildEndGame(ms, m);

        m.blackScreen = Make("BlackScreen", ms, typeof(UISprite));
        // The lock is made last under MainScene; Program.Click refuses taps while it is active.
        m.lockContainer = Make("Lock", ms, typeof(BoxCollider), typeof(LockContainer));

        // RemoveAd and Banner sit directly under UiRoot, outside MainScene, so their paths have no
        // screen prefix.
        Button(UiRoot, "RemoveAd", "home.removeads", null, null, typeof(RemoveAd));
        GameObject banner = Make("Banner", UiRoot, typeof(UIWidget), typeof(BannerView));
        banner.GetComponent<BannerView>().bannerBackground = Make("BannerBackground", banner, typeof(UISprite)).GetComponent<UISprite>();
    }

    static GameObject BuildHelp(GameObject ms, MainScene m)
    {
        GameObject help = Screen(ms, "Help", false);
        Label(help, "Title", "help.title");
        Button(help, "Back", "help.back", m, "GotoInfoFromHelp");
        PageContainer pages = Make("Pages", help, typeof(PageContainer)).GetComponent<PageContainer>();
        pages.contents = new List<GameObject>();
        // The help pages are named Page1 to Page4, their texts use keys help.page1 to help.page4,
        // and they are added to PageContainer in that order.
        for (int i = 1; i <= 4; i++)
        {
            GameObject page = Make("Page" + i, pages.gameObject, typeof(UIWidget));
            Label(page, "Text", "help.page" + i);
            pages.contents.Add(page);
        }
        // Next calls nextContent and plays PageFX on click; Prev calls prevContent and plays no
        // sound.
        pages.nextButton = Button(help, "Next", "help.next", pages, "nextContent", typeof(PlaySound));
        pages.nextButton.GetComponent<PlaySound>().sound = Clip("PageFX");
        pages.nextButton.GetComponent<PlaySound>().timing = PlaySound.Timing.ON_CLICK;
        pages.prevButton = Button(help, "Prev", "help.prev", pages, "prevContent");
        return help;
    }

    // The carousel: the first item sits in a VirtualGrid, the others in the grid DifficultyContainer empties.
    static GameObject BuildDifficulty(GameObject ms, MainScene m)
    {
        // Items are named after the enum values and spaced 300 apart in x, which matches the grid
        // cell width.
        GameObject diff = Screen(ms, "Difficulty", false);
        Label(diff, "Title", "difficulty.title");
        Button(diff, "Back", "difficulty.back", m, "GotoHomeFromDifficulty");
        Label(diff, "Stars", null, typeof(PlayerStarsProperty));
        GameObject carousel = Make("Carousel", diff, typeof(UICenterOnChild), typeof(DifficultyContainer));
        GameObject vgrid = Make("VirtualGrid", carousel, typeof(VirtualGrid));
        vgrid.GetComponent<VirtualGrid>().CenterOnChild = carousel.GetComponent<UICenterOnChild>();
        GameObject grid = Make("Grid", carousel, typeof(UIGrid));
        grid.GetComponent<UIGrid>().cellWidth = 300f;
        carousel.GetComponent<DifficultyContainer>().grid = grid;
        MahjongDifficulty[] all = (MahjongDifficulty[])Enum.GetValues(typeof(MahjongDifficulty));
        for (int i = 0; i < all.Length; i++)
        {
            GameObject item = Make(all[i].ToString(), i == 0 ? vgrid : grid, typeof(UISprite), typeof(DifficultyItem));
            item.transform.localPosition = new Vector3(300f * i, 0f, 0f);
            DifficultyItem di = item.GetComponent<DifficultyItem>();
            di.Difficulty = all[i];
            di.onClick.Add(new EventDelegate(m, "GotoLevelFromDifficulty"));
            // FOOTBALL uses the key "difficulty.soccer"; every other value uses its lowercased
            // enum name after "difficulty.".
            Label(item, "Name", "difficulty." + (all[i] == MahjongDifficulty.FOOTBALL ? "soccer" : all[i].ToString().ToLowerInvariant()));
            Make("Icon", item, typeof(UISprite));
            // This label has no key, so nothing localizes it here.
            Label(item, "Label", null);
            Make("Locker", item, typeof(UISprite));
        }
        return diff;
    }

    static GameObject BuildLevel(GameObject ms, MainScene m)
    {
        GameObject level = Screen(ms, "Level", false);
        Label(level, "Caption", "level.title");
        Button(level, "Back", "level.back", m, "GotoDifficultyFromLevel");
        Make("Title", level, typeof(UISprite), typeof(DifficultyTitle));
        Label(level, "UnlockedCaption", "level.unlocked");
        Label(level, "Unlocked", null, typeof(UnlockLevelLabel));
        Label(level, "StarsCaption", "level.stars");
        Label(level, "LevelStars", null, typeof(LevelStar));

        // The page template: 15 level items (Label, Locker, three stars), copied once per page.
        GameObject page = Make("Page", level, typeof(UIGrid), typeof(LevelItemContainer));
        page.GetComponent<UIGrid>().cellWidth = 50f;
        page.GetComponent<LevelItemContainer>().onClick = new List<EventDelegate> { new EventDelegate(m, "GotoGameFromLevel") };
        for (int i = 1; i <= LevelItemContainer.MAX_ITENS; i++)
        {
            // Items are named Level1 up to Level<MAX_ITENS>, with no caption label.
            GameObject item = Button(page, "Level" + i, null, null, null, typeof(LevelItem));
            LevelItem li = item.GetComponent<LevelItem>();
            Label(item, "Label", null);
            li.LockObject = Make("Locker", item, typeof(UISprite));
            li.Stars = new List<GameObject>();
            for (int s = 1; s <= 3; s++)
                li.Stars.Add(Make("Star" + s, item, typeof(UISprite)));
        }
        // The scroll view is handed the template container, which it uses to make its pages.
        GameObject pages = Make("Pages", level, typeof(UICenterOnChild), typeof(LevelItemScrollView));
        LevelItemScrollView scroll = pages.GetComponent<LevelItemScrollView>();
        scroll.container = page.GetComponent<LevelItemContainer>();

        // The Dot object, with its Activated child, is the template DotScrollBar uses for each
        // page dot; it is made as an ordinary child of the level screen.
        GameObject dot = Make("Dot", level, typeof(UISprite));
        Make("Activated", dot, typeof(UISprite));
        DotScrollBar dots = Make("Dots", level, typeof(UIGrid), typeof(DotScrollBar)).GetComponent<DotScrollBar>();
        dots.GetComponent<UIGrid>().cellWidth = 30f;
        dots.ScrollItemPrefab = dot;
        dots.CenterContainer = pages.GetComponent<UICenterOnChild>();
        dots.levelItemView = scroll;
        // The arrows get neither a caption nor an onClick entry here.
        dots.LeftArrow = Button(level, "Left", null, null, null);
        dots.RightArrow = Button(level, "Right", null, null, null);
        return level;
    }

    // The game screen's HUD and its two popups; the board itself is under GameRoot.
    static GameObject BuildGame(GameObject ms, MainScene m)
    {
        // GameView must already exist here. The HUD keeps the transforms of the same buttons that
        // GameViewController holds.
        GameObject game = Screen(ms, "Game", false, typeof(GameHUD));
        GameHUD hud = game.GetComponent<GameHUD>();
        GameViewController gv = GameView;
        gv.pauseBtn = Button(game, "Pause", "game.pause", m, "GotoPauseFromGame");
        // Undo and Hint get no onClick entry here.
        gv.undoBtn = Button(game, "Undo", "game.undo", null, null);
        gv.hintBtn = Button(game, "Hint", "game.hint", null, null);
        gv.highlightBtn = Button(game, "Highlight", "game.highlight", null, null, typeof(HighlightToggle));
        // AddOnOff looks for a ToggleButton, so this relies on HighlightToggle being one.
        AddOnOff(gv.highlightBtn);
        hud.pauseBtn = gv.pauseBtn.transform;
        hud.undoBtn = gv.undoBtn.transform;
        hud.hintBtn = gv.hintBtn.transform;
        hud.highlightBtn = gv.highlightBtn.transform;
        // Steal is held only by the HUD, and its click goes to GameViewController.
        hud.stealBtn = Button(game, "Steal", "game.steal", gv, "OnStealBtnClick");

        MahjongTimerBar timer = Make("TimerBar", game, typeof(MahjongTimerBar)).GetComponent<MahjongTimerBar>();
        timer.Bar = Make("Bar", timer.gameObject, typeof(UISprite));
        timer.FrozenBar = Make("FrozenBar", timer.gameObject, typeof(UISprite));
        timer.FrozenAnimation = Make("FrozenAnimation", timer.gameObject, typeof(UISprite), typeof(UISpriteAnimation)).GetComponent<UISpriteAnimation>();
        // The frozen bar and its animation start inactive, leaving only Bar visible at first.
        timer.FrozenBar.SetActive(false);
        timer.FrozenAnimation.gameObject.SetActive(false);
        Label(game, "ScoreCaption", "game.score");
        Label(game, "Score", null, typeof(ScoreChangeBinder));
        Label(game, "Combo", null, typeof(ComboLabel));
        Label(game, "LevelCaption", "game.level");
        Label(game, "Level", null, typeof(LevelLabel));
        Make("Difficulty", game, typeof(UISprite), typeof(DifficultyLabel));

        GameObject shuffle = m.shufflePopup = Screen(game, "ShufflePopup", false, typeof(ShufflePopup));
        // The SceneName set by Screen is overwritten here, so screen lines print "Shuffle Popup".
        shuffle.GetComponent<BaseScene>().SceneName = "Shuffle Popup";
        Label(shuffle, "Title", "shuffle.title");
        Label(shuffle, "Message", "shuffle.message");
        GameObject shuffleButton = Button(shuffle, "Shuffle", "shuffle.button", shuffle.GetComponent<ShufflePopup>(), "OnShuffle");
        // The shuffle button's onClick holds two entries, the popup's OnShuffle first and then the
        // view's OnClickShuffle.
        shuffleButton.GetComponent<BaseButton>().onClick.Add(new EventDelegate(gv, "OnClickShuffle"));

        GameObject zoom = m.zoomTutorial = Screen(game, "ZoomTutorial", false, typeof(ZoomTutorialPopup));
        zoom.GetComponent<BaseScene>().SceneName = "Zoom Tutorial";
        Label(zoom, "Title", "zoom.title");
        Label(zoom, "Message", "zoom.message");
        // Ok is only a label here, with no button component or onClick entry.
        Label(zoom, "Ok", "zoom.ok");
        GameObject hand = Make("Hand", zoom, typeof(UISprite), typeof(TipAnimation));
        hand.GetComponent<TipAnimation>().spriteScaled = hand;
        return game;
    }

    static GameObject BuildPause(GameObject ms, MainScene m)
    {
        GameObject pause = Screen(ms, "Pause", false, typeof(PauseScreen));
        Label(pause, "Title", "pause.title");
        Button(pause, "Resume", "pause.resume", m, "GotoGameFromPause");
        Button(pause, "Restart", "pause.restart", m, "RestartGameFromPause");
        Button(pause, "Levels", "pause.levels", m, "GotoLevelFromPause");
        Button(pause, "Home", "pause.home", m, "GotoHomeFromPause");
        Label(pause, "Options", "pause.options");
        Toggle(pause, "Music", "pause.music", typeof(MusicToggle));
        Toggle(pause, "Sound", "pause.sound", typeof(SoundToggle));
        PauseScreen ps = pause.GetComponent<PauseScreen>();
        // PauseScreen holds the auto-theme label and checkbox; the checkbox is created without a
        // caption.
        ps.autoThemeLabel = Label(pause, "AutoThemeLabel", "pause.autotheme");
        ps.autoThemeCheckbox = Toggle(pause, "AutoTheme", null, typeof(AutoTheme));
        Label(pause, "ThemesCaption", "pause.themes");

        ThemeContainer themes = Make("Themes", pause, typeof(ThemeContainer)).GetComponent<ThemeContainer>();
        themes.optionList = new List<GameObject>();
        foreach (MahjongTheme t in new[] { MahjongTheme.BG1, MahjongTheme.BG2, MahjongTheme.BG3, MahjongTheme.BG4, MahjongTheme.BG5, MahjongTheme.BG6 })
            themes.optionList.Add(Option(themes.gameObject, t.ToString(), typeof(ThemeItem)));
        // Six fixed themes are listed first, and the dynamic special option comes last.
        GameObject special = Option(themes.gameObject, "SpecialTheme", typeof(ThemeItem));
        special.GetComponent<ThemeItem>().DynamicTheme = true;
        themes.optionList.Add(special);
        // Theme is set by parsing each option's name back into MahjongTheme. An option whose name
        // is no MahjongTheme name keeps its default Theme.
        foreach (GameObject o in themes.optionList)
            if (Enum.TryParse(o.name, out MahjongTheme t))
                o.GetComponent<ThemeItem>().Theme = t;

        Label(pause, "TilesCaption", "pause.tiles");
        TilesContainer tiles = Make("Tiles", pause, typeof(TilesContainer)).GetComponent<TilesContainer>();
        tiles.optionList = new List<GameObject>();
        // Tile options set their Tile value directly from the enum, not by parsing names.
        foreach (MahjongTile t in new[] { MahjongTile.TILE_1, MahjongTile.TILE_2, MahjongTile.TILE_3 })
        {
            GameObject o = Option(tiles.gameObject, t.ToString(), typeof(TileItem));
            o.GetComponent<TileItem>().Tile = t;
            tiles.optionList.Add(o);
        }
        GameObject specialTile = Option(tiles.gameObject, "SpecialTile", typeof(TileItem));
        specialTile.GetComponent<TileItem>().DynamicTile = true;
        tiles.optionList.Add(specialTile);
        return pause;
    }

    static GameObject BuildEndGame(GameObject ms, MainScene m)
    {
        GameObject end = Screen(ms, "EndGame", false, typeof(EndGameContainer));
        EndGameContainer eg = end.GetComponent<EndGameContainer>();
        Label(end, "Title", "endgame.title");
        Label(end, "ScoreCaption", "endgame.score");
        eg.ScoreLabel = Label(end, "Score", null);
        Label(end, "LevelCaption", "endgame.level");
        eg.LevelLabel = Label(end, "Level", null);
        eg.DifficultyLabel = Make("Difficulty", end, typeof(UISprite));
        // Stars and starAnimation are only added to here, so EndGameContainer must already provide
        // both lists. Each star has an "On" child, and its animation is a separate sibling.
        for (int i = 1; i <= 3; i++)
        {
            StarItem star = Make("Star" + i, end, typeof(UISprite), typeof(StarItem)).GetComponent<StarItem>();
            star.StarObject = Make("On", star.gameObject, typeof(UISprite));
            eg.Stars.Add(star);
            eg.starAnimation.Add(Make("StarAnimation" + i, end, typeof(UISprite), typeof(UISpriteAnimation)));
        }
        Button(end, "Next", "endgame.next", m, "GotoNextGameFromEndGame");
        Button(end, "Replay", "endgame.replay", m, "GotoGameFromEndGame");
        Button(end, "Levels", "endgame.levels", m, "GotoLevelFromEndGame");
        return end;
    }

    // ---- helpers ----

    public static GameObject Make(string name, GameObject parent, params Type[] components)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.parent = parent.transform;
        foreach (Type t in components)
            go.AddComponent(t);
        if (go.GetComponent<UISprite>() != null)
            go.GetComponent<UISprite>().spriteName = name;
        return go;
    }

    /// <summary>
    /// BaseScene is always the first component, SceneName is the object name, and the removeAd flag
    /// is stored on the screen.
    /// </summary>
    static GameObject Screen(GameObject parent, string name, bool removeAd, params Type[] components)
    {
        Type[] all = new Type[components.Length + 1];
        all[0] = typeof(BaseScene);
        components.CopyTo(all, 1);
        GameObject screen = Make(name, parent, all);
        screen.GetComponent<BaseScene>().SceneName = name;
        screen.GetComponent<BaseScene>().sceneHasRemoveAd = removeAd;
        return screen;
    }

    // A button: a sprite with BaseButton whose onClick calls target.method, as the editor wires it,
    // and a caption label when key is given.
    static GameObject Button(GameObject parent, string name, string key, MonoBehaviour target, string method, params Type[] extra)
    {
        // UISprite and BaseButton come first and the extra components after them; the caption
        // child is always named "Caption".
        Type[] all = new Type[extra.Length + 2];
        all[0] = typeof(UISprite);
        all[1] = typeof(BaseButton);
        extra.CopyTo(all, 2);
        GameObject b = Make(name, parent, all);
        if (target != null)
            b.GetComponent<BaseButton>().onClick.Add(new EventDelegate(target, method));
        if (key != null)
            Label(b, "Caption", key);
        return b;
    }

    // A label; with a key, UILocalization fills it.
    static GameObject Label(GameObject parent, string name, string key, params Type[] extra)
    {
        // UILocalization, when a key is given, is added before any extra component.
        GameObject l = Make(name, parent, typeof(UILabel));
        if (key != null)
            l.AddComponent<UILocalization>().key = key;
        foreach (Type t in extra)
            l.AddComponent(t);
        return l;
    }

    // A toggle (ToggleButton or subclass) showing its "On" or "Off" child.
    static GameObject Toggle(GameObject parent, string name, string key, Type toggle)
    {
        GameObject t = Make(name, parent, typeof(UISprite), toggle);
        AddOnOff(t);
        if (key != null)
            Label(t, "Caption", key);
        return t;
    }

    /// <summary>
    /// The object must carry a ToggleButton; without one tb is null and the assignment throws.
    /// </summary>
    static void AddOnOff(GameObject t)
    {
        ToggleButton tb = t.GetComponent<ToggleButton>();
        tb.ActivatedObject = Make("On", t, typeof(UISprite));
        tb.DeactivatedObject = Make("Off", t, typeof(UISprite));
    }

    // A theme or tile option: its sprite, an "Activated" child, and a ToggleButton for the container.
    static GameObject Option(GameObject parent, string name, Type item)
    {
        // Only ActivatedObject is set here, and no Off child is made.
        GameObject o = Make(name, parent, typeof(UISprite), item, typeof(ToggleButton));
        o.GetComponent<ToggleButton>().ActivatedObject = Make("Activated", o, typeof(UISprite));
        return o;
    }

    /// <summary>
    /// The prefab is a bare object with one component and is never parented into the scene.
    /// </summary>
    static GameObject Prefab(string name, Type component)
    {
        GameObject go = new GameObject(name);
        go.AddComponent(component);
        return go;
    }

    static AudioClip Clip(string name)
    {
        // Each call makes a new clip, so two calls with the same name give separate objects.
        return new AudioClip(name);
    }

    static void Set(object target, string field, object value)
    {
        // The field may be public or private. A name with no matching field makes GetField return
        // null, and the call then throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }
}
