/*
 * Component-wise arithmetic, rotation, rounding, comparison and formatting helpers for Vector3.
 * Most are extension methods that return a new value, since Vector3 is a struct. Rounding is
 * handed to MathHelpers one axis at a time, and the angle helpers measure a normal against world
 * up.
 */
using System;
using UnityEngine;

public static class Vector3Extensions
{
    public static Vector3 epsilon = new Vector3(.00001f, .00001f, .00001f);

    public static Vector3 smallestRigidbodyScale = new Vector3(.001f, .001f, .001f);

    /// <summary>
    /// Per-axis division with no zero check, so a zero component in rhs gives infinity or NaN on
    /// that axis by float rules.
    /// </summary>
    public static Vector3 Divide(this Vector3 lhs, Vector3 rhs)
    {
        return new Vector3(lhs.x/rhs.x, lhs.y/rhs.y, lhs.z/rhs.z);
    }

    public static Vector3 Divide(this Vector3 lhs, float rhs)
    {
        return new Vector3(lhs.x / rhs, lhs.y / rhs, lhs.z / rhs);
    }

    public static Vector3 Multiply(this Vector3 lhs, Vector3 rhs)
    {
        return new Vector3(lhs.x * rhs.x, lhs.y * rhs.y, lhs.z * rhs.z);
    }

    public static Vector3 Multiply(this Vector3 lhs, float rhs)
    {
        return new Vector3(lhs.x * rhs, lhs.y * rhs, lhs.z * rhs);
    }

    public static Vector3 Rotate(this Vector3 lhs, Vector3 axis, float angle)
    {
        // The angle is in degrees, as Quaternion.AngleAxis takes it, and the turn is about the
        // world origin.
        var quaterion = Quaternion.AngleAxis(angle, axis);
        return  quaterion * lhs;
    }

    /// <summary>
    /// Moves the point so the pivot sits at the origin, rotates it, then moves it back; rotating
    /// alone would turn about the world origin. Example: (2,0,0) about pivot (1,0,0), axis up, 90
    /// degrees: (1,0,0) rotates to (0,0,-1), giving (1,0,-1).
    /// </summary>
    public static Vector3 RotateAbout(this Vector3 lhs, Vector3 rotateAboutPoint, Vector3 axis, float angle)
    {
        lhs -= rotateAboutPoint;
        Quaternion quaterion = Quaternion.AngleAxis(angle, axis);
        lhs = quaterion * lhs;
        lhs += rotateAboutPoint;
        return  lhs;
    }

    /// <summary>
    /// Squared distance skips the square root, so compare it only against other squared distances.
    /// </summary>
    public static float SquareDistance(this Vector3 lhs, Vector3 rhs)
    {
        return (Vector3.SqrMagnitude(lhs - rhs));
    }

    /// <summary>
    /// Exact comparison on each axis; values that drifted to tiny nonzero amounts are not zero.
    /// </summary>
    public static bool IsZero(this Vector3 vector)
    {
        return (vector.x == 0.0f) && (vector.y == 0.0f) && (vector.z == 0.0f);
    }

    public static bool IsNotZero(this Vector3 vector)
    {
        return !IsZero(vector);
    }

    public static bool IsNaN(this Vector3 vector)
    {
        return float.IsNaN(vector.x) || float.IsNaN(vector.y) || float.IsNaN(vector.z);
    }

    /// <summary>
    /// Each axis is checked separately with Mathf.Approximately, which uses a tolerance relative to
    /// magnitude, not a distance threshold between the points.
    /// </summary>
    public static bool Approximately(this Vector3 vectorA, Vector3 vectorB)
    {
        return (Mathf.Approximately(vectorA.x, vectorB.x) && Mathf.Approximately(vectorA.y, vectorB.y) && Mathf.Approximately(vectorA.z, vectorB.z));
    }


    public static Vector3 Midpoint(this Vector3 lhs, Vector3 rhs)
    {
        return ((lhs + rhs) * 0.5f);
    }

    public static Vector3 Abs(this Vector3 v)
    {
        return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z));
    }

    /// <summary>
    /// Each axis is rounded on its own by MathHelpers, with the same factor and offset.
    /// </summary>
    public static Vector3 RoundToNearestMultiple(this Vector3 vector, float factor, float offset)
    {
        vector.x = MathHelpers.RoundToNearestMultiple(vector.x, factor, offset);
        vector.y = MathHelpers.RoundToNearestMultiple(vector.y, factor, offset);
        vector.z = MathHelpers.RoundToNearestMultiple(vector.z, factor, offset);
        return vector;
    }

    public static Vector3 RoundToNearestMultiple(this Vector3 vector, float factor, Vector3 offset)
    {
        vector.x = MathHelpers.RoundToNearestMultiple(vector.x, factor, offset.x);
        vector.y = MathHelpers.RoundToNearestMultiple(vector.y, factor, offset.y);
        vector.z = MathHelpers.RoundToNearestMultiple(vector.z, factor, offset.z);
        return vector;
    }

    public static Vector3 RoundToNearestMultiple(this Vector3 vector, float factor)
    {
        vector.x = MathHelpers.RoundToNearestMultiple(vector.x, factor);
        vector.y = MathHelpers.RoundToNearestMultiple(vector.y, factor);
        vector.z = MathHelpers.RoundToNearestMultiple(vector.z, factor);
        return vector;
    }

    public static float MaxElement(this Vector3 vector)
    {
        return Mathf.Max(vector.x, Mathf.Max(vector.y, vector.z));
    }

    public static float MinElement(this Vector3 vector)
    {
        return Mathf.Min(vector.x, Mathf.Min(vector.y, vector.z));
    }

    public static string ToStringVerbose(this Vector3 vector)
    {
        return String.Format("{0}, {1}, {2}", vector.x, vector.y, vector.z);
    }

    /// <summary>
    /// Sums and then divides by the count; an empty array gives 0/0 on every axis, which is NaN.
    /// </summary>
    public static Vector3 Average(Vector3[] vectors)
    {
        var vector = new Vector3();
        for (int i = 0; i < vectors.Length; i++)
        {
            vector += vectors[i];
        }
        return (vector/vectors.Length);            
    }

    /// <summary>
    /// Returns deg angle between surface normal and up
    /// </summary>
    public static float CalculateAngleDegFromNormal(this Vector3 normal)
    {
        return (Mathf.Rad2Deg * CalculateAngleRadFromNormal(normal));
    }
    /// <summary>
    /// Returns rad angle between surface normal and up
    /// </summary>
    public static float CalculateAngleRadFromNormal(this Vector3 normal)
    {
        // Clamping the dot product into [-1,1] stops float drift from pushing Acos out of its
        // domain, which would give NaN. The normal is taken as unit length; for longer normals the
        // angle is off. Example: up gives 0, and a horizontal normal gives pi/2, or 90 degrees.
        return Mathf.Acos(Mathf.Clamp(Vector3.Dot(normal, Vector3.up), -1f, 1f));
    }

    /// <summary>
    /// floatFormat is a .NET numeric format string applied to each axis; "0.00" turns 1.234 into
    /// "1.23".
    /// </summary>
    public static string Print(this Vector3 v3, string floatFormat)
    {
        return "[" + v3.x.ToString(floatFormat) + "," + v3.y.ToString(floatFormat) + "," + v3.z.ToString(floatFormat) + "]";
    }

    public static string Print2DP(this Vector3 v3)
    {
        return Print(v3, "0.00");
    }
}
