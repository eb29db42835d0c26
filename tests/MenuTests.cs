using UnityEngine;
using Xunit;

public class MenuTests : Session
{
    static readonly string[] RouteButtons = { "Desert", "Mountain Pass", "Port of Call", "Country Loop", "Metropolis", "Subway", "Airport Run", "Kids Train", "Options" };

    [Fact]
    public void FirstStartWritesDefaultsAndEachButtonLoadsItsScene()
    {
        Start();
        Assert.Equal(new[] { "True", "True", "High", "False" }, new[] { Saved("Slider"), Saved("OppositeTrain"), Saved("PerformanceLevel"), Saved("Night") });
        Assert.Equal(3, QualitySettings.GetQualityLevel());
        SystemInfo.deviceMemorySize = 512;
        Start();
        Assert.Equal("Very Low", Saved("PerformanceLevel"));
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        SystemInfo.deviceMemorySize = 1024;
        Start();
        Assert.Equal("Low", Saved("PerformanceLevel"));
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        for (int i = 0; i < RouteButtons.Length; i++)
        {
            Start();
            Run("click " + RouteButtons[i]);
            Assert.Equal(i + 1, Application.loadedLevel);
            Assert.Equal(Scenes.Names[i + 1], Application.loadedLevelName);
        }
    }

    [Fact]
    public void SavedSettingsAreKeptAndASavedLanguageIsApplied()
    {
        Start("Slider=False", "PerformanceLevel=Low", "Lang=de", "Night=True");
        Assert.Equal(new[] { "False", "Low", "False" }, new[] { Saved("Slider"), Saved("PerformanceLevel"), Saved("Night") });
        Assert.Contains("button \"Wüste\" at (704, 144, 512, 65)", Screen());
        Start("Lang=fr");
        Assert.Equal("de", LanguageManager.Instance.language);
    }

    [Fact]
    public void EscapeQuits()
    {
        Start();
        Run("key Escape");
        Assert.True(game.Quit);
    }

    [Fact]
    public void ScoreBoardShowsSavedScoreAndShareSubmitsIt()
    {
        Start("Score=12", "DistanceTraveled=100", "Crashes=3", "Metric=True");
        string screen = Screen();
        Assert.Contains("textarea \"Score: 12\"", screen);
        Assert.Contains("textarea \"Distance:100 km\"", screen);
        Assert.Contains("textarea \"Crashes:3\"", screen);
        Run("click ShareButton");
        Assert.True(GoogleGPGS.Instance().IsUserLoggedIn());
        Assert.Contains("leaderboard LEADERBOARD_ID: 12", Printed());
        Start("DistanceTraveled=100", "Metric=False");
        Assert.Contains("textarea \"Distance:62 mi\"", Screen());
        Start("DistanceTraveled=100");
        Assert.Contains("textarea \"Distance:100 km\"", Screen());
    }

    [Fact]
    public void ShareButtonHiddenWhenLeaderboardsAreOff()
    {
        Start("Leaderboards=False");
        Assert.DoesNotContain("ShareButton", Screen());
    }

    [Fact]
    public void OptionsFlipAndSaveEverySettingAndCycleQuality()
    {
        Start();
        Run("click Options", "wait 0.05");
        string[] clicks = { "Derailment: On", "Units: Imperial", "Leaderboards: On", "Top Speed: Real", "Opposite Train: On", "Speed: Slider" };
        foreach (string label in clicks) Run("click " + label);
        Assert.Equal(new[] { "False", "True", "False", "False", "False", "False" },
            new[] { Saved("CrashesEnabled"), Saved("Metric"), Saved("Leaderboards"), Saved("RealSpeed"), Saved("OppositeTrain"), Saved("Slider") });
        Run("wait 0.05");
        string screen = Screen();
        foreach (string label in new[] { "Derailment: Off", "Units: Metric", "Leaderboards: Off", "Top Speed: Fixed", "Opposite Train: Off", "Speed: Buttons" })
            Assert.Contains("\"" + label + "\"", screen);
        string[] levels = { "High", "Very Low", "Low", "Medium", "High" };
        int[] quality = { 0, 1, 2, 3 };
        for (int i = 0; i < 4; i++)
        {
            Run("click Quality: " + levels[i]);
            Assert.Equal(levels[i + 1], Saved("PerformanceLevel"));
            Assert.Equal(quality[i], QualitySettings.GetQualityLevel());
        }
    }

    [Fact]
    public void LanguageButtonChangesAndSavesTheLanguage()
    {
        Start();
        Run("click Options", "wait 0.05", "click English");
        Assert.Equal("it", LanguageManager.Instance.language);
        Assert.Equal("it", Saved("Lang"));
        Run("wait 0.05");
        Assert.Contains("\"Italiano\"", Screen());
        Assert.Contains("\"Indietro\"", Screen());
    }

    [Fact]
    public void BackAndEscapeReturnToTheMenu()
    {
        Start();
        Run("click Options", "wait 0.05", "click Back");
        Assert.Equal(0, Application.loadedLevel);
        Run("click Options", "wait 0.05", "key Escape");
        Assert.Equal(0, Application.loadedLevel);
    }

    [Theory]
    [InlineData("High", "Mountain Pass", RenderingPath.Forward, 600f, 430f, 3)]
    [InlineData("Medium", "Desert", RenderingPath.Forward, 1000f, 250f, 2)]
    [InlineData("Low", "Desert", RenderingPath.Forward, 1000f, 250f, 1)]
    [InlineData("Low", "Metropolis", RenderingPath.VertexLit, 200f, 0f, 1)]
    [InlineData("Very Low", "Metropolis", RenderingPath.VertexLit, 140f, 0f, 0)]
    public void SceneQualityFollowsThePerformanceLevel(string level, string route, RenderingPath path, float farClip, float terrain, int quality)
    {
        Route(route, "PerformanceLevel=" + level);
        Camera camera = Train.CameraMain;
        Assert.Equal(path, camera.renderingPath);
        Assert.Equal(farClip, camera.farClipPlane, 3);
        Assert.Equal(terrain, Terrain.activeTerrain.basemapDistance);
        Assert.Equal(quality, QualitySettings.GetQualityLevel());
    }
}
