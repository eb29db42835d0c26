/*
 * Shows saved score, distance and crash totals on the menu through the immediate-mode GUI, with an
 * optional button that shares the score to a Google Play Games leaderboard. Awake loads the totals
 * from PlayerPrefs, defaulting to 0, and Start reads the unit preference. OnGUI sizes fonts by
 * screen width every frame. Sharing logs in first; if login is not yet complete, a coroutine
 * checks once per second and submits and shows the board once the user is signed in.
 */
using UnityEngine;
using System.Collections;

public class GoogleLeaderBoards : MonoBehaviour {
	public Texture ShareButton; 
	public GUISkin ShareGUISkin;
	public int Score;
	public int Crashes;
	public int DistanceTraveled;
	public bool ShowLeaderBoards;
	LanguageManager thisLanguageManager;
	/// <summary>
	/// True shows distance in kilometres, false in miles.
	/// </summary>
	bool Metric = true;
	string LeaderBoard = "LEADERBOARD_ID";
	// Use this for initialization
	void Awake () {
		if (PlayerPrefs.HasKey("Score"))
		{
			Score = PlayerPrefs.GetInt("Score");
		}
		else
		{
			Score = 0;
		}

		if (PlayerPrefs.HasKey("Crashes"))
		{
			Crashes = PlayerPrefs.GetInt("Crashes");
		}
		else
		{
			Crashes = 0;
		}

		if (PlayerPrefs.HasKey("DistanceTraveled"))
		{
			DistanceTraveled = PlayerPrefs.GetInt("DistanceTraveled");
		}
		else
		{
			DistanceTraveled = 0;
		}

	}

	void Start ()
	{
		thisLanguageManager = LanguageManager.Instance;
		Metric = true;
		// A missing or empty "Metric" value means metric; only "True" keeps metric, and any other
		// value switches to miles.
		if (!string.IsNullOrEmpty(PlayerPrefs.GetString("Metric")))
		{
			if (PlayerPrefs.GetString("Metric") == "True")
			{
				Metric = true;
			}
			else
			{
				Metric = false;
			}
		}
		else
		{
			Metric = true;
		}
	}

	/// <summary>
	/// Restarts itself every second, with no limit, until the user is logged in.
	/// </summary>
	IEnumerator WaitToShowLeaderboard()
	{
		yield return new WaitForSeconds(1f);
		if (GoogleGPGS.Instance().IsUserLoggedIn() == true)
		{ 
		    GoogleGPGS.Instance().SubmitScore(LeaderBoard, Score);
		    GoogleGPGS.Instance().ShowLeaderboard(LeaderBoard);
		}
		 else
		{
			StartCoroutine(WaitToShowLeaderboard());
		}
	}

	void ShareScore() 
	{
		Debug.Log ("Share Score");
        GoogleGPGS.Instance().Login();
        if (GoogleGPGS.Instance().IsUserLoggedIn() == true)
        {
            GoogleGPGS.Instance().SubmitScore(LeaderBoard, Score);
            GoogleGPGS.Instance().ShowLeaderboard(LeaderBoard);
        }
        else
        {
            // One polling chain at a time, however often the button is pressed.
            StopAllCoroutines();
            StartCoroutine(WaitToShowLeaderboard());
        }
	}

	// Update is called once per frame
	void Update () {
	}

	void OnGUI() {
		GUI.skin = ShareGUISkin;
        // Font tiers by width: for example a 1000-pixel screen gets 21 for buttons, 25 for boxes
        // and 28 for text areas.
        if (Screen.width >= 1200)
        {
            ShareGUISkin.button.fontSize = 30;
            ShareGUISkin.box.fontSize = 30;
            ShareGUISkin.textArea.fontSize = 40;
        }
        else if (Screen.width > 900)
        {
            ShareGUISkin.button.fontSize = 21;
            ShareGUISkin.box.fontSize = 25;
            ShareGUISkin.textArea.fontSize = 28;
        }
        else if (Screen.width > 600)
        {
            ShareGUISkin.button.fontSize = 19;
            ShareGUISkin.box.fontSize = 19;
            ShareGUISkin.textArea.fontSize = 23;
        }
        else
        {
            ShareGUISkin.button.fontSize = 14;
            ShareGUISkin.box.fontSize = 14;
            ShareGUISkin.textArea.fontSize = 18;
        }

        Rect ShareButtonPosition = GUIHelper.screenRect(0.125f,0.63f, 0.25f, 0.15f);

		// With the "Leaderboards" preference saved, the button needs both that value to be "True"
		// and ShowLeaderBoards. Without the preference, ShowLeaderBoards alone decides.
		if (PlayerPrefs.HasKey("Leaderboards"))
		{
			string ld = PlayerPrefs.GetString("Leaderboards");

			if (ShowLeaderBoards == false)
			{
				ld = "False";
			}
			if (ld == "True")
			{
				if (GUI.Button(ShareButtonPosition, ShareButton)) 
				{
					ShareScore();
				}
			}
		}
		else
		{
			if (ShowLeaderBoards == true)
			{
				if (GUI.Button(ShareButtonPosition, ShareButton)) 
				{
					ShareScore();
				}
			}
		}

		Rect ScorePosition = GUIHelper.screenRect(0.05f,0.3f, 0.4f, 0.12f);
		Rect DistancePosition = GUIHelper.screenRect(0.05f,0.4f, 0.4f, 0.12f);
		Rect CrashesPosition = GUIHelper.screenRect(0.05f,0.5f, 0.4f, 0.12f);

		GUI.TextArea(ScorePosition, thisLanguageManager.GetTextValue("Menu.Score")+ Score);
		if (Metric == false)
		{
			// Converts kilometres to miles and truncates, so 100 km shows as 62 mi.
			GUI.TextArea(DistancePosition, thisLanguageManager.GetTextValue("Menu.Distance")+":"+ (int)(DistanceTraveled * 0.621371f)+" mi");
		}
		else
		{
			GUI.TextArea(DistancePosition, thisLanguageManager.GetTextValue("Menu.Distance")+":" + DistanceTraveled + " km");
		}
		GUI.TextArea(CrashesPosition, thisLanguageManager.GetTextValue("Menu.Crashes")+":" + Crashes);
	}
}
