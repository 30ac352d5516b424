/*
 * Evaluates a point on a straight, quadratic or cubic Bézier curve. The constructor used fixes the
 * degree, and GetVector picks the matching Bernstein formula.
 */
using System;
using UnityEngine;

public class Bezier
{
    // point
    private Vector3 p0;
    private Vector3 p1;
    private Vector3 p2;
    private Vector3 p3;

    /// <summary>
    /// Left as None by the protected constructor, in which case GetVector returns Vector3.zero.
    /// </summary>
    private Type curveType;

    private enum Type
    {
        None,
        Linear,
        Quadratic,
        Cubic,
    }

    protected Bezier()
    {

    }

    public Bezier(Vector3 v0, Vector3 v1)
    {
        curveType = Type.Linear;
        p0 = v0;
        p1 = v1;
    }

    public Bezier(Vector3 v0, Vector3 v1, Vector3 v2)
    {
        curveType = Type.Quadratic;
        p0 = v0;
        p1 = v1;
        p2 = v2;
    }


    public Bezier(Vector3 v0, Vector3 v1, Vector3 v2, Vector3 v3)
    {
        curveType = Type.Cubic;
        p0 = v0;
        p1 = v1;
        p2 = v2;
        p3 = v3;
    }

    public Vector3 GetVector(float t)
    {
        switch (curveType)
        {
            case Type.Linear:
                return this.GetVectorLinear(t);
            case Type.Quadratic:
                return this.GetVectorQuadratic(t);
            case Type.Cubic:
                return this.GetVectorCubic(t);
            default:
                return Vector3.zero;
        }
    }

    private Vector3 GetVectorLinear(float t)
    {
        return (1 - t) * p0 + t * p1;
    }

    private Vector3 GetVectorQuadratic(float t)
    {
        // At t = 0.5 the weights are 0.25, 0.5 and 0.25.
        Vector3 p = p0 * (1 - t) * (1 - t) + p1 * 2 * t * (1 - t) + p2 * t * t;
        return p;
    }

    private Vector3 GetVectorCubic(float t)
    {
        // At t = 0.5 the weights are 0.125, 0.375, 0.375 and 0.125; t = 0 gives p0 and t = 1 gives
        // p3.
        Vector3 p = p0 * (1 - t) * (1 - t) * (1 - t) + p1 * t * (1 - t) * (1 - t) * 3 + p2 * t * t * (1 - t) * 3 + p3 * t * t * t;
        return p;
    }
}
