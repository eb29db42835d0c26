using UnityEngine;

[System.Serializable]
public class FramesPerSecond : MonoBehaviour {

    public float updateInterval = 0.5F;

    private float accum = 0; // FPS accumulated over the interval
    private int frames = 0; // Frames drawn over the interval
    private float timeleft; // Left time for current interval
	
	public void Start()
    {
		// Needs a GUIText on the same object. Disabling stops Update.
		if (!guiText)
        {
			print ("FramesPerSecond needs a GUIText component!");
			enabled = false;
			return;
		}

		timeleft = updateInterval;  
	}
	
	// Update is called once per frame
	public void Update () {

	    timeleft -= Time.deltaTime;
	    // Adds this frame's rate. Three 0.02 s frames at timeScale 1 add 50 each and average to
	    // 50.
	    accum += Time.timeScale/Time.deltaTime;
	    ++frames;
	
	    if( timeleft <= 0.0 )
	    {
	        float fps = accum/frames;
	        string format = System.String.Format("{0:F2}",fps);
	        guiText.text = format;

	        // Any overshoot past zero is dropped, and a new interval starts.
	        timeleft = updateInterval;
	        accum = 0.0F;
	        frames = 0;
	    }
	}
}
