/*
 * Hides this object's renderers and colliders, down its whole hierarchy, once it is farther than
 * CullDistance from the player, or from the station camera while that camera is active. It shows
 * them again when the object comes back within range. The culled flag makes each switch run only
 * on a change rather than every frame.
 */
using UnityEngine;

public class DistanceRenderer : MonoBehaviour {

	public double CullDistance = 200;
	public Transform Player;
	public Transform MyPosition;
	public Transform StationCamera;

	public bool culled = false;

	// Use this for initialization
	void Start () {
	
		Player = GameObject.FindGameObjectWithTag ("Player").GetComponent<Transform> ();

		// At 512 MB of memory or less the distance is cut once, so 200 becomes about 133.
		if (SystemInfo.systemMemorySize < 513) {
			CullDistance = CullDistance/1.5;
		}
	}
	
	// Update is called once per frame
	void Update () {

		float Distance = Vector3.Distance (Player.position, MyPosition.position);

		if(StationCamera != null)
			if (StationCamera.gameObject.activeInHierarchy == true)
				Distance = Vector3.Distance (StationCamera.position, MyPosition.position);

		if(Distance > CullDistance) {
			if(culled == false) {
				culled= true;
				DeactiveRendererAndCollider(gameObject);
			}
		} else {
			if(culled == true) {
				culled = false;
				ActivateRendererAndCollider(gameObject);
			}
		}
	}


	protected void DeactiveRendererAndCollider(GameObject gameObject){
		if (gameObject.renderer)
			gameObject.renderer.enabled = false;
		if (gameObject.collider)
			gameObject.collider.enabled = false;
		// Children are walked recursively, so every nested part is switched.
		foreach(Transform child in gameObject.transform){
			DeactiveRendererAndCollider(child.gameObject);
		}
	}

	protected void ActivateRendererAndCollider(GameObject gameObject){
		if (gameObject.renderer)
			gameObject.renderer.enabled = true;
		if (gameObject.collider)
			gameObject.collider.enabled = true;
		foreach(Transform child in gameObject.transform){
			ActivateRendererAndCollider(child.gameObject);
		}
	}





}
