/*
 * Manages the spline walkers under this object relative to the Player-tagged train, and drives a
 * track-switch button. Start hides the button outside six named scenes and collects the walkers,
 * including inactive ones. Each frame, Update sets every walker's clamping, spline and tags and
 * shows or hides the button. ToggleTrack flips every walker with a spline between the UpperTrack
 * and MainTrack tags and swaps the button sprite to match.
 */
using UnityEngine;

public class ConnectionController : MonoBehaviour {

    public SplineWalkerDistance[] Walkers;
    public SplineWalkerDistance Train;

    public Sprite TrackStraight;
    public Sprite TrackCurved;

    public UnityEngine.UI.Image ToggleTrackButton;

    int mDirection;
    int mPreferredTrack = 0;


    void Start()
    {
        if (Application.loadedLevelName != "FarmLand" && Application.loadedLevelName != "KidsScene" && Application.loadedLevelName != "AirportRun"
            && Application.loadedLevelName != "Desert" && Application.loadedLevelName != "MountainTrail" && Application.loadedLevelName != "Metro")
        {
            ToggleTrackButton.gameObject.SetActive(false);
        }

        // Negating the x scale mirrors the button. The two-argument constructor sets z to 0.
        if (Application.loadedLevelName == "KidsScene" || Application.loadedLevelName == "Metro")
            ToggleTrackButton.transform.localScale = new Vector3(ToggleTrackButton.transform.localScale.x * -1, ToggleTrackButton.transform.localScale.y);
        Walkers = GetComponentsInChildren<SplineWalkerDistance>(true);
        Train = GameObject.FindGameObjectWithTag("Player").GetComponent<SplineWalkerDistance>();
    }

    void Update()
    {
        foreach (SplineWalkerDistance w in Walkers)
        {
            if (w && w.Spline)
            {
                // A walker on a closed spline loops, while one on an open spline clamps at the
                // ends.
                w.Clamping = (w.Spline.Closed ? CurvyClamping.Loop : CurvyClamping.Clamp);
            }

			// A walker more than 130 units from the train is moved onto the train's spline if its
			// current spline has a different name.
			if(Vector3.Distance(w.transform.position,Train.transform.position) > 130){
				if( w.Spline != null && w.Spline.name != Train.Spline.name )
            		w.Spline = Train.Spline;
			}


            // Moving backwards clears the tags and hides the button. On the next frame with
            // non-negative speed, the tags are empty, so they reset to MainTrack and the button
            // reappears in the listed scenes.
            if (w.Speed < 0)
            {
                w.AdditionalTags = string.Empty;
                ToggleTrackButton.sprite = TrackStraight;
                ToggleTrackButton.gameObject.SetActive(false);
            }
            else
            {
                if (w.AdditionalTags == string.Empty)
                {
                    w.AdditionalTags = "MainTrack";
                    ToggleTrackButton.sprite = TrackStraight;
                    if (Application.loadedLevelName == "FarmLand" || Application.loadedLevelName == "AirportRun" || Application.loadedLevelName == "Metro"
                        || Application.loadedLevelName == "Desert" || Application.loadedLevelName == "MountainTrail" || Application.loadedLevelName == "KidsScene")
                        ToggleTrackButton.gameObject.SetActive(true);
                }
            }
        }
    }


    public void ToggleTrack()
    {
        foreach (SplineWalkerDistance w in Walkers)
        {
            if (w.Spline != null)
            {
                w.Forward = mDirection == 0;
                // Any tag other than UpperTrack, including an empty one, switches to UpperTrack.
                if (w.AdditionalTags == "UpperTrack")
                {
                    w.AdditionalTags = "MainTrack";
                    ToggleTrackButton.sprite = TrackStraight;
                }
                else
                {
                    w.AdditionalTags = "UpperTrack";
                    ToggleTrackButton.sprite = TrackCurved;
                }

                // MinTagMatches is 2 on the spline named MainTrack and 1 on every other spline.
                if (w.Spline.name == "MainTrack")
                    w.MinTagMatches = 2;
                else
                    w.MinTagMatches = 1;
            }
        }
    }

}
