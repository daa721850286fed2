using UnityEngine;

/// <summary>
/// How fast a moving value (a speed, a blend, a percentage) changes towards its target: a set acceleration,
/// or one looked up by the current speed when a curve is given.
/// </summary>
[CreateAssetMenu(fileName = "MoveLerp", menuName = "Player/MoveLerp")]
public class MoveLerp : ScriptableObject
{
    [Tooltip("Change per second towards the target")]
    public float Acceleration = 10f;

    [Tooltip("If it has keys: the change per second (y) for the current speed (x), used instead of Acceleration")]
    public AnimationCurve AccelerationForSpeedCurve = new AnimationCurve();

    private float GetAcceleration(float currentSpeed)
    {
        if (AccelerationForSpeedCurve != null && AccelerationForSpeedCurve.length > 0)
        {
            return AccelerationForSpeedCurve.Evaluate(currentSpeed);
        }

        return Acceleration;
    }

    // One frame's step of current towards target; scalar scales the acceleration.
    public float Towards(float current, float target, float scalar = 1f)
    {
        float step = GetAcceleration(Mathf.Abs(current)) * scalar * Time.deltaTime;
        return Mathf.MoveTowards(current, target, Mathf.Max(step, 0f));
    }

    // The acceleration (per second) to move an XZ velocity towards its target with, for its current speed.
    public float TowardsXZAcceleration(Vector3 currentVelocityXZ, Vector3 targetVelocityXZ)
    {
        float currentSpeed = Mathf.Sqrt(MoveMath.SqrMagnitudeXZ(currentVelocityXZ));
        return Mathf.Max(GetAcceleration(currentSpeed), 0f);
    }
}
