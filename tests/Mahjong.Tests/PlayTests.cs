/*
 * Drives the game end to end through HostSession and checks what it prints. Each test starts a
 * host on a fresh save folder, sometimes with seeded save JSON or a device file merged from
 * stubs/device.json. The static helpers turn the printed lines of a `show` command into tiles,
 * label texts, sprite presence, screen names and star counts. Navigation helpers chain taps from
 * the home screen to a level, play pairs until none are left, or search the board for a dead end.
 * The last test instead runs Cloner and MonoBehaviourSingleton inside the test process with real
 * Unity objects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Mahjong.Tests;

// The game played through the host (HostSession), checked on what the player gets. The Flash migration (no scene) is
// in FlashMigrationTests; UniWebViewMessage and FormatNumbers are in TextTests.
public class PlayTests
{
    /// <summary>
    /// One tile as a `show` line prints it: X and Y are screen pixels and can be negative, and Free
    /// is false when the line says "blocked".
    /// </summary>
    record Tile(int Id, int Value, int Layer, bool Free, bool Selected, bool Highlighted, int X, int Y);

    /// <summary>
    /// For example, "tile 5 value 12 layer 0 free selected at -40 120" gives Tile(5, 12, 0, true,
    /// true, false, -40, 120). Groups 5 and 6 are optional, so a tile without them reads as
    /// unselected and unhighlighted. The order free/blocked, selected, highlighted must match the
    /// printed order, or the line is skipped.
    /// </summary>
    static readonly Regex TileLine = new Regex(@"^tile (\d+) value (\d+) layer (\d+) (free|blocked)( selected)?( highlighted)? at (-?\d+) (-?\d+)$");

    /// <summary>
    /// Only lines that match TileLine become tiles, so labels, sprites and log lines in the same
    /// output are ignored. The list keeps the printed order, which later tests rely on when they
    /// take the first two tiles.
    /// </summary>
    static List<Tile> Tiles(List<string> show) => show.Select(l => TileLine.Match(l)).Where(m => m.Success)
        .Select(m => new Tile(N(m, 1), N(m, 2), N(m, 3), m.Groups[4].Value == "free", m.Groups[5].Success, m.Groups[6].Success, N(m, 7), N(m, 8)))
        .ToList();

    /// <summary>
    /// Reads a numbered regex group as an int; a group that matched nothing would make int.Parse
    /// throw.
    /// </summary>
    static int N(Match m, int group) => int.Parse(m.Groups[group].Value);

    /// <summary>
    /// Each call runs `show` and a `wait 0`, so the returned lines also hold anything else printed
    /// since the last command.
    /// </summary>
    static List<string> Show(HostSession s) => s.Send("show");

    // The text of the label at this path, or null when it is not on screen.
    static string Label(List<string> lines, string path)
    {
        // The prefix ends in the opening quote, so the path must match exactly up to a space. The
        // substring then drops the prefix and the last character (the closing quote): `  label
        // Home/Stars "5"` gives "5". Only the first matching line counts.
        string prefix = "  label " + path + " \"";
        string line = lines.FirstOrDefault(l => l.StartsWith(prefix));
        return line?.Substring(prefix.Length, line.Length - prefix.Length - 1);
    }

    /// <summary>
    /// The trailing space after the path keeps a child such as "Help/Prev/Icon" from counting as
    /// "Help/Prev". Either a sprite or a label counts.
    /// </summary>
    static bool Shows(List<string> lines, string path) => lines.Any(l => l.StartsWith("  sprite " + path + " ") || l.StartsWith("  label " + path + " "));

    /// <summary>
    /// Strips the 7 characters of "screen " from each screen line and joins them in printed order,
    /// giving for example "Game + Shuffle Popup". It gives an empty string when no screen is
    /// printed.
    /// </summary>
    static string Screens(List<string> show) => string.Join(" + ", show.Where(l => l.StartsWith("screen ")).Select(l => l.Substring(7)));

    static string ScreenAfter(HostSession s, string command)
    {
        // The command's own output is dropped; only the screens seen afterwards are returned.
        s.Send(command);
        return Screens(Show(s));
    }

    /// <summary>
    /// Slot(3) is "Level/Pages/Page(Clone)/Level3", the third level button of the page on screen.
    /// </summary>
    static string Slot(int i) => "Level/Pages/Page(Clone)/Level" + i;

    /// <summary>
    /// Counts the "Star" plus one digit sprites under the slot. The level-page test expects 3, 2, 1
    /// and 0 for the saved stars 3, 2, 1 and none, so only earned stars are printed. Regex.Escape
    /// is needed because "(Clone)" holds regex metacharacters.
    /// </summary>
    static int LevelStars(List<string> lines, int slot) => lines.Count(l => Regex.IsMatch(l, "^  sprite " + Regex.Escape(Slot(slot)) + "/Star\\d "));

    /// <summary>
    /// Only "On" children count, so unlit star sprites on the end screen are not counted.
    /// </summary>
    static int EndStars(List<string> lines) => lines.Count(l => Regex.IsMatch(l, "^  sprite EndGame/Star\\d/On "));

    /// <summary>
    /// Dots are removed before parsing, so a score printed as "1.234" reads as 1234. If the label
    /// is missing, Label returns null and the Replace call throws.
    /// </summary>
    static int EndScore(List<string> show) => int.Parse(Label(show, "EndGame/Score").Replace(".", ""));

    // Which level page's dot is lit (the "Activated" child follows its dot).
    static int ActiveDot(List<string> lines)
    {
        // The list keeps the dot sprites and their "Activated" children together in printed order.
        var dots = lines.Where(l => l.StartsWith("  sprite Level/Dots/Dot(Clone)")).ToList();
        // The Activated line comes right after its own dot, so its index counts every dot up to
        // and including the lit one. For example, [Dot, Dot, Dot/Activated] gives index 2 and page
        // 1, and [Dot, Dot/Activated, Dot] gives page 0. With no lit dot, FindIndex gives -1, Take
        // yields nothing and the result is -1.
        return dots.Take(dots.FindIndex(l => l.Contains("/Activated "))).Count() - 1;
    }

    static float TimerBar(List<string> show)
    {
        // Single throws unless exactly one bar sprite is printed.
        string bar = show.Single(l => l.StartsWith("  sprite Game/TimerBar/Bar "));
        // A bar printed without a scale counts as full (1). Otherwise its last token, the vertical
        // scale, is parsed with the invariant culture so a "0.5" reads the same on any machine
        // locale.
        return bar.Contains(" scale ") ? float.Parse(bar.Split(' ').Last(), System.Globalization.CultureInfo.InvariantCulture) : 1f;
    }

    // A fresh save folder, holding this save file when given.
    static string Save(string saveFile = null)
    {
        // Each test gets its own folder, so runs don't share progress.
        string dir = TestSetup.NewSaveFolder();
        if (saveFile != null)
        {
            // The save text is written as-is as JSON into internal/savegamev2.bin, which the host
            // reads as the saved progress at start.
            Directory.CreateDirectory(Path.Combine(dir, "internal"));
            File.WriteAllText(Path.Combine(dir, "internal", "savegamev2.bin"), saveFile);
        }
        return dir;
    }

    // A copy of stubs/device.json in the save folder with these settings merged in.
    static string Device(string save, string changes)
    {
        // DeviceSettings.ProjectRoot locates the stub, which is read fresh on every call, so
        // changes never pile up between tests.
        JObject device = JObject.Parse(File.ReadAllText(Path.Combine(DeviceSettings.ProjectRoot, "stubs", "device.json")));
        // Json.NET's Merge merges nested objects key by key and replaces plain values, so a change
        // like {"activity":{...}} keeps the stub's other activity settings.
        device.Merge(JObject.Parse(changes));
        string path = Path.Combine(save, "device.json");
        // The file goes in the test's own save folder, so it is removed or replaced together with
        // the save.
        File.WriteAllText(path, device.ToString());
        return path;
    }

    static HostSession OnDevice(string changes, string saveFile = null)
    {
        // The save folder is made first because the device file is written inside it.
        string save = Save(saveFile);
        return new HostSession(save, Device(save, changes));
    }

    // Home -> difficulty (a first tap centres an item, the next one chooses it) -> level; the level tap's output.
    static List<string> GoToLevel(HostSession s, string difficulty, int level)
    {
        // The analytics screen line printed on entering the level screen ends in " - Level", for
        // example "EASY - Level". The loop taps the difficulty at most twice: once if it is
        // already centred, twice otherwise. A tap that is not followed by that line is tried
        // again.
        s.Send("click play");
        for (int i = 0; i < 2 && !s.Send("click " + difficulty).Any(l => l.EndsWith(" - Level")); i++)
        {
        }
        // level1 to level15 are the slots of the page on screen, not level numbers. With more
        // levels unlocked, the page shown is the one holding the last unlocked level.
        return s.Send("click level" + level);
    }

    // Taps two free tiles of one value (shuffling first if no moves are left): the second tap's output, or null.
    static List<string> PlayOnePair(HostSession s)
    {
        // Dead ends are only handled when the game has already opened the shuffle popup; otherwise
        // the free tiles are read as shown.
        var show = Show(s);
        if (show.Contains("screen Shuffle Popup"))
        {
            s.Send("click Shuffle");
            show = Show(s);
        }
        // Freeness is taken from the game's own free/blocked flag, unlike DeadEnd, which works it
        // out.
        var free = Tiles(show).Where(t => t.Free).ToList();
        // Picks the first free tile that has another free tile of the same value. When there is
        // none, including on an empty board, the method returns null and no tile is tapped.
        Tile a = free.FirstOrDefault(t => free.Any(u => u.Id != t.Id && u.Value == t.Value));
        if (a == null)
            return null;
        s.Send("tile " + a.Id);
        // The partner is found again with the same test, so it is the first free tile of that
        // value other than a.
        return s.Send("tile " + free.First(u => u.Id != a.Id && u.Value == a.Value).Id);
    }

    static List<string> FinishBoard(HostSession s)
    {
        var all = new List<string>();
        // Stops as soon as PlayOnePair finds no free pair. On a cleared board that is when the end
        // screen slides in; callers wait afterwards for the score to finish counting.
        for (List<string> got; (got = PlayOnePair(s)) != null;)
            all.AddRange(got);
        // All the taps' output is returned, because lines such as the score report or the
        // game-finished analytics event are printed during the last match.
        return all;
    }

    static void RestartFromPause(HostSession s)
    {
        s.Send("click restart");
        s.Send("answer Yes");
    }

    // Easy level 2 is six towers of two tiles: a tile is free when none lies on it. The pairs to take to be left with
    // tiles and no free pair, or null.
    static List<(Tile, Tile)> DeadEnd(List<Tile> tiles, HashSet<string> tried)
    {
        // The sorted-by-show-order id list keys each set of remaining tiles, so a set reached by
        // two different pair orders is explored only once. A repeat returns null as a failed
        // branch.
        if (!tried.Add(string.Join(",", tiles.Select(t => t.Id))))
            return null;
        // A tile counts as free here only when no tile on a higher layer lies within 40 px on both
        // axes. Side blocking is ignored, which holds only for this level's layout of single
        // towers.
        var free = tiles.Where(t => !tiles.Any(u => u.Layer > t.Layer && Math.Abs(u.X - t.X) < 40 && Math.Abs(u.Y - t.Y) < 40)).ToList();
        // a.Id < b.Id lists each pair once.
        var pairs = (from a in free from b in free where a.Id < b.Id && a.Value == b.Value select (a, b)).ToList();
        // Tiles left with no free pair is the dead end sought, so an empty list of further steps
        // is returned. An emptied board has no pairs either, but it falls through the empty loop
        // to null, because clearing the board is not a dead end.
        if (tiles.Count > 0 && pairs.Count == 0)
            return new List<(Tile, Tile)>();
        foreach (var (a, b) in pairs)
        {
            // Depth-first: removes the pair and searches the rest. The first branch that reaches a
            // dead end wins.
            var rest = DeadEnd(tiles.Where(t => t.Id != a.Id && t.Id != b.Id).ToList(), tried);
            if (rest != null)
            {
                // Pairs are put in front on the way back out, so the list is in tap order.
                rest.Insert(0, (a, b));
                return rest;
            }
        }
        return null;
    }

    [Fact]
    public void StartSetsUpTheControllersAndHomeShowsVersionScoreAndStars()
    {
        // The seeded scores 1000 and 234 add up to the total of 1234, and the stars 3 and 2 give
        // 5.
        using var s = new HostSession(Save("{\"levelScore\":{\"EASY\":[1000,234]},\"levelStars\":{\"EASY\":[3,2]}}"));
        var start = Show(s);
        // Each line is matched by prefix, so trailing details after these texts don't matter.
        foreach (string line in new[] { "[analytics] session start", "[facebook] app activated", "[UNITY PLUGIN] [RATE APP]", "[UNITY PLUGIN] [SOUNDBOX]",
            "[UNITY PLUGIN] [GAME SERVICES]", "D/unity:renvarix:LocalizationController: System language: English", "[ads] init completed",
            "[ads] banner shown", "[audio] play LobbyFX" })
            Assert.Contains(start, l => l.StartsWith(line));
        Assert.Equal("Home", Screens(start));
        Assert.Equal(("v2.0.12", "1234", "5", "Play"), (Label(start, "Home/Version"), Label(start, "Home/TotalScore"), Label(start, "Home/Stars"),
            Label(start, "Home/Play/Caption")));
    }

    [Fact]
    public void ScreensSlideUnderTheInputLockAndTheBackKeyLeadsHomeToTheQuitDialog()
    {
        using var s = new HostSession(Save());
        s.Send("click info");
        s.Send("click help");
        var help = Show(s);
        // The first help page has no Prev button.
        Assert.True(Label(help, "Help/Pages/Page1/Text") != null && !Shows(help, "Help/Prev"));
        Assert.Contains("[audio] play PageFX", s.Send("click next")); // the button's PlaySound
        // Two more taps after the one above reach page 4, the last, which has no Next button.
        for (int i = 0; i < 2; i++)
            s.Send("click next");
        help = Show(s);
        Assert.True(Label(help, "Help/Pages/Page4/Text") != null && !Shows(help, "Help/Next"));
        s.Send("click prev");
        Assert.NotNull(Label(Show(s), "Help/Pages/Page3/Text"));
        // Each pair is the command and the single screen expected after it. Escape steps back one
        // screen each time, and from the game it toggles Pause.
        foreach (var (command, screen) in new[] { ("key escape", "Info"), ("key escape", "Home"), ("click play", "Difficulty"), ("key escape", "Home"),
            ("click play", "Difficulty"), ("click easy", "Level"), ("key escape", "Difficulty"), ("click easy", "Level"), ("click level1", "Game"),
            ("key escape", "Pause"), ("key escape", "Game") })
            Assert.Equal(screen, ScreenAfter(s, command));
        // The last pair slides the end screen in; until the slide is over taps hit the lock.
        FinishBoard(s);
        Assert.Contains("lock on", Show(s));
        Assert.Contains("locked: the tap hits the lock", s.Send("click next"));
        // One second of waiting lets the slide end and the lock go off, so the escapes below are
        // handled.
        s.Send("wait 1");
        foreach (var screen in new[] { "Level", "Difficulty", "Home" })
            Assert.Equal(screen, ScreenAfter(s, "key escape"));
        // Escape on Home does not leave at once but asks first.
        Assert.Contains("[dialog] alert \"Mahjong\" \"Do you really want to leave the game?\" buttons: Yes | No", s.Send("key escape"));
        s.Send("answer No");
        Assert.DoesNotContain(Show(s), l => l.StartsWith("dialog"));
        s.Send("key escape");
        // After Yes the host ends; Send then stops at the end of the output, and the last line
        // printed is "quit".
        Assert.Equal("quit", s.Send("answer Yes").Last()); // the program ended
    }

    [Fact]
    public void TheCarouselLocksDifficultiesByStarsAndTheChoiceSetsTitleThemeAndTiles()
    {
        // Fifty Easy levels at 3 stars give the 150 stars checked below. That is enough for Hard
        // but less than Casino's 350.
        using var s = new HostSession(Save("{\"levelStars\":{\"EASY\":[" + string.Join(",", Enumerable.Repeat(3, 50)) + "]}}"));
        s.Send("click play");
        var carousel = Show(s);
        Assert.Equal("150", Label(carousel, "Difficulty/Stars"));
        // The centred item is the one drawn at scale 1.18.
        Assert.Contains("  sprite Difficulty/Carousel/EASY EASY scale 1.18 1.18", carousel);
        Assert.True(Shows(carousel, "Difficulty/Carousel/HARD") && !Shows(carousel, "Difficulty/Carousel/HARD/Locker")); // needs 80
        // Hard, then Football, are centred and chosen through; on locked Casino, a first tap only
        // centres it.
        foreach (string item in new[] { "hard", "football", "casino", "casino" }) // the second tap on locked Casino does nothing
            s.Send("click " + item);
        var casino = Show(s);
        Assert.Equal("Difficulty", Screens(casino));
        Assert.Contains("  sprite Difficulty/Carousel/CASINO CASINO scale 1.18 1.18", casino);
        Assert.Equal("350", Label(casino, "Difficulty/Carousel/CASINO/Label"));
        Assert.True(Shows(casino, "Difficulty/Carousel/CASINO/Locker"));
        // Football has to be centred again (first tap) before the second tap chooses it.
        s.Send("click football");
        Assert.Contains("[analytics] screen FOOTBALL - Level", s.Send("click football"));
        var level = Show(s);
        Assert.Contains("  sprite Level/Title Txt_TitleSoccer", level);
        Assert.Contains("background bg-soccer", level);
        Assert.Contains("[audio] play FootballMusic", s.Send("click level1"));
        s.Send("click pause");
        var options = Show(s);
        Assert.Contains("  sprite Pause/Themes/SpecialTheme/Activated Options_ThemeSoccer", options);
        Assert.Contains("  sprite Pause/Tiles/SpecialTile/Activated Options_Tile04", options);
        // On a special difficulty the pause options have no auto-theme toggle.
        Assert.False(Shows(options, "Pause/AutoTheme"));
    }

    [Fact]
    public void LevelPagesShowFifteenLevelsWithLocksStarsDotsArrowsAndCounts()
    {
        // With 17 levels unlocked, the levels screen opens on page 2, which holds levels 16 to 30.
        // Slot 2 is level 17 (open) and slot 3 is level 18 (locked). The stars 3+2+1 give 6 out of
        // 300 (100 levels times 3).
        using var s = new HostSession(Save("{\"unlockedLevels\":{\"EASY\":17},\"levelStars\":{\"EASY\":[3,2,1]}}"));
        s.Send("click play");
        s.Send("click easy");
        var page2 = Show(s); // the page of the last unlocked level
        Assert.Equal(("17 / 100", "6 / 300"), (Label(page2, "Level/Unlocked"), Label(page2, "Level/LevelStars")));
        Assert.Equal(Enumerable.Range(16, 15).Select(n => n.ToString()), Enumerable.Range(1, 15).Select(i => Label(page2, Slot(i) + "/Label")));
        Assert.True(!Shows(page2, Slot(2) + "/Locker") && Shows(page2, Slot(3) + "/Locker"));
        // 1 is the second dot, counting from 0.
        Assert.Equal(1, ActiveDot(page2));
        Assert.True(Shows(page2, "Level/Left") && Shows(page2, "Level/Right"));
        Assert.Equal("Level", ScreenAfter(s, "click level3")); // level 18 is locked
        s.Send("click left");
        var page1 = Show(s);
        Assert.Equal("1", Label(page1, Slot(1) + "/Label"));
        Assert.Equal(new[] { 3, 2, 1, 0 }, Enumerable.Range(1, 4).Select(i => LevelStars(page1, i)));
        Assert.Equal(0, ActiveDot(page1));
        // Page 1 is the first, so it has no left arrow.
        Assert.False(Shows(page1, "Level/Left"));
    }

    [Fact]
    public void TapsSelectReplaceShakeAndMatchWhileScoreComboFreezeAndTimerRun()
    {
        using var s = new HostSession(Save());
        GoToLevel(s, "medium", 2);
        // The bar is read before and after two seconds of waiting; it should shrink as time runs.
        float before = TimerBar(Show(s));
        s.Send("wait 2");
        var board = Show(s);
        Assert.True(TimerBar(board) < before);
        Assert.Equal("2", Label(board, "Game/Level"));
        Assert.Contains("  sprite Game/Difficulty Txt_PausedClassicMedium", board);
        Assert.False(Shows(board, "Game/Steal")); // only a debug build has it
        var tiles = Tiles(board);
        // Medium level 2 deals 20 tiles.
        Assert.Equal(20, tiles.Count);
        // A tile blocked at its sides, with nothing lying on it (a tap there would hit the tile on top), only shakes.
        Tile blocked = tiles.First(t => !t.Free && !tiles.Any(u => u.Layer > t.Layer && Math.Abs(u.X - t.X) < 45 && Math.Abs(u.Y - t.Y) < 56));
        Assert.Contains("[audio] play HitFX", s.Send("tile " + blocked.Id));
        Assert.DoesNotContain(Tiles(Show(s)), t => t.Selected);
        var free = tiles.Where(t => t.Free).ToList();
        Tile b = free.First(t => free.Any(u => u.Id != t.Id && u.Value == t.Value));
        // b and c are a free pair; a is a free tile of another value. The game's own flag decides
        // which tiles are free.
        Tile c = free.First(u => u.Id != b.Id && u.Value == b.Value), a = free.First(t => t.Value != b.Value);
        foreach (Tile tapped in new[] { a, b }) // b, of another value, takes over the selection
        {
            s.Send("tile " + tapped.Id);
            Assert.Equal(new[] { tapped.Id }, Tiles(Show(s)).Where(t => t.Selected).Select(t => t.Id));
        }
        Assert.Contains("[audio] play MatchFX", s.Send("tile " + c.Id));
        var matched = Show(s);
        // Only the matched pair leaves the board, and the other tiles keep their show order.
        Assert.Equal(tiles.Select(t => t.Id).Except(new[] { b.Id, c.Id }), Tiles(matched).Select(t => t.Id));
        Assert.Equal("10", Label(matched, "Game/Score"));
        // Quick pairs double the points from the fourth on, up to x32; the next one freezes the timer.
        for (int pair = 2; pair <= 9; pair++)
        {
            // Each call must find a pair. In the assertion below, only the ninth pair shows the
            // frozen bar and the earlier ones do not.
            Assert.NotNull(PlayOnePair(s));
            var now = Show(s);
            if (pair == 4)
                Assert.Equal("x2", Label(now, "Game/Combo"));
            Assert.Equal(pair == 9, Shows(now, "Game/TimerBar/FrozenBar"));
        }
        Assert.Equal("660", Label(Show(s), "Game/Score"));
    }

    [Fact]
    public void HintCostsPointsUndoPutsThePairBackHighlightTurnsOffAndDebugBuildsSteal()
    {
        // The debug build is needed for the Steal button checked later.
        using var s = OnDevice("{\"isDebugBuild\":true}");
        GoToLevel(s, "easy", 1);
        Assert.True(Shows(Show(s), "Game/Steal"));
        // One pair is played first so that the hint's cost has a score to take from.
        PlayOnePair(s);
        Assert.Contains("[audio] play HintFX", s.Send("click hint"));
        var hinted = Show(s);
        Assert.Equal("0", Label(hinted, "Game/Score")); // 10 less the first hint's 50, kept at 0
        var marked = Tiles(hinted).Where(t => t.Free && t.Highlighted).ToList();
        // The hint marks exactly two free tiles of one value.
        Assert.True(marked.Count == 2 && marked[0].Value == marked[1].Value);
        Assert.Contains("[audio] play UndoFX", s.Send("click undo"));
        var undone = Tiles(Show(s));
        // Easy level 1 has 8 tiles. Undo brings the played pair back after the hint, so all 8 are
        // there again.
        Assert.Equal(8, undone.Count);
        // With highlighting on, the blocked tiles are the highlighted ones and the free ones are
        // not.
        Assert.All(undone, t => Assert.Equal(!t.Free, t.Highlighted));
        s.Send("click highlight");
        var plain = Show(s);
        Assert.True(Shows(plain, "Game/Highlight/Off"));
        Assert.DoesNotContain(Tiles(plain), t => t.Highlighted);
        s.Send("click steal");
        // Steal takes away one pair: 8 tiles become 6.
        Assert.Equal(6, Tiles(Show(s)).Count);
    }

    [Fact]
    public void ADeadEndOpensTheShufflePopupAndShufflingLetsTheBoardBeFinished()
    {
        using var s = new HostSession(Save());
        GoToLevel(s, "easy", 2);
        List<(Tile, Tile)> path;
        // DeadEnd gets a fresh visited set for each deal. When a deal has no path to a dead end,
        // the level is restarted for a new deal, at most five times.
        for (int deal = 0; (path = DeadEnd(Tiles(Show(s)), new HashSet<string>())) == null; deal++)
        {
            Assert.True(deal < 5); // only a deal with every top tile of one value has no dead end
            s.Send("click pause");
            RestartFromPause(s);
        }
        List<string> last = null;
        foreach (var (a, b) in path)
        {
            s.Send("tile " + a.Id);
            // Only the output of the last tap is kept, because the popup's analytics line is
            // printed when the last pair is taken.
            last = s.Send("tile " + b.Id);
        }
        Assert.Contains("[analytics] screen Shuffle Popup", last);
        var stuck = Show(s);
        Assert.Equal("Game + Shuffle Popup", Screens(stuck));
        Assert.Equal("No more moves", Label(stuck, "Game/ShufflePopup/Title"));
        s.Send("click shuffle");
        var shuffled = Show(s);
        Assert.Equal("Game", Screens(shuffled));
        // Shuffling keeps the number of tiles.
        Assert.Equal(Tiles(stuck).Count, Tiles(shuffled).Count);
        FinishBoard(s);
        // Contains is used because the end screen's name may be joined with other screens.
        Assert.Contains("EndGame", Screens(Show(s)));
    }

    // "Next difficulty after the last level" needs a level 100 that the data does not hold (see the report).
    [Fact]
    public void FinishingSavesScoreAndStarsCountsThemUpThenReplayNextAndLevelsWork()
    {
        using var s = new HostSession(Save());
        GoToLevel(s, "easy", 1);
        var finish = FinishBoard(s);
        // Read right after the last pair, while the end screen is still counting the score up;
        // after three seconds the final score is read.
        int counting = EndScore(Show(s));
        s.Send("wait 3");
        var end = Show(s);
        int score = EndScore(end), stars = EndStars(end);
        Assert.True(counting < score && score > 40); // four pairs of 10 and the time bonus
        Assert.InRange(stars, 1, 3);
        Assert.Equal("1", Label(end, "EndGame/Level"));
        // The leaderboard report with the final score is printed while the board is being
        // finished.
        Assert.Contains($"[activity] reportGameScore(LEADERBOARD_ID_EASY, {score})", finish);
        s.Send("click replay");
        var replay = Show(s);
        // Replay starts level 1 over with score 0 and all 8 tiles.
        Assert.Equal(("1", "0", 8), (Label(replay, "Game/Level"), Label(replay, "Game/Score"), Tiles(replay).Count));
        FinishBoard(s);
        s.Send("wait 3");
        s.Send("click next");
        var next = Show(s);
        // Next leads to level 2, which has 12 tiles.
        Assert.Equal(("2", 12), (Label(next, "Game/Level"), Tiles(next).Count));
        FinishBoard(s);
        s.Send("wait 3");
        s.Send("click levels");
        var levels = Show(s);
        // Finishing levels 1 and 2 unlocks level 3, so 3 of 100 are open.
        Assert.Equal("3 / 100", Label(levels, "Level/Unlocked"));
        Assert.False(Shows(levels, Slot(3) + "/Locker"));
        // Level 1 keeps at least the stars of its first finish, since the replay's result can only
        // match or beat it.
        Assert.InRange(LevelStars(levels, 1), stars, 3);
        Assert.InRange(LevelStars(levels, 2), 1, 3);
        s.Send("key escape");
        s.Send("key escape");
        Assert.True(int.Parse(Label(Show(s), "Home/TotalScore")) > score); // the total follows each finished match
        // Past Easy's last level, Next leads to the difficulty screen with Medium in the centre.
        using var last = new HostSession(Save("{\"unlockedLevels\":{\"EASY\":100}}"));
        GoToLevel(last, "easy", 10); // slot 10 of the last page is level 100
        // Level 100 shows the zoom tip over the board, as the zoom test does for level 3; tapping
        // it closes the tip so the tiles can be tapped.
        last.Send("click ZoomTutorial");
        FinishBoard(last);
        last.Send("wait 3");
        last.Send("click next");
        var difficulty = Show(last);
        Assert.Equal("Difficulty", Screens(difficulty));
        Assert.Contains("  sprite Difficulty/Carousel/MEDIUM MEDIUM scale 1.18 1.18", difficulty);
    }

    [Fact]
    public void PauseResumesRestartsAndLeavesThroughTheDialogOrAtOnceInADebugBuild()
    {
        // The same leave dialog is expected from both Levels and Home in the pause screen.
        string leave = "[dialog] alert \"Mahjong\" \"Do you really want to leave the game?\" buttons: Yes | No";
        using (var s = new HostSession(Save()))
        {
            GoToLevel(s, "easy", 1);
            PlayOnePair(s);
            Assert.Equal("Pause", ScreenAfter(s, "click pause"));
            Assert.Equal("Game", ScreenAfter(s, "click resume"));
            s.Send("click pause");
            Assert.Contains("[dialog] alert \"Mahjong\" \"Do you really want to restart this level?\" buttons: Yes | No", s.Send("click restart"));
            // Answering No keeps the pause screen and the match.
            Assert.Equal("Pause", ScreenAfter(s, "answer No"));
            Assert.Contains(leave, s.Send("click levels"));
            // Cancelling the leave dialog also keeps the pause screen.
            Assert.Equal("Pause", ScreenAfter(s, "cancel"));
            s.Send("click restart");
            Assert.DoesNotContain("[analytics] screen EASY - Level", s.Send("answer Yes")); // the dismissed dialog's answer is gone
            var restarted = Show(s);
            // After the restart the score is 0 and all 8 tiles are back.
            Assert.Equal(("Game", "0", 8), (Screens(restarted), Label(restarted, "Game/Score"), Tiles(restarted).Count));
            s.Send("click pause");
            Assert.Contains(leave, s.Send("click levels"));
            Assert.Equal("Level", ScreenAfter(s, "answer Yes"));
            s.Send("click level1");
            s.Send("click pause");
            Assert.Contains(leave, s.Send("click home"));
            Assert.Equal("Home", ScreenAfter(s, "answer Yes"));
        }
        using (var s = OnDevice("{\"isDebugBuild\":true}"))
        {
            GoToLevel(s, "easy", 1);
            s.Send("click pause");
            // In a debug build, Home leaves without a dialog.
            Assert.DoesNotContain(s.Send("click home"), l => l.StartsWith("[dialog]"));
            Assert.Equal("Home", Screens(Show(s)));
        }
    }

    [Fact]
    public void OptionsSetThemeAutoThemeTilesMusicAndSound()
    {
        using var s = new HostSession(Save());
        GoToLevel(s, "easy", 1);
        s.Send("click pause");
        s.Send("click BG6");
        var picked = Show(s);
        Assert.Contains("background bg6", picked);
        // Choosing a theme switches the background at once.
        Assert.True(Shows(picked, "Pause/Themes/BG6/Activated") && Shows(picked, "Pause/AutoTheme/Off")); // a chosen theme ends the auto theme
        RestartFromPause(s);
        // The chosen theme stays after a restart.
        Assert.Contains("background bg6", Show(s));
        s.Send("click pause");
        s.Send("click autotheme");
        Assert.True(Shows(Show(s), "Pause/AutoTheme/On"));
        // With auto theme on, each restart draws a theme. The loop restarts until bg6 is no longer
        // the background, failing after 20 tries.
        for (int start = 0; Show(s).Contains("background bg6"); start++) // each start draws a theme: bg6 goes soon
        {
            Assert.True(start < 20);
            RestartFromPause(s);
            s.Send("click pause");
        }
        s.Send("click TILE_2");
        var tiles = Show(s);
        // Choosing TILE_2 moves the Activated mark off TILE_1.
        Assert.True(Shows(tiles, "Pause/Tiles/TILE_2/Activated") && !Shows(tiles, "Pause/Tiles/TILE_1/Activated"));
        // Turning music off pauses the playing game music.
        Assert.Contains("[audio] pause GameMusic", s.Send("click music"));
        s.Send("click sound");
        var quiet = Show(s);
        Assert.True(Shows(quiet, "Pause/Music/Off") && Shows(quiet, "Pause/Sound/Off"));
        // With both music and sound off, neither resuming nor playing a pair plays any sound.
        Assert.DoesNotContain(s.Send("click resume").Concat(PlayOnePair(s)), l => l.StartsWith("[audio] play"));
        s.Send("click pause");
        s.Send("click home");
        s.Send("answer Yes");
        var home = Show(s);
        Assert.True(Shows(home, "Home/Music/Off") && Shows(home, "Home/Sound/Off"));
        // Sound is turned back on from Home, and the next button tap plays its effect.
        Assert.Contains("[audio] play ButtonFX", s.Send("click sound").Concat(s.Send("click info")));
        s.Send("key escape");
        GoToLevel(s, "easy", 1);
        s.Send("click pause");
        // Turning sound on at home also turns it on in the pause screen.
        Assert.True(Shows(Show(s), "Pause/Sound/On")); // the pause toggle follows the home one
    }

    [Fact]
    public void TheZoomTipShowsOnceFromLevelThreeAndPinchZoomsAndDragPansTheBoard()
    {
        // A narrow screen, so the board is shrunk to fit and can be zoomed in.
        using var s = OnDevice("{\"screen\":{\"width\":600,\"height\":1280}}", "{\"unlockedLevels\":{\"EASY\":3}}");
        // Level 3 of Easy is unlocked by the save; entering it opens the tip.
        Assert.Contains("[analytics] screen Zoom Tutorial", GoToLevel(s, "easy", 3));
        var tip = Show(s);
        Assert.Equal("Game + Zoom Tutorial", Screens(tip));
        Assert.Contains(tip, l => l.StartsWith("  sprite Game/ZoomTutorial/Hand Ingame_PintchHand0"));
        Assert.Equal("Game", ScreenAfter(s, "click ZoomTutorial"));
        // The first two tiles in show order are compared before and after each gesture.
        var fitted = Tiles(Show(s)).Take(2).ToArray();
        s.Send("pinch 300 640 100 400");
        var zoomed = Tiles(Show(s)).Take(2).ToArray();
        int gap = zoomed[1].X - zoomed[0].X;
        // A wider horizontal gap between the same two tiles means the board was zoomed in.
        Assert.True(gap > fitted[1].X - fitted[0].X);
        s.Send("drag 300 640 100 500");
        var panned = Tiles(Show(s)).Take(2).ToArray();
        // The drag moves the first tile, while the gap stays the same within one pixel.
        Assert.NotEqual((zoomed[0].X, zoomed[0].Y), (panned[0].X, panned[0].Y));
        Assert.InRange(panned[1].X - panned[0].X, gap - 1, gap + 1); // same zoom, rounded pixels
        s.Send("click pause");
        RestartFromPause(s);
        // After a restart the tip does not show again.
        Assert.Equal("Game", Screens(Show(s)));
    }

    [Fact]
    public void ProgressOutlivesTheRunAndBeatsAnOlderExternalCopy()
    {
        // Both runs below share this folder, so the second one sees the first one's progress.
        string save = Save();
        int score, stars;
        using (var s = new HostSession(save))
        {
            GoToLevel(s, "easy", 1);
            FinishBoard(s);
            s.Send("wait 3");
            var end = Show(s);
            (score, stars) = (EndScore(end), EndStars(end));
        }
        string external = Path.Combine(save, "external", "savegamev2.bin");
        Directory.CreateDirectory(Path.GetDirectoryName(external));
        // An external copy with less progress, only one unlocked level, is put beside the internal
        // save before the second start.
        File.WriteAllText(external, "{\"unlockedLevels\":{\"EASY\":1}}");
        using (var s = new HostSession(save))
        {
            var home = Show(s);
            Assert.Equal((score.ToString(), stars.ToString()), (Label(home, "Home/TotalScore"), Label(home, "Home/Stars")));
            // The external copy is deleted at start and the richer internal progress is kept.
            Assert.False(File.Exists(external));
            s.Send("click play");
            s.Send("click easy");
            var levels = Show(s);
            // The one finished level's stars are all the stars counted on the levels screen.
            Assert.Equal((stars, stars + " / 300"), (LevelStars(levels, 1), Label(levels, "Level/LevelStars")));
        }
    }

    [Fact]
    public void LabelsComeFromTheTableInTheDevicesLanguageOrFallBack()
    {
        using var s = OnDevice("{\"systemLanguage\":\"German\"}");
        var home = Show(s);
        // The device reports German, and the log line shows it.
        Assert.Contains("D/unity:renvarix:LocalizationController: System language: German(German)", home);
        // The captions stay in English because the table has no German entries.
        Assert.Equal(("Play", "Total score"), (Label(home, "Home/Play/Caption"), Label(home, "Home/ScoreCaption"))); // the table has English only
        s.Send("click info");
        s.Send("click help");
        s.Send("click next");
        Assert.Equal("A tile is free when no tile lies on top of it\\nand its left or right side is open.", Label(Show(s), "Help/Pages/Page2/Text"));
        s.Send("key escape");
        // The comments link carries the device language as "de".
        Assert.Contains(s.Send("click comments"), l => l.StartsWith("[page] web view ") && l.Contains("&lang=de&"));
    }

    [Fact]
    public void TheThirdLaunchAsksForARatingAndNoThanksEndsIt()
    {
        string save = Save();
        // Six launches on one save folder: only the third asks for a rating. After "No thanks",
        // the later launches do not ask again.
        for (int launch = 1; launch <= 6; launch++)
        {
            using var s = new HostSession(save);
            var start = Show(s);
            Assert.Equal(launch == 3, start.Any(l => l.StartsWith("[dialog] review")));
            if (launch == 3)
            {
                Assert.Contains("[dialog] review \"Rate Mahjong\" \"If you enjoy playing Mahjong please take a moment to rate it. Thanks for your support!\""
                    + " buttons: Rate now | Remind me later | No thanks", start);
                s.Send("answer No thanks");
            }
        }
    }

    [Fact]
    public void AnOutdatedVersionGetsTheForcedUpdateDialogAndAFailedCheckIsLogged()
    {
        string forced = "[dialog] alert \"\" \"This version of Mahjong is no longer supported. Please update to keep playing.\" buttons: Update now";
        // A bundle version lower than the app's own (2.0.12 in the other tests) triggers the
        // forced update dialog.
        using (var s = OnDevice("{\"activity\":{\"getBundleVersion\":\"2.0.11\"}}"))
        {
            var start = Show(s);
            Assert.Contains(forced, start);
            Assert.Equal("v2.0.11", Label(start, "Home/Version"));
            // The first printed line is skipped. After the store page opens, the dialog comes
            // back.
            Assert.Equal(new[] { "[page] Play Store review page", forced }, s.Send("answer Update now").Skip(1));
            // Cancelling does not get past the dialog either: it is shown again as the last line.
            Assert.Equal(forced, s.Send("cancel").Last());
        }
        // The urlMap sends the remote-config request to a host that can't be reached. The failure
        // is logged, and in a debug build no dialog appears.
        using (var s = OnDevice("{\"isDebugBuild\":true,\"urlMap\":{\"https://client-service.example/\":\"https://offline.example/\"}}"))
        {
            var start = Show(s);
            Assert.Contains("E/unity:renvarix:RemoteConfig: ERROR getting initial remote config from lanlador -> Cannot resolve destination host", start);
            Assert.DoesNotContain(start, l => l.StartsWith("[dialog]"));
        }
    }

    [Fact]
    public void LeaderboardsSignInShowAndTakeTheScoreOnPlayGamesOrOpenThroughTheActivity()
    {
        using (var s = OnDevice("{\"activity\":{\"useGooglePlayGames\":true}}"))
        {
            Assert.Contains("[play-games] activated", Show(s));
            var first = s.Send("click leaderboards");
            // The first tap on leaderboards signs in and shows an empty list.
            Assert.Contains("[social] signed in", first);
            Assert.Contains("[social] leaderboards: none", first);
            GoToLevel(s, "easy", 1);
            var finish = FinishBoard(s);
            s.Send("wait 3");
            int score = EndScore(Show(s));
            // With Play Games, the finished match's score is sent to the Easy leaderboard.
            Assert.Contains($"[social] score {score} on LEADERBOARD_ID_EASY", finish);
            Assert.Contains($"[social] leaderboards: LEADERBOARD_ID_EASY={score}", s.Send("gui Show Leaderboards"));
        }
        // One hundred Easy and one hundred Medium levels at 3 stars each give 600 stars, enough to
        // open Fruits.
        using (var s = new HostSession(Save("{\"levelStars\":{\"EASY\":[" + string.Join(",", Enumerable.Repeat(3, 100)) + "],\"MEDIUM\":[" + string.Join(",", Enumerable.Repeat(3, 100)) + "]}}")))
        {
            // Without Play Games, leaderboards open through the native activity call.
            Assert.Contains("[activity] showLeaderboards()", s.Send("click leaderboards")); // its score report: after a finished match
            s.Send("click play");
            // The first tap on Fruits centres it, the second chooses it, and then level 1 is
            // entered.
            foreach (string item in new[] { "hard", "casino", "fruits", "fruits", "level1" })
                s.Send("click " + item);
            Assert.Contains(FinishBoard(s), l => l.StartsWith("[activity] reportGameScore(LEADERBOARD_ID_FRUITS, "));
        }
    }

    [Fact]
    public void AdsShowTheBannerTheHudMakesRoomFullscreenAdsFollowTheThresholdRemoveAdOnlyOnHome()
    {
        // A fullscreen threshold of 0 shows a fullscreen ad from the very first match. The wide
        // banner metrics make the game's HUD scale down.
        using var s = OnDevice("{\"smartAds\":{\"attributes\":{\"levels_to_enable_fullscreen\":\"0\"},\"bannerMetrics\":{\"x\":140,\"y\":645,\"width\":1000,\"height\":75}}}");
        var start = Show(s);
        Assert.Contains("[ads] banner shown", start);
        Assert.True(Shows(start, "Banner/BannerBackground"));
        s.Send("click play");
        // RemoveAd shows only on Home: it is gone on the difficulty screen and back after
        // returning.
        Assert.False(Shows(Show(s), "RemoveAd"));
        s.Send("click back");
        Assert.True(Shows(Show(s), "RemoveAd"));
        Assert.Contains("[ads] fullscreen ad: start of match", GoToLevel(s, "easy", 1));
        var hud = Show(s);
        Assert.False(Shows(hud, "RemoveAd"));
        foreach (string button in new[] { "Pause", "Undo", "Hint", "Highlight" }) // shrunk to fit beside the wide banner
            Assert.Contains(hud, l => Regex.IsMatch(l, $"^  sprite Game/{button} {button} scale 0\\.\\d+ 0\\.\\d+$"));
        s.Send("click pause");
        s.Send("click levels");
        // Leaving a match shows the end-of-match fullscreen ad.
        Assert.Contains("[ads] fullscreen ad: end of match", s.Send("answer Yes"));
    }

    [Fact]
    public void AnalyticsLogsTheSessionScreensAndGameEvents()
    {
        using var s = new HostSession(Save());
        var info = s.Send("click info");
        foreach (string line in new[] { "[analytics] session start", "[analytics] event App Life Cycle/Open App/Open App/", "[analytics] dispatch hits",
            "Analytics initialized: Mahjong, com.lanlador.mahjongv2, version 2.0.12, tracking id UA-MAHJONG-1, android: True", "[analytics] screen Info" })
            Assert.Contains(info, l => l.StartsWith(line));
        foreach (var (command, screen) in new[] { ("click back", "Home"), ("click play", "Difficulty"), ("click easy", "EASY - Level"), ("click level1", "Game") })
            Assert.Contains("[analytics] screen " + screen, s.Send(command));
        var finish = FinishBoard(s);
        foreach (string line in new[] { "[analytics] screen EndGame", "[analytics] event Game/Finished/EASY - 1/", "[analytics] event Shuffle/qtd/EASY - 1/0",
            "[analytics] event Restart/qtd/EASY - 1/0" })
            Assert.Contains(finish, l => l.StartsWith(line));
    }

    [Fact]
    public void CommentsMoreGamesAndStoreLinksOpen()
    {
        using var s = new HostSession(Save());
        s.Send("click info");
        Assert.Contains("[page] web view https://www.support.example/site/contactus/view?game=MAHJONG&lang=en&appName=MAHJONG_ANDROID_PHONE"
            + "&appVersion=2.0.12&deviceId=0123456789abcdef&deviceModel=Android%20Phone-Generic%20Android&osVersion=Android%20OS%209%20%2F%20API-28"
            + "&deviceDimensions=1280x720&adjustToken=abc123", s.Send("click comments"));
        // More games opens the store search for the publisher.
        Assert.Contains("[OpenURL] market://search?q=pub:Lanlador.com", s.Send("click moregames"));
        Assert.Contains("[page] Play Store review page", s.Send("click rate"));
    }

    [Fact]
    public void APushNotificationIsHandedToTheNativeHelper()
    {
        using var s = new HostSession(Save());
        // The pushed JSON is handed to the native helper unchanged.
        Assert.Contains("[parse] handleParsePushNotificationReceived {\"alert\":\"New levels!\"}", s.Send("push {\"alert\":\"New levels!\"}"));
    }

    [Fact]
    public void TheSoundDemoButtonsPlayMusicAndEffect()
    {
        using var s = new HostSession(Save());
        // The demo GUI buttons are pressed through the host's `gui` command.
        Assert.Contains("[audio] play DemoMusic", s.Send("gui PlayBackground"));
        Assert.Contains("[audio] play DemoFX", s.Send("gui PlayFX"));
    }

    /// <summary>
    /// An otherwise empty component that lets the singleton test own every instance of its type.
    /// </summary>
    public class Probe : MonoBehaviour { }

    // In process. AppInfo and TrackedBundleVersion are seen through the host (the version label at the start and in the
    // version check; the comments link's appVersion); UniWebViewHelper only hands on Screen's size.
    [Fact]
    public void ClonerCopiesBoardsDeeplyAndTheSceneSingletonFindsItsObjectAgain()
    {
        var piece = new MahjongPiece { value = 4, layer = 1, indexX = 2, indexY = 3, id = 7 };
        // A 1 x 1 x 2 board whose second slot is empty.
        MahjongPiece[][][] copy = Cloner.cloneArray(new[] { new[] { new[] { piece, null } } });
        MahjongPiece clone = copy[0][0][0];
        // The copy is a new piece object with the same field values, and the empty slot stays
        // null.
        Assert.NotSame(piece, clone);
        Assert.Equal((4, 1, 2, 3, 7), (clone.value, clone.layer, clone.indexX, clone.indexY, clone.id));
        Assert.Null(copy[0][0][1]);

        // With no Probe in the scene, Instance is null.
        Assert.Null(MonoBehaviourSingleton<Probe>.Instance);
        Probe first = new GameObject("first").AddComponent<Probe>();
        Assert.Same(first, MonoBehaviourSingleton<Probe>.Instance);
        // DestroyImmediate removes the first object at once, so the next lookup must find the
        // second Probe instead of the destroyed one.
        UnityEngine.Object.DestroyImmediate(first.gameObject);
        Probe second = new GameObject("second").AddComponent<Probe>();
        Assert.Same(second, MonoBehaviourSingleton<Probe>.Instance);
        // The second object is destroyed too, so no Probe is left for other tests.
        UnityEngine.Object.DestroyImmediate(second.gameObject);
    }
}
