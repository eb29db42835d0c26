// Starts the game on scene 0 and reads one command a line from standard input; see README.md.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        string prefs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TrainDriving", "PlayerPrefs.txt");
        if (args.Length == 2 && args[0] == "--prefs") prefs = args[1];
        Game game = new Game(prefs);
        string line;
        while (!game.Quit && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length > 0) Console.Write(game.Run(line));
        }
        PlayerPrefs.Save();
    }
}
