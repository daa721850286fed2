using System;
using UnityEngine;

/// <summary>
/// Movement maths shared by the player, enemy and object movers: countdowns, range mapping and angle wrapping.
/// </summary>
public static class MoveMath
{
    // A range mapping set up in the inspector: input range [MinInput, MaxInput] onto output range.
    [Serializable]
    public struct Map
    {
        public float MinInput;
        public float MaxInput;
        public float OutputForMinInput;
        public float OutputForMaxInput;

        public float MapClamped(float input)
        {
            return MoveMath.MapClamped(input, MinInput, MaxInput, OutputForMinInput, OutputForMaxInput);
        }
    }

    // Counts down by this frame's delta time and stops at zero. True only on the call that reaches zero.
    public static bool CountdownToZero(ref float countdown)
    {
        return CountdownToZero(ref countdown, Time.deltaTime);
    }

    public static bool CountdownToZero(ref float countdown, float deltaTime)
    {
        if (countdown <= 0f)
        {
            countdown = 0f;
            return false;
        }

        countdown -= deltaTime;
        if (countdown <= 0f)
        {
            countdown = 0f;
            return true;
        }

        return false;
    }

    // Counts down by one (a frame or physics update) and stops at zero. True only on the call that reaches zero.
    public static bool CountdownToZero(ref int countdown)
    {
        if (countdown <= 0)
        {
            countdown = 0;
            return false;
        }

        countdown--;
        return countdown == 0;
    }

    public static bool UnscaledCountdownToZero(ref float countdown)
    {
        return CountdownToZero(ref countdown, Time.unscaledDeltaTime);
    }

    // 1 while still counting, 0 on the call that reaches zero, -1 when it was already at zero.
    public static int CountdownToZeroStatus(ref float countdown)
    {
        if (countdown <= 0f)
        {
            countdown = 0f;
            return -1;
        }

        return CountdownToZero(ref countdown) ? 0 : 1;
    }

    // Maps value from [inputMin, inputMax] onto [outputMin, outputMax], clamped to the output range.
    // Either range may run backwards (inputMin > inputMax).
    public static float MapClamped(float value, float inputMin, float inputMax, float outputMin, float outputMax)
    {
        if (inputMin == inputMax)
        {
            return value < inputMin ? outputMin : outputMax;
        }

        float t = Mathf.Clamp01((value - inputMin) / (inputMax - inputMin));
        return outputMin + (outputMax - outputMin) * t;
    }

    // MapClamped on the size of value, keeping its sign.
    public static float MapClampedSignAware(float value, float inputMin, float inputMax, float outputMin, float outputMax)
    {
        if (value < 0f)
        {
            return -MapClamped(-value, inputMin, inputMax, outputMin, outputMax);
        }

        return MapClamped(value, inputMin, inputMax, outputMin, outputMax);
    }

    // Rescales so that max (and -max) reads as full (1 / -1).
    public static float RemapMaxSigned(float value, float max)
    {
        if (max <= 0f)
        {
            return Mathf.Sign(value) * (value != 0f ? 1f : 0f);
        }

        return Mathf.Clamp(value / max, -1f, 1f);
    }

    public static bool IsInRangeAroundZero(float value, float range)
    {
        return value >= -range && value <= range;
    }

    public static float SqrMagnitudeXZ(Vector3 vector)
    {
        return vector.x * vector.x + vector.z * vector.z;
    }

    // Wraps an angle into [0, 360).
    public static float DegClamp0To360(float angle)
    {
        angle %= 360f;
        if (angle < 0f)
        {
            angle += 360f;
        }

        return angle >= 360f ? 0f : angle;
    }

    public static Vector3 DegClamp0To360(Vector3 angles)
    {
        return new Vector3(DegClamp0To360(angles.x), DegClamp0To360(angles.y), DegClamp0To360(angles.z));
    }

    // Wraps an angle into [-180, 180).
    public static float DegClampMinus180To180(float angle)
    {
        angle = DegClamp0To360(angle);
        return angle >= 180f ? angle - 360f : angle;
    }

    public static Vector3 DegClampMinus180To180(Vector3 angles)
    {
        return new Vector3(DegClampMinus180To180(angles.x), DegClampMinus180To180(angles.y), DegClampMinus180To180(angles.z));
    }

    // Angle to turn from 'from' to 'to': going the positive way when rotationDirection > 0, the negative way
    // when it is < 0, and the shortest way when it is 0.
    public static float DeltaAngleWithRotationDirection(float from, float to, float rotationDirection)
    {
        if (rotationDirection > 0f)
        {
            return DegClamp0To360(to - from);
        }

        if (rotationDirection < 0f)
        {
            float delta = DegClamp0To360(to - from);
            return delta == 0f ? 0f : delta - 360f;
        }

        return Mathf.DeltaAngle(from, to);
    }

    // World-space centres of the capsule's two end spheres (top then bottom along its axis) and its world radius.
    public static void CapsuleColliderExtract(CapsuleCollider capsule, out Vector3 point1, out Vector3 point2, out float radius)
    {
        Transform transform = capsule.transform;
        Vector3 scale = transform.lossyScale;
        Vector3 axis;
        float axisScale;
        float radiusScale;

        switch (capsule.direction)
        {
            case 0:
                axis = Vector3.right;
                axisScale = Mathf.Abs(scale.x);
                radiusScale = Mathf.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z));
                break;
            case 2:
                axis = Vector3.forward;
                axisScale = Mathf.Abs(scale.z);
                radiusScale = Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y));
                break;
            default:
                axis = Vector3.up;
                axisScale = Mathf.Abs(scale.y);
                radiusScale = Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.z));
                break;
        }

        radius = capsule.radius * radiusScale;
        float halfLength = Mathf.Max(capsule.height * axisScale * 0.5f - radius, 0f);

        Vector3 centre = transform.TransformPoint(capsule.center);
        Vector3 worldAxis = transform.rotation * axis;

        point1 = centre + worldAxis * halfLength;
        point2 = centre - worldAxis * halfLength;
    }

    // The transform's rotation turned so that its up matches the normal of the surface below it.
    public static Quaternion GetRotationAlignedToSurface(Transform transform)
    {
        Vector3 up = transform.up;
        RaycastHit hit;
        if (Physics.Raycast(transform.position + up * 0.1f, -up, out hit, Mathf.Infinity))
        {
            return Quaternion.FromToRotation(up, hit.normal) * transform.rotation;
        }

        return transform.rotation;
    }
}
