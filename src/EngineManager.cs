/*
 * Flips the active state of every light in TrainLights when either Alt key is pressed; each light
 * toggles from its own current state, so mixed lights stay mixed.
 */
using UnityEngine;

public class EngineManager : MonoBehaviour {

	public Light[] TrainLights;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if( Input.GetKeyDown( KeyCode.LeftAlt ) ) {

			ToogleLights();

		}

		if( Input.GetKeyDown( KeyCode.RightAlt ) ) {
			
			ToogleLights();
			
		}

	}

	public void ToogleLights() {

		foreach(Light TrainLight in TrainLights) {
			TrainLight.gameObject.SetActive(!TrainLight.gameObject.activeInHierarchy);
		}
		

	}
	public void OnGUI() {

	}


}
