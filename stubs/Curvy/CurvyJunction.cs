// Stand-in for the Curvy splines package: on a control point, leads onto a control point of
// another spline; Tags are the words that a walker's tags must match to take it.
using UnityEngine;

public class CurvyJunction : MonoBehaviour
{
    public Transform Target;
    public string Tags = "";
}
