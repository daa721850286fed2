using UnityEngine;

/// <summary>
/// This will choose the right lerp type: 
///     1. None: there is no current velocity and no target velocity.
///     2. Accelerating: the target velocity swaps direction against the current velocity, or the target
///        magnitude is at least the current magnitude (from standing, or a straight line walk).
///     3. Decelerating to max speed: there is a target velocity, but it is smaller than the current velocity.
///     4. Decelerating: there is no target velocity (simple friction based deceleration).
/// </summary>
[System.Serializable]
public class PlayerLerpSetCalculator
{
    #region Main methods

    public void MyStart()
    { }
    /// <summary>
    /// To determine the lerp type that has the correct deceleration, acceleration, and max speed values
    /// for a given situation.
    /// </summary>
    /// <param name="currentVelocity">The velocity before the input is added; i.e. the velocity now given user input.</param>
    /// <param name="targetVelocity">The velocity if the input is only used for the rate of change of the current direction (I.e. not deceleration calcs).</param>
    public PlayerLerpSet.LerpTypes CalculateLerpType(Vector3 currentVelocity, Vector3 targetVelocity, float maxSpeed)
    {
        // Squared magnitudes are compared, which keeps the same order as plain magnitudes and
        // avoids square roots.
        float currentVelocityMagnitudeSqr = currentVelocity.sqrMagnitude;
        float targetsMagnitudeSqr = targetVelocity.sqrMagnitude;

        // 1. No velocity and no target velocity, return as soon as detected for optimization
        if (currentVelocityMagnitudeSqr == 0 && targetsMagnitudeSqr == 0)
            return PlayerLerpSet.LerpTypes.None;

        // 2. Acceleration - test first
        bool isAcceleration = 
            Vector3.Dot(currentVelocity, targetVelocity) < 0  // direction swap
            || (targetsMagnitudeSqr > 0 && targetsMagnitudeSqr >= currentVelocityMagnitudeSqr); // from standing + straight line walk
        // Opposite directions, or a nonzero target at least as large as the current speed, count
        // as acceleration. Equal magnitudes count here too.
        if (isAcceleration)
            return PlayerLerpSet.LerpTypes.Accel;

        // 3. Deceleration - capped
        bool isSpecial3DGrappleJumpExtraDeceleration = targetsMagnitudeSqr > 0;
        // This is reached only when the target is nonzero but smaller than the current speed. A
        // zero target falls through to plain Decel.
        if (isSpecial3DGrappleJumpExtraDeceleration)
            return PlayerLerpSet.LerpTypes.DecelToMaxSpeed;

        // 4. Deceleration - simple friction based deceleration
        return PlayerLerpSet.LerpTypes.Decel;
    }
    #endregion
}
