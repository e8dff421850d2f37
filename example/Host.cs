// The host's part: lays out level 0 and level 1 as the game's scenes would hold them (no scene file is
// written), runs the frames, and turns typed lines into the phone's input.
using System.Globalization;
using UnityEngine;

public static class Host
{
    /// <summary>
    /// Lays out the menu and prints what it shows. It then runs each typed line until the game
    /// quits or standard input ends, at which point ReadLine gives null.
    /// </summary>
    public static void Main()
    {
        Start(0);
        Print();
        for (string line; !Application.quitted && (line = Console.ReadLine()) != null;) Run(line);
    }

    /// <summary>
    /// Loads a level from scratch. layout must be set first, because Engine.Load clears the scene
    /// and then calls it with the level number. The platform is set before the layout, so every
    /// script sees Android from its first frame.
    /// </summary>
    public static void Start(int level)
    {
        Application.platform = RuntimePlatform.Android;
        Engine.layout = Lay;
        Engine.Load(level);
    }

    /// <summary>
    /// Turns one command into input, runs its frames and prints the screen. A command that is not
    /// known prints the list of commands and runs no frame. Text that does not parse, such as "wait
    /// x" or "press 5", throws from int.Parse, from float.Parse or from indexing the split text,
    /// and nothing here catches it.
    /// </summary>
    public static void Run(string line)
    {
        // Splits at the first space only, so "press 240 250" gives "press" and "240 250", and the
        // text after "type" keeps its spaces. An empty line gives one empty word and falls to the
        // default.
        var words = line.Trim().Split(' ', 2);
        var rest = words.Length > 1 ? words[1] : "";
        int frames = 1;
        switch (words[0])
        {
            // Runs N frames; "wait 0" runs none but still prints.
            case "wait": frames = int.Parse(rest); break;
            // Only the x of the tilt is set. It is not cleared after the frame, so it holds until
            // the next tilt command.
            case "tilt": Input.acceleration = new Vector3(Number(rest), 0, 0); break;
            // Replaces every touch with one new touch. It is seen as Began for a single frame and
            // then as Stationary until released.
            case "press": Input.touches = new[] { new Touch { position = Point(rest), phase = TouchPhase.Began } }; break;
            // Marks each touch Ended. The next frame still delivers them, and the step after that
            // frame drops them.
            case "release": for (int i = 0; i < Input.touches.Length; i++) Input.touches[i].phase = TouchPhase.Ended; break;
            case "click": Input.click = Point(rest); break;
            case "back": Input.key = KeyCode.Escape; break;
            case "type": Input.inputString = rest; break;
            // Prints the objects without running a frame; the screen is still printed after.
            case "look": frames = 0; Look(); break;
            default: Console.WriteLine("commands: wait N, tilt X, press X Y, release, click X Y, back, type TEXT, look"); return;
        }
        for (int i = 0; i < frames; i++)
        {
            // Every input is set before the frame and read during it, so the clearing below only
            // touches what the scripts have already seen.
            Engine.Frame();
            // Drops ended touches and turns the rest Stationary, so a press is Began in exactly
            // one frame. For example, "press 1 1" then "wait 70" gives one Began frame and then 70
            // Stationary ones.
            Input.touches = Input.touches.Where(t => t.phase != TouchPhase.Ended)
                .Select(t => new Touch { position = t.position, phase = TouchPhase.Stationary }).ToArray();
            // The key, the click and the typed text each last one frame, unlike the tilt.
            Input.key = null;
            Input.click = null;
            Input.inputString = "";
        }
        Print();
    }

    /// <summary>
    /// The invariant culture reads "0.5" with a dot whatever the machine's locale.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    /// <summary>
    /// Reads "X Y" as a screen point with z 0. Numbers after the second are ignored.
    /// </summary>
    static Vector3 Point(string text)
    {
        var xy = text.Split(' ');
        return new Vector3(Number(xy[0]), Number(xy[1]), 0);
    }

    // What a person reads on the screen: the level, each text whose renderer shows it, and the text field.
    static void Print()
    {
        // An object without a renderer always counts as shown. One with a renderer counts only
        // while it is enabled and its colour's alpha is at least 0.1, so text faded below that
        // reads as gone. A TextMesh's text is taken before a GUIText's, and objects with no text
        // or empty text are left out.
        var texts = from o in Engine.objects
                    let r = (Renderer)o.GetComponent(typeof(Renderer))
                    where r == null || r.enabled && r.material.color.a >= 0.1f
                    let text = ((TextMesh)o.GetComponent(typeof(TextMesh)))?.text ?? ((GUIText)o.GetComponent(typeof(GUIText)))?.text
                    where !string.IsNullOrEmpty(text)
                    select o.name + ": " + text;
        // The level comes first and every string the text areas drew in the last OnGUI pass comes
        // last, all joined by " | ".
        texts = texts.Prepend("level " + Application.loadedLevel).Concat(GUI.shown.Select(s => "text field: " + s));
        Console.WriteLine(string.Join(" | ", texts));
    }

    /// <summary>
    /// Lists every object in the scene, shown or not, with its tag, world position and turn.
    /// Objects without a renderer get no renderer note.
    /// </summary>
    static void Look()
    {
        foreach (var o in Engine.objects)
        {
            var r = (Renderer)o.GetComponent(typeof(Renderer));
            var shown = r == null ? "" : r.enabled ? ", renderer on" : ", renderer off";
            Console.WriteLine($"  {o.name} [{o.tag}] at {o.transform.position}, turned {o.transform.rotation.eulerAngles}{shown}");
        }
    }

    /// <summary>
    /// Any level other than 0 gets the race.
    /// </summary>
    static void Lay(int level)
    {
        if (level == 0) MainMenu();
        else Race();
    }

    /// <summary>
    /// The GameObject constructor already adds the object to the scene. With a parent, x, y and z
    /// are an offset from it, since a child's world position is its parent's plus localPosition.
    /// </summary>
    static GameObject Obj(string name, float x = 0, float y = 0, float z = 0, Transform parent = null, string tag = "Untagged")
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.parent = parent;
        o.transform.localPosition = new Vector3(x, y, z);
        return o;
    }

    /// <summary>
    /// A renderer is what lets an object be hidden, by turning it off or fading its material, and
    /// Print honours both.
    /// </summary>
    static GameObject Lit(GameObject o)
    {
        o.AddComponent<Renderer>();
        return o;
    }

    /// <summary>
    /// The size is the full width along each axis, centred on the object. Engine.Frame sends
    /// trigger messages for a touching pair if either box is a trigger, and collision messages
    /// otherwise.
    /// </summary>
    static GameObject Box(GameObject o, float x, float y, float z, bool trigger)
    {
        var box = o.AddComponent<Collider>();
        box.size = new Vector3(x, y, z);
        box.isTrigger = trigger;
        return o;
    }

    // 10 above the ground, looking straight down, the road running up the screen.
    static Transform NewCamera(float z)
    {
        // The MainCamera tag is what Camera.main looks for when a click is turned into a ray.
        var camera = Obj("Camera", 0, 10, z, tag: "MainCamera");
        camera.transform.rotation.eulerAngles = new Vector3(90, 0, 0);
        camera.AddComponent<Camera>();
        return camera.transform;
    }

    /// <summary>
    /// The three menu cars are built and then taken out of the scene as prefabs, which MenuCars is
    /// given along with its two spawn points at z 4 and 6.
    /// </summary>
    static void MainMenu()
    {
        NewCamera(0);
        Obj("Menu").AddComponent<Menu>();
        var cars = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            var car = Box(Lit(Obj("Menu car " + (i + 1))), 2, 1, 1, true);
            car.AddComponent<MenuCar>();
            car.AddComponent<MenuCollision>();
            car.AddComponent<TurnVehicle>().degrees = 90;
            // From here the car and its children are out of the scene and get no frames; only
            // copies made from it run.
            cars[i] = Engine.Prefab(car);
        }
        var menuCars = Obj("MenuCars").AddComponent<MenuCars>();
        menuCars.cars = cars;
        menuCars.spawn = new[] { Obj("Spawn 1", -6, 0, 4).transform, Obj("Spawn 2", -6, 0, 6).transform };
        Lit(Obj("Showcase car", 0, 0, 1)).AddComponent<PlayerMenuRotation>();
        // The Play box is centred at z -3, 3 wide and 1.5 deep. With the camera 10 above the
        // origin looking down, the screen point 240 250 lands on it.
        var play = Box(Obj("Play", 0, 0, -3), 3, 1, 1.5f, false);
        play.AddComponent<AudioSource>();
        var button = play.AddComponent<Button>();
        button.levelToLoad = 1;
        // The overlay is a child at no offset, so it sits on the button wherever the button is.
        button.overlay = Lit(Obj("Play overlay", 0, 0, 0, play.transform)).transform;
        button.shootSound = new AudioClip { name = "click" };
    }

    static void Race()
    {
        // The camera starts 3 behind the car. The HUD objects below are its children, so they keep
        // their offsets from it as it moves.
        var cam = NewCamera(-3);
        var light = Obj("Light", 0, 8, -4);
        var licht = light.AddComponent<Light>();
        licht.intensity = 0.4f;
        var click = new AudioClip { name = "click" };

        // The player's box is solid: meeting another solid box gives collision messages, and
        // meeting a trigger gives trigger messages.
        var car = Box(Lit(Obj("Player car", tag: "Player")), 1, 1, 2, false);
        car.AddComponent<AudioSource>();
        var player = car.AddComponent<Player>();
        var collision = car.AddComponent<Playercollision>();
        collision.player = car.transform;
        collision.licht = licht;
        collision.shootSound = new AudioClip { name = "crash" };
        for (int i = 0; i < 2; i++)
        {
            // The two burners sit 1.2 behind the car at x -0.5 and 0.5, each given its index
            // through sort.
            var burner = Lit(Obj("Burner " + (i + 1), i - 0.5f, 0, -1.2f, car.transform));
            burner.AddComponent<Speed>().sort = i;
            burner.AddComponent<Flame>();
        }

        var roads = new Transform[3];
        // Road 1 is at z 0, Road 2 at -100 and the Tunnel at -200.
        for (int i = 0; i < 3; i++) roads[i] = Obj(i < 2 ? "Road " + (i + 1) : "Tunnel", 0, 0, -100 * i).transform;
        // The two light boxes are children of the Tunnel, 40 before and 40 after it, so they move
        // with it.
        Box(Obj("LightOff", 0, 0, -40, roads[2], "LightOff"), 10, 4, 1, false);
        Box(Obj("LightOn", 0, 0, 40, roads[2], "LightOn"), 10, 4, 1, false);
        // Tree 1 is at (5, 0, 30) and Tree 2 at (-5, 0, 90).
        for (int i = 0; i < 2; i++) Obj("Tree " + (i + 1), 5 - 10 * i, 0, 30 + 60 * i).AddComponent<Worldcheck>();

        var countdown = Lit(Obj("Countdown", 0, -2, 5, cam));
        var begin = countdown.AddComponent<Begin>();
        begin.textje = countdown.AddComponent<TextMesh>();
        begin.hand = Lit(Obj("Hand", 0, 0, -1, countdown.transform)).transform;
        // Two separate materials, so which one the hand holds can be told apart by reference.
        begin.material = new[] { new Material(), new Material() };

        var clock = Obj("Clock", 3, -2, 6, cam);
        // Three parts at the clock's place, told apart by clockPart 0, 1 and 2.
        for (int i = 0; i < 3; i++) Lit(Obj("Clock part " + i, 0, 0, 0, clock.transform)).AddComponent<RotateClock>().clockPart = i;

        var indicator = Lit(Obj("Indicator", 0, -2, 3, cam));
        var identifier = indicator.AddComponent<Indentifier>();
        identifier.textje = indicator.AddComponent<TextMesh>();
        // Its end colour has alpha 0, below the 0.1 under which Print stops showing the
        // indicator's text.
        identifier.colorEnd = new Color(1, 1, 1, 0);
        player.indicator = indicator.transform;
        player.Guitxt = Obj("Score", 0, -2, 7, cam).AddComponent<GUIText>();
        player.speedTxt = Obj("Speed", -3, -2, 7, cam).AddComponent<TextMesh>();
        player.multiplierTxt = Lit(Obj("Multiplier", 3, -2, 7, cam)).AddComponent<TextMesh>();
        player.multiplierTxt.text = "1";
        player.gui = Lit(Obj("gui", 0, -2, 7.5f, cam)).transform;
        player.x = Lit(Obj("x", 2.6f, -2, 7, cam)).transform;
        player.annoyingObjects = new[] { Lit(Obj("Speed label", -3, -2, 7.4f, cam)).transform, Lit(Obj("Score label", 0, -2, 7.4f, cam)).transform };
        player.clock = clock.transform;
        player.cam = cam;
        player.lights = light.transform;
        player.timerCarMin = 0.3f;
        player.timerCarMax = 2;
        // Three lanes, 1.5 apart.
        player.distanceArray = new[] { -1.5f, 0, 1.5f };
        player.roadArray = roads;
        player.multiPTimes = new[] { 1, 1, 2 };
        player.multiplierBonus = new[] { 1f, 2, 3, 4 };
        player.speedUpTime = 100;

        // Three enemy prefabs, each a trigger body with a solid front box and trigger boxes to its
        // left and right; only the left box is tagged "Left". Boxes of one car never message each
        // other, because Engine.Frame skips pairs under the same root.
        player.allCars = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            var enemy = Box(Lit(Obj("Enemy car " + (i + 1), tag: "Enemy")), 1, 1, 2, true);
            enemy.AddComponent<Enemy>().coll = Obj("coll", 0, 0, 0, enemy.transform);
            enemy.AddComponent<TurnVehicle>();
            Box(Obj("Front", 0, 0, 1.5f, enemy.transform), 0.8f, 1, 1, false).AddComponent<EnemyCol>().car = enemy.transform;
            Box(Obj("Left", -1.5f, 0, 0, enemy.transform, "Left"), 1, 1, 3, true).AddComponent<EnemySideCol>().car = enemy.transform;
            Box(Obj("Right", 1.5f, 0, 0, enemy.transform), 1, 1, 3, true).AddComponent<EnemySideCol>().car = enemy.transform;
            player.allCars[i] = Engine.Prefab(enemy);
        }

        // The game-over menu is built whole and kept as a prefab, out of the scene until a copy is
        // made.
        var menu = Obj("Dead menu");
        var score = Obj("Your score", -1, 0, 1, menu.transform).AddComponent<TextMesh>();
        var highscore = Obj("Highscore", 1, 0, 1, menu.transform).AddComponent<TextMesh>();
        var name = Obj("Name", 0, 0, 2, menu.transform);
        var field = name.AddComponent<Guitxt>();
        field.stringToEdit = field.namet = "";
        foreach (var upload in new[] { "", "upload" })
        {
            // The first pass builds Retry at x -1.5 with an empty upload value, the second builds
            // Upload at 1.5 with "upload". Both load level 1 and share the two score texts and the
            // name field.
            var button = Box(Obj(upload == "" ? "Retry" : "Upload", upload == "" ? -1.5f : 1.5f, 0, 0, menu.transform), 2, 1, 1, false);
            button.AddComponent<AudioSource>();
            var buttons = button.AddComponent<endguibuttons>();
            buttons.selected_transform = Lit(Obj(button.name + " overlay", 0, 0, 0, button.transform)).transform;
            buttons.txtScore = score;
            buttons.txtHighScore = highscore;
            buttons.menu = name;
            buttons.loadLevel = 1;
            buttons.upload = upload;
            buttons.shootSound = click;
        }
        player.deadMenu = Engine.Prefab(menu);
    }
}
