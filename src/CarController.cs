using UnityEngine;

public class CarController : MonoBehaviour {

	public bool IsOppositeTrain = false;
	
	// Use this for initialization
	void Start () {
		// Opposite trains stay hidden unless the saved OppositeTrain preference is exactly "True".
		if(PlayerPrefs.GetString("OppositeTrain") != "True" && IsOppositeTrain){
			this.gameObject.SetActive(false);
			return;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
