/*
 * Helpers for 2D vectors: projection, exact zero tests, widening to 3D and a plain "x, y" text
 * form.
 */
using System;
using UnityEngine;

public static class Vector2Extensions
{
    /// <summary>
    /// onNormal need not be unit length, because the result divides by its squared length. A normal
    /// whose squared length is below Mathf.Epsilon yields zero instead of a division by a near-zero
    /// value.
    /// </summary>
    public static Vector2 Project(Vector2 vector, Vector2 onNormal)
    {
        var sqrMag = Vector2.Dot(onNormal, onNormal);
        if (sqrMag < Mathf.Epsilon)
            return Vector2.zero;
        else
            return onNormal * Vector2.Dot(vector, onNormal) / sqrMag;
    }

    /// <summary>
    /// Exact comparison, so a tiny nonzero component counts as not zero.
    /// </summary>
    public static bool IsZero(this Vector2 vector)
    {
        return (vector.x == 0.0f) && (vector.y == 0.0f);
    }

    public static bool IsNotZero(this Vector2 vector)
    {
        return !IsZero(vector);
    }

    public static Vector3 ToVector3(this Vector2 vector, float z = 0f)
    {
        return new Vector3(vector.x, vector.y, z);
    }

    public static string ToStringVerbose(this Vector2 vector)
    {
        return String.Format("{0}, {1}", vector.x, vector.y);
    }
}
