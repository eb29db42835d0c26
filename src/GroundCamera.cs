using UnityEngine;

/// <summary>
/// Keeps this camera pointed at the target every frame.
/// </summary>
public class GroundCamera : MonoBehaviour {
public Transform target;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		transform.LookAt(target);
	}
}
