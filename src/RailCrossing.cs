/*
 * Lowers the crossing arm and starts its sound when the player comes within Distance, and raises
 * the arm and stops the sound once the player moves beyond it.
 */
using UnityEngine;

public class RailCrossing : MonoBehaviour {
    public Transform Player;
    public bool State = false;
    public GameObject Arm;
    public double Distance = 50;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        float dist = Vector3.Distance(Player.position, this.transform.position);
        // State makes each animation start only on the frame the player crosses the threshold, not
        // on every frame.
        if(dist <= Distance && !State) {
            State = true;
            Arm.animation.Play("RailCrossingDown");
            if(audio != null)
                audio.Play ();
        }
        if(dist > Distance && State) {
            State = false;
            Arm.animation.Play("RailCrossingUp");
            if(audio != null)
                audio.Stop ();
        }
	}
}
