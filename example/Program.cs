/*
 * Example host: does Unity's part for the game. It registers the builders of the two scenes, which
 * create in code the objects each scene holds (scene data only), loads scene 0, then runs the
 * player loop on commands read one a line, printing a status line after each.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CompleteProject;
using PathCreation;
using PathCreation.Examples;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Maps a command, lowercased and with single spaces between words, to the button's action on
    /// the menu scene's MenuManager. The two sound entries only move the slider, so anything that
    /// reacts to it does so in the frames Press runs afterwards. For removeads, the
    /// null-conditional skips the whole call when no active "Remove Ads" object is found.
    /// </summary>
    static readonly Dictionary<string, Action<MenuManager>> menuButtons = new Dictionary<string, Action<MenuManager>>
    {
        ["play"] = menu => menu.Play(),
        ["settings"] = menu => menu.SettingsClicked(),
        ["close"] = menu => menu.Close(),
        ["sound on"] = menu => menu.soundSlider.value = 1,
        ["sound off"] = menu => menu.soundSlider.value = 0,
        ["removeads"] = menu => GameObject.Find("Remove Ads")?.GetComponent<Purchaser>().RemoveAds(),
        ["exit"] = menu => menu.Exit(),
    };

    /// <summary>
    /// Buttons of the race scene, each run on its GameManager. "exit" is a key in both tables.
    /// Command tries the menu table first, so "exit" reaches the GameManager only where no active
    /// "Menu" object exists.
    /// </summary>
    static readonly Dictionary<string, Action<GameManager>> raceButtons = new Dictionary<string, Action<GameManager>>
    {
        ["pause"] = race => race.GamePause(),
        ["back"] = race => race.Back(),
        ["restart"] = race => race.Restart(),
        ["menu"] = race => race.MainMenu(),
        ["next"] = race => race.NextLevel(),
        ["exit"] = race => race.Exit(),
    };

    public static void Main()
    {
        Start();
        Console.WriteLine(Status());
        string line;
        // The quit flag is checked before ReadLine, so once a command leads to Application.Quit no
        // further line is read. The end of input also stops the loop.
        while (!PlayerLoop.quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Command(line));
        }
    }

    public static void Start()
    {
        // Each builder's position in the array is its build index: 0 builds the menu and 1 the
        // race. LoadScene only records the index to load, so the empty Press runs the frames that
        // build and start scene 0. Without them, Status would find no "Menu" object and fail on
        // its GetComponent call.
        SceneManager.scenesInBuild = new Action[] { BuildMenu, BuildRace };
        SceneManager.LoadScene(0);
        Press(() => { });
    }

    // A button is pressed during a frame; the frame after it starts the scene that it loaded.
    static void Press(Action button)
    {
        button();
        PlayerLoop.Frame();
        PlayerLoop.Frame();
    }

    public static string Command(string line)
    {
        // Splitting with RemoveEmptyEntries and joining again collapses runs of spaces. For
        // example, "  Sound   ON " becomes "sound on" and matches the table key.
        string[] words = line.Trim().ToLowerInvariant().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = string.Join(" ", words);
        // Both lookups run for every command. Each gives null in the scene that lacks that object,
        // and this decides below which table may answer.
        MenuManager menu = GameObject.Find("Menu")?.GetComponent<MenuManager>();
        GameManager race = GameObject.Find("Game Manager")?.GetComponent<GameManager>();
        // steer only stores the "Mouse X" axis, which keeps its value until the next steer. No
        // frame runs here, so its effect shows only with a later wait or button. The invariant
        // culture makes "0.5" parse on any system, while "steer 0,5" fails to parse and ends as
        // "unknown command: steer 0,5".
        if (words.Length == 2 && words[0] == "steer" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float axis))
        {
            Input.axes["Mouse X"] = axis;
        }
        else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            // The number is handed to PlayerLoop.Run as seconds. A value that does not parse, such
            // as "wait soon", falls through to the unknown-command reply.
            PlayerLoop.Run(seconds);
        }
        else if (menu != null && menuButtons.TryGetValue(command, out Action<MenuManager> menuButton))
        {
            Press(() => menuButton(menu));
        }
        else if (race != null && raceButtons.TryGetValue(command, out Action<GameManager> raceButton))
        {
            Press(() => raceButton(race));
        }
        else
        {
            // A known button of the other scene gets its own reply: "pause" typed in the menu
            // scene gives "not a button of this scene: pause". No status line follows either error
            // reply.
            return (menuButtons.ContainsKey(command) || raceButtons.ContainsKey(command) ? "not a button of this scene: " : "unknown command: ") + command;
        }
        return Status();
    }

    public static string Status()
    {
        // The race scene is recognised by its active "Game Manager" object. Any other scene is
        // read as the menu and must have an active "Menu" object, or the GetComponent call below
        // throws.
        GameManager race = GameObject.Find("Game Manager")?.GetComponent<GameManager>();
        if (race == null)
        {
            MenuManager menu = GameObject.Find("Menu").GetComponent<MenuManager>();
            return FormattableString.Invariant($"scene {SceneManager.activeSceneIndex} | sound {PlayerPrefs.GetInt("Sound", 1)} | settings {(menu.settings.activeSelf ? "shown" : "hidden")}");
        }
        // The player is found by the "Player" tag set in BuildRace and the rival by its name
        // "Enemy". Both must be active, or the member access on the null result throws.
        Player player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        Transform rival = GameObject.Find("Enemy").transform;
        // Panels are filtered on their own active flag, not their parents'. When none is shown,
        // the line ends in "shown: " with nothing after it.
        IEnumerable<string> panels = new[] { race.ready, race.pauseMenu, race.gameOverMenu, race.gameCompleteMenu }.Where(p => p.activeSelf).Select(p => p.name);
        // Invariant formatting keeps the decimal point a dot whatever the system culture. F1 turns
        // a z of 12.36 into "12.4", and F0 turns a speed of 27.6 into "28".
        return FormattableString.Invariant($"scene {SceneManager.activeSceneIndex} | {race.level.text} | player z {player.transform.position.z:F1} speed {player.speed:F0} | rival z {rival.position.z:F1} | progress {race.levelCompletionSlider.value:F0} | shown: {string.Join(", ", panels)}");
    }

    static GameObject Make(string name, Transform parent = null, float x = 0, float z = 0)
    {
        var made = new GameObject(name);
        // The parent is set before the local position because the parent setter keeps the world
        // position. Set the other way round, x and z would be taken as world coordinates. y is
        // always 0.
        made.transform.parent = parent;
        made.transform.localPosition = new Vector3(x, 0, z);
        return made;
    }

    static GameObject Body(string name, Transform parent, float x)
    {
        // Makes a child carrying a collider of radius 1, offset by x along its parent's x axis.
        // The player's body sits at 4 and the rival's at -4.
        GameObject body = Make(name, parent, x);
        body.AddComponent<Collider>().radius = 1;
        return body;
    }

    static void BuildMenu()
    {
        Make("UIData").AddComponent<UIData>();
        // "Menu" is the name by which Command and Status find the MenuManager.
        GameObject menuObject = Make("Menu");
        MenuManager menu = menuObject.AddComponent<MenuManager>();
        menu.soundSlider = Make("Sound Slider", menuObject.transform).AddComponent<Slider>();
        menu.soundSlider.value = 1;
        menu.toggle = Make("Sound Toggle", menuObject.transform).AddComponent<Image>();
        menu.soundOn = new Sprite { name = "Sound On" };
        menu.soundOff = new Sprite { name = "Sound Off" };
        menu.settings = Make("Settings", menuObject.transform);
        menu.audio = menuObject.AddComponent<AudioSource>();
        Make("Remove Ads", menuObject.transform).AddComponent<Purchaser>();

        GameObject track = Make("Menu Path");
        // Four waypoints, local to the track at the origin and in the XZ plane, forming a diamond
        // 80 across centred on (0, 40).
        track.AddComponent<GeneratePathExample>().waypoints = new[] { (0, 0), (40, 40), (0, 80), (-40, 40) }
            .Select(p => Make("Waypoint", track.transform, p.Item1, p.Item2).transform).ToArray();
        MenuPlayer rider = Make("Menu Player").AddComponent<MenuPlayer>();
        // The PathCreator is fetched here, not added. It is present only if adding
        // GeneratePathExample put one on the track; otherwise pathCreator stays null.
        rider.pathCreator = track.GetComponent<PathCreator>();
        rider.player = Make("Rider", rider.transform);
        rider.playerBody = Make("Rider Body", rider.player.transform);
        rider.speed = 20;
        rider.timerUpperLimit = 3;
        MenuCameraFollow view = Make("Main Camera").AddComponent<MenuCameraFollow>();
        view.target = rider.transform;
        view.offset = new Vector3(0, 6, -12);
        Make("Ready").AddComponent<MenuReady>();
    }

    static void BuildRace()
    {
        GameObject managerObject = Make("Game Manager");
        // The tag is set as well as the name, but Command and Status find the manager by name
        // only.
        managerObject.tag = "Game Manager";
        GameManager manager = managerObject.AddComponent<GameManager>();
        manager.ready = Make("Ready", managerObject.transform);
        manager.pauseMenu = Make("Pause Menu", managerObject.transform);
        manager.gameOverMenu = Make("Game Over Menu", managerObject.transform);
        manager.gameCompleteMenu = Make("Level Complete Menu", managerObject.transform);
        manager.levelCompletionSlider = Make("Progress", managerObject.transform).AddComponent<Slider>();
        manager.level = Make("Level", managerObject.transform).AddComponent<Text>();
        manager.audio = managerObject.AddComponent<AudioSource>();

        GameObject spline = Make("Spline 1");
        PathCreator course = spline.AddComponent<PathCreator>();
        spline.AddComponent<GeneratePathExampleSkyDash>().waypoints = new Transform[0];
        RoadMeshCreator road = spline.AddComponent<RoadMeshCreator>();
        road.pathCreator = course;
        road.roadMaterial = new Material { name = "Road" };
        // With roadWidth 8 the road spans 16 units, 8 to each side of the spline.
        road.roadWidth = 8;

        GameObject playerObject = Make("Player");
        playerObject.tag = "Player";
        Player player = playerObject.AddComponent<Player>();
        player.pathCreator = course;
        player.playerRotate = Make("Player Rotate", playerObject.transform);
        player.playerBody = Body("Player Body", player.playerRotate.transform, 4);
        player.playerBody.tag = "Player Collider";

        Enemy rival = Make("Enemy").AddComponent<Enemy>();
        rival.pathCreator = course;
        rival.minSpeed = 20;
        rival.maxSpeed = 40;
        rival.playerRotate = Make("Enemy Rotate", rival.transform);
        rival.enemyBody = Body("Enemy Body", rival.playerRotate.transform, -4);

        Transform prefabs = Make("Prefabs").transform;
        // Deactivating the "Prefabs" parent makes every object made under it inactive in the
        // hierarchy, so Find and FindGameObjectWithTag skip these templates.
        prefabs.gameObject.SetActive(false);
        PointsGeneration points = Make("Points Generation").AddComponent<PointsGeneration>();
        points.numberOfObstacles = 12;
        points.rangex = new[] { -10, 11 };
        points.rangeY = new[] { 0, 1 };
        points.rangeZ = new[] { 60, 101 };
        points.startingPoint = Make("Starting Point", prefabs);
        points.finalPoint = Make("Final Point", prefabs);
        points.finishLine = Make("Finish Line", prefabs);
        points.finishLine.AddComponent<FinishLine>();
        // The finish line's collider is a trigger sphere of radius 6.
        Collider line = points.finishLine.AddComponent<Collider>();
        line.isTrigger = true;
        line.radius = 6;
        points.island = Make("Island", prefabs);
        // This one "Blast" template is shared by every obstacle's ObstacleCollider and is not
        // itself stored in points.
        GameObject blast = Make("Blast", prefabs);
        // Makes three obstacle templates, each with a rotation speed of 90, a collider of radius 2
        // and the shared blast.
        points.obstacles = new[] { "Rock", "Buoy", "Mine" }.Select(name =>
        {
            GameObject obstacle = Make(name, prefabs);
            obstacle.AddComponent<Obstacle>().rotationSpeed = 90;
            obstacle.AddComponent<Collider>().radius = 2;
            obstacle.AddComponent<ObstacleCollider>().blast = blast;
            return obstacle;
        }).ToArray();

        CameraFollow view = Make("Main Camera").AddComponent<CameraFollow>();
        view.target = playerObject.transform;
        view.speedWarp = Make("Speed Warp", view.transform);
        Make("Sea").AddComponent<Sea>();
        CoinInstantiate coins = Make("Coins").AddComponent<CoinInstantiate>();
        coins.coins = Make("Coin", prefabs);
        coins.path = course;
    }
}
