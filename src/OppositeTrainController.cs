/*
 * Halts the TrainController on the same object when it signals a passenger stop while moving, then
 * sets its speed to 10 after 60 seconds. The Stopped flag stays set until 5 seconds after that
 * restart, so no second halt or coroutine starts in the meantime.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class OppositeTrainController : MonoBehaviour {
	public TrainController OppositeTrain = null;
    public bool Stopped = false;

	// Use this for initialization
	void Start () {
		OppositeTrain = this.gameObject.GetComponent<TrainController>();
		Stopped = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(OppositeTrain.SpawnPassenger()) {
            if(!Stopped && !OppositeTrain.BreakesAdjusted && OppositeTrain.SplineCurvy.Speed > 0) {
				Debug.Log ("Break!");
                OppositeTrain.StopTrain ();
                Stopped = true;
                StartCoroutine(StartAgain());
            }
        }
	}
    public IEnumerator StartAgain() {
		Debug.Log ("Start!");
        yield return new WaitForSeconds(60);
        OppositeTrain.SplineCurvy.Speed = 10;
        yield return new WaitForSeconds(5);
        Stopped = false;
		Debug.Log ("End!");
    }
}
