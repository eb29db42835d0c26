/*
 * Shows the options menu, keeps each setting in a field, and saves them through PlayerPrefs as
 * "True"/"False" strings plus the performance level name. Start reads the saved values back. OnGUI
 * draws one button per setting, labelled with its current value; a click flips or cycles that
 * value and calls ChangeSettings, which rewrites every key and applies the quality level.
 * SceneManager.Start reads the same PerformanceLevel key when a scene loads to tune the camera and
 * terrain.
 */
using UnityEngine;

[System.Serializable]
public class Options : MonoBehaviour {
    public Texture Splash;
    /// <summary>
    /// One of "Very Low", "Low", "Medium" or "High"; ChangeSettings and SceneManager map these to
    /// quality levels 0 to 3, and any other value gets no quality change.
    /// </summary>
    public string PerformanceLevel = "Low";
    public bool OppositeTrain = false;
    public bool CrashesEnabled = true;
    public bool Metric = true;
    public bool Leaderboards = false;
    public bool RealSpeed = false;
    public bool LeaderboardButton = true;
    public bool MoreGamesButton = false;

    public bool SliderSpeed = true;
    public bool SliderEnabled = true;

    public GUISkin CustomSkin = null;
    private LanguageManager thisLanguageManager = null;
    /// <summary>
    /// Index into the language manager's culture list that the next language click uses; it is not
    /// loaded from PlayerPrefs, so each time this component starts, the first click picks entry 2.
    /// </summary>
    private int LanguageIndex = 2;

    public void Start() {
        thisLanguageManager = LanguageManager.Instance;
        // Leaderboards and RealSpeed default to on, and only a saved "False" turns them off, so a
        // missing key or any other stored text keeps them enabled.
        Leaderboards = true;
        if(PlayerPrefs.HasKey("Leaderboards")) {
            if(PlayerPrefs.GetString("Leaderboards") == "False") Leaderboards = false;
        }
        RealSpeed = true;
        if(PlayerPrefs.HasKey("RealSpeed")) {
            if(PlayerPrefs.GetString("RealSpeed") == "False") RealSpeed = false;
        }
        // GetString returns an empty string, not null, for a missing key, so a first run keeps
        // the Low default.
        if(!string.IsNullOrEmpty(PlayerPrefs.GetString("PerformanceLevel"))) {
            PerformanceLevel = PlayerPrefs.GetString("PerformanceLevel");
        } else PerformanceLevel = "Low";


        // CrashesEnabled likewise turns off only on a saved "False"; otherwise it keeps its
        // serialized value.
        if(PlayerPrefs.GetString("CrashesEnabled") != null && (PlayerPrefs.GetString("CrashesEnabled") == "False")) CrashesEnabled = false;
        // A missing key reads as an empty string, which leaves OppositeTrain, Metric and
        // SliderEnabled at their defaults until a value has been saved.
        if(PlayerPrefs.GetString("OppositeTrain") != null) {
            if(PlayerPrefs.GetString("OppositeTrain") == "True") OppositeTrain = true;
            else OppositeTrain = false;
        }
        if(!string.IsNullOrEmpty(PlayerPrefs.GetString("Metric"))) {
            if(PlayerPrefs.GetString("Metric") == "True") Metric = true;
            else Metric = false;
        }
        if(!string.IsNullOrEmpty(PlayerPrefs.GetString("Slider"))) {
            if(PlayerPrefs.GetString("Slider") == "True") SliderEnabled = true;
            else SliderEnabled = false;
        }
    }
    public void Update() {
        // Escape, like the Back button, returns to scene 0.
        if(Input.GetKeyDown(KeyCode.Escape)) Application.LoadLevel(0);
    }
    public void OnGUI() {
        GUI.skin = CustomSkin;
        // Font sizes step with screen width: for example, a 1000 pixel wide screen fails the 1200
        // test and passes 900, so buttons get 21 and boxes 25.
        if(Screen.width > 1200) {
            GUI.skin.button.fontSize = 30;
            GUI.skin.box.fontSize = 30;
        }
        else if(Screen.width > 900) {
            GUI.skin.button.fontSize = 21;
            GUI.skin.box.fontSize = 25;
        }
        else if(Screen.width > 600) {
            GUI.skin.button.fontSize = 19;
            GUI.skin.box.fontSize = 19;
        }
        else {
            GUI.skin.button.fontSize = 14;
            GUI.skin.box.fontSize = 14;
        }
        // Buttons sit in two columns starting at 0.05 and 0.55, in rows from 0.2 to 0.8 at steps
        // of 0.15; the background texture is drawn before any button so the buttons render over
        // it.
        Rect WidthButton = GUIHelper.screenRect(0.05f, 0.2f, 0.4f, 0.09f);
        Rect SettingsButton = GUIHelper.screenRect(0.55f, 0.2f, 0.4f, 0.09f);
        Rect UnitsButton = GUIHelper.screenRect(0.05f, 0.35f, 0.4f, 0.09f);
        Rect LanguageButton = GUIHelper.screenRect(0.55f, 0.35f, 0.4f, 0.09f);
        Rect LeaderboardButtonRect = GUIHelper.screenRect(0.05f, 0.5f, 0.4f, 0.09f);
        Rect OppositeTrainButton = GUIHelper.screenRect(0.55f, 0.5f, 0.4f, 0.09f);
        Rect SpeedButton = GUIHelper.screenRect(0.05f, 0.65f, 0.4f, 0.09f);
        Rect RealSpeedButton = GUIHelper.screenRect(0.55f, 0.65f, 0.4f, 0.09f);
        Rect BackButton = GUIHelper.screenRect(0.55f, 0.8f, 0.4f, 0.09f);
        Rect MoreGames = GUIHelper.screenRect(0.05f, 0.8f, 0.4f, 0.09f);
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Splash, ScaleMode.StretchToFill, true, 0.0f);

        // Each click advances Low to Medium to High to Very Low and back to Low; any unrecognized
        // stored value falls to the last branch, labelled Very Low, and a click there sets Low.
        if(PerformanceLevel == "Low") {
            if(GUI.Button(WidthButton, thisLanguageManager.GetTextValue("Options.QualityLow"))) {
                PerformanceLevel = "Medium";
                ChangeSettings();
            }
        }
        else if(PerformanceLevel == "Medium") {
            if(GUI.Button(WidthButton, thisLanguageManager.GetTextValue("Options.QualityMedium"))) {
                PerformanceLevel = "High";
                ChangeSettings();
            }
        }
        else if(PerformanceLevel == "High") {
            if(GUI.Button(WidthButton, thisLanguageManager.GetTextValue("Options.QualityHigh"))) {
                PerformanceLevel = "Very Low";
                ChangeSettings();
            }
        }
        else {
            if(GUI.Button(WidthButton, thisLanguageManager.GetTextValue("Options.QualityVeryLow"))) {
                PerformanceLevel = "Low";
                ChangeSettings();
            }
        }

            // Every toggle below follows one pattern: the label names the current state,
            // GUI.Button returns true only on the event where the click is handled, and the
            // handler flips the flag and calls ChangeSettings so the new value is saved at once.
            if(CrashesEnabled) {
            if(GUI.Button(SettingsButton, thisLanguageManager.GetTextValue("Options.DerailmentOn"))) {
                CrashesEnabled = false;
                ChangeSettings();
            }
        }
        else {
            if(GUI.Button(SettingsButton, thisLanguageManager.GetTextValue("Options.DerailmentOff"))) {
                CrashesEnabled = true;
                ChangeSettings();
            }
        }
        if(Metric) {
            if(GUI.Button(UnitsButton, thisLanguageManager.GetTextValue("Options.UnitsMetric"))) {
                Metric = false;
                ChangeSettings();
            }
        }
        else {
            if(GUI.Button(UnitsButton, thisLanguageManager.GetTextValue("Options.UnitsImperial"))) {
                Metric = true;
                ChangeSettings();
            }
        }
        if(GUI.Button(LanguageButton, GetLanguage())) {
			// The language switches to the entry at the current index before the index advances
			// and wraps, so with three languages successive clicks select entries 2, 0, 1, 2 and
			// so on.
			thisLanguageManager.ChangeLanguage(thisLanguageManager.AvailableLanguagesCultureInfo[LanguageIndex].Name);
            LanguageIndex++;
            if(LanguageIndex >= thisLanguageManager.AvailableLanguages.Count)
                LanguageIndex = 0;
            // ChangeSettings also stores the new language code under the "Lang" key.
            ChangeSettings();
            Debug.Log(GetLanguage());
        }
        if(!SliderEnabled) {
            if(GUI.Button(SpeedButton, thisLanguageManager.GetTextValue("Options.ButtonSpeed"))) {
                SliderEnabled = true;
                ChangeSettings();
            }
        }
        else {
            if(GUI.Button(SpeedButton, thisLanguageManager.GetTextValue("Options.SliderSpeed"))) {
                SliderEnabled = false;
                ChangeSettings();
            }
        }
        // This button is drawn only when MoreGamesButton is set in the inspector, and it opens an
        // external link.
        if(MoreGamesButton) {
            if(GUI.Button(MoreGames, thisLanguageManager.GetTextValue("Options.MoreGames"))) {
                Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
            }
        }
        if(!OppositeTrain) {
            if(GUI.Button(OppositeTrainButton,thisLanguageManager.GetTextValue("Options.OppositeNotEnabled"))) {
                OppositeTrain = true;
                ChangeSettings();
            }
        }
        else {
            if(GUI.Button(OppositeTrainButton, thisLanguageManager.GetTextValue("Options.OppositeEnabled"))) {
                OppositeTrain = false;
                ChangeSettings();
            }
        }
        if(GUI.Button(BackButton, thisLanguageManager.GetTextValue("Options.Back"))) Application.LoadLevel(0);
        if(RealSpeed) {
            if(GUI.Button(RealSpeedButton, thisLanguageManager.GetTextValue("Options.RealSpeed"))) {
                RealSpeed = false;
                ChangeSettings();
            }
        }
        else {
            if(GUI.Button(RealSpeedButton, thisLanguageManager.GetTextValue("Options.FixedSpeed"))) {
                RealSpeed = true;
                ChangeSettings();
            }
        }
        // When LeaderboardButton is false the leaderboard toggle is hidden, but the saved
        // Leaderboards value still applies.
        if(LeaderboardButton) {
            if(Leaderboards) {
                if(GUI.Button(LeaderboardButtonRect, thisLanguageManager.GetTextValue("Options.LeaderboardsEnabled"))) {
                    Leaderboards = false;
                    ChangeSettings();
                }
            }
            else {
                if(GUI.Button(LeaderboardButtonRect, thisLanguageManager.GetTextValue("Options.LeaderboardsDisabled"))) {
                    Leaderboards = true;
                    ChangeSettings();
                }
            }
        }
    }


    /// <summary>
    /// Writes every setting, not only the one that changed, then applies the quality level for the
    /// performance string (Very Low 0, Low 1, Medium 2, High 3). PlayerPrefs.Save writes the values
    /// to storage immediately rather than on quit.
    /// </summary>
    public void ChangeSettings() {
        if(CrashesEnabled) PlayerPrefs.SetString("CrashesEnabled", "True");
        else PlayerPrefs.SetString("CrashesEnabled", "False");

        if(Leaderboards) PlayerPrefs.SetString("Leaderboards", "True");
        else PlayerPrefs.SetString("Leaderboards", "False");

        PlayerPrefs.SetString("PerformanceLevel", PerformanceLevel);
        if(PerformanceLevel == "Low") {
            QualitySettings.SetQualityLevel(1);
        }
        else if(PerformanceLevel == "Medium") {
            QualitySettings.SetQualityLevel(2);
        }
        else if(PerformanceLevel == "High") {
            QualitySettings.SetQualityLevel(3);
        }
        else if(PerformanceLevel == "Very Low") {
            QualitySettings.SetQualityLevel(0);
        }

        if(RealSpeed) PlayerPrefs.SetString("RealSpeed", "True");
        else PlayerPrefs.SetString("RealSpeed", "False");

        if(OppositeTrain) PlayerPrefs.SetString("OppositeTrain", "True");
        else PlayerPrefs.SetString("OppositeTrain", "False");

        if(Metric) PlayerPrefs.SetString("Metric", "True");
        else PlayerPrefs.SetString("Metric", "False");

        if(SliderEnabled) PlayerPrefs.SetString("Slider", "True");
        else PlayerPrefs.SetString("Slider", "False");
        PlayerPrefs.SetString("Lang", thisLanguageManager.language);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Maps the manager's current language code to a display name for the language button; an
    /// unlisted code is shown as the code itself.
    /// </summary>
    public string GetLanguage() {
        switch(thisLanguageManager.language){
			case "en": return "English";
			case "de": return "Deutsch";
			case "pl": return "Polski";
			case "fr": return "Français";
			case "es": return "Espagnol";
			case "it": return "Italiano";
			case "pt": return "Português";
			case "ru": return "Pусский";
			default: return thisLanguageManager.language;
		}
    }
}
