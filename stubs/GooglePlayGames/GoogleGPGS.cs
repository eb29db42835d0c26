// Stand-in for the Google Play Games sign-in and leaderboard service, which is not rebuilt:
// signs in here and at once, keeps each board's best score in memory and prints the board.
using System;
using System.Collections.Generic;

public class GoogleGPGS
{
    static GoogleGPGS instance;
    readonly Dictionary<string, long> boards = new Dictionary<string, long>();
    bool loggedIn;

    public static GoogleGPGS Instance()
    {
        if (instance == null) instance = new GoogleGPGS();
        return instance;
    }

    public void Login() { loggedIn = true; }

    public bool IsUserLoggedIn() { return loggedIn; }

    public void SubmitScore(string leaderboard, long score)
    {
        long best;
        if (!boards.TryGetValue(leaderboard, out best) || score > best) boards[leaderboard] = score;
    }

    public void ShowLeaderboard(string leaderboard)
    {
        long best;
        boards.TryGetValue(leaderboard, out best);
        Console.WriteLine("leaderboard " + leaderboard + ": " + best);
    }
}
