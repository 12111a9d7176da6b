// The example host: it does Unity's part for the game. It builds the scenes from the game's classes
// with their Inspector values, runs the frames through the engine stand-in in stubs/ and takes one
// typed command a line (README.md lists them).
using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// Boots once and then hands each input line to Do. The loop stops at end of input, at a line
    /// reading quit, or once a command has made the game call Application.Quit.
    /// </summary>
    public static void Main()
    {
        Boot();
        // Engine.quit is tested before reading, so no further line is read after a command that
        // quits.
        for (string line; !Engine.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit";)
            Do(line);
    }

    /// <summary>Starts the game afresh in the main menu; the scenes are in build order.</summary>
    public static void Boot() =>
        Engine.Boot(Prefabs, ("MainMenu", MainMenu), ("MissionSelection", () => { }), ("GamePlay", GamePlay));

    /// <summary>
    /// Runs one command. The first word picks the action and the rest are its arguments; repeated
    /// spaces are ignored.
    /// </summary>
    public static void Do(string line)
    {
        var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) return;
        // A bad number, a missing argument or an unknown object throws, and only its message is
        // printed, so one mistyped line never ends the session.
        try
        {
            switch (a[0])
            {
                // Seconds become frames at the fixed 0.02 s step. For example, wait 1 runs 50
                // frames, while wait 0.01 gives 0.5, which rounds to even, so 0, and runs no
                // frame.
                case "wait": for (int i = (int)Math.Round(float.Parse(a[1]) / Time.deltaTime); i > 0; i--) Engine.Frame(); break;
                // Frame clears the held keys at its end, so the key counts as pressed in this one
                // frame only.
                case "key": Input.held.Add(a[1].ToLowerInvariant()); Engine.Frame(); break;
                // Axes and tilt stay until set again and run no frame, so they act from the next
                // wait or key.
                case "axis": Input.axes[a[1]] = float.Parse(a[2]); break;
                case "tilt": Input.acceleration = new Vector3(float.Parse(a[1]), float.Parse(a[2]), 0); break;
                case "platform": Application.platform = Enum.Parse<RuntimePlatform>(a[1]); break;
                // Without a fourth word null is sent, and SendMessage then gives a value-type
                // parameter its default, 0 for an int.
                case "send": Find(a[1]).SendMessage(a[2], a.Length > 3 ? int.Parse(a[3]) : null); break;
                case "set": Set(Find(a[1]), a[2], a[3]); break;
                case "pref": PlayerPrefs.SetInt(a[1], int.Parse(a[2])); break;
                // A GameObject made here by Singleton is awoken at once, and its Awake marks it
                // kept, so the level number survives the load.
                case "level":
                    // What the mission selection does.
                    Singleton<GameController>.Instance.SelectedLevel = int.Parse(a[1]);
                    // The load is only queued here; the frame run next performs it at its end, so
                    // GamePlay exists once the command returns.
                    Application.LoadLevel("GamePlay");
                    Engine.Frame();
                    break;
                // With no name this lists every active object with its label texts; with a name it
                // dumps that object.
                case "show": Show(a.Length > 1 ? Find(a[1]) : null); break;
                default: Console.WriteLine("unknown command: " + a[0]); break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
        }
    }

    /// <summary>An active object first, since both level setups hold objects of the same names.</summary>
    public static GameObject Find(string name) =>
        Engine.objects.OrderBy(g => !g.activeInHierarchy).FirstOrDefault(g => g.name == name) ?? throw new ArgumentException("no object " + name);

    /// <summary>
    /// Takes the first component with a public field of that name, inherited fields included, and
    /// converts the text to the field's type. For example, set Heli destroy true stores the bool
    /// true. Text that can't be converted throws, and Do prints the error.
    /// </summary>
    static void Set(GameObject g, string field, string value)
    {
        var c = g.components.FirstOrDefault(c => c.GetType().GetField(field) != null) ?? throw new ArgumentException("no field " + field);
        var f = c.GetType().GetField(field);
        f.SetValue(c, Convert.ChangeType(value, f.FieldType));
    }

    static void Show(GameObject g)
    {
        if (g == null)
        {
            foreach (var o in Engine.objects.Where(o => o.activeInHierarchy))
                Console.WriteLine(o.name + string.Concat(o.components.OfType<UILabel>().Select(l => " \"" + l.text + "\"")));
            return;
        }
        Console.WriteLine(g.name + " at " + g.transform.position + ", rotation " + g.transform.eulerAngles);
        // Only fields declared by the component's own class are listed, so inherited ones such as
        // gameObject and name are left out.
        foreach (var c in g.components)
            foreach (var f in c.GetType().GetFields().Where(f => f.DeclaringType == c.GetType()))
                Console.WriteLine("  " + f.DeclaringType.Name + "." + f.Name + " = " + f.GetValue(c));
    }

    /// <summary>
    /// The parent is set before the local position, so x, y and z are relative to the parent, while
    /// yaw is applied as a world rotation through eulerAngles.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, float yaw = 0)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.parent = parent.transform;
        g.transform.localPosition = new Vector3(x, y, z);
        g.transform.eulerAngles = new Vector3(0, yaw, 0);
        return g;
    }

    static T Add<T>(string name, GameObject parent = null) where T : Component, new() => Obj(name, parent).AddComponent<T>();

    static GameObject Tagged(string name, string tag)
    {
        var g = Obj(name);
        g.tag = tag;
        return g;
    }

    /// <summary>
    /// These objects are built while Engine.building is set, so no Awake fires. Boot then moves
    /// them out of the scene into the prefab table by name, where only Resources.Load reaches them.
    /// Their copies come out named QuitUI(Clone) and Settings(Clone), with the tag kept.
    /// </summary>
    static void Prefabs()
    {
        Tagged("QuitUI", "QuitUI").AddComponent<QuitUIController>().clickClip = new AudioClip { name = "click" };
        // The settings screen's own script is not in the code: a blank placeholder.
        Tagged("Settings", "Settings");
    }

    static void MainMenu()
    {
        var menu = Obj("Menu");
        menu.AddComponent<AudioSource>();
        var controller = menu.AddComponent<MainMenuUiController>();
        controller.clickClip = new AudioClip { name = "click" };
        // The tests treat this object's activity as whether ads are shown.
        controller.adssObj = Obj("Ads");
        Tagged("Admob", "Admob").AddComponent<AdMob>();
        // Analytics is kept across scenes, so GamePlay logs through it too.
        if (Object.FindObjectOfType<GoogleAnalyticsV3>() == null)
            Object.DontDestroyOnLoad(Add<GoogleAnalyticsV3>("GoogleAnalytics").gameObject);
    }

    static void GamePlay()
    {
        // The start at (0, 1.67, 0) is also the point the tests expect the helicopter to return to
        // after Enter.
        var heli = Obj("Heli", null, 0, 1.67f, 0);
        heli.AddComponent<Rigidbody>();
        heli.AddComponent<AudioSource>();
        var flight = heli.AddComponent<move>();
        flight.turn = 60;
        flight.maxtur = 5;
        flight.acceleration = 5;
        flight.acceleration2 = 2;
        // Each sound gets its own child object with an AudioSource, so the log names which one
        // plays or pauses.
        flight.Audio = Add<AudioSource>("Audio", heli).gameObject;
        flight.Audio_A = Add<AudioSource>("Audio_A", heli).gameObject;
        flight.Audio_Crash = Add<AudioSource>("Audio_Crash", heli).gameObject;
        flight.Audio_Warning = Add<AudioSource>("Audio_Warning", heli).gameObject;
        var tools = heli.AddComponent<HeliController>();
        tools.anim = heli.AddComponent<Animator>();
        tools.hose = Add<HoseController>("Hose", heli);
        tools.hose.emiiters = new[] { Add<ParticleEmitter>("Water1", tools.hose.gameObject), Add<ParticleEmitter>("Water2", tools.hose.gameObject) };
        tools.arrow = Obj("Arrow", heli, 0, 2, 0).transform;

        var universal = Add<UniversalController>("UniversalController");
        universal.ref_playerParent = heli;
        universal.ref_carController = Obj("FireCar");
        Add<groundtrigger>("Ground");

        var ui = Add<UIController>("UI");
        ui.loading = Obj("Loading", ui.gameObject);
        var bar = Obj("LoadingBar", ui.loading);
        bar.AddComponent<LoadingBar>().slider = bar.AddComponent<UISlider>();
        ui.controls = new[] { Obj("Controls1", ui.gameObject), Obj("Controls2", ui.gameObject) };
        ui.timeLabel = Add<UILabel>("Time", ui.gameObject);
        ui.rescuedLabel = Add<UILabel>("Rescued", ui.gameObject);
        ui.levelCompleteUI = Obj("LevelComplete", ui.gameObject);
        // Both result screens start hidden. GameOverControls stays hidden with its parent because
        // activeInHierarchy checks every ancestor.
        ui.levelCompleteUI.SetActive(false);
        ui.gameOverUI = Obj("GameOver", ui.gameObject);
        ui.gameOverControls = Obj("GameOverControls", ui.gameOverUI);
        ui.gameOverUI.SetActive(false);

        var scene = Obj("SceneController");
        var hide = scene.AddComponent<HideController>();
        hide.controller1 = ui.controls[0];
        hide.controller12 = ui.controls[1];
        var controller = scene.AddComponent<SceneController>();
        controller.uiController = ui;
        controller.cameraSwitcher = Obj("CameraSwitcher");
        controller.firstCam = Add<Camera>("FirstCam").gameObject;
        // Level1 lasts 5 minutes at offset 0 and Level2 1 minute at offset 200, so their points
        // never overlap.
        controller.levelMetas = new[] { Level("Level1", 5, 0), Level("Level2", 1, 200) };
    }

    /// <summary>A level's setup, inactive until SceneController picks it; offset keeps the levels apart.</summary>
    static LevelMetaGamePlay Level(string name, float minutes, float offset)
    {
        var level = Add<LevelMetaGamePlay>(name);
        var g = level.gameObject;
        level.levelTime = minutes;
        // With offset 0 the player starts at (10, 5, 0) facing yaw 90; Level2's start is (210, 5,
        // 0).
        level.playerPOs = Obj("PlayerPos", g, offset + 10, 5, 0, 90).transform;
        level.playerPos_O = Obj("PlayerPos_O", g, offset, 1.67f, 20, 180).transform;
        level.fireCarPOs = Obj("FireCarPos", g, offset + 20, 0, 5, 270).transform;
        level.firstcamTransform = Obj("CamPoint", g, offset, 10, -15, 30).transform;
        level.target = Obj("Target", g, offset + 50, 0, 60).transform;
        level.particles = new[] { Add<ParticleSystem>("Smoke1", g), Add<ParticleSystem>("Smoke2", g), Add<ParticleSystem>("Smoke3", g) };
        // Only the first smoke starts active; the other two are switched on at later stages.
        level.particles[1].gameObject.SetActive(false);
        level.particles[2].gameObject.SetActive(false);
        // Deactivating the root also hides its children, which is why Find prefers the active copy
        // when both levels share a name.
        g.SetActive(false);
        return level;
    }
}
