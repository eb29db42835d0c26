/*
 * Detects a derailment when the train runs near its curve top speed and its angle to the first car
 * passes a per-level limit. It then turns the train and every car tagged Cars into physics bodies
 * with box colliders and a forward push. Update measures the angle each frame until Crashed is
 * set. OnGUI shows the translated crash message while Crashed holds and starts AfterCrash, which
 * plays the crash sounds, waits, removes the Rigidbodies, puts the walkers back on the spline at
 * speed 1 and clears Crashed.
 */
using UnityEngine;
using System.Collections;

public class CrashHandler : MonoBehaviour {

	public GUIStyle TextSkin;

	private bool CrashesEnabled = true;

	public SplineWalkerDistance SplineCurvy;

	public GameObject[] CarsWalker;   

	public GameObject Car0;

	public AudioClip AudioCrash;

	public AudioClip AudioCrash2;

	public TrainInfo TrainInformation;

	public TrainController Engine;

	private float LastRot;
	private bool Crashed;
	private bool DelayStarted;
	private LanguageManager thisLanguageManager;
	
	void Start () {
		thisLanguageManager = LanguageManager.Instance;

		// Crashes stay enabled unless the stored preference is exactly the string False.
		if (PlayerPrefs.GetString ("CrashesEnabled") != null && PlayerPrefs.GetString ("CrashesEnabled") == "False") {
			CrashesEnabled = false;
		}

		Engine = GameObject.FindGameObjectWithTag ("Player").GetComponent<TrainController> ();



	}
	
	// Update is called once per frame
	void Update () {

		if (!Crashed) {

			// Angle in degrees, from 0 to 180, between this object and Car0; Crash reads it right
			// after.
			LastRot = Quaternion.Angle (transform.rotation, Car0.transform.rotation);


			// Crash
			Crash ();
		
		}
	}

	void Crash() {

		// Crash check
		// - Car rotation
		// - top speed curvy 

		if (!CrashesEnabled)
			return;

		// Example: with a CurvyTopSpeed of 20, the angle is only checked at speeds of 18 or more.
		if (SplineCurvy.Speed < TrainInformation.TrainInformation[Engine.SelectedEngine].CurvyTopSpeed -2)
			return;

		Debug.Log ("Last Rot: " + LastRot);

		// Each level has its own angle tolerance: Subway allows only 0.6 degrees, and unlisted
		// levels allow 9.
		if(Application.loadedLevelName == "Metro") { 

			if (LastRot > -5 && LastRot < 5)
				return;

		} else if (Application.loadedLevelName == "MountainTrail") {
				
			if (LastRot > -5 && LastRot < 5)
				return;

		} else if (Application.loadedLevelName == "Subway") {

			if (LastRot > -0.6 && LastRot < 0.6)
				return;

		} else {

			if (LastRot > -9 && LastRot < 9)
				return;

		}
		

		// traverse hierarchy and add colliders all
		TraverseHierarchy (transform);

		// disable 
		SplineCurvy.enabled = false;

		SplineCurvy.Speed = 0;

		gameObject.AddComponent<Rigidbody>();
		rigidbody.AddForce(transform.forward * 400);

		// Crash only runs while Crashed is false, so each crash adds one to the shared count.
		if (!Crashed) {
			TrainController.Crashes= TrainController.Crashes+1;
		}
		Crashed = true;

		CarsWalker = GameObject.FindGameObjectsWithTag ("Cars");

		foreach (GameObject car in CarsWalker) {
					// colliders
			TraverseHierarchy(car.transform);

			car.AddComponent<Rigidbody>();
			car.rigidbody.AddForce(car.transform.forward * 400);

			car.GetComponent<SplineWalkerDistance>().enabled = false;
		}
	}

	
	IEnumerator AfterCrash()
	{


		if (!DelayStarted) {

			DelayStarted = true;

			audio.PlayOneShot(AudioCrash,0.9F);
			
			yield return new WaitForSeconds(0.5f);
			
			audio.PlayOneShot(AudioCrash2,0.9F);

			yield return new WaitForSeconds(0.5f);
			
			audio.PlayOneShot(AudioCrash,0.9F);

			yield return new WaitForSeconds(4f);

			Destroy (gameObject.rigidbody);

			SplineCurvy.enabled = true;
			SplineCurvy.Speed = 1;

			CarsWalker = GameObject.FindGameObjectsWithTag ("Cars");

			foreach (GameObject car in CarsWalker) {
				
				car.GetComponent<SplineWalkerDistance>().enabled = true;
				car.GetComponent<SplineWalkerDistance>().Speed = 1;

				Destroy(car.rigidbody);
			}

			Crashed = false;
			DelayStarted = false;
		}
	}





	void TraverseHierarchy(Transform parent)
	{
		// Only mesh objects that are not particle systems get a BoxCollider, once over all crashes.
		// Every descendant is visited.
		if(parent.gameObject.GetComponent<MeshRenderer>() != null && parent.gameObject.GetComponent<ParticleSystem>() == null && parent.gameObject.GetComponent<BoxCollider>() == null) {

			parent.gameObject.AddComponent<BoxCollider>();

		}

		foreach(Transform child in parent)
			TraverseHierarchy(child);
	}

	public void OnGUI() {

		if (Crashed) {

			// crashed
			int centerX = Screen.width/2;
			float centerY = Screen.height/2f;


			GUI.Label(new Rect(centerX - (180), centerY - 25, 300, 50), thisLanguageManager.GetTextValue("Crash.Message"), TextSkin);

			// This runs on every GUI call while crashed; DelayStarted lets only the first
			// coroutine do the recovery.
			StartCoroutine (AfterCrash ());

		}
		

	}

}
