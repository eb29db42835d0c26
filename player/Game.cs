// Does the engine's part for the scripts: loads the scenes, runs the frame loop, passes the
// player's input, one command a line, and shows what the screen holds.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the game for a text-driven session: the constructor registers the scenes once per process,
/// loads scene 0 and steps one frame, then each Run call turns one command into a PlayerLoop call
/// and usually advances one frame. Press checks that a matching button is on screen, resolves its
/// "Type.Method" string by reflection and leaves the call in PlayerLoop.buttonClick. Screen walks
/// the loaded scene's objects to print the canvas widgets, cameras, train state, walkers and
/// weather. Find and Press prefer the component on the "Player"-tagged object, so the player's
/// train wins over the opposite train.
/// </summary>
public class Game
{
    public const float FrameTime = 0.05f;
    /// <summary>
    /// Static, so it survives across Game instances and Scenes.Register runs at most once per
    /// process.
    /// </summary>
    static bool registered;

    // Starts on scene 0 with the PlayerPrefs kept in prefsPath.
    public Game(string prefsPath)
    {
        if (!registered) Scenes.Register();
        registered = true;
        PlayerLoop.quit = false;
        PlayerPrefs.Path = prefsPath;
        PlayerLoop.LoadScene(0);
        // One frame runs before any command is read, so the first "screen" already sees scene 0 as
        // its first frame leaves it.
        PlayerLoop.Step(FrameTime);
    }

    public bool Quit { get { return PlayerLoop.quit; } }

    // Runs one command and returns what it printed.
    public string Run(string line)
    {
        // Splitting with a count of 2 keeps everything after the first space as one argument, e.g.
        // "mouse 10 20" gives "mouse" and "10 20".
        string[] parts = line.Trim().Split(new[] { ' ' }, 2);
        string argument = parts.Length > 1 ? parts[1].Trim() : "";
        switch (parts[0])
        {
            case "key":
                KeyCode code;
                // The name check comes first because Enum.TryParse also accepts numeric strings;
                // with it, "5" is passed on as raw text rather than parsed as a KeyCode value.
                // Names that are not KeyCode members also go through unchanged.
                PlayerLoop.PressKey(Enum.GetNames(typeof(KeyCode)).Contains(argument) && Enum.TryParse(argument, out code) ? Input.KeyName(code) : argument);
                break;
            case "click":
                PlayerLoop.Click(argument);
                break;
            case "press":
                string failure = Press(argument);
                // A non-null result is the error text; returning here skips the frame step below,
                // so a refused press leaves the game unchanged.
                if (failure != null) return failure;
                break;
            case "mouse":
                // Needs two numbers separated by single spaces, parsed with the invariant culture
                // so "0.5" reads the same in any locale.
                float[] move = argument.Split(' ').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
                PlayerLoop.MoveMouse(move[0], move[1]);
                break;
            case "slider":
                Find<GUIController>().SpeedSlider.value = float.Parse(argument, CultureInfo.InvariantCulture);
                break;
            case "wait":
                // Seconds become frames at 0.05 s each: "wait 1" gives 20 frames and "wait 0.07"
                // gives 1.4, rounded to 1.
                int frames = (int)Math.Round(float.Parse(argument, CultureInfo.InvariantCulture) / FrameTime);
                for (int i = 0; i < frames && !Quit; i++) PlayerLoop.Step(FrameTime);
                // Returns before the shared step below, so a wait runs exactly the counted frames
                // and no extra one.
                return "";
            case "screen":
                return Screen();
            default:
                return "unknown command: " + line + "\n";
        }
        // Each input command gets one frame, so its effect shows in the next "screen".
        PlayerLoop.Step(FrameTime);
        return "";
    }

    // The scene's object with that script, the player's train where two have it.
    static T Find<T>() where T : Component
    {
        T[] all = PlayerLoop.Objects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).Where(c => c != null).ToArray();
        // Returns null when no active object has the component.
        return all.FirstOrDefault(c => c.tag == "Player") ?? all.FirstOrDefault();
    }

    // A UI button's On Click: the button must be on screen; the click is also a mouse press.
    static string Press(string target)
    {
        bool shown = PlayerLoop.Objects().Any(g => g.activeInHierarchy && g.GetComponent<Button>() != null && g.GetComponent<Button>().onClick == target);
        if (!shown) return "no button on screen for " + target + "\n";
        string[] parts = target.Split('.');
        Type type = typeof(TrainController).Assembly.GetType(parts[0]);
        Component script = PlayerLoop.Objects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent(type)).Where(c => c != null)
            .OrderBy(c => c.tag == "Player" ? 0 : 1).First();
        PlayerLoop.Click(null);
        // The method is not called here; the delegate is stored on PlayerLoop for the loop to run.
        PlayerLoop.buttonClick = () =>
        {
            // GetMethod finds public methods by name only and Invoke passes no arguments, so the
            // button's target must be a public method without parameters.
            try { type.GetMethod(parts[1]).Invoke(script, null); }
            catch (TargetInvocationException e) { Debug.Log(e.InnerException); }
        };
        return null;
    }

    public string Screen()
    {
        StringBuilder s = new StringBuilder();
        s.AppendLine("scene " + Application.loadedLevel + " " + Application.loadedLevelName);
        foreach (string call in GUI.drawn) s.AppendLine("gui " + call);
        // Takes the first canvas whether active or not; Widgets then returns at once for an
        // inactive one.
        GameObject canvas = PlayerLoop.Objects().FirstOrDefault(g => g.GetComponent<Canvas>() != null);
        if (canvas != null)
        {
            Widgets(canvas.transform, s);
            Camera worldCamera = canvas.GetComponent<Canvas>().worldCamera;
            s.AppendLine("canvas camera " + (worldCamera ? worldCamera.name : "none"));
        }
        foreach (GameObject go in PlayerLoop.Objects().Where(g => g.activeInHierarchy))
        {
            Camera camera = go.GetComponent<Camera>();
            if (camera != null && camera.enabled)
                s.AppendLine(string.Format(CultureInfo.InvariantCulture, "camera {0} far {1} {2} at {3} facing {4}", go.name, camera.farClipPlane, camera.renderingPath, go.transform.position, go.transform.forward));
        }
        s.AppendLine("quality " + QualitySettings.GetQualityLevel());
        if (Terrain.activeTerrain != null) s.AppendLine(string.Format(CultureInfo.InvariantCulture, "terrain basemap {0}", Terrain.activeTerrain.basemapDistance));
        foreach (GameObject go in PlayerLoop.Objects().Where(g => g.activeInHierarchy))
        {
            GUIText guiText = go.GetComponent<GUIText>();
            GUITexture guiTexture = go.GetComponent<GUITexture>();
            if (guiText != null && guiText.enabled) s.AppendLine("guitext " + go.name + ": " + guiText.text);
            if (guiTexture != null && guiTexture.enabled) s.AppendLine("guitexture " + go.name + " " + guiTexture.pixelInset);
        }
        TrainController train = Find<TrainController>();
        if (train != null)
        {
            foreach (Transform engine in train.Engines.Where(e => e.gameObject.activeInHierarchy)) s.AppendLine("engine " + engine.name);
            // Every public Transform[] field other than the engine and cart lists is a car set; a
            // set counts as shown when the object of its first element is active.
            foreach (FieldInfo f in typeof(TrainController).GetFields().Where(f => f.FieldType == typeof(Transform[]) && f.Name != "Engines" && f.Name != "CartTransforms"))
                if (((Transform[])f.GetValue(train))[0].gameObject.activeInHierarchy) s.AppendLine("cars " + f.Name);
        }
        foreach (GameObject go in PlayerLoop.Objects().Where(g => g.activeInHierarchy))
        {
            SplineWalkerDistance w = go.GetComponent<SplineWalkerDistance>();
            if (w != null)
                s.AppendLine(string.Format(CultureInfo.InvariantCulture, "walker {0} on {1} at {2:F1} speed {3:F1}{4}", go.name, w.Spline ? w.Spline.name : "-", w.Distance, w.Speed, w.enabled ? "" : " (off the track)"));
            Light light = go.GetComponent<Light>();
            if (light != null && light.enabled) s.AppendLine("light " + go.name);
            if (go.GetComponent<PassengerDeSpawn>() != null) s.AppendLine("passenger " + go.name + " at " + go.transform.position);
            if (go.GetComponent<FlagOffset>() != null) s.AppendLine("flag " + go.name + " at " + go.transform.position);
        }
        GUIController gui = Find<GUIController>();
        s.AppendLine("sky " + (RenderSettings.skybox ? RenderSettings.skybox.name : "none") + ", fog " + (RenderSettings.fog ? "on " + RenderSettings.fogColor : "off")
            + (gui != null ? ", rain " + (gui.Rain.gameObject.activeInHierarchy ? "on" : "off") : ""));
        return s.ToString();
    }

    /// <summary>
    /// Depth-first listing of a UI subtree; an inactive object ends the walk for its whole subtree,
    /// since none of its children are active in the hierarchy.
    /// </summary>
    static void Widgets(Transform t, StringBuilder s)
    {
        if (!t.gameObject.activeInHierarchy) return;
        Button button = t.GetComponent<Button>();
        Text text = t.GetComponent<Text>();
        Slider slider = t.GetComponent<Slider>();
        Image image = t.GetComponent<Image>();
        // Checks run in order button, text, slider, so an object with several of these shows only
        // once, as the first kind that matches.
        if (button != null) s.AppendLine("ui button " + t.name + " -> " + button.onClick + (image != null && image.sprite ? " showing " + image.sprite.name : ""));
        else if (text != null) s.AppendLine("ui text " + t.name + ": " + text.text);
        else if (slider != null) s.AppendLine(string.Format(CultureInfo.InvariantCulture, "ui slider {0}: {1} of {2}..{3}", t.name, slider.value, slider.minValue, slider.maxValue));
        else if (image == null && t.GetComponent<Canvas>() == null) s.AppendLine("ui panel " + t.name);
        foreach (Transform child in t) Widgets(child, s);
    }
}
