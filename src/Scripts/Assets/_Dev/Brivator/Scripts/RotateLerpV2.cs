using System;
using UnityEngine;

/// <summary>
/// An angle (degrees) turning towards its target with an angular speed that accelerates up to the speed its curve gives
/// for the angle looked up (or an override speed), in a required direction when one is given.
/// </summary>
[CreateAssetMenu(fileName = "RotateLerpV2", menuName = "Player/RotateLerpV2")]
public class RotateLerpV2 : ScriptableObject
{
    [Serializable]
    public class SpeedCurve
    {
        [Tooltip("Degrees per second (y) for the angle looked up (x)")]
        public AnimationCurve Curve = new AnimationCurve();
        public float CurveAngularSpeedClampMax = 720f;
        public float DefaultAngularSpeed = 360f;

        public float Evaluate(float lookupDeltaAngleDeg)
        {
            float speed = Curve != null && Curve.length > 0 ? Curve.Evaluate(Mathf.Abs(lookupDeltaAngleDeg)) : DefaultAngularSpeed;
            return Mathf.Clamp(speed, 0f, CurveAngularSpeedClampMax);
        }
    }

    public SpeedCurve AccelerationCurve = new SpeedCurve();

    [Tooltip("Degrees per second the angular speed gains each second")]
    public float AngularAcceleration = 3600f;

    private float mAngularSpeed;

    public float Towards(float currentDeg, float targetDeg, float deltaTime, float lookupDeltaAngleDeg, float requiredDirectionSign, float overrideAngularSpeedPer60Hz, float overrideAngularSpeedPercent)
    {
        float delta = MoveMath.DeltaAngleWithRotationDirection(currentDeg, targetDeg, requiredDirectionSign);
        if (delta == 0f)
        {
            mAngularSpeed = 0f;
            return currentDeg;
        }

        float wantedSpeed = AccelerationCurve.Evaluate(lookupDeltaAngleDeg == 0f ? delta : lookupDeltaAngleDeg);
        if (overrideAngularSpeedPer60Hz >= 0f && overrideAngularSpeedPercent > 0f)
        {
            wantedSpeed = Mathf.Lerp(wantedSpeed, overrideAngularSpeedPer60Hz * 60f, overrideAngularSpeedPercent);
        }

        mAngularSpeed = Mathf.MoveTowards(mAngularSpeed, wantedSpeed, AngularAcceleration * deltaTime);
        float step = Mathf.Min(Mathf.Abs(delta), mAngularSpeed * deltaTime);
        return currentDeg + Mathf.Sign(delta) * step;
    }

    public void Reset()
    {
        mAngularSpeed = 0f;
    }
}
