// The example that does the engine's part: loads the first scene, runs frames about 60 a second
// and takes the player's input, one command a line, from standard input.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Seconds per frame: wait turns seconds into frames with it, and frames that are not real-time
    /// each step by exactly this much.
    /// </summary>
    private const float Frame = 1f / 60f;
    private static readonly Stopwatch Clock = Stopwatch.StartNew();
    /// <summary>
    /// Clock time of the last real-time frame, kept between Frames calls so the pace holds across
    /// commands; it stays zero until the first such frame.
    /// </summary>
    private static double lastFrame;

    /// <summary>
    /// Frames follow the clock; when false (tests) each frame is 1/60 s at once.
    /// </summary>
    public static bool RealTime = true;

    public static int Main(string[] args)
    {
        string data = Environment.GetEnvironmentVariable("SOLITAIRE_DATA");
        // A flag takes the next argument, so a flag given last with no value is ignored and a
        // later pair overrides an earlier one; --data also overrides SOLITAIRE_DATA.
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--data") data = args[i + 1];
            if (args[i] == "--proxy") WWW.ProxyAddress = args[i + 1];
        }
        Application.SetPersistentDataPath(data ?? System.IO.Path.Combine(Environment.CurrentDirectory, "save"));

        BlockingCollection<string> lines = new BlockingCollection<string>();
        // Console.ReadLine blocks, so a background thread fills the queue and the frame loop never
        // waits on input; CompleteAdding at end of input lets the loop see IsCompleted.
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true };
        reader.Start();

        Engine.Boot(Assets.Scenes.Scenes.First);
        // Each pass runs one queued command if there is one, else one frame, so commands that
        // arrive together run back to back with only the frames they step themselves; the loop
        // ends on quit, on the game's quit request, or once input has ended and the queue is
        // empty.
        while (!Engine.QuitRequested)
        {
            string line;
            if (lines.TryTake(out line, 0))
            {
                if (!Run(line.Trim())) break;
            }
            else if (lines.IsCompleted)
            {
                break;
            }
            else
            {
                Frames(1);
            }
        }
        // Reached on every way out of the loop, so the game gets its quit notice however the run
        // ended.
        Engine.SendApplicationQuit();
        return 0;
    }

    /// <summary>
    /// Runs one command; false when it asks to quit.
    /// </summary>
    public static bool Run(string line)
    {
        // Empty entries are dropped, so extra spaces are harmless; a blank line gives no parts and
        // is neither echoed nor run.
        string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0) return true;
        Console.WriteLine("> " + line);
        switch (parts[0])
        {
            case "tap":
                Tap(parts[1]);
                break;
            case "drag":
                Drag(parts[1], Number(parts[2]), Number(parts[3]));
                break;
            case "back":
                Input.SimulateKeyUp(KeyCode.Escape);
                Frames(1);
                break;
            case "rotate":
                // Both orientations use 720 by 1280, any word but landscape gives portrait, and
                // two frames follow the change.
                Engine.SetDevice(720, 1280, parts[1] == "landscape" ? DeviceOrientation.LandscapeLeft : DeviceOrientation.Portrait);
                Frames(2);
                break;
            case "pause":
                Engine.SendApplicationPause(true);
                break;
            case "resume":
                Engine.SendApplicationPause(false);
                Frames(1);
                break;
            case "wait":
                // Seconds become whole frames, rounded up: wait 0.5 gives 30 frames, wait 0.02
                // gives 1.2 and so 2.
                Frames((int)Math.Ceiling(Number(parts[1]) / Frame));
                break;
            case "show":
                Show(parts.Length > 1 ? parts[1] : null);
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("unknown command: " + parts[0]);
                break;
        }
        return true;
    }

    private static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Runs frames at about 60 a second of real time.
    /// </summary>
    private static void Frames(int count)
    {
        // Stops early once the game requests quit; with RealTime off each frame steps by Frame at
        // once.
        for (int i = 0; i < count && !Engine.QuitRequested; i++)
        {
            if (!RealTime)
            {
                Engine.Step(Frame);
                continue;
            }
            // Sleeps until one Frame after the last frame, then passes the time since it, capped
            // at 0.1 s; the very first frame passes Frame. Example: last frame 2.000 s, now 2.005
            // s sleeps about 0.012 s and passes about 1/60; now 2.5 s sleeps not at all and passes
            // 0.1.
            double now = Clock.Elapsed.TotalSeconds;
            double wait = lastFrame + Frame - now;
            if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
            now = Clock.Elapsed.TotalSeconds;
            float delta = lastFrame == 0 ? Frame : (float)Math.Min(now - lastFrame, 0.1);
            lastFrame = now;
            Engine.Step(delta);
        }
    }

    /// <summary>
    /// The screen point where a finger presses NAME: the centre of its rect, else the point of
    /// NAME (or of a graphic inside it, the topmost first) nearest that centre where the
    /// topmost raycast target is NAME or inside it. Null, with a line that says why, where NAME
    /// shows nowhere on the screen.
    /// </summary>
    private static Vector2? PressPoint(string name)
    {
        GameObject go = Engine.FindActive(name);
        if (go == null)
        {
            Console.WriteLine("no active object: " + name);
            return null;
        }
        List<RectTransform> areas = new List<RectTransform>();
        RectTransform own = go.GetComponent<RectTransform>();
        if (own != null) areas.Add(own);
        // GetComponentsInChildren lists in hierarchy order, and later objects draw on top, so
        // reversing it tries the topmost graphics first; disabled graphics and non-raycast targets
        // are skipped.
        areas.AddRange(go.GetComponentsInChildren<Graphic>().Reverse().Where(g => g.enabled && g.raycastTarget).Select(g => g.rectTransform));
        GameObject cover = null;
        HashSet<string> tried = new HashSet<string>();
        foreach (RectTransform area in areas)
        {
            // Rects that lie on the same place of the screen (a stack of cards) are tried once.
            Rect r = area.rect;
            // The key is the rect's two world corners, which also skips the object's own Graphic
            // after its rect was tried first.
            if (!tried.Add(area.TransformPoint(new Vector3(r.xMin, r.yMin, 0)) + " " + area.TransformPoint(new Vector3(r.xMax, r.yMax, 0)))) continue;
            foreach (Vector2 point in Points(area))
            {
                GameObject top = EventSystem.RaycastTop(point);
                // IsChildOf holds for the object itself too, so a hit on NAME or anything under it
                // counts.
                if (top != null && top.transform.IsChildOf(go.transform)) return point;
                // Remembers the first object found on top at a point that missed, for the message
                // when no point hits.
                if (cover == null) cover = top;
            }
        }
        Console.WriteLine(cover != null ? name + " is covered by " + PathOf(cover) : name + " is not on the screen");
        return null;
    }

    // Points of the rect on the screen, the centre first, then outwards.
    private static IEnumerable<Vector2> Points(RectTransform area)
    {
        Rect rect = area.rect;
        Vector3 scale = area.lossyScale;
        // About one probe every 4 scaled units, 1 to 40 steps an axis: a 100 by 50 rect at scale 1
        // gives 25 columns and 12 rows, so 26 by 13 grid points plus the centre.
        int columns = Math.Clamp((int)(rect.width * Math.Abs(scale.x) / 4), 1, 40);
        int rows = Math.Clamp((int)(rect.height * Math.Abs(scale.y) / 4), 1, 40);
        List<Vector2> local = new List<Vector2> { rect.center };
        for (int i = 0; i <= columns; i++)
        {
            for (int j = 0; j <= rows; j++)
            {
                local.Add(new Vector2(rect.xMin + rect.width * i / columns, rect.yMin + rect.height * j / rows));
            }
        }
        // Sorted by local distance from the centre, which the stable sort keeps first, then turned
        // into world points; points off the screen are dropped.
        return local.OrderBy(p => (p - rect.center).sqrMagnitude)
            .Select(p => (Vector2)area.TransformPoint(new Vector3(p.x, p.y, 0)))
            .Where(p => p.x >= 0 && p.x < Screen.width && p.y >= 0 && p.y < Screen.height);
    }

    private static string PathOf(GameObject go)
    {
        string path = go.name;
        for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
        return path;
    }

    private static void Tap(string name)
    {
        Vector2? point = PressPoint(name);
        if (point == null) return;
        EventSystem.SimulatePointerDown(point.Value);
        Frames(1);
        EventSystem.SimulatePointerUp(point.Value);
        Frames(1);
    }

    private static void Drag(string name, float x, float y)
    {
        Vector2? point = PressPoint(name);
        if (point == null) return;
        Vector2 from = point.Value;
        Vector2 to = new Vector2(x, y);
        EventSystem.SimulatePointerDown(from);
        Frames(1);
        // Ten moves, each a tenth nearer the target with a frame after it: from (100, 200) to
        // (300, 200) the pointer passes x 120, 140 and so on to 300, twelve frames in all.
        for (int i = 1; i <= 10; i++)
        {
            EventSystem.SimulatePointerMove(Vector2.Lerp(from, to, i / 10f));
            Frames(1);
        }
        EventSystem.SimulatePointerUp(to);
        Frames(1);
    }

    private static void Show(string name)
    {
        StringBuilder text = new StringBuilder();
        if (name == null)
        {
            foreach (GameObject root in Engine.RootObjects().Where(r => r.activeInHierarchy)) Describe(root.transform, 0, text);
        }
        else
        {
            GameObject go = Engine.FindActive(name);
            if (go == null) text.AppendLine("no active object: " + name);
            else Describe(go.transform, 0, text);
        }
        Console.Write(text.ToString());
    }

    private static void Describe(Transform node, int depth, StringBuilder text)
    {
        Vector3 p = node.localPosition;
        // Two spaces of indent per level; positions show at most one decimal, so (12.34, -5)
        // prints as (12.3, -5).
        text.Append(new string(' ', depth * 2)).Append(node.name)
            .Append(string.Format(CultureInfo.InvariantCulture, " ({0:0.#}, {1:0.#})", p.x, p.y));
        Text label = node.GetComponent<Text>();
        if (label != null && label.enabled && !string.IsNullOrEmpty(label.text)) text.Append(" \"").Append(label.text.Replace("\n", "\\n")).Append('"');
        Image image = node.GetComponent<Image>();
        if (image != null && image.enabled && image.sprite != null) text.Append(" [").Append(image.sprite.name).Append(']');
        Button button = node.GetComponent<Button>();
        if (button != null && !button.interactable) text.Append(" (disabled)");
        text.AppendLine();
        for (int i = 0; i < node.childCount; i++)
        {
            Transform child = node.GetChild(i);
            if (child.gameObject.activeSelf) Describe(child, depth + 1, text);
        }
    }
}
