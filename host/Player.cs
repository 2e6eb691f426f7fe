// The start: plays the Unity player's part for the game's scripts. It builds the persistent objects,
// opens the home page and runs frames; typed commands, one a line, press buttons, click and drag
// with the mouse, type into fields, let time pass and show the screen. The scenes and prefabs come
// from Recipes.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Player
{
    /// <summary>
    /// Launches with the default data folder and prints the first screen. Then it runs one command
    /// per input line until input ends or a line trims to "quit". Empty answers print nothing, so a
    /// wait or a silent success leaves no output.
    /// </summary>
    public static void Main(string[] args)
    {
        Launch(null);
        Console.WriteLine(Show());
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            string answer = Do(line);
            if (answer.Length > 0)
            {
                Console.WriteLine(answer);
            }
        }
    }

    /// <summary>Starts the game as the player does: GameManager, then the home page. Its data is kept in dataPath (null: the player's own folder).</summary>
    public static void Launch(string dataPath)
    {
        Engine.Reset(dataPath);
        Start();
    }

    /// <summary>Starts the game in the world as it is.</summary>
    public static void Start()
    {
        Recipes.Register();
        new GameObject("GameManager").AddComponent<GameManager>();
        SceneManager.LoadScene("gamebegin");
        Run(2);
    }

    public static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame();
        }
    }

    public static string Do(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            // A blank line splits into no words and maps to the empty case. The when clauses check
            // the word count, so a known verb with the wrong number of arguments falls through to
            // the usage message.
            switch (words.Length == 0 ? string.Empty : words[0])
            {
                case "":
                    return string.Empty;
                case "tap" when words.Length == 2:
                    return Tap(words[1]);
                case "click" when words.Length == 2:
                    return Click(words[1]);
                case "drag" when words.Length == 3:
                    return Drag(words[1], words[2]);
                case "type" when words.Length >= 3:
                    // Splits the trimmed line again into at most three pieces so the typed text
                    // keeps its inner spaces: "type main/InputField 12 34" types "12 34".
                    return Type(words[1], line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries)[2]);
                case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                    // Rounds up so a partial frame still runs: if frameTime were 0.1, "wait 0.25"
                    // would run 3 frames. Zero or negative seconds run none.
                    Run((int)Math.Ceiling(seconds / Engine.frameTime));
                    return string.Empty;
                case "show" when words.Length == 1:
                    return Show();
                default:
                    return "unknown command: " + line.Trim() + " (tap PATH, click PATH, drag PATH TO, type PATH TEXT, wait SECONDS, show, quit)";
            }
        }
        catch (Exception e)
        {
            return "error: " + e.Message;
        }
    }

    /// <summary>The object at path under the Canvas, without creating anything; null when there is none.</summary>
    public static Transform Lookup(string path)
    {
        GameObject canvas = GameObject.Find("/Canvas");
        Transform t = canvas == null ? null : canvas.transform;
        // Each segment picks the first direct child with that name, in sibling order. Once a step
        // misses, t stays null for the rest. Example: "main/btn_plus" goes Canvas, then main, then
        // btn_plus.
        foreach (string part in path.Split('/'))
        {
            t = t == null ? null : t.Cast<Transform>().FirstOrDefault(c => c.name == part);
        }
        return t;
    }

    /// <summary>
    /// The walk starts at t itself, so t counts as under itself; Tap excludes that case explicitly
    /// when it wants strict descendants.
    /// </summary>
    private static bool IsUnder(Transform t, Transform ancestor)
    {
        for (; t != null; t = t.parent)
        {
            if (t == ancestor)
            {
                return true;
            }
        }
        return false;
    }

    private static string Tap(string path)
    {
        Transform t = Lookup(path);
        Button[] buttons = Object.FindObjectsOfType<Button>().Where(b => b.enabled && b.interactable).ToArray();
        // Prefers an enabled, interactable button strictly inside t over one on t itself. The
        // conditional binds looser than ??, so a path that isn't found yields null for the whole
        // expression.
        Button button = t == null ? null : buttons.FirstOrDefault(b => b.transform != t && IsUnder(b.transform, t))
            ?? buttons.FirstOrDefault(b => b.transform == t);
        if (button == null)
        {
            return "no button to press at " + path;
        }
        Transform page = button.transform;
        // Climbs until page's parent is a root object, which leaves page as the top-level child
        // that holds the button.
        while (page.parent.parent != null)
        {
            page = page.parent;
        }
        // Siblings after the page are drawn above it. The last active one is reported as covering
        // the button, and nothing is pressed.
        Transform cover = page.parent.Cast<Transform>().SkipWhile(c => c != page).Skip(1).LastOrDefault(c => c.gameObject.activeSelf);
        if (cover != null)
        {
            return "the press went to " + cover.name + ", which covers " + path;
        }
        // Invokes the button's listeners directly rather than going through the pointer, then runs
        // two frames so their effects take place.
        button.onClick.Invoke();
        Run(2);
        return button.transform == t ? string.Empty : "the press went to " + button.name + ", which covers " + path;
    }

    private static string Click(string path)
    {
        Transform t = Lookup(path);
        if (t == null || !t.gameObject.activeInHierarchy)
        {
            return "nothing to click at " + path;
        }
        // Holds the mouse down at the object's world position for one frame, then releases it and
        // runs two more frames.
        Engine.SetMouse(t.position, true);
        Run(1);
        Engine.SetMouse(t.position, false);
        Run(2);
        return string.Empty;
    }

    private static string Type(string path, string text)
    {
        Transform t = Lookup(path);
        // Only an enabled field on exactly that object counts, not one inside it. The text is set
        // directly and no frames run, so follow-on effects wait for the next command.
        InputField field = Object.FindObjectsOfType<InputField>().FirstOrDefault(f => f.enabled && f.transform == t);
        if (field == null)
        {
            return "no field to type into at " + path;
        }
        field.text = text;
        return string.Empty;
    }

    private static string Drag(string path, string toPath)
    {
        Transform t = Lookup(path), to = Lookup(toPath);
        if (t == null || !t.gameObject.activeInHierarchy || to == null)
        {
            return "can't drag " + path + " to " + toPath;
        }
        // Both ends are world positions cut down to x and y. The target only has to exist; it need
        // not be active.
        Vector2 from = t.position, dest = to.position;
        // Only components on the dragged object itself receive the begin, drag and end calls.
        MonoBehaviour[] handlers = Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.transform == t).ToArray();
        // The begin event sits a tenth of the way along. Dragging from (0,0) to (100,0) begins at
        // (10,0) with delta (10,0), and the drag then moves to (100,0) with delta (90,0).
        PointerEventData e = new PointerEventData { pressPosition = from, position = from + (dest - from) * 0.1f, delta = (dest - from) * 0.1f };
        Engine.SetMouse(from, true);
        Run(1);
        foreach (IBeginDragHandler h in handlers.OfType<IBeginDragHandler>())
        {
            h.OnBeginDrag(e);
        }
        e.delta = dest - e.position;
        e.position = dest;
        foreach (IDragHandler h in handlers.OfType<IDragHandler>())
        {
            h.OnDrag(e);
        }
        // The mouse stays down at the destination for one frame and is released before the
        // end-drag calls and the two closing frames.
        Engine.SetMouse(dest, true);
        Run(1);
        Engine.SetMouse(dest, false);
        foreach (IEndDragHandler h in handlers.OfType<IEndDragHandler>())
        {
            h.OnEndDrag(e);
        }
        Run(2);
        return string.Empty;
    }

    /// <summary>The scene's name, then its active texts, the sprites of its active images and its pressable buttons.</summary>
    public static string Show()
    {
        StringBuilder screen = new StringBuilder("scene " + Engine.sceneName);
        GameObject canvas = GameObject.Find("/Canvas");
        // Builds the per-transform lookups once, so the tree walk makes a single scan per
        // component type. Buttons use the same enabled-and-interactable filter as Tap.
        var texts = Object.FindObjectsOfType<Text>().ToLookup(c => c.transform);
        var images = Object.FindObjectsOfType<Image>().ToLookup(c => c.transform);
        var buttons = Object.FindObjectsOfType<Button>().Where(b => b.enabled && b.interactable).ToLookup(c => c.transform);
        // Canvas children are walked in sibling order, depth first. With no Canvas, only the scene
        // line is returned.
        foreach (Transform child in canvas == null ? new Transform[0] : canvas.transform.Cast<Transform>())
        {
            ShowTree(child, child.name, screen, texts, images, buttons);
        }
        return screen.ToString();
    }

    private static void ShowTree(Transform t, string path, StringBuilder screen, ILookup<Transform, Text> texts, ILookup<Transform, Image> images, ILookup<Transform, Button> buttons)
    {
        // An inactive object hides its whole subtree, so nothing below it is listed.
        if (!t.gameObject.activeInHierarchy)
        {
            return;
        }
        // Empty texts and images without a sprite are left out. The printed path is the same slash
        // path that Lookup and the commands accept.
        foreach (Text text in texts[t].Where(x => x.text.Length > 0))
        {
            screen.Append("\ntext ").Append(path).Append(": ").Append(text.text);
        }
        foreach (Image image in images[t].Where(x => x.sprite != null))
        {
            screen.Append("\nimage ").Append(path).Append(": ").Append(image.sprite.name);
        }
        if (buttons[t].Any())
        {
            screen.Append("\nbutton ").Append(path);
        }
        foreach (Transform child in t)
        {
            ShowTree(child, path + "/" + child.name, screen, texts, images, buttons);
        }
    }
}
