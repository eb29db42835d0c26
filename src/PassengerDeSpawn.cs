/*
 * Destroys its own game object LifeTime seconds after it awakes.
 */
using UnityEngine;

[System.Serializable]
public class PassengerDeSpawn : MonoBehaviour {
	public int LifeTime = 1;

	public void Awake() {
		Destroy(this.gameObject, LifeTime);
	}
}
