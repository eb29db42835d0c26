using UnityEngine;

/// <summary>
/// Shows the overhead poles, which are the children of this object, only for the engine indices
/// listed below. It hides poles that are far from the train.
/// </summary>
public class TramPolesController : MonoBehaviour
{

    public TrainController Trains;
    public double CullDistance = 200;

    // Use this for initialization
    void Start () {

        // systemMemorySize is in megabytes, so this branch matches 512 MB or less.
        if (SystemInfo.systemMemorySize < 513)
        {
            CullDistance = CullDistance / 1.5f;
        }
	}
	
	// Update is called once per frame
	void Update () {

        Debug.Log(Trains.SelectedEngine);

        if (Trains.SelectedEngine == 18 || Trains.SelectedEngine == 27 || Trains.SelectedEngine == 39 || Trains.SelectedEngine == 43 ||
            Trains.SelectedEngine == 44 || Trains.SelectedEngine == 3 || Trains.SelectedEngine == 8)
        {

            foreach (Transform child in this.transform)
                child.gameObject.SetActive(true);

            foreach (Transform child in this.transform)
            {
                float dist = Vector3.Distance(Trains.transform.position, child.position);
                // A pole exactly at CullDistance stays visible.
                if (dist > CullDistance)
                {
                    child.gameObject.SetActive(false);
                }
                else
                {
                    child.gameObject.SetActive(true);
                }
            }


        }
        else
        {
            foreach (Transform child in this.transform)
                child.gameObject.SetActive(false);
        }
	}
}
