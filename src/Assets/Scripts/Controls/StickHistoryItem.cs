/*
 * Stores one stick sample: the axis, its signed angle and magnitude, their delta and speed values,
 * and a frame time. The constructor copies each argument into its matching field, though the
 * parameter order differs from the field order.
 */
using UnityEngine;

[System.Serializable]
public struct StickHistoryItem
{
    public float DeltaTime;
    public float AngleSigned;
    public float DeltaAngleSigned;
    public float AngularSpeed;
    public float Magnitude;
    public float DeltaMagnitude;
    public float MagnitudeSpeed;
    public Vector2 Axis2D;

    public StickHistoryItem(Vector2 axis2D, float stickAngle, float stickDeltaAngle, float stickAngularSpeed, 
        float stickMagnitude, float stickDeltaMagnitude, float stickMagnitudeSpeed, float deltaTime)
    {
        Axis2D = axis2D;
        AngleSigned = stickAngle;
        DeltaAngleSigned = stickDeltaAngle;
        AngularSpeed = stickAngularSpeed;
        Magnitude = stickMagnitude;
        DeltaMagnitude = stickDeltaMagnitude;
        MagnitudeSpeed = stickMagnitudeSpeed;
        DeltaTime = deltaTime;
    }
}
