using UnityEngine;

/// <summary>
/// Turns children on or off by distance from the player, or from the station camera while it is
/// active.
/// </summary>
public class DistanceCull : MonoBehaviour {

	public double CullDistance = 200;
	public Transform Player;
	public Transform StationCamera;

	void Start () {

		// With 512 MB or less, the cull distance is shortened once.
		if (SystemInfo.systemMemorySize < 513) {
			CullDistance = CullDistance/1.5;
		}
	}
	
	// Update is called once per frame
	void Update () {

		foreach (Transform child in transform) {

			float Distance = Vector3.Distance (Player.position, child.position);

			if(StationCamera != null)
				if (StationCamera.gameObject.activeInHierarchy == true)
					Distance = Vector3.Distance (StationCamera.position, child.position);

			if(Distance > CullDistance) {
				child.gameObject.SetActive(false);
			} else {
				child.gameObject.SetActive(true);
			}
		}
	}
}
