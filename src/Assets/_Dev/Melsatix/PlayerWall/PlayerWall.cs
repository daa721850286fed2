/*
 * Detects the player pushing into a wall by comparing horizontal velocity before and after the
 * physics step and, when it dropped enough, raycasting from the capsule along the original
 * direction. MyFixedUpdate must snapshot velocity before physics, and MyPostPhysicsUpdate compares
 * it afterwards. A hit reloads a countdown measured in post-physics updates, so the against-wall
 * state persists briefly after the last hit. It also records whether PlayerStateHelper allows a
 * roll from leaning on the object hit.
 */
using UnityEngine;

[System.Serializable]
public class PlayerWall
{
    public DevBool IsDrawingEnabled;
    [Header("How far above the player's base to check for the wall")]
    [Tooltip("Note that although this defines the Y offset, the actual raycast will be from the center of the current capsule to just beyond the edge.")]
    public float WallCheckHeightOffsetFromPlayerBase = 0.7f;
    [Header("How far to protrude the wall check raycast *beyond* the capsule radius")]
    public float WallCheckRadiusExtraProtrusionBeyondCapsuleDistance = 0.1f;
    [Header("Lean or not? Velocity reduction percent threshold")]
    public float PercentMagnitudeVelocityReductionToQualifyForLean = 0.55f;
    [Header("How many FixedUpdate cycles to wait before accepting player is not against a wall")]
    [Tooltip("This avoids an issue with some rigidbodies where when pushing against them the rigidbody velocity would only change on alternate updates.")]
    public int PhysicsUpdatesBeforeAcceptingNoWallCount = 2;

    /// <summary>
    /// Above zero means against a wall. It is reloaded on each raycast hit and decremented once per
    /// MyPostPhysicsUpdate.
    /// </summary>
    private int mPhysicsUpdatesBeforeAcceptingNoWallCountdown;
    private bool mIsAgainstRollableObject;
    private PlayerLogic mPlayerLogic;
    private Vector3 mVelocityPrePhysics;

    public void MyStart(PlayerLogic playerLogic)
    {
        mPlayerLogic = playerLogic;
    }

    public void MyFixedUpdate()
    {
        mVelocityPrePhysics = mPlayerLogic.VelocityCache.GetVelocity();
    }

    public bool IsPushingAgainstWall()
    {
        return mPhysicsUpdatesBeforeAcceptingNoWallCountdown > 0;
    }

    public bool IsPushingAgainstRollableWall()
    {
        return mPhysicsUpdatesBeforeAcceptingNoWallCountdown > 0 && mIsAgainstRollableObject;
    }

    private void ResetAgainstWallCountdown(bool isAgainstRollableObject)
    {
        mPhysicsUpdatesBeforeAcceptingNoWallCountdown = PhysicsUpdatesBeforeAcceptingNoWallCount;
        mIsAgainstRollableObject = isAgainstRollableObject;
    }

    private void UpdateAgainstWallCountdown()
    {
        if (MoveMath.CountdownToZero(ref mPhysicsUpdatesBeforeAcceptingNoWallCountdown))
        {
            mIsAgainstRollableObject = false;
        }
    }

    private bool IsVelocityTooSmallToBeMeaningful(Vector3 velocity)
    {
        // Horizontal speeds below 0.1 are ignored, compared as a squared magnitude below 0.01.
        return velocity.sqrMagnitude < Mathf.Pow(0.1f, 2f);
    }

    public void MyPostPhysicsUpdate()
    {
        // Ticks before the check, so a hit later in this update reloads the count to its full
        // value.
        UpdateAgainstWallCountdown();

        Vector3 velocityBeforeCollision = mVelocityPrePhysics;
        velocityBeforeCollision.y = 0f;

        // A nearly still player is skipped unless already against a wall, so an existing contact
        // keeps being rechecked.
        if (IsVelocityTooSmallToBeMeaningful(velocityBeforeCollision) && !IsPushingAgainstWall())
        {
            return;
        }

        Vector3 velocityAfter = mPlayerLogic.VelocityCache.GetVelocity();
        velocityAfter.y = 0f;

        // Reducing velocity only makes sense if the amounts are big enough.
        float velocityBeforeCollisionSqrMag = velocityBeforeCollision.sqrMagnitude;
        float velocityAfterSqrMag = velocityAfter.sqrMagnitude;
        // Example: a speed of 4 before and 2 after gives 4 < 16 × 0.3025 = 4.84, which qualifies;
        // a speed of 2.5 after gives 6.25, which skips.
        if (velocityAfterSqrMag > (velocityBeforeCollisionSqrMag * Mathf.Pow(PercentMagnitudeVelocityReductionToQualifyForLean, 2f)) && !IsPushingAgainstWall())
        {
            return;
        }

        // Get the top of the player.
        MoveMath.CapsuleColliderExtract(mPlayerLogic.MyCapsuleCollider, out Vector3 top, out Vector3 bottom, out float radius);

        // Define the position as the top of the player.
        Vector3 position = new Vector3(top.x, mPlayerLogic.transform.position.y + WallCheckHeightOffsetFromPlayerBase, top.z);

        // Update: Let's go the distance + a bit further so that we can detect wall push even when not exactly against it
        float maxDistanceToCheckForWall = radius + WallCheckRadiusExtraProtrusionBeyondCapsuleDistance;

        // The direction to check to the wall is the initial velocity direction.
        Vector3 directionBeforeCollisionNormalised = velocityBeforeCollision.normalized;

        // Perform raycast to discover and wall contact.
        if (Physics.Raycast(position, directionBeforeCollisionNormalised, out RaycastHit hit, maxDistanceToCheckForWall, mPlayerLogic.Ground.GetCastLayerMask(), triggerInteraction: QueryTriggerInteraction.Ignore))
        {
            bool isAgainstRollableObject = PlayerStateHelper.IsPlayerAllowedToInitiateRollWhenLeaningAgainstObject(hit.collider.gameObject);
            ResetAgainstWallCountdown(isAgainstRollableObject);
        }
    }
}
