using UnityEngine;
using UnityEngine.UI;

public class UICamera : MonoBehaviour {

    public Canvas MyCanvas;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        // Reassigned every frame so the canvas follows whichever camera is currently Camera.main.
        MyCanvas.worldCamera = Camera.main;



    }
}
