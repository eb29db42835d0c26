// Builds each scene in code, as Unity's scene files would: the objects that the scripts expect,
// their Inspector references and tags, with blank placeholders for art and sound.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds every scene in code: Register maps scene 0 to the menu, scenes 1 to 8 to one shared route
/// builder and scene 9 to the options, and PlayerLoop calls the builder when its scene loads. Make,
/// Model and Asset create named objects and blank placeholders, Track and Arc lay out spline points
/// as child objects, Walker attaches walkers, and BuildTrain assembles a complete train. Fill
/// finishes a script by reflection, creating any public reference field left null, so explicit
/// wiring must come before each Fill call. The static assets holder parents inactive prefabs for
/// the route being built.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The index of each name is its scene index, which Register relies on.
    /// </summary>
    public static readonly string[] Names = { "Menu", "Desert", "MountainTrail", "Metro", "FarmLand", "City", "Subway", "AirportRun", "KidsScene", "Options" };

    // Name, kind (S steam, E electric, D diesel) and top speed in km/h of each engine, from the
    // engine descriptions; 0 where none is given, which keeps the game's fixed cap of 40.
    static readonly string[] EngineTable =
    {
        "GE 70-ton Switcher|D|0", "GE C36-7i|D|0", "Bavarian S 2/6|S|154.5", "Skoda CHS4|E|160", "Lyudinovo TGM3|D|0",
        "EMD SD40-1|D|134", "Prussian T 18|S|100", "TEP70|D|160", "VL65|E|120", "EMD SD70AC|D|112",
        "GE Dash 9|D|110", "WDP-4|D|160", "Flying Scotsman|S|161", "R160 New York Subway|E|89", "TE7|D|140",
        "EMD GP30C-2|D|126", "Amtrak P42|D|177", "NYC Hudson|S|177", "390 Pendolino|E|225", "1995 Tube Stock|E|100",
        "Path PA-5|E|89", "ALCO S3|D|96", "EMD SD7|D|104", "GE ES44DC|D|112", "EMD F9|D|105",
        "LNER A4 Mallard|S|202.58", "ALCO Century 420|D|110", "TGV Duplex|E|320", "Union Pacific Challenger|S|110", "New York Central 0-6-0|S|112",
        "South Pacific Coast 4-6-0|S|80", "4-8-4 Northern|S|160", "Kids Train 1|S|0", "Kids Train 2|S|0", "Kids Train 3|S|0",
        "Kids Train 4|S|0", "Kids Train 5|S|0", "Kids Train 6|S|0", "Regio Panther|E|160", "Pennsylvania Railroad GG1|E|160",
        "Kids Train 7|S|0", "N&W J class|S|177", "EMD F9 Union Pacific|D|105", "X72500|D|160", "X73500|D|140",
        "EMD GP38|D|104", "Mogul|S|80", "Metrovagonmash 81-760|E|100", "CTA 5000|E|110"
    };

    /// <summary>
    /// Each name must be a public Transform field of TrainController; BuildTrain sets them by
    /// reflection.
    /// </summary>
    static readonly string[] Tenders = { "Tender", "TenderGreen", "TenderMalard", "TenderNYCHudson", "TenderChallenger", "TenderBaldwin",
        "TenderNorthern", "ToyTenderBlue", "ToyTenderRed", "ToyTenderGreen", "TenderJClass484", "TenderMogul", "EmdF9B", "EmdF9BUP" };

    /// <summary>
    /// BuildTrain spaces the carts 12 units apart, giving local z offsets of -12 to -72 behind the
    /// train root.
    /// </summary>
    public const int CartCount = 6;
    /// <summary>
    /// Reset on every route build, so it holds the prefab parent of the scene being built.
    /// </summary>
    static Transform assets;

    public static void Register()
    {
        PlayerLoop.AddScene(Names[0], BuildMenu);
        for (int i = 1; i <= 8; i++) PlayerLoop.AddScene(Names[i], BuildRoute);
        PlayerLoop.AddScene(Names[9], BuildOptions);
    }

    static GameObject Make(string name, Transform parent = null, string tag = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        if (tag != null) go.tag = tag;
        // The parent and tag are set before activation, so an object made inactive never runs
        // active under its parent.
        go.SetActive(active);
        return go;
    }

    static GameObject At(GameObject go, float x, float z)
    {
        go.transform.position = new Vector3(x, 0, z);
        return go;
    }

    static GameObject Model(string name, Transform parent, bool active = true)
    {
        GameObject go = Make(name, parent, null, active);
        go.AddComponent<MeshRenderer>().material = Asset<Material>(name);
        return go;
    }

    static T Asset<T>(string name) where T : UnityEngine.Object, new()
    {
        // Only the name is set; art and sound stay blank.
        return new T { name = name };
    }

    static Camera MakeCamera(string name, Transform parent, bool active)
    {
        // Every camera made here gets the "MainCamera" tag, inactive ones included.
        return Make(name, parent, "MainCamera", active).AddComponent<Camera>();
    }

    // Sets each unset public reference field of engine types as the Inspector would: a child
    // object named after the field, or a blank placeholder asset, or an array with a few.
    static void Fill(Component script, params string[] skip)
    {
        Transform parent = script.transform;
        foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // Fields already set are kept, so wiring done before the call wins. Value-type fields
            // box to non-null and are never touched, so only reference fields still null get
            // filled.
            if (skip.Contains(f.Name) || f.GetValue(script) != null) continue;
            Type t = f.FieldType;
            object value = null;
            // Arrays of other element types stay null.
            if (t.IsArray && (t == typeof(Transform[]) || t == typeof(GameObject[]) || t == typeof(Light[])))
            {
                // Array fields get three elements named after the field, e.g. "Lights0" to
                // "Lights2" for a field named Lights.
                Array items = Array.CreateInstance(t.GetElementType(), 3);
                for (int i = 0; i < 3; i++) items.SetValue(Element(t.GetElementType(), f.Name + i, parent), i);
                value = items;
            }
            else if (!t.IsArray) value = Element(t, f.Name, parent);
            // A null from Element, e.g. for a string or another component type, leaves the field
            // unset.
            if (value != null) f.SetValue(script, value);
        }
    }

    static object Element(Type t, string name, Transform parent)
    {
        if (t == typeof(Transform))
        {
            // Transforms whose names start with "Cab" are created inactive unless the name ends in
            // "Train" or is "CabTextures", e.g. "Cab1" is hidden and "CabTrain" shown.
            bool cab = name.StartsWith("Cab") && !name.EndsWith("Train") && name != "CabTextures";
            return Model(name, parent, !cab).transform;
        }
        if (t == typeof(GameObject)) return Model(name, parent);
        // Cameras created by Fill start inactive; BuildTrain turns on only the ones it needs.
        if (t == typeof(Camera)) return MakeCamera(name, parent, false);
        if (t == typeof(Light)) return Make(name, parent).AddComponent<Light>();
        if (t == typeof(AudioSource))
        {
            AudioSource source = Make(name, parent).AddComponent<AudioSource>();
            source.clip = Asset<AudioClip>(name);
            return source;
        }
        if (t == typeof(GUIStyle)) return new GUIStyle();
        // Other engine asset types such as materials and clips are created through their
        // parameterless constructors and named after the field.
        if (typeof(UnityEngine.Object).IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject))
        {
            UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(t);
            asset.name = name;
            return asset;
        }
        return null;
    }

    static void BuildMenu()
    {
        MakeCamera("Camera", null, true);
        GameObject menu = Make("Menu");
        menu.AddComponent<AudioSource>();
        Fill(menu.AddComponent<Menu3D>());
        GoogleLeaderBoards board = menu.AddComponent<GoogleLeaderBoards>();
        board.ShowLeaderBoards = true;
        Fill(board);
    }

    static void BuildOptions()
    {
        MakeCamera("Camera", null, true);
        Fill(Make("Options").AddComponent<Options>());
    }

    static CurvySpline Track(string name, bool closed, IEnumerable<Vector3> points)
    {
        CurvySpline spline = Make(name).AddComponent<CurvySpline>();
        spline.Closed = closed;
        int i = 0;
        // Point order is child order, which BuildRoute's Join calls rely on when they pick points
        // by child index.
        foreach (Vector3 p in points) Make(name + "Point" + i++, spline.transform).transform.position = p;
        return spline;
    }

    static IEnumerable<Vector3> Arc(float cx, float cz, float fromDegrees, float toDegrees)
    {
        // The step is half a degree in either direction, so 0 to 90 yields the 179 angles 0.5 to
        // 89.5.
        float step = fromDegrees < toDegrees ? 0.5f : -0.5f;
        // Both end angles are left out because the neighbouring fixed points of MainTrackPoints
        // supply them, e.g. Arc(800, 800, 0, 90) would start at (1000, 0, 800) and end at (800, 0,
        // 1000).
        for (float a = fromDegrees + step; Math.Abs(a - toDegrees) > 0.01f; a += step)
            yield return new Vector3(cx + 200 * Mathf.Cos(a * Mathf.Deg2Rad), 0, cz + 200 * Mathf.Sin(a * Mathf.Deg2Rad));
    }

    // The main loop: 0 at (200, 0, 0) going along x; the upper track leaves it at 300 and comes
    // back at 500; the corner at 800 is sharp, the other three are gentle bends.
    static IEnumerable<Vector3> MainTrackPoints()
    {
        foreach (float x in new float[] { 200, 300, 500, 700, 1000 }) yield return new Vector3(x, 0, 0);
        yield return new Vector3(1000, 0, 800);
        foreach (Vector3 p in Arc(800, 800, 0, 90)) yield return p;
        yield return new Vector3(800, 0, 1000);
        yield return new Vector3(200, 0, 1000);
        foreach (Vector3 p in Arc(200, 800, 90, 180)) yield return p;
        yield return new Vector3(0, 0, 800);
        yield return new Vector3(0, 0, 200);
        // This bend ends just short of (200, 0, 0), the first point, and the closed spline joins
        // the two.
        foreach (Vector3 p in Arc(200, 200, 180, 270)) yield return p;
    }

    static void Join(Transform from, Transform to, string tags)
    {
        CurvyJunction junction = from.gameObject.AddComponent<CurvyJunction>();
        junction.Target = to;
        junction.Tags = tags;
    }

    static SplineWalkerDistance Walker(GameObject go, CurvySpline spline, float distance, float speed)
    {
        SplineWalkerDistance walker = go.AddComponent<SplineWalkerDistance>();
        walker.Spline = spline;
        walker.Distance = distance;
        walker.Speed = speed;
        walker.MinTagMatches = 2;
        // A closed spline loops its walkers and an open one clamps them at its ends; without a
        // spline the clamping is left as it was.
        if (spline) walker.Clamping = spline.Closed ? CurvyClamping.Loop : CurvyClamping.Clamp;
        return walker;
    }

    // One train: its engine walker with the TrainController, its tender and cart walkers, 49
    // engines, every tender and car set, cameras, cabs, sounds and animations.
    static TrainController BuildTrain(Transform root, string name, CurvySpline track, float distance, float speed, bool opposite)
    {
        // Only the player's train gets the "Player" tag, which Game.Find and Game.Press use to
        // pick it over the opposite train.
        GameObject train = Make(name, root, opposite ? null : "Player");
        train.AddComponent<AudioSource>();
        TrainController tc = train.AddComponent<TrainController>();
        tc.IsOppositeTrain = opposite;
        tc.SplineCurvy = Walker(train, track, distance, speed);
        GameObject engines = Make("Engines", train.transform);
        // Engine i comes from EngineTable entry i, so these models line up by index with the
        // EngineInfo list BuildRoute makes; only the index in SelectedEngine when this runs starts
        // active.
        tc.Engines = EngineTable.Select((e, i) => Model("Engine" + i + " " + e.Split('|')[0], engines.transform, i == tc.SelectedEngine).transform).ToArray();
        // The opposite train has no CartSpacer: its cars ride fixed behind its engine.
        GameObject tender = Make(name + "Tender", opposite ? train.transform : root, opposite ? null : "Cars");
        tc.TenderController = Walker(tender, opposite ? null : track, distance, speed);
        tc.TenderTransform = tender.transform;
        // Every tender starts inactive.
        foreach (string t in Tenders) typeof(TrainController).GetField(t).SetValue(tc, Model(t, tender.transform, false).transform);
        tc.Carts = Enumerable.Range(0, CartCount).Select(i =>
        {
            GameObject cart = Make(name + "Cart" + i, opposite ? train.transform : root, opposite ? null : "Cars");
            cart.transform.localPosition = new Vector3(0, 0, -12 * (i + 1));
            return Walker(cart, opposite ? null : track, distance, speed);
        }).ToArray();
        tc.CartTransforms = tc.Carts.Select(c => c.transform).ToArray();
        // Runs after the engine and cart lists are set and before Fill: every Transform[] field
        // still null becomes a car set with one model per cart, parented to that cart. Only
        // UnionPacificBoxCars starts shown, so it is the set Screen reports at first; Fill would
        // give these fields just three elements.
        foreach (FieldInfo f in typeof(TrainController).GetFields().Where(f => f.FieldType == typeof(Transform[]) && f.GetValue(tc) == null))
            f.SetValue(tc, tc.CartTransforms.Select((c, i) => Model(f.Name + i, c, f.Name == "UnionPacificBoxCars").transform).ToArray());
        tc.TrainAnimations = Enumerable.Range(0, 2).Select(i =>
        {
            GameObject wheels = Make("Wheels" + i, train.transform);
            Animation animation = wheels.AddComponent<Animation>();
            animation.AddClip(Asset<AnimationClip>("Rods"), "Rods");
            animation.AddClip(Asset<AnimationClip>("Wheels"), "Wheels");
            return wheels;
        }).ToArray();
        // SubwayStart and SubwayExit are skipped because BuildRoute sets them in City only.
        Fill(tc, "SubwayStart", "SubwayExit", "StationTriggers");
        // The camera, steam, cab and ground camera objects used from here on are the children Fill
        // just created.
        tc.CameraMain.gameObject.SetActive(!opposite);
        tc.BottomSteam.gameObject.SetActive(false);
        foreach (Transform holder in new[] { tc.CabTextures, tc.AllCabs })
            for (int i = 0; i < 2; i++) Model(holder.name + "Part" + i, holder);
        // Detached from the train, so the ground camera stays at its spot while its GroundCamera
        // script follows the train.
        tc.GroundCamera.transform.parent = null;
        tc.GroundCamera.transform.position = new Vector3(400, 2, -30);
        tc.GroundCamera.gameObject.AddComponent<GroundCamera>().target = train.transform;
        if (!opposite)
        {
            CartSpacer spacer = root.gameObject.AddComponent<CartSpacer>();
            spacer.trainController = tc;
            spacer.Carts = tc.Carts;
            // Matches the 12-unit cart offsets set above.
            spacer.Distance = 12;
        }
        return tc;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static GameObject UIButton(string name, Transform parent, string onClick)
    {
        GameObject go = Make(name, parent);
        go.AddComponent<Button>().onClick = onClick;
        return go;
    }

    // The eight routes share this builder; Application.loadedLevelName tells them apart.
    static void BuildRoute()
    {
        // Read first, because every route runs this same builder and only the City branch below
        // differs.
        string level = Application.loadedLevelName;
        // Inactive, so the prefabs parented here stay out of the active objects that Screen lists.
        assets = Make("Assets", null, null, false).transform;

        CurvySpline main = Track("MainTrack", true, MainTrackPoints());
        CurvySpline upper = Track("UpperTrack", false, new[] { new Vector3(500, 0, 0), new Vector3(550, 0, 6), new Vector3(650, 0, 6), new Vector3(700, 0, 0) });
        // Main point 2 is (500, 0, 0) and point 3 is (700, 0, 0); the upper track runs from its
        // point 0 at (500, 0, 0) to point 3 at (700, 0, 0). Only this junction carries two tags,
        // the count Walker sets in MinTagMatches.
        Join(main.transform.GetChild(2), upper.transform.GetChild(0), "MainTrack UpperTrack");
        Join(upper.transform.GetChild(3), main.transform.GetChild(3), "");
        Join(upper.transform.GetChild(0), main.transform.GetChild(2), "");
        CurvySpline other = Track("OppositeTrack", true, new[] { new Vector3(0, 0, -200), new Vector3(1000, 0, -200), new Vector3(1000, 0, -300), new Vector3(0, 0, -300) });

        // The player's train, its walkers under the ConnectionController.
        GameObject trains = Make("Trains");
        // The player starts 150 units along the main track and standing still.
        TrainController tc = BuildTrain(trains.transform, "Train", main, 150, 0, false);
        // The station camera stands at the station beside the train's start, facing the track.
        tc.StationCamera1.transform.parent = null;
        tc.StationCamera1.transform.position = new Vector3(350, 2, -12);
        tc.StationCamera1.transform.rotation = Quaternion.LookRotation(Vector3.forward);
        if (level == "City")
        {
            tc.SubwayStart = At(Make("SubwayStart"), 1000, 300).transform;
            tc.SubwayExit = At(Make("SubwayExit"), 1000, 600).transform;
        }

        GameObject info = Make("TrainInfo");
        TrainInfo trainInfo = info.AddComponent<TrainInfo>();
        trainInfo.TrainInformation = EngineTable.Select((e, i) =>
        {
            string[] parts = e.Split('|');
            EngineInfo engine = Make("EngineInfo" + i, info.transform).AddComponent<EngineInfo>();
            engine.EngineName = parts[0];
            engine.Steam = parts[1] == "S";
            engine.Electric = parts[1] == "E";
            engine.Diesel = parts[1] == "D";
            float kmh = float.Parse(parts[2], System.Globalization.CultureInfo.InvariantCulture);
            // A listed speed is divided by 3.3939, e.g. 160 gives about 47.1 and 320 about 94.3;
            // an entry of 0 gets 40.
            engine.CurvyTopSpeed = kmh > 0 ? kmh / 3.3939f : 40;
            return engine;
        }).ToArray();
        tc.TrainInformation = trainInfo;
        trainInfo.Engine = tc;
        trainInfo.SplineCurvy = tc.SplineCurvy;

        GameObject trainObject = tc.gameObject;
        CrashHandler crash = trainObject.AddComponent<CrashHandler>();
        crash.SplineCurvy = tc.SplineCurvy;
        crash.Car0 = tc.Carts[0].gameObject;
        crash.TrainInformation = trainInfo;
        // CarsWalker and Engine are skipped and stay unset.
        Fill(crash, "CarsWalker", "Engine");
        // Each engine holds its own lights, off until night.
        foreach (Transform engine in tc.Engines)
            engine.gameObject.AddComponent<EngineManager>().TrainLights = Enumerable.Range(0, 2).Select(i =>
            {
                Light light = Make("TrainLight" + i, engine, "TrainLight").AddComponent<Light>();
                light.enabled = false;
                return light;
            }).ToArray();

        // The canvas and its controls.
        GameObject canvasObject = Make("Canvas");
        Canvas canvas = canvasObject.AddComponent<Canvas>();
        canvasObject.AddComponent<UICamera>().MyCanvas = canvas;
        Transform ui = canvasObject.transform;
        GameObject slider = Make("SpeedSlider", ui);
        Slider speedSlider = slider.AddComponent<Slider>();
        speedSlider.minValue = -40;
        speedSlider.maxValue = 40;
        // These images have no button or text, so Widgets does not list them; only the slider line
        // shows.
        foreach (string part in new[] { "Background", "Fill", "Handle" }) Make(part, slider.transform).AddComponent<Image>();
        // This holder has no widget of its own, so Screen lists it as a panel above the two speed
        // buttons.
        GameObject buttonSpeed = Make("ButtonSpeed", ui);
        // The onClick strings are "Type.Method" pairs that Game.Press splits at the dot and
        // resolves by reflection, so each needs one dot, a class name and a public parameterless
        // method name.
        UIButton("FasterButton", buttonSpeed.transform, "TrainController.GoFaster");
        UIButton("SlowerButton", buttonSpeed.transform, "TrainController.GoSlower");
        GUIController gui = Make("GUI").AddComponent<GUIController>();
        gui.gameObject.AddComponent<AudioSource>();
        gui.Train = tc;
        gui.MyCanvas = canvasObject;
        gui.SpeedSlider = speedSlider;
        gui.ButtonSpeed = buttonSpeed;
        gui.WeatherButton = UIButton("WeatherButton", ui, "GUIController.ToggleWeather");
        gui.WeatherText = Label("WeatherText", gui.WeatherButton.transform);
        gui.CarsButton = UIButton("CarsButton", ui, "GUIController.ChangeCars");
        gui.CarsText = Label("CarsText", gui.CarsButton.transform);
        gui.EngineText = Label("EngineText", UIButton("EngineButton", ui, "GUIController.ChangeEngine").transform);
        gui.CameraText = Label("CameraText", UIButton("CameraButton", ui, "GUIController.ChangeCamera").transform);
        gui.MenuText = Label("MenuText", UIButton("MenuButton", ui, "GUIController.BackToMenu").transform);
        gui.LightsText = Label("LightsText", UIButton("LightsButton", ui, "GUIController.ToggleLights").transform);
        UIButton("HornButton", ui, "GUIController.PlayHorn");
        UIButton("BellButton", ui, "GUIController.PlayBell");
        UIButton("BreaksButton", ui, "GUIController.Breaks");
        UIButton("InfoButton", ui, "TrainInfo.ToggleEngineInfo");
        GameObject track = UIButton("ToggleTrackButton", ui, "ConnectionController.ToggleTrack");
        GameObject craneButton = UIButton("CraneButton", ui, "RailwayCrane.RotateCrane");
        trainInfo.NameText = Label("NameText", ui);
        trainInfo.SpeedText = Label("SpeedText", ui);
        // Created inactive, so its text stays off screen until the panel is shown.
        trainInfo.TrainInfoPanel = Make("TrainInfoPanel", ui, null, false);
        trainInfo.TrainInfoText = Label("TrainInfoText", trainInfo.TrainInfoPanel.transform);
        // The rain and the spotlights start inactive, so Screen reports "rain off" at first.
        gui.Rain = Make("Rain", null, null, false).transform;
        gui.SpotLights = Enumerable.Range(0, 2).Select(i => Make("SpotLight" + i, null, null, false).AddComponent<Light>()).ToArray();
        gui.FogDayColor = new Color(0.75f, 0.8f, 0.85f);
        gui.FogNightColor = new Color(0.05f, 0.05f, 0.1f);
        Fill(gui, "DayTimeWater", "NightTimeWater");
        // Uses the day material that the Fill just above created.
        RenderSettings.skybox = gui.dayMaterial;
        RenderSettings.fog = false;
        RenderSettings.fogColor = gui.FogDayColor;

        ConnectionController connection = trains.AddComponent<ConnectionController>();
        // The crane below gets the same button object as its own ToggleTrackButton.
        connection.ToggleTrackButton = track.AddComponent<Image>();
        Fill(connection, "Walkers", "Train");

        // The world around the track.
        Make("SunLight", null, "SunLight").AddComponent<Light>();
        Model("WaterDay", null).tag = "WaterDay";
        GameObject night = Model("WaterNight", null);
        night.tag = "WaterNight";
        // Night water starts hidden; the day water stays visible.
        night.renderer.enabled = false;
        Make("SceneManager").AddComponent<SceneManager>();
        Make("Terrain").AddComponent<Terrain>();

        // The station beside the train's start, with its passengers, doors and door blockers.
        At(Make("StationTrigger", null, "StationSpawnTrigger"), 350, -10);
        PassengerSpawn spawn = At(Make("PassengerSpawn"), 350, -8).AddComponent<PassengerSpawn>();
        spawn.Engine = tc;
        GameObject[] passengers = Enumerable.Range(1, 3).Select(i =>
        {
            GameObject passenger = Model("Passenger" + i, assets);
            passenger.AddComponent<Rigidbody>();
            // The passenger templates live under the inactive assets holder, so Screen's passenger
            // lines show only active copies made from them.
            passenger.AddComponent<PassengerDeSpawn>().LifeTime = 3;
            return passenger;
        }).ToArray();
        spawn.PassengerPrefab = passengers[0];
        spawn.Passenger2Prefab = passengers[1];
        spawn.Passenger3Prefab = passengers[2];
        spawn.Doors = new[] { Model("Door0", null).transform, Model("Door1", null).transform };
        for (int i = 0; i < 2; i++)
        {
            GameObject blocker = Model("DoorBlocker" + i, null);
            blocker.tag = "DoorBlocker";
            blocker.renderer.enabled = false;
        }

        // The opposite train on its own track, with a station of its own.
        At(Make("OppositeStationTrigger", null, "StationSpawnTrigger"), 160, -200);
        GameObject oppositeRoot = Make("OppositeTrain");
        // The opposite train starts 100 units along its own closed loop at speed 10.
        TrainController opposite = BuildTrain(oppositeRoot.transform, "OppositeEngine", other, 100, 10, true);
        opposite.OppositeEngine = tc;
        opposite.gameObject.AddComponent<OppositeTrainController>();
        // Both the tender and every cart of the opposite train are marked.
        foreach (SplineWalkerDistance car in opposite.Carts.Concat(new[] { opposite.TenderController }))
            car.gameObject.AddComponent<CarController>().IsOppositeTrain = true;

        // The crane, loading crates onto the crane cars.
        GameObject craneObject = At(Make("RailwayCrane"), 350, -20);
        RailwayCrane crane = craneObject.AddComponent<RailwayCrane>();
        crane.crane = Model("CraneArm", craneObject.transform);
        crane.craneHook = Model("CraneHook", crane.crane.transform);
        crane.craneContainer = At(Model("CraneContainer", null), 350, 0);
        // The crate template also sits under the inactive assets holder, tagged "trainCargo".
        crane.cargoPrefab = Model("Crate", assets);
        crane.cargoPrefab.tag = "trainCargo";
        crane.cargoPrefab.AddComponent<Rigidbody>();
        crane.rotMaxCrane = 90;
        crane.rotSpeedCrane = 60;
        crane.Engine = tc;
        crane.ToggleTrackButton = track;
        crane.CraneButton = craneButton;

        GameObject crossing = At(Make("RailCrossing"), 500, -5);
        crossing.AddComponent<AudioSource>().clip = Asset<AudioClip>("CrossingBell");
        RailCrossing railCrossing = crossing.AddComponent<RailCrossing>();
        railCrossing.Player = tc.transform;
        railCrossing.Arm = Model("Arm", crossing.transform);
        Animation arm = railCrossing.Arm.AddComponent<Animation>();
        arm.AddClip(Asset<AnimationClip>("RailCrossingDown"), "RailCrossingDown");
        arm.AddClip(Asset<AnimationClip>("RailCrossingUp"), "RailCrossingUp");

        // Scenery culled by distance from the train.
        GameObject trees = Make("Trees");
        DistanceCull cull = trees.AddComponent<DistanceCull>();
        cull.Player = tc.transform;
        cull.StationCamera = tc.StationCamera1.transform;
        At(Model("TreeNear", trees.transform), 350, -100);
        At(Model("TreeFar", trees.transform), 900, 900);
        // The building and its roof each get a box collider.
        GameObject building = At(Model("StationBuilding", null), 800, -30);
        building.AddComponent<BoxCollider>();
        Model("StationRoof", building.transform).AddComponent<BoxCollider>();
        DistanceRenderer distanceRenderer = building.AddComponent<DistanceRenderer>();
        distanceRenderer.MyPosition = building.transform;
        distanceRenderer.StationCamera = tc.StationCamera1.transform;
        GameObject poles = Make("TramPoles");
        poles.AddComponent<TramPolesController>().Trains = tc;
        At(Model("PoleNear", poles.transform), 400, 5);
        At(Model("PoleFar", poles.transform), 1005, 600);

        GameObject fps = Make("FramesPerSecond");
        fps.AddComponent<GUIText>();
        fps.AddComponent<FramesPerSecond>();
        At(Model("Flag", null), 100, 100).AddComponent<FlagOffset>();
        GameObject overlay = Make("Overlay");
        overlay.AddComponent<GUITexture>().pixelInset = new Rect(10, 10, 100, 50);
        overlay.AddComponent<ResizeTexture>();

        // Houses combined into one mesh a material, signals merged into one skinned mesh.
        Material brick = Asset<Material>("Brick");
        GameObject houses = Make("Houses");
        for (int i = 0; i < 3; i++)
        {
            GameObject house = At(Make("House" + i, houses.transform), 100 + 20 * i, -50);
            // Each house gets its own mesh instance, all named "HouseMesh".
            house.AddComponent<MeshFilter>().sharedMesh = Quad("HouseMesh");
            // The first two houses share one brick material and the third gets its own roof
            // material, so the houses use two materials in all.
            house.AddComponent<MeshRenderer>().material = i < 2 ? brick : Asset<Material>("Roof");
        }
        houses.AddComponent<CombineChildren>();
        GameObject signals = Make("Signals");
        signals.AddComponent<MeshFilter>().sharedMesh = Quad("GantryMesh");
        signals.AddComponent<MeshRenderer>().material = Asset<Material>("SignalLamp");
        for (int i = 0; i < 2; i++)
        {
            GameObject signal = At(Make("Signal" + i, signals.transform), 600 + 50 * i, -10);
            signal.AddComponent<MeshFilter>().sharedMesh = Quad("SignalMesh");
            // Each signal and the gantry get separate material instances, all named "SignalLamp".
            signal.AddComponent<MeshRenderer>().material = Asset<Material>("SignalLamp");
        }
        // The merger gets an empty filter list rather than the signals' filters.
        signals.AddComponent<MeshMerger>().meshFilters = new MeshFilter[0];
    }

    // A blank square: four corners, two triangles.
    static Mesh Quad(string name)
    {
        Mesh mesh = new Mesh();
        mesh.name = name;
        mesh.vertices = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 1, 0), new Vector3(1, 1, 0) };
        mesh.normals = Enumerable.Repeat(new Vector3(0, 0, -1), 4).ToArray();
        mesh.uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) };
        // The two triangles share the edge between corners 1 and 2; every normal points along -z,
        // and each UV matches its vertex's x and y.
        mesh.triangles = new[] { 0, 2, 1, 2, 3, 1 };
        return mesh;
    }
}
