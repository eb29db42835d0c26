/*
 * Runs the main menu scene. On start it plays a whistle, unloads unused assets, applies a saved or
 * system language and writes default settings to PlayerPrefs. Each frame it draws a splash, a logo
 * and a column of localized buttons. A click on any button sets LoadingFlag and loads a scene by
 * build index, from 1 to 9, after which OnGUI stops drawing the menu. Settings are stored as
 * strings in PlayerPrefs, such as "True"/"False" flags and a PerformanceLevel name.
 */
using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// 3D менюха.
/// </summary>
public class Menu3D : MonoBehaviour 
{

	/// <summary>
	/// Прочее.
	/// </summary>
	public GUISkin CustomSkin;
	public Texture Logo;
	/// <summary>
	/// Played once when the menu starts.
	/// </summary>
	public AudioClip Whislte;
	/// <summary>
	/// Stretched over the whole screen behind the menu.
	/// </summary>
	public Texture Splash;
 
	/// <summary>
	/// Флаг загрузки.
	/// </summary>
	private bool LoadingFlag = false;

	/// <summary>
	/// Cached LanguageManager singleton, filled in Start; OnGUI depends on Start having run first.
	/// </summary>
	LanguageManager thisLanguageManager;
	
	void Start ()
	{
		thisLanguageManager = LanguageManager.Instance;

		// Uses the AudioSource on this object through the audio shortcut.
		audio.PlayOneShot(Whislte, 1);

		Resources.UnloadUnusedAssets();

		// A saved "Lang" takes priority over the system language. Only pl, de, en, it, pt and ru
		// are applied; any other saved value leaves the language as it is, and the system language
		// is not tried.
		if (!string.IsNullOrEmpty (PlayerPrefs.GetString ("Lang"))) {
				
				if (PlayerPrefs.GetString ("Lang") == "pl") {
					thisLanguageManager.ChangeLanguage (PlayerPrefs.GetString ("Lang"));
				} else if (PlayerPrefs.GetString ("Lang") == "de") {
					thisLanguageManager.ChangeLanguage (PlayerPrefs.GetString ("Lang"));
			} else if (PlayerPrefs.GetString ("Lang") == "en") {
					thisLanguageManager.ChangeLanguage (PlayerPrefs.GetString ("Lang"));
			} else if (PlayerPrefs.GetString ("Lang") == "it") {
					thisLanguageManager.ChangeLanguage (PlayerPrefs.GetString ("Lang"));
			} else if (PlayerPrefs.GetString ("Lang") == "pt") {
					thisLanguageManager.ChangeLanguage (PlayerPrefs.GetString ("Lang"));
			} else if (PlayerPrefs.GetString ("Lang") == "ru") {
					thisLanguageManager.ChangeLanguage (PlayerPrefs.GetString ("Lang"));
			}

		} else if (thisLanguageManager.IsLanguageSupported (thisLanguageManager.GetSystemLanguage ())) {
					
				// With no saved choice, the system language becomes the default only if the
				// manager supports it.
				thisLanguageManager.SetDefaultLanguage (thisLanguageManager.GetSystemLanguage ());
		}

		// Если у нас не установлен уровень производительности, то скорее всего это первый запуск.
		// Нужно обязательно установить максимум из возможного.
		
		if(!PlayerPrefs.HasKey("PerformanceLevel") && SystemInfo.systemMemorySize > 1024)
		{
			// systemMemorySize is in megabytes, so more than 1024 MB on first run gets level 3.
			// The false argument defers expensive changes such as anti-aliasing.
			QualitySettings.SetQualityLevel(3,false);
			PlayerPrefs.SetString("PerformanceLevel","High");
		}

		// Slider and OppositeTrain default to "True" only when missing, so a stored "False"
		// survives restarts.
		if (!PlayerPrefs.HasKey ("Slider")) {
			PlayerPrefs.SetString ("Slider","True");
		}

		if (!PlayerPrefs.HasKey ("OppositeTrain")) {
			PlayerPrefs.SetString ("OppositeTrain","True");
		}

		// Memory tiers: below 513 MB gets level 0 "Very Low", and above 1024 MB gets level 3
		// "High", each only if no PerformanceLevel is stored yet. For example, 768 MB matches
		// neither tier and is handled by the fallback below.
		if (SystemInfo.systemMemorySize < 513)
		{
			if (!PlayerPrefs.HasKey ("PerformanceLevel")) {
			QualitySettings.SetQualityLevel (0, false);
			PlayerPrefs.SetString ("PerformanceLevel", "Very Low");
			}
		}
		else if (SystemInfo.systemMemorySize > 1024)
		{
			if (!PlayerPrefs.HasKey ("PerformanceLevel")) {
				QualitySettings.SetQualityLevel (3, false);
				PlayerPrefs.SetString ("PerformanceLevel", "High");
			}
		} else if (SystemInfo.systemMemorySize > 1536)
		{
				QualitySettings.SetQualityLevel (3, false);
				PlayerPrefs.SetString ("PerformanceLevel", "High");
		}
		
		// First-run fallback for machines with 513 to 1024 MB: level 1 "Low".
		if(!PlayerPrefs.HasKey("PerformanceLevel"))
		{
		QualitySettings.SetQualityLevel(1,false);
		PlayerPrefs.SetString("PerformanceLevel","Low");
		}
		
		// Night and Rain are reset to "False" on every menu start, unlike the other keys.
		PlayerPrefs.SetString("Night", "False");
		PlayerPrefs.SetString("Rain", "False");	
	}

	void Update()
	{
		// On Android the back key also reports as Escape.
		if (Input.GetKeyDown(KeyCode.Escape))
			Application.Quit();
	}
		
	public void OnGUI()
	{
		// Font sizes are written into the shared skin asset every GUI call, chosen by screen
		// width. A 1000 px screen gives buttons 21 and boxes 25; a width of 600 px or less gives
		// 14 for both.
		GUI.skin = CustomSkin;
		if(Screen.width>=1200)
		{
			CustomSkin.button.fontSize = 35;
			CustomSkin.box.fontSize = 35;
		}
		else if(Screen.width>900)
		{
			CustomSkin.button.fontSize = 21;
			CustomSkin.box.fontSize = 25;
		}
		else if(Screen.width>600)
		{
			CustomSkin.button.fontSize = 19;
			CustomSkin.box.fontSize = 19;
		}
		else
		{
			CustomSkin.button.fontSize = 14;
			CustomSkin.box.fontSize = 14;
		}
		
		if (LoadingFlag == false)
		{
      
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), Splash, ScaleMode.StretchToFill, true, 0.0F);
			
			Rect logoRect = GUIHelper.screenRect(0.125f, 0.1f, 0.25f, 0.25f);
			
			// Buttons step by 0.1 with a height of 0.09, leaving a 0.01 gap; the Kids button ends
			// at 0.99.
			Rect DesertRect = GUIHelper.screenRect(0.55f, 0.20f, 0.4f, 0.09f);
			Rect MountainRect = GUIHelper.screenRect(0.55f, 0.30f, 0.4f, 0.09f);
			Rect HarboreRect = GUIHelper.screenRect(0.55f, 0.40f, 0.4f, 0.09f);
			Rect CountryRect = GUIHelper.screenRect(0.55f, 0.50f, 0.4f, 0.09f);
			Rect MetropolisRect = GUIHelper.screenRect(0.55f, 0.60f, 0.4f, 0.09f);
			Rect SubwayRect = GUIHelper.screenRect(0.55f, 0.70f, 0.4f, 0.09f);
			Rect AirportRect = GUIHelper.screenRect(0.55f, 0.80f, 0.4f, 0.09f);
			Rect KidsRect = GUIHelper.screenRect(0.55f, 0.90f, 0.4f, 0.09f);
			
			Rect OptionsRect = GUIHelper.screenRect(0.05f, 0.85f,  0.4f, 0.1f);
		
		GUI.DrawTexture(logoRect, Logo, ScaleMode.ScaleAndCrop, true, 0.0F);
		
		// Each button sets LoadingFlag before calling Application.LoadLevel. The index must match
		// the build settings order, from Desert at 1 through Options at 9.
		if(GUI.Button (DesertRect, thisLanguageManager.GetTextValue("Menu.Desert")))
			{
				LoadingFlag = true;
				Application.LoadLevel(1);
			}
			
		if(GUI.Button (MountainRect, thisLanguageManager.GetTextValue("Menu.MountainPass")))
			{
				LoadingFlag = true;
				Application.LoadLevel(2);
			}
			
		if(GUI.Button (HarboreRect, thisLanguageManager.GetTextValue("Menu.PortOfCall")))
			{
				LoadingFlag = true;
				Application.LoadLevel(3);
			}
		
		if(GUI.Button (CountryRect, thisLanguageManager.GetTextValue("Menu.CountryLoop")))
			{
				LoadingFlag = true;
				Application.LoadLevel(4);
			}
		
		if(GUI.Button (MetropolisRect, thisLanguageManager.GetTextValue("Menu.Metropolis")))
			{
				LoadingFlag = true;
				Application.LoadLevel(5);
			}
		
		if(GUI.Button (SubwayRect, thisLanguageManager.GetTextValue("Menu.Subway")))
			{
				LoadingFlag = true;
				Application.LoadLevel(6);
			}
			
		if(GUI.Button (AirportRect, thisLanguageManager.GetTextValue("Menu.Airport")))
			{
				LoadingFlag = true;
				Application.LoadLevel(7);
			}
		
		if(GUI.Button (KidsRect, thisLanguageManager.GetTextValue("Menu.KidsScene")))
			{
				LoadingFlag = true;
				Application.LoadLevel(8);
			}
		
		if(GUI.Button (OptionsRect, thisLanguageManager.GetTextValue("Menu.Options")))
			{
				LoadingFlag = true;
				Application.LoadLevel(9);
			}
		}
	}	
}
