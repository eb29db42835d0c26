using UnityEngine;

public class FlagOffset : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		// Applied once per object, in world units: 6.5 on x and 7 on z.
		transform.position = new Vector3 (transform.position.x + 6.5f, transform.position.y, transform.position.z + 7);
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
