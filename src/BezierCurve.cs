using UnityEngine;

public class BezierCurve : MonoBehaviour
{
    //four control points in local space
    public Vector3[] points;

    //cubic Bezier point at t, in world space
    public Vector3 GetPoint(float t)
    {
        float u = 1f - t;
        Vector3 p = points[0] * (u * u * u) + points[1] * (3f * u * u * t) + points[2] * (3f * u * t * t) + points[3] * (t * t * t);
        return transform.TransformPoint(p);
    }
}
