// Stand-in for the Curvy splines package: a spline through its child transforms, joined by
// straight lines, that gives its length and the position and direction at a distance along it.
using System.Collections.Generic;
using UnityEngine;

public enum CurvyClamping { Clamp, Loop }

public class CurvySpline : MonoBehaviour
{
    public bool Closed;

    List<Transform> points = new List<Transform>();
    List<Vector3> positions = new List<Vector3>();
    List<float> distances = new List<float>();
    int measuredFrame = -1;

    // The control points in order; a closed spline ends where it began.
    void Measure()
    {
        if (measuredFrame == PlayerLoop.frameCount) return;
        measuredFrame = PlayerLoop.frameCount;
        points.Clear();
        positions.Clear();
        distances.Clear();
        foreach (Transform point in transform)
        {
            points.Add(point);
            positions.Add(point.position);
        }
        if (Closed && positions.Count > 0) positions.Add(positions[0]);
        float length = 0;
        for (int i = 0; i < positions.Count; i++)
        {
            if (i > 0) length += Vector3.Distance(positions[i - 1], positions[i]);
            distances.Add(length);
        }
    }

    public float Length
    {
        get
        {
            Measure();
            return distances.Count > 0 ? distances[distances.Count - 1] : 0;
        }
    }

    public IList<Transform> ControlPoints { get { Measure(); return points; } }

    public float DistanceOf(Transform point)
    {
        Measure();
        return distances[points.IndexOf(point)];
    }

    int Segment(float distance)
    {
        Measure();
        int i = 0;
        while (i < distances.Count - 2 && distances[i + 1] <= distance) i++;
        return i;
    }

    public Vector3 PositionAt(float distance)
    {
        int i = Segment(distance);
        if (positions.Count < 2) return positions.Count == 1 ? positions[0] : transform.position;
        float span = distances[i + 1] - distances[i];
        float t = span > 0 ? Mathf.Clamp((distance - distances[i]) / span, 0, 1) : 0;
        return Vector3.Lerp(positions[i], positions[i + 1], t);
    }

    public Vector3 DirectionAt(float distance)
    {
        int i = Segment(distance);
        if (positions.Count < 2) return Vector3.forward;
        return (positions[i + 1] - positions[i]).normalized;
    }
}
