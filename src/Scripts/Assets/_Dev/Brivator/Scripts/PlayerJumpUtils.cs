using UnityEngine;

/// <summary>
/// Jump kinematics from target heights. Only the magnitude of gravity is used.
/// </summary>
public static class PlayerJumpUtils
{
    #region Initial jump velo calcs

    /// <summary>
    /// Given a jump stats object, calculate the initial velocity required to overcome the gravity.
    /// </summary>
    /// <param name="boostAgainstGravityCurrent">Returns the boost value as per physics during the jump.</param>
    public static float CalculateInitialVelocity (PlayerJumpStatsSets.PlayerJumpStats jumpStats, float heightScalar, float gravity, out float boostAgainstGravityCurrent)
    {
        // The surface scalar scales both heights, so a scalar of 2 doubles both the tap height and
        // the held height.
        return CalculateInitialVelocity(jumpStats.HeightNoBoost * heightScalar, jumpStats.HeightWithBoost * heightScalar, gravity,
            out boostAgainstGravityCurrent);
    }

    /// <summary>
    /// Given a height, calculate the initial velocity required to overcome the gravity in that height.
    /// 
    /// The gravity passed in should be negative.
    /// </summary>
    /// <param name="boostAgainstGravityCurrent">Returns the boost value as per physics during the jump.</param>
    public static float CalculateInitialVelocity(float heightNoBoost, float heightWithBoost, float gravity, out float boostAgainstGravityCurrent)
    {
        // The 0.01 floor keeps the division and the square root below away from zero and negative
        // values.
        heightNoBoost = Mathf.Max (heightNoBoost, 0.01f); // prevent null or negative
        heightWithBoost = Mathf.Max (heightWithBoost, 0.01f); // prevent null or negative
        float dt = Time.fixedDeltaTime;
        float grav = Mathf.Abs (gravity);

        // The tap jump velocity under full gravity is v = sqrt(2·g·h). For example, g 20 and
        // height 2 give sqrt(80), about 8.94.
        float idealInitVelo = Mathf.Sqrt(2 * grav * heightNoBoost);
        // With the boost on, net gravity is grav·hNo/hWith, so the same start speed reaches the
        // boosted height. For example, 20·2/4 = 10, and 8.94² / (2·10) = 4.
        float boostAgainstGravity = grav * heightNoBoost / heightWithBoost;
        // This is the part of gravity cancelled by the boost; with the numbers above, 20 - 10 =
        // 10.
        boostAgainstGravityCurrent = grav - boostAgainstGravity;

        return idealInitVelo;
    }
    #endregion
    #region Distance calcs

    public static float CalculateDistanceBoosted (PlayerJumpStatsSets.PlayerJumpStats jumpStats, float gravity, float velocity)
    {
        return CalculateDistanceBoosted(jumpStats.HeightNoBoost, jumpStats.HeightWithBoost, gravity, velocity);
    }
    public static float CalculateDistanceBoosted(float heightNoBoost, float heightWithBoost, float gravity, float velocity)
    {
        float time = CalculateTotalTimeBoosted(heightNoBoost, heightWithBoost, gravity);       
        // This assumes constant horizontal velocity over the whole airtime.
        return time * velocity;
    }
    public static float CalculateDistanceUnboosted(PlayerJumpStatsSets.PlayerJumpStats jumpStats, float gravity, float velocity)
    {
        return CalculateDistanceUnboosted(jumpStats.HeightNoBoost, gravity, velocity);
    }
    public static float CalculateDistanceUnboosted(float height, float gravity, float velocity)
    {
        float time = CalculateTotalTimeUnboosted(height, gravity);
        return time * velocity;
    }
    #endregion
    #region Time calcs

    public static float CalculateTotalTimeBoosted(float heightNoBoost, float heightWithBoost, float gravity)
    {
        return CalculateTimeFromFloorToPeak(heightNoBoost, heightWithBoost, gravity) + CalculateTimeFromPeakToFloor(heightWithBoost, gravity);
    }
    public static float CalculateTotalTimeUnboosted(float height, float gravity)
    {
        // Passing the same height twice makes the boost zero, so the rise uses full gravity.
        return CalculateTimeFromFloorToPeak(height, height, gravity) + CalculateTimeFromPeakToFloor(height, gravity);
    }

    /// <summary>
    /// This looks at the uneven weighting of the height due to the addition of the gravity boost against it and the unboosted height at the peak.
    /// </summary>
    public static float CalculateTimeFromFloorToPeak(float heightNoBoost, float heightWithBoost, float gravity)
    {
        float boostAgainstGravityCurrent;
        float initialVelo = CalculateInitialVelocity(heightNoBoost, heightWithBoost, gravity, out boostAgainstGravityCurrent);   
        // The divisor equals the net boosted gravity. For example, 8.94 / 10 gives about 0.894 s
        // to the peak.
        float time = initialVelo / (Mathf.Abs(gravity) - boostAgainstGravityCurrent);
        return time;
    }

    /// <summary>
    /// This looks at the boosted height at the peak (used for both boosted and un-boosted calculations), and the gravity only pulling it back (since boost doesn't exist beyond the peak).
    /// </summary>
    public static float CalculateTimeFromPeakToFloor(float height, float gravity)
    {
        // This is a fall from rest under full gravity. For example, a height of 4 with g 20 takes
        // sqrt(0.4), about 0.632 s.
        return Mathf.Sqrt(2 * height / (Mathf.Abs(gravity)));
    }
    #endregion
}
