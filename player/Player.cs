// The start: does the host's part for the game's scripts. It builds each scene (Scenes.cs), runs the
// frames and turns typed lines into taps, clicks, drags and keys. No game rule lives here.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Player
{
    /// <summary>
    /// Each form is one line for Run; coordinates are screen pixels, as Show prints them.
    /// </summary>
    public const string Help = "tap NAME | click X Y | drag X1 Y1 X2 Y2 [X3 Y3 ...] | key escape | wait S | show | editor METHOD";
    /// <summary>
    /// Quit sets this when Application.quitting fires, and Main stops reading lines once it is
    /// true.
    /// </summary>
    public static bool quit;

    public static void Main()
    {
        // Preferences go to a file in the user's home folder, so progress outlasts the process.
        PlayerPrefs.UseFile(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".barber-game-prefs.json"));
        Start();
        Console.WriteLine("Lines: " + Help);
        // Lines are run until input ends or the game quits.
        string line;
        while (!quit && (line = Console.ReadLine()) != null) Run(line);
    }

    /// <summary>A fresh start of the game: the first scene, as the engine would load it.</summary>
    public static void Start()
    {
        // Start can run more than once, so the engine is reset first and quit is cleared.
        Engine.Reset();
        quit = false;
        // Removing the handler before adding it keeps exactly one Quit handler, however many times
        // Start runs.
        Application.quitting -= Quit;
        Application.quitting += Quit;
        Scenes.Register();
        // Prefabs loads first and additively, so the holder, materials and popups exist before any
        // other scene builder reads them.
        Engine.Load("Prefabs", LoadSceneMode.Additive);
        SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("[scene " + scene.name + (mode == LoadSceneMode.Additive ? " over " + Engine.activeScene : "") + "]");
        Engine.Load(Utility.MAIN_MENU, LoadSceneMode.Single);
        Settle();
    }

    static void Quit() { quit = true; Console.WriteLine("[quit]"); }

    /// <summary>
    /// InvariantCulture reads "1.5" the same way in every locale; a missing word or a non-number
    /// throws.
    /// </summary>
    static float Arg(string[] words, int i) => float.Parse(words[i], CultureInfo.InvariantCulture);

    public static void Run(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        switch (words[0])
        {
            case "tap":
                // The words after "tap" are joined again, so "tap Go To Shop" finds the object
                // named "Go To Shop".
                string name = string.Join(" ", words.Skip(1));
                // Only active objects with a Button count; when several share the name, the last
                // one in Engine.All is used.
                var button = Engine.All.Where(o => o.name == name && o.activeInHierarchy).Select(o => o.GetComponent<Button>()).LastOrDefault(b => b != null);
                if (button == null) Console.WriteLine("no active button " + name);
                else if (!button.interactable) Console.WriteLine(name + " is not interactable");
                else button.onClick.Invoke();
                Settle();
                break;
            case "click":
                // A click takes two frames: a press with the button held, then a release at the
                // same point.
                Mouse(Arg(words, 1), Arg(words, 2), true, true, false);
                Mouse(Arg(words, 1), Arg(words, 2), false, false, true);
                Settle();
                break;
            case "drag":
                Mouse(Arg(words, 1), Arg(words, 2), true, true, false);
                // Each pair after the first is a segment from the previous point; a trailing
                // number without a partner is ignored.
                for (int k = 3; k + 1 < words.Length; k += 2)
                {
                    float x1 = Arg(words, k - 2), y1 = Arg(words, k - 1), x2 = Arg(words, k), y2 = Arg(words, k + 1);
                    // The pointer moves once per 8 pixels, at least once per segment: from 960 940
                    // to 960 540 is 400 pixels, so 50 frames of 8 pixels each.
                    int steps = Math.Max(1, (int)(Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1)) / 8));
                    for (int i = 1; i <= steps; i++) Mouse(x1 + (x2 - x1) * i / steps, y1 + (y2 - y1) * i / steps, false, true, false);
                }
                // The release happens where the last move left the pointer; with a single point
                // given, that is where it was pressed.
                Mouse(Input.mousePosition.x, Input.mousePosition.y, false, false, true);
                Settle();
                break;
            case "key":
                // Only "escape" is recognised; any other word still runs one frame with no key.
                Input.keyDown = words.Length > 1 && words[1] == "escape" ? KeyCode.Escape : KeyCode.None;
                Engine.Frame();
                Input.keyDown = KeyCode.None;
                Settle();
                break;
            case "wait":
                // This counts 60 frames per second, so "wait 0.5" runs 30 frames; no Settle
                // follows.
                for (int i = 0; i < Arg(words, 1) * 60; i++) Engine.Frame();
                break;
            case "show":
                Console.Write(Show());
                break;
            case "editor":
                // As the inspector's button of the scene's GenerateTextFile or RenameObject would.
                string method = words.Length > 1 ? words[1] : "";
                // Only active objects are searched, so the beard under the inactive Prefabs holder
                // is skipped. DeclaredOnly leaves out inherited methods, and the first helper that
                // declares the method wins.
                var helper = Engine.All.Where(o => o.activeInHierarchy).SelectMany(o => new MonoBehaviour[] { o.GetComponent<GenerateTextFile>(), o.GetComponent<RenameObject>() })
                    .FirstOrDefault(c => c != null && c.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly) != null);
                if (helper == null) Console.WriteLine("no editor helper " + method);
                else helper.GetType().GetMethod(method).Invoke(helper, null);
                Settle();
                break;
            default:
                Console.WriteLine("lines: " + Help);
                break;
        }
    }

    /// <summary>
    /// This makes one frame of input: down and up are cleared after that frame, so each lasts a
    /// single frame, while held and the position stay until the next call.
    /// </summary>
    static void Mouse(float x, float y, bool down, bool held, bool up)
    {
        Input.mousePosition = new Vector3(x, y, 0);
        Input.mouseDown = down;
        Input.mouseHeld = held;
        Input.mouseUp = up;
        Engine.Frame();
        Input.mouseDown = Input.mouseUp = false;
    }

    /// <summary>Runs frames until the scene change a line started has faded in (three seconds at most).</summary>
    static void Settle()
    {
        int frames = 0;
        // At least one frame runs, then more while a load is under way or the fade image is
        // active, up to 180 frames.
        do Engine.Frame();
        while (++frames < 180 && (Engine.Loading || SceneManagement.instance != null && SceneManagement.instance.fadeImage.gameObject.activeSelf));
    }

    public static string Show()
    {
        var text = new StringBuilder("scene " + Engine.activeScene + "\n");
        var camera = Camera.main;
        foreach (var o in Engine.All.Where(o => o.activeInHierarchy))
        {
            var label = o.GetComponent<Text>();
            var button = o.GetComponent<Button>();
            var collider = o.GetComponent<Collider>();
            if (label != null && label.enabled && label.text != "") text.AppendLine("  " + (o.transform.parent == null ? "" : o.transform.parent.name + "/") + o.name + ": " + label.text);
            // A button line adds its sprite name and marks the button when it is not interactable.
            if (button != null) text.AppendLine("  [" + o.name + "]" + (button.image?.sprite == null ? "" : " " + button.image.sprite.name) + (button.interactable ? "" : " (not interactable)"));
            string look = Look(o);
            if (collider != null && collider.enabled && camera != null)
            {
                // Collider positions are turned into screen pixels by the main camera and rounded,
                // so they can be fed straight back to click or drag.
                var p = camera.WorldToScreenPoint(collider.transform.position);
                text.AppendLine("  " + o.transform.parent?.name + "/" + o.name + " (" + o.tag + ") at " + Math.Round(p.x) + " " + Math.Round(p.y) + look);
            }
            else if (look != "") text.AppendLine("  " + o.transform.parent?.name + "/" + o.name + look);
        }
        return text.ToString();
    }

    /// <summary>What the renderer draws an object with, and its turn about y; empty when it is hidden and not turned.</summary>
    static string Look(GameObject o)
    {
        string look = "";
        var renderer = o.GetComponent<Renderer>();
        if (renderer != null && renderer.enabled)
        {
            var material = renderer.material;
            look = material == null ? " drawn with no material" : " drawn with " + material.name;
            // A colour is printed only when it differs from white.
            if (material != null && !material.color.Equals(Color.white))
                look += string.Format(CultureInfo.InvariantCulture, " colour {0:0.##} {1:0.##} {2:0.##}", material.color.r, material.color.g, material.color.b);
            if (renderer is SkinnedMeshRenderer skin && skin.weights.TryGetValue(0, out float weight) && weight > 0) look += " blend shape 0 at " + Math.Round(weight);
        }
        float turn = o.transform.localEulerAngles.y;
        if (turn != 0) look += " turned " + Math.Round(turn, 1).ToString(CultureInfo.InvariantCulture) + " about y";
        return look;
    }
}
