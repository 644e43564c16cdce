// The host's part: plays the Unity player over the stand-in engine. It builds the first scene (or the one
// named on the command line), runs frames and reads the typed commands of the README, one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;

public class Player
{
    /// <summary>
    /// Every line printed through Print is collected here. Print locks the list on each add, so a
    /// reader enumerating it should take the same lock.
    /// </summary>
    public readonly List<string> Lines = new List<string>();
    readonly bool echo;

    public Player(string scene = null, bool echo = true)
    {
        this.echo = echo;
        // The handler is subscribed before Boot, so lines printed while the first scene starts are
        // also collected and echoed.
        Host.Output += Print;
        Host.Boot(typeof(GameInfo).Assembly, scene);
        // One frame runs before the constructor returns, so the first scene has started before any
        // command arrives.
        Frames(1);
    }

    void Print(string line)
    {
        lock (Lines) Lines.Add(line);
        if (echo) Console.WriteLine(line);
    }

    public void Close()
    {
        // Shutdown runs before the handler is removed, so lines printed during shutdown are still
        // collected.
        Host.Shutdown();
        Host.Output -= Print;
    }

    public void Frames(int n)
    {
        for (int i = 0; i < n; i++) Host.Frame();
    }

    /// <summary>
    /// The game time counts 30 frames a second, rounded up, with at least one frame. For example,
    /// 0.5 s gives 15 frames and 0.01 s gives 1.
    /// </summary>
    public void Wait(float seconds) => Frames(Math.Max(1, (int)Math.Ceiling(seconds * 30)));

    /// <summary>Runs frames until the condition holds or the game time runs out; true when it held.</summary>
    public bool WaitFor(Func<bool> done, float seconds = 30)
    {
        // With the default 30 s, the condition is checked before each of up to 900 frames and once
        // more after the last. The method returns as soon as the condition holds, without running
        // a further frame.
        for (int i = 0; i < seconds * 30; i++)
        {
            if (done()) return true;
            Host.Frame();
        }
        return done();
    }

    public bool WaitForScene(string name, float seconds = 30) =>
        WaitFor(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == name, seconds);

    public GameObject Find(string path)
    {
        var go = Host.Find(path);
        // The exception ends the current command, and Main prints it as an error line.
        if (go == null) throw new ArgumentException("no active object " + path);
        return go;
    }

    /// <summary>Runs one typed command; false for quit.</summary>
    public bool Do(string line)
    {
        // The line splits into a command word and the rest, which may hold spaces. A blank line
        // yields no parts and is skipped.
        var parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0) return true;
        string arg = parts.Length > 1 ? parts[1].Trim() : "";
        switch (parts[0])
        {
            case "show": Print(Show(arg)); break;
            case "click": Click(arg); break;
            case "toggle":
                {
                    // A trailing "on" or "off" sets the toggle directly; without one, the toggle
                    // is clicked like a pointer. For example, "toggle Canvas/设置/Image/BGM off"
                    // sets isOn to false. First() throws when the object has no Toggle.
                    var a = SplitLast(arg, "on", "off");
                    var toggle = Find(a.Item1).GetComponents<Toggle>().First();
                    if (a.Item2 == null) StandInPointer.Click(toggle.gameObject);
                    else toggle.isOn = a.Item2 == "on";
                    Frames(1);
                    break;
                }
            case "type":
                {
                    // Whatever follows the longest path that names an active object is the text to
                    // type. For example, "type Canvas/Name Field hi there" types "hi there" when
                    // "Canvas/Name Field" is active.
                    var go = FindPrefix(arg, out string text);
                    if (!StandInPointer.Type(go, text)) Print("no input field at " + go.name);
                    Frames(1);
                    break;
                }
            case "drag":
                {
                    // The two ends are split on spaces, so each end must be a single word: a path
                    // without spaces or "x,y".
                    var ends = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    Drag(ends[0], ends[1]);
                    break;
                }
            // press holds the button down until a later release, and frames or waits may come in
            // between.
            case "press": Press(ScreenPoint(arg)); break;
            case "release": Release(); break;
            case "key":
                // The key name is matched case-insensitively against KeyCode, and an unknown name
                // throws, which Main reports.
                InputHost.Key((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
                Frames(1);
                break;
            // The invariant culture makes "0.5" parse the same whatever the machine's locale.
            case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
            case "frames": Frames(int.Parse(arg)); break;
            case "scene": Print("scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name); break;
            case "quit": return false;
            default: Print("unknown command: " + parts[0]); break;
        }
        return true;
    }

    public void Click(string path)
    {
        // The miss is only reported; the frame still runs.
        if (!StandInPointer.Click(Find(path))) Print("nothing to click at " + path);
        Frames(1);
    }

    public void Drag(string from, string to)
    {
        Vector2 a = ScreenPoint(from), b = ScreenPoint(to);
        int step = 0, steps = 10;
        InputHost.Press(0);
        // The callback moves the mouse one step along the line and runs a frame. Because step
        // starts at 0 and is increased after use, the first call leaves the mouse at a and the
        // k-th call leaves it (k-1)/10 of the way to b.
        StandInPointer.Drag(PointerTarget(from), a, b, steps, () =>
        {
            InputHost.SetMouse(Vector2.Lerp(a, b, (float)step++ / steps));
            Host.Frame();
        });
        InputHost.Release(0);
        Frames(1);
    }

    /// <summary>
    /// This is the object that took the last press. It is kept so that Release sends Up to that
    /// same object, and it is null when nothing took the press.
    /// </summary>
    GameObject pressed;

    public void Press(Vector2 at)
    {
        // The mouse is moved before the button goes down, so the press is read at the new point.
        InputHost.SetMouse(at);
        InputHost.Press(0);
        // With no name given, the target is always the drag panel, or null when the scene has
        // none; it is never the object under the point.
        pressed = PointerTarget(null);
        if (pressed != null) StandInPointer.Down(pressed, at);
        Frames(1);
    }

    public void Release()
    {
        InputHost.Release(0);
        if (pressed != null) StandInPointer.Up(pressed, Input.mousePosition);
        pressed = null;
        Frames(1);
    }

    /// <summary>The UI object that takes pointer events at a point: the named object when it has a
    /// handler, else the full-screen drag panel of the scene (the fight's SpiritMove).</summary>
    GameObject PointerTarget(string from)
    {
        // A named object (not a point) is looked up, and Find throws when it is missing. The
        // object is used only when it or one of its parents has a drag handler.
        var go = from != null && !IsPoint(from) ? Find(from) : null;
        if (go != null && go.GetComponentInParent<IDragHandler>() != null) return go;
        // The fallback is the first active, enabled script with a drag handler under a Canvas.
        // When there is none, the named object is returned even without a handler, or null for a
        // point.
        var panel = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>()
            .FirstOrDefault(m => m is IDragHandler && m.isActiveAndEnabled && m.GetComponentInParent<Canvas>() != null);
        return panel != null ? panel.gameObject : go;
    }

    /// <summary>
    /// "10,20" counts as a point, while "Canvas/a,b" stays a path because "Canvas/a" does not parse
    /// as a number.
    /// </summary>
    static bool IsPoint(string s) => s.Contains(',') && float.TryParse(s.Split(',')[0], NumberStyles.Float, CultureInfo.InvariantCulture, out _);

    /// <summary>"x,y" in screen pixels, or an object: UI objects stand at their position on the overlay canvas,
    /// scene objects where the main camera sees them.</summary>
    public Vector2 ScreenPoint(string s)
    {
        if (IsPoint(s))
        {
            var xy = s.Split(',');
            return new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
        }
        var go = Find(s);
        // Objects under a Canvas give their transform position as is, which counts as pixels per
        // the summary. Other objects go through Camera.main.
        if (go.GetComponentInParent<Canvas>() != null) return go.transform.position;
        return Camera.main.WorldToScreenPoint(go.transform.position);
    }

    GameObject FindPrefix(string arg, out string rest)
    {
        // the path may hold spaces: take the longest prefix that names an active object
        var words = arg.Split(' ');
        // The longest prefix is tried first, so "A B" wins over "A" when both are active. When
        // every word belongs to the path, the text is empty.
        for (int n = words.Length; n > 0; n--)
        {
            var go = Host.Find(string.Join(" ", words.Take(n)));
            if (go != null)
            {
                rest = string.Join(" ", words.Skip(n));
                return go;
            }
        }
        throw new ArgumentException("no active object " + arg);
    }

    static Tuple<string, string> SplitLast(string arg, params string[] words)
    {
        // i > 0 keeps a lone word whole. For example, "Canvas/X on" gives ("Canvas/X", "on"), and
        // "Canvas/X up" gives ("Canvas/X up", null).
        int i = arg.LastIndexOf(' ');
        if (i > 0 && words.Contains(arg.Substring(i + 1))) return Tuple.Create(arg.Substring(0, i), arg.Substring(i + 1));
        return Tuple.Create(arg, (string)null);
    }

    /// <summary>The active objects under path (all roots when empty) with their texts, toggles and interactable state.</summary>
    public string Show(string path)
    {
        var sb = new StringBuilder();
        var roots = string.IsNullOrEmpty(path) ? Host.Roots : new[] { Find(path) };
        foreach (var go in roots) Show(go.transform, 0, sb);
        return sb.ToString().TrimEnd();
    }

    static void Show(Transform t, int depth, StringBuilder sb)
    {
        // An inactive object and its whole subtree are left out, because the recursion stops
        // there.
        if (!t.gameObject.activeSelf) return;
        // Each level of depth adds two spaces of indent.
        sb.Append(' ', depth * 2).Append(t.name);
        var text = t.GetComponents<Text>().FirstOrDefault();
        if (text != null) sb.Append(" \"").Append(text.text).Append('"');
        var mesh = t.GetComponents<TextMesh>().FirstOrDefault();
        if (mesh != null) sb.Append(" \"").Append(mesh.text).Append('"');
        var tmp = t.GetComponents<TMPro.TextMeshProUGUI>().FirstOrDefault();
        if (tmp != null) sb.Append(" \"").Append(tmp.text).Append('"');
        var input = t.GetComponents<InputField>().FirstOrDefault();
        if (input != null) sb.Append(" [input \"").Append(input.text).Append("\"]");
        var toggle = t.GetComponents<Toggle>().FirstOrDefault();
        if (toggle != null) sb.Append(toggle.isOn ? " [on]" : " [off]");
        var selectable = t.GetComponents<Selectable>().FirstOrDefault();
        if (selectable != null && !selectable.interactable) sb.Append(" (disabled)");
        sb.AppendLine();
        for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), depth + 1, sb);
    }

    public static void Main(string[] args)
    {
        var player = new Player(args.Length > 0 ? args[0] : null);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // An exception from a command is printed and the loop goes on. Only quit or the end of
            // input leads on to Close.
            try
            {
                if (!player.Do(line)) break;
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
        player.Close();
    }
}
