/*
 * Tuning for one use of LayleeFlyFromDetach: flight time, a target box, speeds, jitter, reflection
 * limits, turning and player-separation ranges. The Min/Max pairs feed Random.Range or clamps,
 * except the reflection limits.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ComponentSettings/LayleeMovementSettings", fileName = "LayleeMovementSettings")]
public class LayleeMovementSettings : ScriptableObject
{
    public float FlyTimeSeconds = 10.0f;

    /// <summary>
    /// Relative to the target position; the centre is offset by that position each time it is read.
    /// </summary>
    public Bounds TargetAreaBounds;
    public bool AreaConstrainInXAxis = false;

    public float MovementSpeed = 10.0f;
    public float JitterSpeedMin = 10.0f;
    public float JitterSpeedMax = 10.0f;
    public float AlignmentSpeed = 90.0f;

    public float MinReflectionDegrees = 15.0f;
    public float MaxReflectionDegrees = 30.0f;

    public float MinOffsetSpeed = 10.0f;
    public float MaxOffsetSpeed = 10.0f;

    public float OffsetSpeedChangePerSecond = 5.0f;

    public float MinDirectionChangeSeconds = 1.0f;
    public float MaxDirectionChangeSeconds = 2.0f;

    public float MinSeparateFromPlayerDistance = 5.0f;
    public float MaxSeparateFromPlayerDistance = 5.0f;
    public float SeparationSizeChangeSpeed = 2.0f;
}
