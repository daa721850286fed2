/*
 * Point and line helpers: projecting onto the infinite line through two points, clamping that
 * projection to the segment, and finding a point's fraction along it. There is also a builder for
 * a vector with one chosen axis set.
 */
using UnityEngine;

public static class Vector3Utils
{
    #region Enums
    public enum AxisEnum
    {
        X,
        Y,
        Z
    }
    #endregion

    #region Methods

    /// <summary>
    /// The projection lies outside the segment when its distance from either end exceeds the
    /// segment length, and it is then snapped to the nearer end. Example: start (0,0,0), end
    /// (2,0,0) and point (3,1,0) project to (3,0,0); 9 is above 4, so end is returned.
    /// </summary>
    public static Vector3 ClampPoint(Vector3 point, Vector3 start, Vector3 end)
    {
        var projectedPoint = ProjectPoint(point, start, end);

        var projectedPointDistSq = Vector3Extensions.SquareDistance(projectedPoint, start);
        var endDistSq = Vector3Extensions.SquareDistance(projectedPoint, end);
        var maxDistSq = Vector3Extensions.SquareDistance(start, end);

        //clamp
        if (projectedPointDistSq > maxDistSq || endDistSq > maxDistSq)
        {
            return (projectedPointDistSq > endDistSq) ? end : start;
        }
        
        return projectedPoint;
    }

    public static Vector3 ProjectPoint(Vector3 point, Vector3 start, Vector3 end)
    {
        return start + Vector3.Project(point - start, end - start);
    }

    /// <summary>
    /// Unclamped: below 0 before start and above 1 past end. Example: start origin, end (2,0,0),
    /// value (3,5,0) gives 6/4 = 1.5. Identical start and end return 0 instead of dividing by zero.
    /// </summary>
    public static float InverseLerp(Vector3 start, Vector3 end, Vector3 value)
    {
        if(start == end)
        {
            return 0.0f;
        }

        var lineDirection = (end - start);
        var valueDirection = (value - start);

        return Vector3.Dot(valueDirection, lineDirection) / Vector3.Dot(lineDirection, lineDirection);
    }

    public static Vector3 AxisValueVector(AxisEnum axis, float value)
    {
        switch (axis)
        {
            case AxisEnum.X:
                return new Vector3(value, 0.0f, 0.0f);

            case AxisEnum.Y:
                return new Vector3(0.0f, value, 0.0f);

            case AxisEnum.Z:
                return new Vector3(0.0f, 0.0f, value);

            // Reached only by an integer cast outside X, Y and Z, which gives zero.
            default:
                return Vector3.zero;
        }
    }
    #endregion
}
