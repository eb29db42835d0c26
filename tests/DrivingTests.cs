using System.Linq;
using UnityEngine;
using Xunit;

public class DrivingTests : Session
{
    static float Speed { get { return Train.SplineCurvy.Speed; } }

    static string[] Repeat(string line, int times) { return Enumerable.Repeat(line, times).ToArray(); }

    [Fact]
    public void KeysChangeTheSpeedInHalfStepsUpToTheCap()
    {
        Route("Desert");
        Run("key d");
        Assert.Equal(1f, Speed);
        // From 1, two presses of a give -1, so each key press moves the speed by one.
        Run("key a", "key a");
        Assert.Equal(-1f, Speed);
        // Forty-five presses from -1 would reach 44; the speed stops at 40.5 while the slider
        // reads 40.
        Run(Repeat("key d", 45));
        Assert.Equal(40.5f, Speed);
        Assert.Equal(40f, Script<GUIController>().SpeedSlider.value);
    }

    [Fact]
    public void RealSpeedCapsAtTheEnginesOwnTopSpeed()
    {
        Route("Desert", "RealSpeed=True");
        Run(Repeat("key d", 45));
        // 112 / 3.3939 is about 33.0, so the speed must stop within half a unit above that, below
        // the usual cap.
        Assert.InRange(Speed, 112 / 3.3939f, 112 / 3.3939f + 0.5f);
    }

    [Fact]
    public void SliderStepsTheSpeedTowardItsValueAndSnapsNearZero()
    {
        Route("Desert");
        Run("slider 5", "wait 5");
        Assert.Equal(5f, Speed);
        // A setting of 1.5 is snapped to 0 within a short frame, while -2.5 is kept as set.
        Run("slider 1.5", "wait 0.05");
        Assert.Equal(0f, Script<GUIController>().SpeedSlider.value);
        Run("slider -2.5", "wait 0.05");
        Assert.Equal(-2.5f, Script<GUIController>().SpeedSlider.value);
    }

    [Fact]
    public void SpeedButtonsShowInsteadOfTheSlider()
    {
        Route("Desert", "Slider=False");
        Assert.Contains("ui button FasterButton", Screen());
        Assert.DoesNotContain("SpeedSlider", Screen());
        Run("press TrainController.GoFaster", "press TrainController.GoFaster", "press TrainController.GoSlower");
        Assert.Equal(0.5f, Speed);
    }

    [Fact]
    public void TheTrainAndItsCartsMoveAlongTheTrack()
    {
        Route("Desert");
        Run(Repeat("key d", 10));
        Run("wait 2");
        SplineWalkerDistance engine = Train.SplineCurvy;
        Assert.InRange(engine.Distance, 165f, 175f);
        // In this scene the track runs along x from x = 200, so the distance alone fixes the
        // position.
        Assert.Equal(new Vector3(200 + engine.Distance, 0, 0), engine.transform.position);
        float ahead = engine.Distance;
        foreach (SplineWalkerDistance cart in Train.Carts)
        {
            // Each cart trails the one ahead by 11 to 13 and runs at the engine's speed of 10.
            Assert.InRange(ahead - cart.Distance, 11f, 13f);
            Assert.Equal(10f, cart.Speed);
            ahead = cart.Distance;
        }
    }

    [Theory]
    [InlineData(new[] { "Metric=True" }, " Speed: 33 kph")]
    [InlineData(new[] { "Metric=False" }, " Speed: 20 mph")]
    [InlineData(new string[0], " Speed: 33 kph")]
    public void SpeedShowsInKphOrMph(string[] saved, string text)
    {
        // With nothing saved kph is shown, as with Metric=True; the expected text starts with a
        // space.
        Route("Desert", saved);
        Run(Repeat("key d", 10));
        Run("wait 0.05");
        Assert.Contains("ui text SpeedText: " + text + "\n", Screen());
    }

    [Fact]
    public void EngineSoundAndAnimationFollowTheSpeed()
    {
        Route("Desert");
        AudioSource sound = Train.audio;
        Assert.Equal("EMD1", sound.clip.name);
        string[] bands = { "EMD2", "EMD3", "EMD4", "EMD5", "EMD6" };
        for (int band = 0; band < 5; band++)
        {
            // The clip changes after 5 presses and then every 8 more: bands start at 5, 13, 21, 29
            // and 37 presses.
            Run(Repeat("key d", band == 0 ? 5 : 8));
            Assert.Equal(bands[band], sound.clip.name);
        }
        Assert.True(Train.TrainAnimations[0].animation.isPlaying);
        Assert.False(Train.BottomSteam.gameObject.activeSelf);
        // 37 presses back undo the 5 + 4 × 8 = 37 made above, leaving speed 0.
        Run(Repeat("key a", 37));
        Run("wait 1");
        Assert.Equal("EMD1", sound.clip.name);
        Assert.False(Train.TrainAnimations[0].animation.isPlaying);
    }

    [Fact]
    public void SteamEnginesShowSteamWhenSlowAndTieTheirAnimationToTheSpeed()
    {
        Route("Desert");
        // Three presses of w go from the starting engine to engine 12.
        Run("key w", "key w", "key w");
        Assert.Equal(12, Train.SelectedEngine);
        Assert.Equal("SteamIdleSound", Train.audio.clip.name);
        Assert.True(Train.BottomSteam.gameObject.activeSelf);
        // Seven presses put out the bottom steam, switch to SteamLow and set each animation state
        // to 5; fourteen reach SteamMedium.
        Run(Repeat("key d", 7));
        Run("wait 0.05");
        Assert.False(Train.BottomSteam.gameObject.activeSelf);
        Assert.Equal("SteamLow", Train.audio.clip.name);
        foreach (AnimationState state in Train.TrainAnimations[0].animation)
            Assert.Equal(5f, state.speed);
        Run(Repeat("key d", 7));
        Assert.Equal("SteamMedium", Train.audio.clip.name);
    }

    [Fact]
    public void BreaksButtonStopsStepByStepAndStartsAgainTheWayItWent()
    {
        Route("Desert");
        Run(Repeat("key d", 10));
        Run("press GUIController.Breaks", "wait 1");
        // One second after Breaks the speed has fallen from 10 but not below 5.
        Assert.InRange(Speed, 5f, 9.5f);
        Run("wait 4", "click tap", "wait 4", "click tap", "wait 4", "click tap", "wait 2");
        Assert.Equal(0f, Speed);
        // After stopping, Breaks again brings the train back to the 10 it had.
        Run("click tap", "press GUIController.Breaks", "wait 4", "click tap", "wait 4", "click tap", "wait 4");
        Assert.Equal(10f, Speed);
    }

    [Fact]
    public void SpaceAndBreaksSlowTheTrainToAStopInEitherDirectionAndBreaksStartsItAgain()
    {
        Route("Desert", "Slider=False");
        Run(Repeat("key d", 6));
        // Space drops 6 to 5 within half a second and reaches 0 by 3.5 seconds.
        Run("key space", "wait 0.5");
        Assert.Equal(5f, Speed);
        Run("wait 3");
        Assert.Equal(0f, Speed);
        Run(Repeat("key a", 4));
        // Braking also works in reverse: -4 becomes -3 within half a second.
        Run("click tap", "press GUIController.Breaks", "wait 0.5");
        Assert.Equal(-3f, Speed);
        Run("wait 2");
        Assert.Equal(0f, Speed);
        Run(Repeat("key d", 10));
        Run("click tap", "press GUIController.Breaks", "wait 0.5", "press GUIController.Breaks", "wait 5");
        Assert.Equal(0f, Speed);
        Run("click tap", "press GUIController.Breaks", "wait 5");
        Assert.Equal(9f, Speed);
        Run("key space", "wait 0.5", "key space", "wait 5");
        Assert.Equal(0f, Speed);
        Run("key space", "wait 5");
        Assert.Equal(10f, Speed);
    }

    static string[] ShownCars(string screen) { return screen.Split('\n').Where(l => l.StartsWith("cars ")).ToArray(); }

    [Fact]
    public void ChangeEngineShowsTheNextEngineWithItsTenderAndCars()
    {
        Route("Desert");
        Run("press GUIController.ChangeEngine");
        Assert.Contains("engine Engine10 GE Dash 9", Screen());
        Assert.Equal(new[] { "cars FreightCars" }, ShownCars(Screen()));
        Run("press GUIController.ChangeEngine", "press GUIController.ChangeEngine");
        // Only one engine line may show; engine 12 brings its green tender and WagonGreen cars.
        Assert.Equal(new[] { "engine Engine12 Flying Scotsman" }, Screen().Split('\n').Where(l => l.StartsWith("engine")).ToArray());
        Assert.True(Train.TenderGreen.gameObject.activeInHierarchy);
        Assert.True(Train.GetTenderActive());
        Assert.Equal(new[] { "cars WagonGreen" }, ShownCars(Screen()));
    }

    [Fact]
    public void WrappingPastTheLastEngineOrCarSetGivesOneScorePoint()
    {
        Route("Desert", "Score=0", "OppositeTrain=False");
        // Wrapping the cars back to set 0 scores one point, and wrapping the engines one more.
        do Run("key c"); while (Train.CarIndex != 0);
        Assert.Equal(1f, TrainController.Score);
        do Run("key w"); while (Train.SelectedEngine != 0);
        Assert.Equal(2f, TrainController.Score);
        // Changing engine and cars together each round gives no further point.
        do Run("key w", "key c"); while (Train.SelectedEngine != 0);
        Assert.Equal(2f, TrainController.Score);
    }

    [Theory]
    [InlineData("Subway", new[] { 13, 19, 20, 47, 48, 13 })]
    [InlineData("Kids Train", new[] { 32, 33, 34, 35, 36, 37, 40, 32 })]
    public void SubwayAndKidsScenesCycleTheirOwnEngines(string route, int[] engines)
    {
        Route(route);
        foreach (int engine in engines)
        {
            // Each list ends with its first engine, so the last w must wrap back to it.
            Assert.Equal(engine, Train.SelectedEngine);
            Assert.True(Train.Engines[engine].gameObject.activeSelf);
            Run("key w");
        }
    }

    [Fact]
    public void ChangeCarsShowsTheNextSetAlone()
    {
        Route("Desert");
        Run("key c");
        Assert.Equal(new[] { "cars CPRailBoxCars" }, ShownCars(Screen()));
        var seen = new System.Collections.Generic.List<int>();
        do { Run("key c"); seen.Add(Train.CarIndex); } while (Train.CarIndex != 28);
        // Sets 24 and 25 are skipped on the way to the last set, 28; past it the cars wrap to
        // WagonBlue.
        Assert.Equal(new[] { 22, 23, 26, 27, 28 }, seen.Skip(seen.Count - 5));
        Assert.Equal(new[] { "cars X73500" }, ShownCars(Screen()));
        Run("key c");
        Assert.Equal(new[] { "cars WagonBlue" }, ShownCars(Screen()));
    }

    [Fact]
    public void KidsSceneKeepsItsTwoCarSets()
    {
        Route("Kids Train");
        Assert.Equal(new[] { "cars ThomasCoaches" }, ShownCars(Screen()));
        Run("key c");
        Assert.Equal(new[] { "cars KidsCrane" }, ShownCars(Screen()));
        Run("key c");
        Assert.Equal(new[] { "cars ThomasCoaches" }, ShownCars(Screen()));
    }

    [Fact]
    public void ScoreAndDistanceGrowWithTheSpeedAndAreSavedOnTheWayToTheMenu()
    {
        Route("Desert", "CrashesEnabled=False", "OppositeTrain=False", "Score=5", "DistanceTraveled=7", "Metric=True");
        Run(Repeat("key d", 40));
        Run("wait 20");
        // Twenty seconds at top speed add about 1.4 to both score and distance.
        Assert.InRange(TrainController.Score, 6.3f, 6.5f);
        Assert.InRange(TrainController.DistanceTraveled, 8.3f, 8.5f);
        Run("key m");
        Assert.Equal(0, Application.loadedLevel);
        // Key m loads level 0, the menu, and saves whole numbers: 6.4 as "6" and 8.4 as "8".
        Assert.Equal(new[] { "6", "8" }, new[] { Saved("Score"), Saved("DistanceTraveled") });
        Run("wait 0.05");
        Assert.Contains("textarea \"Score: 6\"", Screen());
        Assert.Contains("textarea \"Distance:8 km\"", Screen());
    }

    [Fact]
    public void MenuButtonSavesAndReturnsToTheMenu()
    {
        Route("Desert", "Crashes=2");
        Run("press GUIController.BackToMenu");
        Assert.Equal(0, Application.loadedLevel);
        Assert.Equal("2", Saved("Crashes"));
    }

    [Fact]
    public void TopSpeedOnTheSharpBendDerailsTheTrainOnceAndPutsItBack()
    {
        Route("Desert", "Crashes=2");
        Run(Repeat("key d", 40));
        // Seventeen seconds at top speed reach the sharp bend; the crash count goes from 2 to 3.
        Run("wait 17");
        Assert.False(Train.SplineCurvy.enabled);
        Assert.All(Train.Carts, cart => Assert.False(cart.enabled));
        Assert.NotNull(Train.rigidbody);
        Assert.NotNull(Train.Carts[0].rigidbody);
        Assert.Contains("gui label \"Derailed! Too fast on the bend.\"", Screen());
        Assert.Equal(3, TrainController.Crashes);
        // Five seconds later the train is back on the track with no body, still 3 crashes, and
        // carts restart at speed 1.
        Run("wait 5");
        Assert.True(Train.SplineCurvy.enabled);
        Assert.Null(Train.rigidbody);
        Assert.Equal(3, TrainController.Crashes);
        Assert.DoesNotContain("Derailed", Screen());
        Assert.Equal(1f, Train.Carts[0].Speed);
    }

    [Theory]
    [InlineData("Port of Call", false)]
    [InlineData("Desert", true)]
    public void EachRouteAllowsItsOwnAngleAtTopSpeed(string route, bool onTrack)
    {
        Route(route);
        // On the upper track at top speed Port of Call derails within 4 seconds, while Desert
        // keeps the train on.
        Run("press ConnectionController.ToggleTrack");
        Run(Repeat("key d", 40));
        Run("wait 4");
        Assert.Equal("UpperTrack", Train.SplineCurvy.Spline.name);
        Assert.Equal(onTrack, Train.SplineCurvy.enabled);
    }

    [Fact]
    public void CartsFollowTheTenderWhenTheEngineHasOne()
    {
        Route("Desert");
        Run("key w", "key w", "key w");
        Run(Repeat("key d", 10));
        Run("wait 1");
        // Engine to tender is 8.65 and tender to first cart 7.75, to three decimals.
        Assert.Equal(8.65f, Train.SplineCurvy.Distance - Train.TenderController.Distance, 3);
        Assert.Equal(7.75f, Train.TenderController.Distance - Train.Carts[0].Distance, 3);
    }

    [Fact]
    public void NoDerailmentWhenItIsOff()
    {
        Route("Desert", "CrashesEnabled=False");
        Run(Repeat("key d", 40));
        Run("wait 17");
        Assert.True(Train.SplineCurvy.enabled);
        Assert.InRange(Train.SplineCurvy.Distance, 820f, 900f);
    }

    [Fact]
    public void ToggleTrackSendsTheTrainOntoTheUpperTrackAndBack()
    {
        Route("Desert");
        Run("press ConnectionController.ToggleTrack");
        Assert.Contains("ui button ToggleTrackButton -> ConnectionController.ToggleTrack showing TrackCurved", Screen());
        Run(Repeat("key d", 20));
        // After 12 seconds at speed 20 engine and carts are on the upper track; 10 more bring the
        // engine back to the main one.
        Run("wait 12");
        Assert.Equal("UpperTrack", Train.SplineCurvy.Spline.name);
        Assert.All(Train.Carts, cart => Assert.Equal("UpperTrack", cart.Spline.name));
        Run("wait 10");
        Assert.Equal("MainTrack", Train.SplineCurvy.Spline.name);
        Assert.InRange(Train.SplineCurvy.Distance, 500f, 700f);
    }

    [Fact]
    public void WithoutTheToggleTheTrainStaysOnTheMainTrack()
    {
        Route("Desert");
        Run(Repeat("key d", 20));
        Run("wait 12");
        Assert.Equal("MainTrack", Train.SplineCurvy.Spline.name);
    }

    [Fact]
    public void ReversingClearsTheTrackChoiceAndCityHasNoTrackButton()
    {
        Route("Desert");
        // Reversing clears every cart's AdditionalTags to the empty string.
        Run("press ConnectionController.ToggleTrack", "key a", "wait 0.05");
        Assert.All(Train.Carts, cart => Assert.Equal(string.Empty, cart.AdditionalTags));
        Route("Metropolis");
        Assert.DoesNotContain("ToggleTrackButton", Screen());
    }
}
