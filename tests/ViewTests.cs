/*
 * Plays routes through the game's text commands and checks the camera views, weather, lights,
 * sounds and on-screen controls that follow. Each test opens a scene with Session.Route, which
 * clicks the menu button and waits 0.05 s, then sends presses, keys, clicks, mouse moves and waits
 * through Run. Results are read from live scripts found by Script<T> or Find, from the "screen"
 * dump, or from console lines gathered by Printed. The PlayerPrefs file is per test, but the
 * engine loop's object list is static, so every lookup sees only the scene just loaded.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ViewTests : Session
{
    /// <summary>
    /// Script&lt;T&gt; prefers the GUIController whose tag is "Player" and otherwise takes the
    /// first one found.
    /// </summary>
    static string CameraLabel { get { return Script<GUIController>().CameraText.text; } }

    // The cameras that are on, by name.
    static string[] Cameras(string screen) { return screen.Split('\n').Where(l => l.StartsWith("camera ")).Select(l => string.Join(" ", l.Split(' ').Take(2))).ToArray(); }

    [Fact]
    public void ChangeCameraCyclesInsideRearGroundFrontAndOutside()
    {
        Route("Desert");
        Assert.Equal("Outside", CameraLabel);
        // Labels and cameras pair up by index: starting on Outside, five presses walk through the
        // cycle and the fifth checks that it wraps back to Outside.
        string[] labels = { "Inside", "Rear", "Ground", "Front Camera", "Outside" };
        string[] cameras = { "camera CameraSD70", "camera CameraRear", "camera GroundCamera", "camera FrontCamera", "camera CameraMain" };
        for (int i = 0; i < labels.Length; i++)
        {
            Run("press GUIController.ChangeCamera");
            Assert.Equal(labels[i], CameraLabel);
            // Cameras keeps only the first two words of each "camera " line, so this checks that
            // exactly one camera is on after each press.
            Assert.Equal(new[] { cameras[i] }, Cameras(Screen()));
        }
    }

    [Fact]
    public void InsideViewShowsTheCabAndHidesTheHood()
    {
        Route("Desert");
        Run("press GUIController.ChangeCamera");
        Assert.True(Train.CabSD70.gameObject.activeSelf);
        Assert.False(Train.HoodSD70.gameObject.activeSelf);
        Assert.Same(Train.CameraSD70, Camera.main);
        // The next press gives Rear, which must undo both changes to the cab and hood.
        Run("press GUIController.ChangeCamera");
        Assert.False(Train.CabSD70.gameObject.activeSelf);
        Assert.True(Train.HoodSD70.gameObject.activeSelf);
    }

    [Fact]
    public void PassengerCarsGiveACoachView()
    {
        Route("Desert");
        // On the engine the second camera press gives Rear, but once two w presses have selected
        // car 29 it gives Coach View.
        Run("key w", "key w", "press GUIController.ChangeCamera", "press GUIController.ChangeCamera");
        Assert.Equal(29, Train.CarIndex);
        Assert.Equal("Coach View", CameraLabel);
        Assert.Equal(new[] { "camera CameraWagonBlue" }, Cameras(Screen()));
    }

    [Fact]
    public void SubwaySkipsToFrontAndStationCameras()
    {
        Route("Subway");
        // Subway starts on Inside, and its next two presses give Front Camera and Station Camera,
        // skipping the Rear and Ground views that Desert goes through.
        Assert.Equal("Inside", CameraLabel);
        Assert.Equal(new[] { "camera CameraR142" }, Cameras(Screen()));
        Run("press GUIController.ChangeCamera");
        Assert.Equal("Front Camera", CameraLabel);
        Run("press GUIController.ChangeCamera");
        Assert.Equal("Station Camera", CameraLabel);
        Assert.Equal(new[] { "camera StationCamera1" }, Cameras(Screen()));
    }

    [Fact]
    public void KidsSceneSkipsTheInsideView()
    {
        Route("Kids Train");
        Run("press GUIController.ChangeCamera");
        // In Desert the first press gives Inside, but here it goes straight to Rear.
        Assert.Equal("Rear", CameraLabel);
    }

    [Fact]
    public void CityTunnelSwitchesToTheCabAndBackOut()
    {
        Route("Metropolis");
        Run(Enumerable.Repeat("key d", 35).ToArray());
        // The loop bound caps the wait at 80 × 0.5 = 40 s, so a train that never enters the tunnel
        // fails the next assert instead of hanging; the exit loop below allows 20 s.
        for (int i = 0; i < 80 && !Train.Subway; i++) Run("wait 0.5");
        Assert.True(Train.Subway);
        Assert.Equal("Inside", CameraLabel);
        Assert.Same(Train.CameraSD70, Camera.main);
        for (int i = 0; i < 40 && Train.Subway; i++) Run("wait 0.5");
        Assert.False(Train.Subway);
        Assert.Equal("Outside", CameraLabel);
        Assert.Same(Train.CameraMain, Camera.main);
    }

    [Fact]
    public void ToggleWeatherCyclesDayRainNightAndNightWithRain()
    {
        Route("Desert");
        GUIController gui = Script<GUIController>();
        // Each press moves the weather one step, Day → Rain → Night → Night with rain → Day; night
        // with rain keeps the night sky but shows the label Rain.
        string[] skies = { "rainMaterial", "nightMaterial", "nightMaterial", "dayMaterial" };
        string[] labels = { "Rain", "Night", "Rain", "Day" };
        bool[] rain = { true, false, true, false };
        bool[] night = { false, true, true, false };
        for (int i = 0; i < 4; i++)
        {
            Run("press GUIController.ToggleWeather");
            Assert.Equal(skies[i], RenderSettings.skybox.name);
            Assert.Equal(labels[i], gui.WeatherText.text);
            Assert.Equal(rain[i], gui.Rain.gameObject.activeSelf);
            Assert.Equal(!night[i], Find("SunLight").activeSelf);
            Assert.Equal(night[i], gui.SpotLights[0].gameObject.activeSelf);
            Assert.Equal(night[i], Find("WaterNight").renderer.enabled);
            // PlayerPrefs stores the night flag as the string "True" or "False".
            Assert.Equal(night[i] ? "True" : "False", Saved("Night"));
        }
        // Fog stays off through the whole cycle.
        Assert.False(RenderSettings.fog);
    }

    [Fact]
    public void NTogglesNightAndTheLightsFollowTheButtonAndAlt()
    {
        Route("Desert");
        Light trainLight = Train.Engines[Train.SelectedEngine].GetComponent<EngineManager>().TrainLights[0];
        Run("key n");
        Assert.Equal("nightMaterial", RenderSettings.skybox.name);
        Assert.True(trainLight.enabled);
        Run("press GUIController.ChangeEngine");
        // The light is read again because ChangeEngine selects a different engine with its own
        // lights.
        trainLight = Train.Engines[Train.SelectedEngine].GetComponent<EngineManager>().TrainLights[0];
        Assert.True(trainLight.enabled);
        Run("key n");
        Assert.Equal("dayMaterial", RenderSettings.skybox.name);
        Assert.False(RenderSettings.fog);
        Assert.False(trainLight.enabled);
        // With day back, ToggleLights still switches the engine light on.
        Run("press GUIController.ToggleLights");
        Assert.True(trainLight.enabled);
        // Alt hides or shows the light's GameObject rather than the Light component, and both
        // spellings of the key name work.
        Run("key LeftAlt");
        Assert.False(trainLight.gameObject.activeSelf);
        Run("key right alt");
        Assert.True(trainLight.gameObject.activeSelf);
        Run("key n");
        Assert.Equal("nightMaterial", RenderSettings.skybox.name);
    }

    [Fact]
    public void HornAndBellSound()
    {
        Route("Desert");
        // Printed holds everything written since the test began, so Contains finds a sound line
        // from any earlier command.
        Run("press GUIController.PlayHorn", "press GUIController.PlayBell", "key left ctrl");
        Assert.Contains("sound: Train plays once HornSound", Printed());
        Assert.Contains("sound: Train plays once BellSound", Printed());
        Run("key w", "key w", "key w", "key b", "key RightControl");
        Assert.Contains("sound: Train plays once SteamHornSound", Printed());
    }

    [Fact]
    public void EngineInfoPanelShowsTheDescriptionAndHidesAgain()
    {
        Route("Desert");
        Run("key I");
        Assert.Contains("ui text TrainInfoText: EMD SD70AC\n\nBuilder: GM Electro-Motive Division (EMD)", Screen());
        Run("press TrainInfo.ToggleEngineInfo");
        Assert.False(Script<TrainInfo>().TrainInfoPanel.activeSelf);
    }

    [Fact]
    public void ControlsHideAfterFiveSecondsAndComeBackOnATapOrAMouseMove()
    {
        Route("Desert");
        Run("wait 4.5");
        Assert.Contains("ui button CameraButton", Screen());
        Run("wait 1");
        // With the 0.05 s that Route waits, the controls are still up at 4.55 s and gone at 5.55
        // s; once no "ui " line is left, a press reports that no button is on screen.
        Assert.DoesNotContain("ui ", Screen());
        Assert.StartsWith("no button on screen", Run("press GUIController.ChangeCamera"));
        Run("click tap");
        Assert.Contains("ui button CameraButton", Screen());
        Run("wait 5.5");
        Assert.DoesNotContain("ui ", Screen());
        Run("mouse 0 1");
        Assert.Contains("ui button CameraButton", Screen());
        // The mouse move at 4 s restarts the five-second timer, so the controls are still up 2 s
        // later, 6 s after the tap.
        Run("wait 4", "mouse 1 0", "wait 2");
        Assert.Contains("ui button CameraButton", Screen());
    }
}
