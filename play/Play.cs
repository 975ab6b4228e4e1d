// play/: the engine's own part for the game scripts on the stand-in in stubs/. It builds the scenes
// "MainMenu" and "Level" in code, as their scene files would hold them, runs the frames, and takes
// keys and button clicks as typed lines.
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Play
{
    /// <summary>
    /// Audio turns each name into a Sound whose clip has that name; only "background" loops, at
    /// volume 0.4, and the rest play at 0.8.
    /// </summary>
    static readonly string[] soundNames = { "background", "orb", "form", "error", "power", "obstacle", "quit", "pause" };

    /// <summary>
    /// The ground prefabs: rows 6 apart along z, a letter a lane: R, G, B an orb, X the obstacle.
    /// </summary>
    static readonly string[][] tiles =
    {
        new[] { ".R.", ".R.", ".R.", ".R.", ".R." },
        new[] { "GBR", "GBR", "XBR", "GBR", "GBR" },
        new[] { "RGB", "RGB", "RGX", "RGB", "RGB" },
    };

    public static void Main()
    {
        // Scenes must be registered before the first load, because Engine.Load looks up the
        // builder by name in its dictionary.
        Register();
        Engine.Load("MainMenu");
        Console.WriteLine(Screen());
        string line;
        // The loop ends when a clicked method calls Application.Quit, which sets Engine.quit, or
        // when input runs out; after a quit, the rest of the input stays unread.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Do(line);
            Console.WriteLine(Screen());
        }
    }

    public static void Register()
    {
        Engine.scenes["MainMenu"] = MainMenuScene;
        Engine.scenes["Level"] = LevelScene;
    }

    static void MainMenuScene()
    {
        GameObject menu = Make("Menu");
        menu.AddComponent<MainMenu>();
        menu.AddComponent<AudioController>();
        Text(menu, "Main Menu");
        Audio();
    }

    static void LevelScene()
    {
        GameObject player = Make("Player", null, 0, 1.5f, -14);
        player.tag = "Player";
        player.AddComponent<CharacterController>().size = new Vector3(1, 2, 1);
        // Screen reads this material's colour to name the player's form; white is the plain form.
        player.AddComponent<MeshRenderer>().material = new Material { color = Color.white };
        player.AddComponent<PlayerController>().forwardSpeed = 10;
        Make("Camera", null, 0, 5, -22).AddComponent<CameraController>().target = player.transform;

        GroundManager grounds = Make("GroundManager").AddComponent<GroundManager>();
        grounds.playerTransform = player.transform;
        // Select with an index passes each row set's position, so the prefabs are named Ground0,
        // Ground1 and Ground2.
        grounds.groundPrefabs = tiles.Select(Tile).ToArray();

        GameObject hud = Make("HUD");
        GameObject panel = Make("GameOverPanel");
        // The panel's label fills GameOver's private finalScore; hiding the panel keeps its label
        // off Screen and keeps its scripts out of frames and out of FindObjectOfType, so click
        // GameOver.* fails until the panel is shown.
        Set(panel.AddComponent<GameOver>(), "finalScore", Text(panel, ""));
        panel.SetActive(false);
        PlayerManager manager = Make("PlayerManager").AddComponent<PlayerManager>();
        manager.gameHUD = hud;
        manager.gameOverPanel = panel;
        Set(manager, "scoreText", Text(hud, "Score:0"));
        Set(manager, "blueScore", Text(hud, "Blue:0"));
        Set(manager, "redScore", Text(hud, "Red:0"));
        Set(manager, "greenScore", Text(hud, "Green:0"));

        GameObject pauseMenu = Make("PauseMenu");
        Text(pauseMenu, "Paused");
        pauseMenu.SetActive(false);
        Make("Events").AddComponent<Events>().pauseMenu = pauseMenu;
        Audio();
    }

    /// <summary>
    /// A ground box 30 long, with its orbs and obstacle as children, out of the scene.
    /// </summary>
    static GameObject Tile(string[] rows, int index)
    {
        GameObject tile = Make("Ground" + index);
        tile.AddComponent<Collider>().size = new Vector3(12, 1, 30);
        for (int row = 0; row < rows.Length; row++)
        {
            for (int lane = 0; lane < 3; lane++)
            {
                // A letter's place in "XRGB" picks the item: X gives 0, and R, G, B give 1 to 3,
                // which index the names below; "." gives -1 and leaves the slot empty.
                int kind = "XRGB".IndexOf(rows[row][lane]);
                if (kind < 0)
                {
                    continue;
                }
                string name = new[] { "Obstacle", "RedEnergy", "GreenEnergy", "BlueEnergy" }[kind];
                // These are offsets from the tile's centre: lanes 0 to 2 give x -4, 0 and 4, and
                // rows 0 to 4 give z -12 to 12, inside the box's half length of 15.
                GameObject item = Make(name, tile, lane * 4 - 4, 1.5f, row * 6 - 12);
                Collider collider = item.AddComponent<Collider>();
                // Obstacles are solid, so CharacterController.Move stops at them and sends
                // OnControllerColliderHit; orbs are triggers, which Move passes through and
                // reports to the orb's object with OnTriggerEnter.
                if (kind == 0)
                {
                    item.tag = "Obstacle";
                    collider.size = new Vector3(2, 2, 1);
                }
                else
                {
                    collider.isTrigger = true;
                    // The orb's script is the class whose name matches the object's name; a name
                    // with no such class gives a null type, and AddComponent then throws.
                    item.AddComponent(Script(name));
                }
            }
        }
        return Engine.Prefab(tile);
    }

    static void Audio()
    {
        Make("AudioManager").AddComponent<AudioManager>().sounds = soundNames
            .Select(n => new Sound { name = n, clip = new AudioClip { name = n }, loop = n == "background", volume = n == "background" ? 0.4f : 0.8f })
            .ToArray();
    }

    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent?.transform;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static TMP_Text Text(GameObject parent, string text)
    {
        TMP_Text label = Make("Text", parent).AddComponent<TMP_Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Fills a private [SerializeField] field, as Unity's serializer does.
    /// </summary>
    static void Set(object target, string field, object value)
    {
        // Only a private instance field declared under exactly this name is found; otherwise
        // GetField gives null and SetValue throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    static Type Script(string name)
    {
        return typeof(PlayerManager).Assembly.GetType(name);
    }

    /// <summary>
    /// One typed line: a KeyCode name, "wait N" or "click Type.Method [value]".
    /// </summary>
    public static void Do(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Enum.TryParse also accepts numbers, so IsDefined is what turns away a line such as "99";
        // names are matched case-sensitively.
        if (words.Length == 1 && Enum.TryParse(words[0], out KeyCode key) && Enum.IsDefined(key))
        {
            Engine.Step(key);
        }
        else if (words.Length == 2 && words[0] == "wait" && int.TryParse(words[1], out int frames))
        {
            for (int i = 0; i < frames; i++)
            {
                Engine.Step();
            }
        }
        else if (words.Length >= 2 && words.Length <= 3 && words[0] == "click" && Click(words[1], words.ElementAtOrDefault(2)))
        {
            Engine.Step();
        }
        else
        {
            Console.WriteLine("not a line here: a key (Space, J, K, L, A, D, LeftArrow, RightArrow, Escape), wait N, or click Type.Method [value]");
        }
    }

    /// <summary>
    /// What a UI button or toggle does: calls the public method on the active component of that type.
    /// </summary>
    static bool Click(string target, string value)
    {
        // For example, "Events.resumeGame" gives the type Events and the method resumeGame; a name
        // without exactly one dot is refused.
        string[] parts = target.Split('.');
        Type type = parts.Length == 2 ? Script(parts[0]) : null;
        MethodInfo method = type?.GetMethod(parts[1]);
        Object component = method == null ? null : Object.FindObjectOfType(type);
        // A value must be given exactly when the method takes one parameter; a mismatch returns
        // false without running a frame.
        if (component == null || method.GetParameters().Length != (value == null ? 0 : 1))
        {
            return false;
        }
        try
        {
            // Convert.ChangeType turns the text into the parameter's type, so "true" reaches a
            // bool parameter; text that cannot be converted throws FormatException and the click
            // is refused, while an exception from the method itself is not caught.
            method.Invoke(component, value == null ? null : new[] { Convert.ChangeType(value, method.GetParameters()[0].ParameterType) });
        }
        catch (FormatException)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// The screen as text: the scene, every active text, the time scale, and in Level the player and
    /// the orbs and obstacles ahead within 30.
    /// </summary>
    public static string Screen()
    {
        GameObject[] live = Engine.objects.Where(o => o.activeInHierarchy).ToArray();
        // Texts follow creation order in Engine.objects, so the Level HUD reads "Score:0 | Blue:0
        // | Red:0 | Green:0"; objects without text give null and are dropped.
        string screen = "[" + Engine.scene + "] " + string.Join(" | ", live.Select(o => o.GetComponent<TMP_Text>()?.text).Where(t => t != null)) + " | time " + Time.timeScale;
        PlayerController player = Object.FindObjectOfType<PlayerController>();
        if (player == null)
        {
            return screen;
        }
        Vector3 p = player.transform.position;
        Color c = player.GetComponent<MeshRenderer>().material.color;
        // A channel sum above 1 can only be white here; otherwise the first non-zero channel names
        // the colour, so (0, 0, 1) reads blue.
        string colour = c.r + c.g + c.b > 1 ? "white" : c.r > 0 ? "red" : c.g > 0 ? "green" : "blue";
        // Clones of tile children keep their names, so orbs end in Energy and obstacles start with
        // Obstacle; only those strictly between the player's z and 30 beyond it are listed,
        // nearest first.
        var ahead = live.Where(o => (o.name.StartsWith("Obstacle") || o.name.EndsWith("Energy")) && o.transform.position.z > p.z && o.transform.position.z < p.z + 30)
            .OrderBy(o => o.transform.position.z)
            .Select(o => o.name + " (" + o.transform.position.x + ", " + o.transform.position.z + ")");
        return screen + $"\nplayer x {p.x:0.##} y {p.y:0.##} z {p.z:0.##} {colour} | ahead: " + string.Join(", ", ahead);
    }
}
