/*
 * Spawns passengers at this transform while the engine reports a passenger stop, at random
 * intervals set by a coroutine. Start sets scene flags and begins the first wait, and WaitMethod
 * sets Spawn when the wait ends. Update then shows the door blockers, hides the doors and spawns
 * once the engine's SpawnPassenger check is true. SpawnPassenger clears Spawn and starts the next
 * wait.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PassengerSpawn : MonoBehaviour {
    public GameObject PassengerPrefab = null;
    public GameObject Passenger2Prefab = null;
    public GameObject Passenger3Prefab = null;
    public int PassengerSpawned = 0;
    public bool Spawn = false;
    public int minWait = 0;
    public int maxWait = 0;
    public int waitTime = 0;
	public TrainController Engine = null;
    public bool Subway = false;
    public bool MountainPass = false;
    public bool RollingHills = false;
    public bool City = false;
    public bool Airport = false;
    public bool Desert = false;
    public bool Port = false;

    public bool Front = false;
    public bool Rear = false;
    public bool DontSpawn = false;

	public GameObject[] DoorBlockers = null;
    public Transform[] Doors;
    public void Start() {
        DoorBlockers = GameObject.FindGameObjectsWithTag("DoorBlocker");
        Subway = false;
        // The Metro scene sets the Port flag and FarmLand shares RollingHills; these flags choose
        // the height offsets in SpawnPassenger.
        if(Application.loadedLevelName == "Subway") Subway = true;
        else if(Application.loadedLevelName == "MountainTrail") MountainPass = true;
        else if(Application.loadedLevelName == "Metro") Port = true;
        else if(Application.loadedLevelName == "RollingHills") RollingHills = true;
        else if(Application.loadedLevelName == "FarmLand") RollingHills = true;
        else if(Application.loadedLevelName == "City") City = true;
		else if(Application.loadedLevelName == "AirportRun") Airport = true;
        else if(Application.loadedLevelName == "Desert") Desert = true;

        PassengerSpawned = 0;
        // The first wait is drawn before minWait and maxWait become 1 and 5, so it uses the
        // serialized values; later waits use Random.Range(1, 5), which excludes the maximum and
        // gives 1 to 4 seconds.
        NewWaitTime();
        minWait = 1;
        maxWait = 5;
        SetSpawn();
    }
    public void Update() {
        if(Front && Engine.GetTenderActive()) return;
        if(Rear) {
            if(Engine.CarIndex == 28 || Engine.CarIndex == 27) return;
        }
        // Spawn stays true until the engine allows spawning, so a wait that ends between stops
        // spawns at the next stop; with DontSpawn set, only the blockers and doors change.
        if(Spawn) {
            if(Engine.SpawnPassenger()) {
                ShowDoorBlockers();
                if(!DontSpawn) SpawnPassenger();
            }
            else HideDoorBlockers();
        }
        // Doors are restored whenever the engine stops allowing spawns, whether or not a spawn is
        // pending.
        if(!Engine.SpawnPassenger()) HideDoorBlockers();
    }
    public void HideDoorBlockers() {
        // Both blocker methods query the tag again on each call, so blockers created since Start
        // are included.
        DoorBlockers = GameObject.FindGameObjectsWithTag("DoorBlocker");
        for(int i = 0, l = DoorBlockers.Length; i < l; ++i)
            if(DoorBlockers[i] != null)
                DoorBlockers[i].renderer.enabled = false;
        foreach(Transform d in Doors) {
            d.gameObject.SetActive(true);
        }
    }
    public void ShowDoorBlockers() {
        DoorBlockers = GameObject.FindGameObjectsWithTag("DoorBlocker");
        for(int i = 0, l = DoorBlockers.Length; i < l; ++i)
            DoorBlockers[i].renderer.enabled = true;
        foreach(Transform d in Doors) {
            d.gameObject.SetActive(false);
        }
    }
    public void SpawnPassenger() {
        Vector3 pos = this.transform.position;

        // Spawn height is lowered per scene, for example by 0.69 in total for the Subway scene
        // (0.54 + 0.15).
        if(Subway) {
            pos.y -= 0.54f;
            pos.y -= 0.15f;
        }
        else if(Engine.Subway) pos.y -= 0.54f;
        else if(MountainPass)pos.y -= 1;
        else if(City) pos.y -= 1.3f;
        else if(Airport)pos.y -= 1;
        else if(RollingHills)pos.y -= 0.9f;
        else if(Desert)pos.y -= 1.3f;
        else if(Port)pos.y -= 1.3f;

        // Random.Range with ints excludes 4, so the values 1, 2 and 3 each pick one of the three
        // prefabs.
        int selectPassenger = Random.Range(1, 4);
        GameObject newPassenger = null;
        if(selectPassenger == 1) newPassenger = Instantiate(Passenger2Prefab, pos, this.transform.rotation) as GameObject;
        else if(selectPassenger == 2) newPassenger = Instantiate(PassengerPrefab, pos, this.transform.rotation) as GameObject;
        else newPassenger = Instantiate(Passenger3Prefab, pos, this.transform.rotation) as GameObject;

        if(Engine.SelectedEngine == 47)
            newPassenger.transform.localScale = new Vector3(0.66f, 0.66f, 0.66f);

        newPassenger.rigidbody.velocity = this.transform.TransformDirection(Vector3.forward * 0.8f);
        PassengerSpawned += 1;
		// The bonus point comes once this spawner has produced eleven passengers, and only while
		// the static GotPassengerScore flag is still false.
		if(PassengerSpawned > 10 && !TrainController.GotPassengerScore) {
			TrainController.Score += 1;
			TrainController.GotPassengerScore = true;
		}
        NewWaitTime();
        Spawn = false;
        SetSpawn();
    }
    public IEnumerator WaitMethod() {
        yield return new WaitForSeconds(waitTime);
        Spawn = true;
    }
    public void SetSpawn() {
        StartCoroutine(WaitMethod());
    }
    public void NewWaitTime() {
        waitTime = Random.Range(minWait, maxWait);
    }
}
