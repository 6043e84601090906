/*
 * Declares three control point modes; no code shown here reads them.
 */
using UnityEngine;

public enum BezierControlPointMode
{
    Free,
    Aligned,
    Mirrored
}
