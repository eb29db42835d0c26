// Stand-in for the Curvy splines package: moves its object along a spline by distance, each
// frame by Speed world units a second, and takes junctions as its tags say.
using System.Linq;
using UnityEngine;

public class SplineWalkerDistance : MonoBehaviour
{
    public CurvySpline Spline;
    public CurvyClamping Clamping = CurvyClamping.Clamp;
    public float Speed;
    public float Distance;
    public bool Forward = true;
    public string AdditionalTags = string.Empty;
    public int MinTagMatches = 1;

    void Update()
    {
        if (!Spline) return;
        float length = Spline.Length;
        float from = Distance;
        float to = from + Speed * Time.deltaTime * (Forward ? 1 : -1);
        if (!TakeJunction(from, to, length))
        {
            if (Clamping == CurvyClamping.Loop && length > 0)
                to = ((to % length) + length) % length;
            else
                to = Mathf.Clamp(to, 0, length);
            Distance = to;
        }
        transform.position = Spline.PositionAt(Distance);
        transform.rotation = Quaternion.LookRotation(Spline.DirectionAt(Distance));
    }

    // A junction passed going forward is taken when enough of its tags are the walker's own; the
    // one at the end of an open spline is taken whatever the tags.
    bool TakeJunction(float from, float to, float length)
    {
        var points = Spline.ControlPoints;
        for (int i = 0; i < points.Count; i++)
        {
            CurvyJunction junction = points[i].GetComponent<CurvyJunction>();
            if (junction == null || !junction.Target) continue;
            float at = Spline.DistanceOf(points[i]);
            bool atEnd = !Spline.Closed && ((i == points.Count - 1 && to >= length) || (i == 0 && to <= 0));
            bool passed = to > from && ((from < at && at <= to) || (Spline.Closed && from < at + length && at + length <= to));
            if (!atEnd && !(passed && TagMatches(junction) >= MinTagMatches)) continue;
            Spline = junction.Target.parent.GetComponent<CurvySpline>();
            Distance = Spline.DistanceOf(junction.Target);
            return true;
        }
        return false;
    }

    int TagMatches(CurvyJunction junction)
    {
        string[] own = (AdditionalTags ?? "").Split(' ').Append(Spline.name).ToArray();
        return junction.Tags.Split(' ').Count(t => t.Length > 0 && own.Contains(t));
    }
}
