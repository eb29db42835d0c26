/*
 * Drives the train's on-screen controls each frame. It turns a speed slider into timed GoFaster
 * and GoSlower steps on the TrainController, hides the canvas after five idle seconds, switches
 * cameras near the subway start and exit, and swaps day, night and rain scenery. Update is the
 * hub: it shows the slider or the button, snaps and tints the slider, queues one speed step at a
 * time, checks the subway triggers, restores the GUI on mouse input, then runs CaptureKeyboard.
 * Day, Night and ToggleWeather share state through RenderSettings.skybox and the WeatherText
 * label, and record choices in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GUIController : MonoBehaviour {
	LanguageManager thisLanguageManager;
	/// <summary>
	/// Number of TurnGUIOff timers currently waiting; Update starts a new timer only while this is
	/// below 1.
	/// </summary>
	int GUIOffCount = 0;
	/// <summary>
	/// Set by mouse input so that a timer already waiting does not hide the GUI when it finishes.
	/// </summary>
	bool IngoreGUIOff = false;
	public TrainController Train;
	public bool GUIOn = true;
	public GameObject MyCanvas;
	public AudioClip SubwayBreak;
	public Material dayMaterial;
	public Material nightMaterial;
	public Material rainMaterial;
	public Transform Rain;
	GameObject SunLight;
	public GameObject[] DayTimeWater;
	public GameObject[] NightTimeWater;
	public Color FogDayColor;
	public Color FogNightColor;
	public Light[] SpotLights;
	public Text WeatherText;
	public Text LightsText;
	public Text CameraText;
	public Text CarsText;
	public Text EngineText;
	public Text MenuText;
	private Image[] images;
	public Slider SpeedSlider;
	public GameObject WeatherButton;
	public GameObject CarsButton;
	public GameObject ButtonSpeed;
	float Goodvalue = 3;
	/// <summary>
	/// Slider value, truncated to an int, saved when braking so the train can return to it later.
	/// </summary>
	int StopSpeed = 0;
	bool BreakesAdjusted = false;
	/// <summary>
	/// Slider tints filled in Awake: index 0 for zero speed, 1 for positive and 2 for negative.
	/// </summary>
	Color32[] Colors;
	/// <summary>
	/// Chooses between the speed slider and the speed button each frame; it comes from the "Slider"
	/// preference.
	/// </summary>
	bool SliderEnabled;
	/// <summary>
	/// True while a SliderFaster or SliderSlower step is pending, so Update queues no second step.
	/// </summary>
	bool Waiting = false;

	// Use this for initialization
	void Start () {
		thisLanguageManager = LanguageManager.Instance;

		GUIOn = true;
		SunLight = GameObject.FindGameObjectWithTag("SunLight");
		DayTimeWater = GameObject.FindGameObjectsWithTag("WaterDay");
		NightTimeWater = GameObject.FindGameObjectsWithTag("WaterNight");
		WeatherText.text = thisLanguageManager.GetTextValue("MobileGUI.Day");
		CameraText.text = thisLanguageManager.GetTextValue("MobileGUI.Outside");
		CarsText.text = thisLanguageManager.GetTextValue("MobileGUI.Cars");
		EngineText.text = thisLanguageManager.GetTextValue("MobileGUI.Engine");
		MenuText.text = thisLanguageManager.GetTextValue("MobileGUI.Menu");
		LightsText.text = thisLanguageManager.GetTextValue("MobileGUI.Lights");
		// A scene that starts in the subway begins at camera index 0, which ChangeCamera shows as
		// the inside cab view.
		if (Train.Subway)
        {
			Train.TrainCameraIndex = 0;
			ChangeCamera();
        }

		// Collects every Image under the slider, including the handle; Update tints all of them
		// except the one named "Handle".
		images = SpeedSlider.gameObject.GetComponentsInChildren<Image>();
		SliderEnabled = true;
		// Only the exact string "False" turns on button mode. A missing key returns an empty
		// string, which leaves the slider on.
		if (PlayerPrefs.GetString("Slider") != null)
		{
			if (PlayerPrefs.GetString("Slider") == "False")
			{
				SliderEnabled = false;
			}
			else
			{
				SliderEnabled = true;
			}
		}

	}

	void Awake()
	{
		// Awake runs before Start and Update, so the tint array exists before the first frame uses
		// it.
		Colors = new Color32[3];
		Colors[0] = new Color32(130, 167, 208, 255);
		Colors[1] = new Color32(157, 208, 130, 255);
		Colors[2] = new Color32(208, 130, 130, 255);
	}

	/// <summary>
	/// Counts itself in GUIOffCount while it waits five seconds. It then hides the GUI only if no
	/// click or mouse movement set IngoreGUIOff during the wait. The flag is cleared at the start
	/// of each run.
	/// </summary>
	public IEnumerator TurnGUIOff()
	{
		if (GUIOn == true)
		{
			IngoreGUIOff = false;
			GUIOffCount = GUIOffCount + 1;
			yield return new WaitForSeconds(5f);
			if (IngoreGUIOff == false)
			{
				GUIOn = false;
			}
			GUIOffCount = GUIOffCount - 1;
		}
	}

	// Update is called once per frame
	void Update () {

		if (SliderEnabled == true)
		{
			SpeedSlider.gameObject.SetActive(true);
			ButtonSpeed.gameObject.SetActive(false);
		}
		else
		{
			ButtonSpeed.gameObject.SetActive(true);
			SpeedSlider.gameObject.SetActive(false);
		}


		// Keeps one hide timer at a time. Once GUIOn is false, no timer starts until mouse input
		// turns it back on.
		if (GUIOn == true && GUIOffCount < 1)
		{
			StartCoroutine(TurnGUIOff());
		}

		// The range is symmetric around the selected engine's top speed, so a top speed of 40
		// gives -40 to 40.
		SpeedSlider.minValue = Train.TrainInformation.TrainInformation[Train.SelectedEngine].CurvyTopSpeed * -1;
		SpeedSlider.maxValue = Train.TrainInformation.TrainInformation[Train.SelectedEngine].CurvyTopSpeed;
		// Dead zone: values in (0, 2] or [-2, 0) snap to 0. For example 1.5 becomes 0, while 2.5
		// stays.
		if (SpeedSlider.value <= 2 && SpeedSlider.value > 0)
		{
			SpeedSlider.value = 0;
		}

		if (SpeedSlider.value >= -2 && SpeedSlider.value < 0)
		{
			SpeedSlider.value = 0;
		}

		foreach (Image image in images)
		{
			if (image.name != "Handle")
			{
				if (SpeedSlider.value == 0)
				{
					image.color = Colors[0];
				}

				if (SpeedSlider.value > 0)
				{
					image.color = Colors[1];
				}

				if (SpeedSlider.value < 0)
				{
					image.color = Colors[2];
				}
			}
		}

		// The slider moves the train only while it is visible. Each frame compares the actual
		// speed with the slider and queues one step toward it.
		if (SpeedSlider.gameObject.activeInHierarchy)
		{
			if (Train.SplineCurvy.Speed < SpeedSlider.value)
			{
				if (Waiting == false)
				{
					StartCoroutine(SliderFaster());
				}
			}
			else if (Train.SplineCurvy.Speed > SpeedSlider.value)
			{
				if (Waiting == false)
				{
					StartCoroutine(SliderSlower());
				}
			}
		}

		// A train within 10 units of the start or the exit changes subway state. Going forward,
		// the start enters the subway at view 0 and the exit leaves it at view 5. In reverse the
		// two points swap roles.
		if (Train.SubwayStart != null)
		{
			float startDistance = Vector3.Distance(Train.transform.position, Train.SubwayStart.position);
			float exitDistance = Vector3.Distance(Train.transform.position, Train.SubwayExit.position);
			if (Train.SplineCurvy.Speed >= 0)
			{
				if (startDistance <= 10)
				{
					Train.Subway = true;
					Train.TrainCameraIndex = 0;
					ChangeCamera();
				}
				else if (exitDistance <= 10)
				{
					Train.Subway = false;
					Train.TrainCameraIndex = 5;
					ChangeCamera();
				}
			}
			else
			{
				if (exitDistance <= 10)
				{
					Train.Subway = true;
					Train.TrainCameraIndex = 0;
					ChangeCamera();
				}
				else if (startDistance <= 10)
				{
					Train.Subway = false;
					Train.TrainCameraIndex = 5;
					ChangeCamera();
				}
			}
		}
		else
		{
			// In the subway, views other than 0, 4 and 5 are skipped by stepping forward, with 1
			// allowed only for cars 31 and 32. The index wraps from above 5 back to 0, so 2 steps
			// through 3 to 4.
			if (Train.TrainCameraIndex != 4 && Train.TrainCameraIndex != 0 && Train.TrainCameraIndex != 5 && !(Train.TrainCameraIndex == 1 && (Train.CarIndex == 31 || Train.CarIndex == 32)))
			{
				if (Train.Subway == true)
				{
					do
					{
						Train.TrainCameraIndex++;
						if (Train.TrainCameraIndex > 5)
						{
							Train.TrainCameraIndex = 0;
						}
					} while (Train.TrainCameraIndex != 4 && Train.TrainCameraIndex != 0 && Train.TrainCameraIndex != 5 && !(Train.TrainCameraIndex == 1 && (Train.CarIndex == 31 || Train.CarIndex == 32)));
				}
			}
		}

		// A click, or mouse movement above 0.1 on either axis, shows the GUI and cancels any
		// pending hide.
		if (Input.GetMouseButtonDown(0))
		{
			IngoreGUIOff = true;
			GUIOn = true;
		}
		else if (Mathf.Abs(Input.GetAxis("Mouse X")) > 0.1f)
		{
			IngoreGUIOff = true;
			GUIOn = true;
		}
		else if (Mathf.Abs(Input.GetAxis("Mouse Y")) > 0.1f)
		{
			IngoreGUIOff = true;
			GUIOn = true;
		}

		if (GUIOn == true)
		{
			MyCanvas.gameObject.SetActive(true);
		}
		else
		{
			MyCanvas.gameObject.SetActive(false);
		}
		// Keeps the rain object with the main camera, 3 units back along x.
		Rain.transform.position = new Vector3(Camera.main.transform.position.x - 3, Camera.main.transform.position.y, Camera.main.transform.position.z);

		// The n key switches only between the day and night skyboxes; on the rain skybox it does
		// nothing.
		if (Input.GetKeyDown("n") == true)
		{
			if (RenderSettings.skybox == dayMaterial)
			{
				Night();
			}
			else if (RenderSettings.skybox == nightMaterial)
			{
				Day();
			}

		}

		if (Train.Subway == true)
        {
			WeatherButton.SetActive(false);
			CarsButton.SetActive(false);
        }
        else
        {
			WeatherButton.SetActive(true);
			CarsButton.SetActive(true);
		}
	

		// Runs after the slider logic, so values set here by the a and d keys are read on the next
		// frame.
		CaptureKeyboard();
	}

	/// <summary>
	/// Waits, then makes one GoFaster step. The delay is the ratio of current speed to slider
	/// value, limited to 0.2–0.6 s. Speed 10 toward 40 waits 0.25 s, speed 30 toward 40 gives 0.75,
	/// which becomes 0.6. A slider value of 0 gives an infinite ratio, which the first clamp also
	/// turns into 0.6.
	/// </summary>
	private IEnumerator SliderFaster()
	{
		Waiting = true;
		float cycle = Train.SplineCurvy.Speed / SpeedSlider.value;
		if (cycle > 0.6f || cycle < -0.6f)
		{
			cycle = 0.6f;
		}
		if (cycle < 0.2f)
		{
			cycle = 0.2f;
		}
		yield return new WaitForSeconds(cycle);
		Train.GoFaster();
		// Clearing the flag lets Update queue the next step on a later frame.
		Waiting = false;
	}

	/// <summary>
	/// Same timing as SliderFaster, but makes one GoSlower step.
	/// </summary>
	private IEnumerator SliderSlower()
	{
		Waiting = true;
		float cycle = Train.SplineCurvy.Speed / SpeedSlider.value;
		if (cycle > 0.6f || cycle < -0.6f)
		{
			cycle = 0.6f;
		}
		if (cycle < 0.2f)
		{
			cycle = 0.2f;
		}
		yield return new WaitForSeconds(cycle);
		Train.GoSlower();
		Waiting = false;
	}


	public void BackToMenu()
	{
		Train.BackToMenu();
    }



	public void PlayHorn()
	{
		Train.PlayHorn();
	}

	public void PlayBell()
	{
		Train.PlayBell();
    }

	/// <summary>
	/// In the subway, cabs and the station and front cameras are hidden before the swap. The
	/// "Subway" level uses its own engine change, and both paths restart at view 0. Outside the
	/// subway the swap ends on view index 5.
	/// </summary>
	public void ChangeEngine()
	{
		if (Train.Subway == true)
		{
			Train.HideCabs();
			Train.StationCamera1.gameObject.SetActive(false);
			Train.FrontCamera.gameObject.SetActive(false);
			if (Application.loadedLevelName == "Subway")
            {
				Train.ChangeEnginesSubway();
				Train.TrainCameraIndex = 0;
				ChangeCamera();
			}
            else
            {
				Train.ChangeEngines();
				Train.TrainCameraIndex = 0;
				ChangeCamera();
			}
		}
		else
		{
			Train.ChangeEngines();
			Train.TrainCameraIndex = 5;
			ChangeCamera();
		}
		// At night, flips each TrainLight-tagged light after the engine swap.
		if (RenderSettings.skybox == nightMaterial)
		{
			ToggleLights();
		}
	}

	/// <summary>
	/// Starts the train's own slow-down or speed-up coroutine toward zero depending on direction,
	/// on the train in place of any still running, and records the slider value so StartTrain
	/// knows the speed to resume.
	/// </summary>
	public void StopTrain()
	{
		if (BreakesAdjusted)
			return;
		// Truncates toward zero, so a slider at 12.7 is saved as 12.
		StopSpeed = (int)SpeedSlider.value;
		BreakesAdjusted = true;
		// Stops the train's own coroutines so an earlier speed change does not run alongside the
		// new one.
		Train.StopAllCoroutines();
		// A train already at exactly 0 starts no coroutine.
		if (Train.SplineCurvy.Speed > 0.00f)
		{
			Train.StartCoroutine(Train.SlowerWait());
		}
		else if (Train.SplineCurvy.Speed < 0.00f)
		{
			Train.StartCoroutine(Train.FasterWait());
		}
		BreakesAdjusted = false;
	}

	/// <summary>
	/// Steps back to the speed saved by StopTrain; a saved 0 does nothing.
	/// </summary>
	public void StartTrain()
	{
		if (BreakesAdjusted)
			return;
		BreakesAdjusted = true;

		// The saved sign picks the direction: positive speeds up to StopSpeed, negative slows down
		// to it.
		if (StopSpeed > 0)
		{
			Train.StartCoroutine(Train.FasterWait(StopSpeed));
		}
		else if (StopSpeed < 0)
		{
			Train.StartCoroutine(Train.SlowerWait(StopSpeed));
		}
		BreakesAdjusted = false;
	}


	/// <summary>
	/// In slider mode, braking saves the slider, sets it to 0 and plays the brake sound, and Update
	/// then steps the speed down. Pressing again while stopped puts the saved value back. In button
	/// mode the train's own StopTrain or StartTrain is called instead.
	/// </summary>
	public void Breaks()
	{
		if (SpeedSlider.gameObject.activeInHierarchy)
		{
			if (Train.SplineCurvy.Speed != 0)
			{
				StopSpeed = (int)SpeedSlider.value;
				SpeedSlider.value = 0;

				GetComponent<AudioSource>().PlayOneShot(SubwayBreak, 1f);//play the sound
			}
			else
			{
				SpeedSlider.value = StopSpeed;
			}
		}
		else
		{
			if (Train.SplineCurvy.Speed != 0)
			{
				Train.StopTrain();
			}
			else
			{
				Train.StartTrain();
			}
		}
	}

	public void ChangeCars()
	{
		Train.ChangeCars();
	}

	/// <summary>
	/// Train.TrainCameraIndex names the view to show now. Each branch shows that view and moves the
	/// index to the next one, so repeated calls cycle 0 through 5 and back to 0. Callers set the
	/// index first to pick a view.
	/// </summary>
	public void ChangeCamera()
	{

		if (Train.TrainCameraIndex != 4 && Train.TrainCameraIndex != 0 && Train.TrainCameraIndex != 5 && !(Train.TrainCameraIndex == 1 && (Train.CarIndex == 31 || Train.CarIndex == 32)))
			{
				if (Train.Subway == true)
				{
					do
					{
						Train.TrainCameraIndex++;
						if (Train.TrainCameraIndex > 5)
						{
							Train.TrainCameraIndex = 0;
						}
					} while (Train.TrainCameraIndex != 4 && Train.TrainCameraIndex != 0 && Train.TrainCameraIndex != 5 && !(Train.TrainCameraIndex == 1 && (Train.CarIndex == 31 || Train.CarIndex == 32)));
				}
			}
		// In KidsScene, views 0 and 2 are skipped by moving to 1 or 3.
		if (Train.TrainCameraIndex == 0 || Train.TrainCameraIndex == 2)
        {
			if (Application.loadedLevelName == "KidsScene")
			{
				Train.TrainCameraIndex = Train.TrainCameraIndex + 1;
			}
		}

		if (Train.TrainCameraIndex == 0)
		{
			CameraText.text = thisLanguageManager.GetTextValue("MobileGUI.Inside");
			Train.ToggleInsiteCabView(true);
			Train.TrainCameraIndex = Train.TrainCameraIndex + 1;
		}
		else if (Train.TrainCameraIndex == 1)
		{
			// Cars on this list get the coach view. Any other car falls through to the rear view.
			if (Train.CarIndex == 0 || Train.CarIndex == 3 || Train.CarIndex == 4 || Train.CarIndex == 6 || Train.CarIndex == 4 || Train.CarIndex == 7 || Train.CarIndex == 18 || Train.CarIndex == 5 || Train.CarIndex == 22 ||
				Train.CarIndex == 23 || Train.CarIndex == 29 || Train.CarIndex == 31 || Train.CarIndex == 32)
			{
				CameraText.text = thisLanguageManager.GetTextValue("MobileGUI.CoachView");
				if (Train.CarIndex == 0 || Train.CarIndex == 3 || Train.CarIndex == 4 || Train.CarIndex == 6 || Train.CarIndex == 22 || Train.CarIndex == 23 || Train.CarIndex == 29)
				{
					Train.ToggleCoachCabView(false);
				}
				else if (Train.CarIndex == 4 || Train.CarIndex == 7 || Train.CarIndex == 18 || Train.CarIndex == 5 || Train.CarIndex == 23 || Train.CarIndex == 29 || Train.CarIndex == 31 || Train.CarIndex == 32)
				{
					Train.ToggleCoachCabView(true);
				}
				Train.TrainCameraIndex = Train.TrainCameraIndex + 1;
			}
			else
			{
				// Moves the index twice, 1 to 2 and then 3, so the next call shows the ground
				// view.
				Train.TrainCameraIndex++;
				CameraText.text = thisLanguageManager.GetTextValue("MobileGUI.Rear");
				Train.ToggleRearView();
				Train.TrainCameraIndex = Train.TrainCameraIndex + 1;
			}
		}
		else if (Train.TrainCameraIndex == 2)
		{
			CameraText.text = thisLanguageManager.GetTextValue("MobileGUI.Rear");
			Train.ToggleRearView();
			Train.TrainCameraIndex = Train.TrainCameraIndex + 1;
		}
		else if (Train.TrainCameraIndex == 3)
		{
			CameraText.text = thisLanguageManager.GetTextValue("MobileGUI.Ground");
			Train.ToggleGroundView();
			Train.TrainCameraIndex = Train.TrainCameraIndex + 1;
		}
		else if (Train.TrainCameraIndex == 4)
		{
			CameraText.text = thisLanguageManager.GetTextValue("MobileGUI.FrontCamera");
			Train.FrontCameraView();
			Train.TrainCameraIndex = Train.TrainCameraIndex + 1;
		}
		else if (Train.TrainCameraIndex == 5)
		{
			// View 5 shows the station camera in the subway and the outside view elsewhere; both
			// reset the index to 0.
			if (Train.Subway == true)
			{
				Train.HideCabs();
				CameraText.text = thisLanguageManager.GetTextValue("MobileGUI.StationCamera");
				Train.StationCamera1.gameObject.SetActive(true);
				Train.TrainCameraIndex = 0;
			}
			else
			{
				CameraText.text = thisLanguageManager.GetTextValue("MobileGUI.Outside");
				Train.ToggleInsiteCabView(false);
				Train.TrainCameraIndex = 0;
			}
		}
	}
	/// <summary>
	/// Works only outside the subway. The skybox and label together move through clear day, rainy
	/// day, clear night, rainy night, and back to clear day. From clear day, Day() swaps to the
	/// rain skybox, and RainOn sets the label to Rain.
	/// </summary>
	public void ToggleWeather()
	{
		if (Train.Subway == false)
		{
			if (RenderSettings.skybox == dayMaterial && WeatherText.text == thisLanguageManager.GetTextValue("MobileGUI.Day"))
			{
				Debug.Log("RainOn 1");
				Day();
				RainOn();
			}
			else if (WeatherText.text == thisLanguageManager.GetTextValue("MobileGUI.Rain") && RenderSettings.skybox != nightMaterial)
			{
				Debug.Log("RainOff 1");
				Night();
				RainOff();
			}
			else if (RenderSettings.skybox == nightMaterial && WeatherText.text != thisLanguageManager.GetTextValue("MobileGUI.Rain"))
			{
				Debug.Log("RainOn 2");
				Night();
				RainOn();
			}
			else
			{
				Debug.Log("RainOff 2");
				Day();
				RainOff();
			}
		}
	}

	/// <summary>
	/// Sets the label to Rain even at night, which is how ToggleWeather tells rainy night from
	/// clear night.
	/// </summary>
	void RainOn()
	{
		Rain.gameObject.SetActive(true);
		if (thisLanguageManager != null)
		{
			WeatherText.text = thisLanguageManager.GetTextValue("MobileGUI.Rain");
		}
		PlayerPrefs.SetString("Rain", "True");
	}

	void RainOff()
	{
		Rain.gameObject.SetActive(false);
		PlayerPrefs.SetString("Rain", "False");

	}

	public void SpotLightsOn()
	{
		foreach (Light light in SpotLights)
		{
			if (light != null)
			{
				light.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Night shortens the fog end distance to 100, turns off the sun and turns on spotlights, night
	/// water and every TrainLight-tagged light. It saves "Night" as True.
	/// </summary>
	void Night()
	{
		RenderSettings.skybox = nightMaterial;
		RenderSettings.fogColor = FogNightColor;
		RenderSettings.fogEndDistance = 100f;
		if (SunLight != null)
		{
			SunLight.SetActive(false);
		}
		SpotLightsOn();

		foreach (GameObject Water in NightTimeWater)
		{
			Water.GetComponent<Renderer>().enabled = true;
		}
		foreach (GameObject Water in DayTimeWater)
		{
			Water.GetComponent<Renderer>().enabled = false;
		}

		if (thisLanguageManager != null)
		{
			WeatherText.text = thisLanguageManager.GetTextValue("MobileGUI.Night");
		}
		PlayerPrefs.SetString("Night", "True");
		GameObject[] lights = GameObject.FindGameObjectsWithTag("TrainLight");
		foreach (GameObject lit in lights)
		{
			lit.GetComponent<Light>().enabled = true;
		}

	}


	/// <summary>
	/// From the clear day skybox (ToggleWeather's step to rain) the rain skybox with close day fog
	/// is chosen; from any other the clear day skybox without fog is used.
	/// </summary>
	void Day()
	{
		if (RenderSettings.skybox == dayMaterial)
		{
			RenderSettings.skybox = rainMaterial;
			RenderSettings.fog = true;
			RenderSettings.fogColor = FogDayColor;
			RenderSettings.fogEndDistance = 300f;
		}
		else
		{
			RenderSettings.skybox = dayMaterial;
			RenderSettings.fog = false;
		}



		// The rest runs for both day skyboxes: sun on, spotlights off, day water shown and train
		// lights off.
		if (SunLight != null)
		{
			SunLight.SetActive(true);
		}
		foreach (Light light in SpotLights)
		{
			if (light != null)
			{
				light.gameObject.SetActive(false);
			}
		}
		foreach (GameObject Water in NightTimeWater)
		{
			Water.GetComponent<Renderer>().enabled = false;
		}
		foreach (GameObject Water in DayTimeWater)
		{
			Water.GetComponent<Renderer>().enabled = true;
		}
		PlayerPrefs.SetString("Night", "False");

		if (thisLanguageManager != null)
		{
			WeatherText.text = thisLanguageManager.GetTextValue("MobileGUI.Day");
		}

		GameObject[] lights = GameObject.FindGameObjectsWithTag("TrainLight");
		foreach (GameObject lit in lights)
		{
			lit.GetComponent<Light>().enabled = false;
		}
	}

	/// <summary>
	/// Flips each light's enabled state rather than setting it, so two calls restore the starting
	/// state.
	/// </summary>
	public void ToggleLights()
	{
		LightsText.text = thisLanguageManager.GetTextValue("MobileGUI.Lights");
		GameObject[] lights = GameObject.FindGameObjectsWithTag("TrainLight");
		foreach (GameObject lit in lights)
		{
			lit.GetComponent<Light>().enabled = !lit.GetComponent<Light>().enabled;
		}

	}

	/// <summary>
	/// Changes only the skybox; fog, water and lights stay as they were.
	/// </summary>
	public void Main()
	{
		RenderSettings.skybox = dayMaterial;
	}

	/// <summary>
	/// Space toggles stop and start through this class's own StopTrain and StartTrain. After that,
	/// an else-if chain handles at most one other key per frame.
	/// </summary>
	private void CaptureKeyboard()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{ //Android Back button is Escape....
			BackToMenu();
		}

		if (Input.GetKeyDown("space")) //Spacebar stops a moving train or starts a stopped one
		{
			if (Train.SplineCurvy.Speed != 0) //If it is moving
			{
				StopTrain();
			}
			else
			{
				StartTrain();
			}
		}
		else if (Input.GetKeyDown(KeyCode.Escape)) //Android Back button is Escape....
		{
			if (Train.SplineCurvy.Speed != 0) //If it is moving
			{
				StopTrain();
			}
			else
			{
				StartTrain();
			}
		}
		else if (Input.GetKeyDown("1") || Input.GetKeyDown("2"))
			{

			}
			else if (Input.GetKeyDown(KeyCode.M)) //Back to the menu
			{
				BackToMenu();
			}
			else if (Input.GetKeyDown("3"))
			{

			}
			else if (Input.GetKeyDown(KeyCode.LeftControl)) //Sound Horn
			{
				PlayHorn();
			}
			else if (Input.GetKeyDown(KeyCode.RightControl)) //Sound Horn
			{
				PlayHorn();
			}
			else if (Input.GetKeyDown("a")) //Train moves slower
			{
				// Two steps per press. The slider is then set to the resulting speed so that
				// Update does not pull the train back toward the old slider value.
				Train.GoSlower();
				Train.GoSlower();
				SpeedSlider.value = Train.SplineCurvy.Speed;
			}
			else if (Input.GetKeyDown("d")) //Train moves faster
			{
				Train.GoFaster();
				Train.GoFaster();
				SpeedSlider.value = Train.SplineCurvy.Speed;
			}
			else if (Input.GetKeyDown(KeyCode.UpArrow)) //Change Engines
			{
				// Up, Down, W and S all change the engine.
				ChangeEngine();
			}
			else if (Input.GetKeyDown("w")) //Change Engines
			{
				ChangeEngine();
			}
			else if (Input.GetKeyDown("s")) //Change Engines
			{
				ChangeEngine();
			}
			else if (Input.GetKeyDown(KeyCode.DownArrow)) //Change Engines
			{
				ChangeEngine();
			}
			else if (Input.GetKeyDown("b")) //Sound Bell
			{
				PlayBell();
			}
			else if (Input.GetKeyDown("c")) //Change Carriages
			{
				ChangeCars();
			}
	}


}
