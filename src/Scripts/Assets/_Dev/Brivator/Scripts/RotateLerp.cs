using UnityEngine;

/// <summary>
/// How fast an angle (yaw or pitch, in degrees) turns towards its target angle.
/// </summary>
[CreateAssetMenu(fileName = "RotateLerp", menuName = "Player/RotateLerp")]
public class RotateLerp : ScriptableObject
{
    [Tooltip("Degrees turned per second")]
    public float AngularSpeed = 720f;

    [Tooltip("If it has keys: the degrees per second (y) for the angle still to turn (x), used instead of AngularSpeed")]
    public AnimationCurve AngularSpeedForDeltaAngleCurve = new AnimationCurve();

    // One step of currentDeg towards targetDeg over deltaTime. The shortest way round, unless
    // isRotatingPositively, which turns the increasing-angle way even when that is the longer way.
    public float Towards(float currentDeg, float targetDeg, float deltaTime, bool isRotatingPositively)
    {
        float delta = MoveMath.DeltaAngleWithRotationDirection(currentDeg, targetDeg, isRotatingPositively ? 1f : 0f);
        if (delta == 0f)
        {
            return currentDeg;
        }

        float speed = AngularSpeed;
        if (AngularSpeedForDeltaAngleCurve != null && AngularSpeedForDeltaAngleCurve.length > 0)
        {
            speed = AngularSpeedForDeltaAngleCurve.Evaluate(Mathf.Abs(delta));
        }

        float step = Mathf.Min(Mathf.Abs(delta), Mathf.Max(speed, 0f) * deltaTime);
        return currentDeg + Mathf.Sign(delta) * step;
    }
}
