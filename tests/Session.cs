using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the game through the player with a PlayerPrefs file of its own, and captures what the
// game prints (sounds, leaderboards).
public abstract class Session : IDisposable
{
    readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
    readonly StringWriter printed = new StringWriter();
    readonly TextWriter console = Console.Out;
    protected Game game;

    protected Session() { Console.SetOut(printed); }

    // Starts the game as if these "key=value" settings were saved by an earlier run.
    protected Game Start(params string[] saved)
    {
        File.WriteAllLines(prefs, saved.Select(s => s.Replace('=', '\t')));
        game = new Game(prefs);
        return game;
    }

    // Starts and opens a route from the menu.
    protected Game Route(string button, params string[] saved)
    {
        Start(saved);
        Run("click " + button, "wait 0.05");
        return game;
    }

    protected string Run(params string[] lines) { return string.Concat(lines.Select(l => game.Run(l))); }

    protected string Printed() { return printed.ToString(); }

    protected string Screen() { return game.Run("screen"); }

    protected static T Script<T>() where T : Component
    {
        T[] all = PlayerLoop.Objects().Select(g => g.GetComponent<T>()).Where(c => c != null).ToArray();
        return all.FirstOrDefault(c => c.tag == "Player") ?? all.First();
    }

    protected static TrainController Train { get { return Script<TrainController>(); } }

    protected static GameObject Find(string name) { return PlayerLoop.Objects().First(g => g.name == name); }

    protected static string Saved(string key) { return PlayerPrefs.GetString(key); }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefs);
        LanguageManager.Instance.ChangeLanguage("en");
        SystemInfo.deviceMemorySize = 0;
    }
}
