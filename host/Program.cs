// The start: builds the scene, starts the config server stand-in and plays typed commands (one a
// line on standard input) as the touch screen, keys and native dialogs of the phone.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using ConfigServerStandIn;
using Mahjong;
using Prime31;
using UnityEngine;

/// <summary>
/// Each typed line goes through Execute to Command. Each input command queues mouse or touch events
/// on Input and then advances EngineLoop one or more frames, so the game sees the events in the
/// same order that a device would report them.
/// </summary>
public static class Program
{
    const float Settle = 1.5f; // time run after each command, so slides and delayed calls finish
    const float TapSettle = 0.3f; // after a touch on the board: a removed pair has fallen, play goes on quickly

    /// <summary>
    /// The server is started before the scene is built, and it is stopped only after the loop ends.
    /// The first Run(Settle) lets the new scene run its opening frames before any command is read.
    /// </summary>
    public static void Main()
    {
        ConfigServer.Start();
        Scene.Build();
        EngineLoop.Run(Settle);
        string line;
        // QuitRequested is tested first, so no further line is read once the engine has asked to
        // quit. Execute is reached only with a non-null line. The loop ends at end of input, on an
        // engine quit request, or when Execute returns false.
        while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null && Execute(line))
        {
        }
        // Printed on every way out of the loop.
        Console.WriteLine("quit");
        ConfigServer.Stop();
    }

    // Runs one typed line (echoed as "$ line"); false when the session ends.
    public static bool Execute(string line)
    {
        line = line.Trim();
        // Blank lines and lines starting with '#' are skipped silently, with no echo, and the
        // session continues.
        if (line.Length == 0 || line.StartsWith("#"))
            return true;
        Console.WriteLine("$ " + line);
        // RemoveEmptyEntries lets "tap  10   20" still split into three parts. Because the trimmed
        // line is not empty, a[0] always exists.
        string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            // Only the command word is lowercased; the arguments keep their case. rest is the line
            // after the command word, so "click Pause/Resume" gives rest "Pause/Resume". The
            // result is false when the command asked to quit or the engine requested it.
            return Command(a[0].ToLowerInvariant(), a, line.Substring(a[0].Length).Trim()) && !EngineLoop.QuitRequested;
        }
        catch (Exception e)
        {
            Console.WriteLine("error: " + e.Message);
            return true;
        }
    }

    /// <summary>
    /// Commands that break out of the switch are followed by one Settle run. Those that return
    /// directly skip it: show injects nothing, tile and tap run their own shorter settle, wait runs
    /// for its own time, and quit and unknown commands end or do nothing.
    /// </summary>
    static bool Command(string cmd, string[] a, string rest)
    {
        switch (cmd)
        {
            case "show": Show(); return true;
            case "click": Click(rest); break;
            case "tile": Tap(TilePoint(int.Parse(a[1]))); return true;
            case "tap": Tap(new Vector3(F(a[1]), F(a[2]), 0f)); return true;
            case "drag": Drag(new Vector2(F(a[1]), F(a[2])), new Vector2(F(a[3]), F(a[4]))); break;
            case "pinch": Pinch(new Vector2(F(a[1]), F(a[2])), F(a[3]), F(a[4])); break;
            // The key name is matched case-insensitively against KeyCode, so "key escape" queues
            // KeyCode.Escape.
            case "key": Input.QueueKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true)); break;
            case "answer": EtceteraAndroid.Answer(rest); break;
            case "cancel": EtceteraAndroid.Cancel(); break;
            case "push": Parse.ParsePush.Receive(rest); break;
            case "gui": GUI.Press(rest); break;
            case "wait": EngineLoop.Run(F(a[1])); return true;
            case "quit": return false;
            default: Console.WriteLine("unknown command: " + cmd); return true;
        }
        EngineLoop.Run(Settle);
        return true;
    }

    /// <summary>
    /// The invariant culture makes "1.5" read as one and a half on any machine locale.
    /// </summary>
    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    // ---- input ----

    // The tap NGUI delivers: OnClick to the named object, unless the lock overlay catches it.
    static void Click(string path)
    {
        GameObject target = Find(path);
        if (target == null)
            Console.WriteLine("no active object " + path);
        else if (Scene.Main.lockContainer.activeSelf)
            Console.WriteLine("locked: the tap hits the lock");
        else
            target.SendMessage("OnClick");
    }

    /// <summary>
    /// The press and the release go into separate frames, so a handler watching button-down and
    /// button-up sees each one. Only mouse events are queued, with no touches.
    /// </summary>
    static void Tap(Vector3 p)
    {
        Input.QueueMouse(0, true, p);
        EngineLoop.Frame();
        Input.QueueMouse(0, false, p);
        EngineLoop.Frame();
        EngineLoop.Run(TapSettle);
    }

    /// <summary>
    /// Drag and Pinch both move over this many frames.
    /// </summary>
    const int Steps = 10;

    /// <summary>
    /// The mouse is queued only on press and release, while the single touch reports every step.
    /// For example, from (0,0) to (100,0) gives ten Moved touches at x = 10, 20 … 100, each with
    /// delta (10,0).
    /// </summary>
    static void Drag(Vector2 from, Vector2 to)
    {
        Input.QueueMouse(0, true, from);
        Input.QueueTouches(new Touch(from, Vector2.zero, TouchPhase.Began));
        EngineLoop.Frame();
        Vector2 prev = from;
        for (int i = 1; i <= Steps; i++)
        {
            // i starts at 1, so the first move is already one step along, and the last step lands
            // exactly on the end point.
            Vector2 p = Lerp(from, to, i / (float)Steps);
            Input.QueueTouches(new Touch(p, p - prev, TouchPhase.Moved));
            EngineLoop.Frame();
            prev = p;
        }
        Input.QueueMouse(0, false, to);
        Input.QueueTouches(new Touch(to, Vector2.zero, TouchPhase.Ended));
        EngineLoop.Frame();
    }

    // Two fingers around (x, y) on a horizontal line, from one distance apart to another.
    static void Pinch(Vector2 c, float from, float to)
    {
        Vector2 a = new Vector2(c.x - from / 2f, c.y), b = new Vector2(c.x + from / 2f, c.y);
        Input.QueueMouse(0, true, a);
        Input.QueueTouches(new Touch(a, Vector2.zero, TouchPhase.Began));
        EngineLoop.Frame();
        Input.QueueMouse(1, true, b);
        // The second finger lands one frame after the first, with the first reported Stationary,
        // so there is one frame with a single touch and then frames with two.
        Input.QueueTouches(new Touch(a, Vector2.zero, TouchPhase.Stationary), new Touch(b, Vector2.zero, TouchPhase.Began));
        EngineLoop.Frame();
        for (int i = 1; i <= Steps; i++)
        {
            // Each step moves both fingers equally outward or inward, and every Moved touch
            // carries its own change since the last frame.
            float d = from + (to - from) * i / Steps;
            Vector2 na = new Vector2(c.x - d / 2f, c.y), nb = new Vector2(c.x + d / 2f, c.y);
            Input.QueueTouches(new Touch(na, na - a, TouchPhase.Moved), new Touch(nb, nb - b, TouchPhase.Moved));
            EngineLoop.Frame();
            a = na;
            b = nb;
        }
        Input.QueueMouse(0, false, a); // the first finger first, so the release is no tile tap
        Input.QueueTouches(new Touch(a, Vector2.zero, TouchPhase.Ended), new Touch(b, Vector2.zero, TouchPhase.Stationary));
        EngineLoop.Frame();
        // The second finger is released in a frame of its own after the first, with mouse button
        // 1.
        Input.QueueMouse(1, false, b);
        Input.QueueTouches(new Touch(b, Vector2.zero, TouchPhase.Ended));
        EngineLoop.Frame();
    }

    static Vector2 Lerp(Vector2 a, Vector2 b, float t) => new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);

    // ---- what the screen shows ----

    static void Show()
    {
        foreach (Transform screen in Children(Scene.UiRoot.transform))
            Walk(screen);
        // The theme sits under GameRoot, so activeInHierarchy treats it as hidden when an ancestor
        // is off. A missing sprite prints an empty name.
        if (Scene.Main.theme.activeInHierarchy)
            Console.WriteLine("background " + Scene.Main.theme.GetComponent<SpriteRenderer>().sprite?.name);
        if (Scene.Main.lockContainer.activeSelf)
            Console.WriteLine("lock on");
        if (EtceteraAndroid.OpenDialog != null)
            Console.WriteLine("dialog " + EtceteraAndroid.OpenDialog);
        if (Scene.Main.game.activeSelf)
            ShowTiles();
    }

    /// <summary>
    /// An invisible object hides its whole subtree. When an object has both a label and a sprite,
    /// the label wins, so a button shows as its sprite line followed by its Caption label's line.
    /// </summary>
    static void Walk(Transform t)
    {
        if (!Visible(t))
            return;
        GameObject go = t.gameObject;
        BaseScene scene = go.GetComponent<BaseScene>();
        if (scene != null && !(scene is MainScene))
            Console.WriteLine("screen " + scene.SceneName);
        UILabel label = go.GetComponent<UILabel>();
        UISprite sprite = go.GetComponent<UISprite>();
        if (label != null)
            Console.WriteLine("  label " + Path(t) + " \"" + label.text?.Replace("\n", "\\n") + "\"");
        else if (sprite != null)
            Console.WriteLine("  sprite " + Path(t) + " " + sprite.spriteName + Scale(t));
        foreach (Transform child in Children(t))
            Walk(child);
    }

    // Active, not faded out, and (for what the game slides: screens, pages, carousel items) inside the view.
    static bool Visible(Transform t)
    {
        if (!t.gameObject.activeSelf)
            return false;
        UIWidget w = t.GetComponent<UIWidget>();
        if (w != null && w.alpha < 0.001f)
            return false;
        bool slides = t.GetComponent<BaseScene>() != null || (t.parent != null &&
            (t.parent.GetComponent<UICenterOnChild>() != null || t.parent.GetComponent<PageContainer>() != null));
        float half = Scene.UiRoot.GetComponent<UIPanel>().GetViewSize().x / 2f;
        return !slides || Math.Abs(Scene.UiRoot.transform.InverseTransformPoint(t.position).x) < half;
    }

    /// <summary>
    /// The scale is left out when both x and y are within 0.005 of 1; otherwise it is printed like
    /// " scale 1.2 0.8". z is never printed.
    /// </summary>
    static string Scale(Transform t)
    {
        Vector3 s = t.localScale;
        return Math.Abs(s.x - 1f) < 0.005f && Math.Abs(s.y - 1f) < 0.005f ? "" : string.Format(CultureInfo.InvariantCulture, " scale {0:0.##} {1:0.##}", s.x, s.y);
    }

    // The object's name with its parents' below MainScene, e.g. Pause/Resume.
    static string Path(Transform t)
    {
        string p = t.name;
        for (t = t.parent; t != null && t != Scene.Main.transform && t != Scene.UiRoot.transform; t = t.parent)
            p = t.name + "/" + p;
        return p;
    }

    static IEnumerable<Transform> Children(Transform t)
    {
        for (int i = 0; i < t.childCount; i++)
            yield return t.GetChild(i);
    }

    /// <summary>
    /// The tile list is read from GameViewController's private _tiles field by reflection. Tiles
    /// with a null face are left out, so show and tile lookups skip them.
    /// </summary>
    static List<Tile> Tiles()
    {
        FieldInfo f = typeof(GameViewController).GetField("_tiles", BindingFlags.Instance | BindingFlags.NonPublic);
        return ((List<Tile>)f.GetValue(Scene.GameView)).Where(t => t.face != null).ToList();
    }

    static void ShowTiles()
    {
        // A tile is printed as free when its id is among the model's removable pieces, and as
        // blocked otherwise.
        HashSet<int> free = new HashSet<int>(GameModels.MahjongGame.removablePieces.Select(p => p.id));
        foreach (Tile t in Tiles())
        {
            Vector3 p = TilePoint(t.id);
            // Screen coordinates are rounded to whole pixels, e.g. "tile 12 value 5 layer 0 free
            // selected at 320 240".
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "tile {0} value {1} layer {2} {3}{4}{5} at {6:0} {7:0}",
                t.id, t.value, t.layer, free.Contains(t.id) ? "free" : "blocked",
                t.selected ? " selected" : "", t.highlighted ? " highlighted" : "", p.x, p.y));
        }
    }

    /// <summary>
    /// This gives the screen-pixel point of the tile face through the scene camera. A missing id
    /// throws, and Execute reports the error and goes on.
    /// </summary>
    static Vector3 TilePoint(int id)
    {
        Tile tile = Tiles().FirstOrDefault(t => t.id == id);
        if (tile == null)
            throw new ArgumentException("no tile " + id + " on the board");
        return Scene.Camera.WorldToScreenPoint(tile.face.transform.position);
    }

    // ---- finding objects by name ----

    // The first visible object, in hierarchy order, named by the last part of the path and with
    // ancestors named by the other parts (in order, not necessarily adjacent). Names ignore case.
    static GameObject Find(string path)
    {
        // Empty segments are dropped, so "/Pause//Resume/" matches like "Pause/Resume". An empty
        // path leaves no parts, and Search's index then throws, which Execute reports. Roots are
        // searched in the order EngineLoop gives them.
        string[] parts = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
        foreach (GameObject root in EngineLoop.Roots)
        {
            GameObject found = Search(root.transform, parts);
            if (found != null)
                return found;
        }
        return null;
    }

    /// <summary>
    /// The search is depth-first, checking a parent before its children. A hidden object cuts off
    /// its whole subtree, so nothing under a hidden screen can be found.
    /// </summary>
    static GameObject Search(Transform t, string[] parts)
    {
        if (!Visible(t))
            return null;
        if (Same(t.name, parts[parts.Length - 1]) && Under(t.parent, parts, parts.Length - 2))
            return t.gameObject;
        foreach (Transform child in Children(t))
        {
            GameObject found = Search(child, parts);
            if (found != null)
                return found;
        }
        return null;
    }

    /// <summary>
    /// Each ancestor, going up from t, can use at most one part, from parts[i] down to parts[0].
    /// For {"Game","Undo"} searched from Undo's parent "Game", i drops to -1 and the result is
    /// true. A one-part path starts at i = -1 and is true at once. Reaching the top with parts left
    /// gives false.
    /// </summary>
    static bool Under(Transform t, string[] parts, int i)
    {
        for (; i >= 0; t = t.parent)
        {
            if (t == null)
                return false;
            if (Same(t.name, parts[i]))
                i--;
        }
        return true;
    }

    static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
}
