using UnityEngine;

/// <summary>
/// Data for one locomotive. Its descriptive specs are kept as strings, not numbers.
/// </summary>
public class EngineInfo : MonoBehaviour {

	public string EngineName, Builder, BuildDate, Produced, TopSpeed, Wheel, Guage, Length, Height, Width, Weight, Cylinders, Power, Operated, Current, AltNames;

	public float CurvyTopSpeed;

	public float SizeOffset;

	public float TrackWidth;

	public bool Steam;
	public bool Electric;
	public bool Diesel;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
