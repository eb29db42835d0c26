/*
 * Runs a crane that swings between angle 0 and rotMaxCrane, reversing each time RotateCrane is
 * called, and moves crates between the outer end of that swing and craneContainer. In load mode it
 * picks up a crate at the outer end and drops it at 0, where BindCrate fixes it to the container.
 * In unload mode it takes the nearest trainCargo crate at 0 and releases it at the outer end.
 * CrateCount switches the mode at CrateCountMax and at zero, and each completed drop adds one to
 * TrainController.Score.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RailwayCrane : MonoBehaviour {
	public bool Load = true;
    public bool craneRotateOut = false;
    public bool craneAction = false;

    /// <summary>
    /// Angle swung so far, built up from the per-frame rotation; the pick-up and drop checks
    /// compare it with 0 and rotMaxCrane.
    /// </summary>
    public float rot = 0;
    public float rotMaxCrane;
    public float rotSpeedCrane;

    public GameObject crane, cargo, cargoPrefab, craneHook, craneContainer;
    public int CrateCount = 0;
    public int CrateCountMax = 3;
    /// <summary>
    /// Set when the mode flips and cleared once the crane next swings out, so the crane does not
    /// act again at the end where it stopped. For example, after the third crate drops at 0,
    /// unloading waits for a swing out and back before grabbing a crate there.
    /// </summary>
    public bool Pause = false;

    public TrainController Engine = null;

    public GameObject ToggleTrackButton;
    public GameObject CraneButton;
    private LanguageManager thisLanguageManager = null;
    void Start() {
        thisLanguageManager = LanguageManager.Instance;
    }
    void Update() {
		if(Load && CrateCount >= CrateCountMax) {
            Load = false;
            Pause = true;
        }
        if(!Load && CrateCount <= 0) {
            Load = true;
            Pause = true;
        }
        if((rot <= 0 || rot >= rotMaxCrane)) {
            if(Load && !Pause) {
                if(!cargo && rot >= rotMaxCrane) {
                    // A new crate is created while fewer than CrateCountMax trainCargo objects
                    // exist; otherwise the nearest crate that is not kinematic is reused.
                    if(GameObject.FindGameObjectsWithTag("trainCargo").Length < CrateCountMax)
                        cargo = (GameObject)Instantiate(cargoPrefab);
                    else
                        cargo = GetClosestCargo(GameObject.FindGameObjectsWithTag("trainCargo")).gameObject;
                    cargo.transform.position = craneHook.transform.position;
                    cargo.transform.parent = craneHook.transform;
                    cargo.rigidbody.useGravity = false;
                    cargo.rigidbody.isKinematic = true;
                    craneAction = false;
                }
                else if(rot <= 0 && cargo != null) {
                    // The isKinematic check stops the drop from counting again during the 0.2
                    // seconds before BindCrate clears cargo.
                    if(cargo.rigidbody.isKinematic) {
                        craneHook.transform.DetachChildren();
                        cargo.rigidbody.useGravity = true;
                        cargo.rigidbody.isKinematic = false;
                        StartCoroutine(BindCrate());
                        CrateCount++;
						TrainController.Score++;
                    }
                }
            }
            if(!Load && !Pause) {
                if(!cargo && rot <= 0) {
                    cargo = GetClosestCargo(GameObject.FindGameObjectsWithTag("trainCargo")).gameObject;
                    cargo.transform.position = craneHook.transform.position;
                    cargo.transform.parent = craneHook.transform;
                    cargo.rigidbody.useGravity = false;
                    cargo.rigidbody.isKinematic = true;
                    craneAction = false;
                }
                else if(rot >= rotMaxCrane && cargo != null) {
                    
                    if(cargo.rigidbody.isKinematic) {
                        craneHook.transform.DetachChildren();
                        cargo.rigidbody.useGravity = true;
                        cargo.rigidbody.isKinematic = false;
                        // Unloaded crates are left to physics and cargo is cleared at once, since
                        // no BindCrate follows.
                        cargo = null;
                        CrateCount--;
						TrainController.Score++;
                    }
                    
                }
            }
        }
        // The speed is per second, so with rotSpeedCrane 30 and a 0.02 second frame the crane
        // turns 0.6 degrees; rot can pass a limit by one step, and the >= and <= checks above
        // still match it.
        if(craneRotateOut && rot < rotMaxCrane) {
            crane.transform.Rotate(Vector3.forward * rotSpeedCrane * Time.deltaTime);
            rot = rot + rotSpeedCrane * Time.deltaTime;
            Pause = false;
        }
        else if(!craneRotateOut && rot > 0) {
            crane.transform.Rotate(-(Vector3.forward * rotSpeedCrane * Time.deltaTime));
            rot = rot - rotSpeedCrane * Time.deltaTime;
        }
    }
    /// <summary>
    /// After 0.2 seconds of falling, the dropped crate is parented to craneContainer and frozen,
    /// and clearing cargo lets the crane take the next one.
    /// </summary>
    IEnumerator BindCrate() {
        yield return new WaitForSeconds(0.2f);
        if(cargo != null) {
            cargo.transform.parent = craneContainer.transform;
            cargo.rigidbody.useGravity = false;
            cargo.rigidbody.isKinematic = true;
            cargo = null;
        }
    }
    /// <summary>
    /// The parameter hides the cargo field. In load mode, crates that are already kinematic (held
    /// or bound) are skipped; if none qualify, the first element is returned.
    /// </summary>
    Transform GetClosestCargo(GameObject[] cargo) {
        Transform tMin = null;
        float minDist = Mathf.Infinity;
        Vector3 currentPos = craneHook.transform.position;
        foreach(GameObject t in cargo) {
			if(Load && t.rigidbody.isKinematic) continue;
            float dist = Vector3.Distance(t.transform.position, currentPos);
            if(dist < minDist) {
                tMin = t.transform;
                minDist = dist;
            }
        }
        if(tMin == null) tMin = cargo[0].transform;
        return tMin;
    }
    public void RotateCrane() {
        craneAction = true;
        craneRotateOut = !craneRotateOut;
    }
    void OnGUI() {
        // The crane button shows only when the engine is stopped with CarIndex 30; otherwise it is
        // hidden, and in the listed scenes the track toggle button is shown instead.
        if(Engine.GetSpeed() != 0 || Engine.CarIndex != 30) {
            CraneButton.SetActive(false);
            if(Application.loadedLevelName == "FarmLand" || Application.loadedLevelName == "AirportRun" || Application.loadedLevelName == "Metro" ||
                Application.loadedLevelName == "Desert" || Application.loadedLevelName == "MountainTrail" || Application.loadedLevelName == "KidsScene")
                ToggleTrackButton.SetActive(true);
        }
        else {
            ToggleTrackButton.SetActive(false);
            CraneButton.SetActive(true);
        }
    }
}
