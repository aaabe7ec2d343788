// The host: Unity's part of running the game and no more. It builds each scene's root objects, runs frames on the
// real clock, and does the player's part from commands (click, type, wait, show, quit), one a line.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;

/// <summary>
/// Main runs the frame loop on its own thread while a background reader thread only queues command
/// lines. Run interprets one command at a time. Find and Lookup turn the text paths in commands
/// into objects, and Show prints the active hierarchy so a script can see what to act on next.
/// Scene building is handed to EngineLoop through BuildScene.
/// </summary>
public static class Program
{
    // Each scene's root objects: a view from Resources, or a named object with the components on it.
    static readonly Dictionary<string, (string name, string view, Type[] components)[]> scenes = new Dictionary<string, (string, string, Type[])[]>
    {
        // Keys must match the names passed to EngineLoop.BuildScene. In each tuple a non-null view
        // loads that prefab from Resources and ignores the component list, while a null view
        // builds an empty object carrying the listed components.
        ["Start"] = new[] { Camera(), ("UI Root", "Scene/Start", null) },
        ["WorldMap"] = new[] { Camera(), ("WorldMapFSM", null, new[] { typeof(WorldMapFSM) }) },
        ["GameSceneTutorial"] = new[] { ("Main Camera", "Scene/BattleCamera", null), ("GameSceneTutorial", "Scene/GameSceneTutorial", (Type[])null) },
        ["GameScene2D"] = new[] { ("Main Camera", "Scene/BattleCamera", null), ("GameScene2D", "Scene/GameScene2D", (Type[])null) },
        ["GameSceneArena"] = new[] { ("Main Camera", "Scene/BattleCamera", null), ("GameSceneArena", "Scene/GameSceneArena", (Type[])null) },
        ["GameSceneBoss"] = new[] { ("Main Camera", "Scene/BattleCamera", null), ("GameSceneBoss", "Scene/GameSceneBoss", (Type[])null) },
    };

    /// <summary>
    /// The title and world map scenes get a plain object with a Camera component instead of the
    /// battle camera prefab.
    /// </summary>
    static (string, string, Type[]) Camera()
    {
        return ("Main Camera", null, new[] { typeof(Camera) });
    }

    /// <summary>
    /// Roots are created in table order, so the camera exists before the scene's own root. An
    /// unknown scene name only prints a message and builds nothing.
    /// </summary>
    static void BuildScene(string scene)
    {
        if (!scenes.TryGetValue(scene, out var roots))
        {
            Console.WriteLine("no scene " + scene);
            return;
        }
        foreach (var (name, view, components) in roots)
        {
            GameObject root = view != null ? (GameObject)UnityEngine.Object.Instantiate(Resources.Load(view)) : new GameObject(name, components);
            // Renaming makes the root carry the table name rather than whatever name the
            // instantiated copy got, so slash paths in commands can start from it.
            root.name = name;
            // Only the root named Main Camera is tagged, whether it came from a prefab or from
            // Camera().
            if (name == "Main Camera")
            {
                root.tag = "MainCamera";
            }
        }
    }

    /// <summary>
    /// Arguments are read as flag/value pairs, and unknown flags are skipped together with their
    /// value. Without --server it prints usage and returns 2; otherwise it returns 0 once the loop
    /// sees Application.Quitting.
    /// </summary>
    public static int Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        string server = null, script = null;
        // The i + 1 bound means a trailing flag with no value is ignored; for example, "--server"
        // alone leaves server null.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--server")
            {
                server = args[i + 1];
            }
            else if (args[i] == "--script")
            {
                script = args[i + 1];
            }
        }
        if (server == null)
        {
            Console.Error.WriteLine("usage: Host --server URL [--script FILE]");
            return 2;
        }
        // Both settings come before the first BuildScene, so the Start scene already sees the
        // server URL and later scene loads go through BuildScene.
        GameConfig.HTTP_URL = server;
        EngineLoop.SceneBuilder = BuildScene;
        // The queue is the only thing shared between the reader thread and the main loop.
        BlockingCollection<string> commands = new BlockingCollection<string>();
        // Lines come from the script file when one is given, otherwise from standard input. At end
        // of input a quit command is queued, so a finished script ends the program. The thread is
        // a background thread, so a reader still blocked on input does not keep the process alive
        // after Main returns.
        Thread reader = new Thread(() =>
        {
            TextReader input = script != null ? new StreamReader(script) : Console.In;
            for (string line; (line = input.ReadLine()) != null;)
            {
                commands.Add(line);
            }
            commands.Add("quit");
        }) { IsBackground = true };
        // The Start scene is built before any command can be read, so the first command always
        // runs after at least one frame of it.
        EngineLoop.BuildScene("Start");
        reader.Start();
        // Each pass runs one frame and then at most one command, so consecutive commands are
        // always separated by a frame. TryTake does not block, so frames keep running while no
        // input is waiting.
        while (!Application.Quitting)
        {
            Step();
            if (commands.TryTake(out string line) && !Run(line.Trim()))
            {
                // Only quit makes Run return false; the loop then ends when Application.Quitting
                // becomes true.
                Application.Quit();
            }
        }
        return 0;
    }

    /// <summary>
    /// One frame plus a 16 ms sleep caps the loop near 60 frames a second, so timers in the game
    /// follow the real clock.
    /// </summary>
    static void Step()
    {
        EngineLoop.Frame();
        Thread.Sleep(16);
    }

    static bool Run(string line)
    {
        // Splitting into at most two parts keeps everything after the command word as one
        // argument, so paths and typed text may hold spaces. Blank lines and lines starting with #
        // are skipped and keep the script going.
        string[] parts = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0 || parts[0].StartsWith("#"))
        {
            return true;
        }
        string arg = parts.Length > 1 ? parts[1] : null;
        switch (parts[0])
        {
            case "quit":
                return false;
            case "wait":
                // wait SECONDS [PATH] — with PATH, no longer than until that object is there (e.g. a fight's result)
                string[] secondsAndPath = arg.Split(new[] { ' ' }, 2);
                // The seconds are parsed with the invariant culture, so "1.5" means one and a half
                // under any locale. For example, "wait 10 UI Root/Result" runs frames until 10
                // real seconds pass or that path resolves to exactly one object, whichever comes
                // first.
                float until = Time.realtimeSinceStartup + float.Parse(secondsAndPath[0], System.Globalization.CultureInfo.InvariantCulture);
                // Lookup is used instead of Find, so polling prints nothing while the object is
                // still missing.
                while (Time.realtimeSinceStartup < until && !Application.Quitting && !(secondsAndPath.Length > 1 && Lookup(secondsAndPath[1]).Length == 1))
                {
                    Step();
                }
                break;
            case "show":
                // When the argument does not resolve to exactly one object, Find prints why and
                // the whole scene is printed instead. Roots is copied to an array before printing.
                GameObject from = arg == null ? null : Find(arg);
                foreach (GameObject root in from != null ? new[] { from } : EngineLoop.Roots.ToArray())
                {
                    Show(root, 0);
                }
                break;
            case "click":
                GameObject button = Find(arg);
                if (button != null)
                {
                    // A tap is replayed as press down, press up, then click. DontRequireReceiver
                    // lets the messages reach objects that have no handler without an error.
                    button.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
                    button.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
                    button.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                }
                break;
            case "drag":
                // drag PATH X Y — push a held control (the joystick) by (X, Y); a later click on it lets go.
                // drag PATH TARGET — drag an item (UIDragDropItem) and drop it on TARGET (the last word; PATH may hold spaces).
                string[] pathAndMove = (arg ?? "").Split(' ');
                // The move form needs exactly three words with a number last, as in "drag Joystick
                // 20 -5". Anything else is taken as a drop, cut at the last space: "drag Bag Item
                // Slot3" gives item "Bag Item" and target "Slot3".
                if (!(pathAndMove.Length == 3 && float.TryParse(pathAndMove[2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out _)))
                {
                    // With no space in the argument nothing is dropped, and both the item and the
                    // target must resolve before DropOn is called.
                    int cut = (arg ?? "").LastIndexOf(' ');
                    UIDragDropItem item = cut > 0 ? Find(arg.Substring(0, cut))?.GetComponent<UIDragDropItem>() : null;
                    GameObject surface = cut > 0 ? Find(arg.Substring(cut + 1)) : null;
                    if (item != null && surface != null)
                    {
                        item.DropOn(surface);
                    }
                    break;
                }
                GameObject dragged = Find(pathAndMove[0]);
                if (dragged != null && pathAndMove.Length == 3)
                {
                    Vector2 move = new Vector2(float.Parse(pathAndMove[1], System.Globalization.CultureInfo.InvariantCulture), float.Parse(pathAndMove[2], System.Globalization.CultureInfo.InvariantCulture));
                    // No OnPress false is sent here, so the push lasts across later frames and
                    // commands.
                    dragged.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
                    dragged.SendMessage("OnDrag", move, SendMessageOptions.DontRequireReceiver);
                }
                break;
            case "type":
                // Only the first word is the path. The rest of the line, spaces included, becomes
                // the value, and a missing text sets an empty value before Submit.
                string[] pathAndText = (arg ?? "").Split(new[] { ' ' }, 2);
                UIInput input = Find(pathAndText[0])?.GetComponent<UIInput>();
                if (input != null)
                {
                    input.value = pathAndText.Length > 1 ? pathAndText[1] : "";
                    input.Submit();
                }
                break;
            default:
                // Unknown commands are reported but still return true, so a script keeps going
                // past them.
                Console.WriteLine("unknown command: " + line);
                break;
        }
        return true;
    }

    // A slash path from a root, or a name that is unique among the active objects.
    static GameObject Find(string path)
    {
        // Exactly one match is required. Zero or several matches print a reason and return null,
        // which click, drag and type then skip.
        GameObject[] found = Lookup(path);
        if (found.Length != 1)
        {
            Console.WriteLine(found.Length == 0 ? "not found: " + path : "not unique: " + path);
            return null;
        }
        return found[0];
    }

    static GameObject[] Lookup(string path)
    {
        GameObject[] found;
        // A slash is checked first, so "Panel/Item[2]" is a slash path, not an index. The first
        // segment picks roots by name and the rest is resolved below each one through
        // Transform.Find. This form does not check that the result is active, and same-named roots
        // can give several matches.
        if (path.Contains("/"))
        {
            string[] parts = path.Split(new[] { '/' }, 2);
            found = EngineLoop.Roots.Where(r => r.name == parts[0]).Select(r => r.transform.Find(parts[1])).Where(t => t != null).Select(t => t.gameObject).ToArray();
        }
        else if (path.EndsWith("]") && path.Contains("["))
        {
            // NAME[N]: the N-th (from 0) of the active objects so named, as listed by show (e.g. one item of a list)
            string name = path.Substring(0, path.LastIndexOf('['));
            // For "Item[2]", name is "Item" and the index text is the single character between the
            // brackets, so n is 2. Skip and Take then give the third active object named Item in
            // AllObjects order, or nothing if there are fewer than three.
            int n = int.Parse(path.Substring(name.Length + 1, path.Length - name.Length - 2));
            found = EngineLoop.AllObjects().Where(g => g.name == name && g.activeInHierarchy).Skip(n).Take(1).ToArray();
        }
        else
        {
            // A bare name matches only active objects, so a hidden copy of a panel does not make
            // the name ambiguous.
            found = EngineLoop.AllObjects().Where(g => g.name == path && g.activeInHierarchy).ToArray();
        }
        return found;
    }

    static void Show(GameObject g, int depth)
    {
        // An inactive object is skipped together with its whole subtree.
        if (!g.activeInHierarchy)
        {
            return;
        }
        // Each line is indented two spaces per level; for example, a depth-2 button prints as four
        // spaces, then OkBtn "OK" <btn_bg> (grey).
        StringBuilder line = new StringBuilder(new string(' ', depth * 2)).Append(g.name);
        UILabel label = g.GetComponent<UILabel>();
        UISprite sprite = g.GetComponent<UISprite>();
        UIInput input = g.GetComponent<UIInput>();
        // An input shows its value in brackets in place of label text; label text is shown only
        // when the object has no input.
        if (input != null)
        {
            line.Append(" [").Append(input.value).Append(']');
        }
        else if (label != null)
        {
            line.Append(" \"").Append(label.text).Append('"');
        }
        if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName))
        {
            line.Append(" <").Append(sprite.spriteName).Append('>');
        }
        // The grey mark is looked up on the same object as the sprite and counts only when isGray
        // is true.
        if (sprite != null && sprite.GetComponent<GreyUIController.GreyMark>()?.isGray == true)
        {
            // greyed out (GreyUIController): shown as unavailable
            line.Append(" (grey)");
        }
        Console.WriteLine(line);
        foreach (Transform child in g.transform)
        {
            Show(child.gameObject, depth + 1);
        }
    }
}
