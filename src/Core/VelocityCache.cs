using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
///     An abstraction for all changes in velocity.
///     At the end of every physics tick this cache's velocity is converted into the value of the RigidBody.
///     Where possible, if any code changes the velocity of the RigidBody during the physics tick corrective action will be taken.
/// </summary>
[System.Serializable]
public class VelocityCache
{
    public DevBool IsLoggingChangeVelocityEnabled;
    public DevBool IsLoggingAddToExternalVelocityEnabled;
    public DevBool IsDrawingAddToExternalVelocityEnabled;
    public DevBool IsLoggingDidLimitRBVelocityIfChangedDuringPhysics;
    public DevBool IsLoggingDidNotLimitRBVelocityIfChangedDuringPhysics;
    public DevBool IsLoggingPrePostPhysicsDeltaEnabled;

    [Header("Limit RB velocity increase")]
    [Tooltip("Limit the RB velocity if it moved more than this during the physics update. Using separate values per axis because we can be more lenient in the Y.")]
    public Vector3 LimitRBVelocityIfChangedDuringPhysicsThresholdVelocity = new Vector3(5f, 10f, 5f);

    /// <summary>
    /// When false, XZ changes are projected onto the ground plane while grounded, and the Y that
    /// projection produces goes into vertical velocity. When true, values are written as given.
    /// </summary>
    [Space(20f)]
    public bool IsNewPlayerMovementSystemEnabled = true;

    /// <summary>
    /// How far the physics step moved the rigidbody velocity away from the value written at the end
    /// of the last fixed update.
    /// </summary>
    public Vector3 RigidbodyVelocityDeltaPhysics;
    private Vector3 mRigidbodyVelocityPrePhysics;

    private Vector3 mRigidbodyVelocityPostPhysics;

    private const float SpeedToleranceDefault = 0f;
    private Rigidbody mRigidbody;
    private PlayerLogic mPlayerLogic;
    private TickLog mTickLog;
    private PlayerGround mGround;

    private Vector3 mVelocity; //We actually set the rigid body here.
    /// <summary>
    /// Kept apart from mVelocity. It is added to the rigidbody for one step and then cleared in
    /// PostPhysicsCacheUpdate.
    /// </summary>
    private Vector3 mExternalVelocity = Vector3.zero;
    /// <summary>
    /// External velocity from the last step, after amendment. It is kept so readers still see it
    /// once mExternalVelocity has been cleared.
    /// </summary>
    private Vector3 mPreviouslyAppliedExternalVelocity = Vector3.zero;
    private Vector3 mAddVelocitySetWhenCacheWasOutOfDate = Vector3.zero;
    /// <summary>
    /// When false, AddToVelocity does nothing, and mVelocity is zeroed after every physics step.
    /// </summary>
    private bool mVelocityEnabled = true;

    private AxisClamping mAxisClamping = new AxisClamping();
    private AxisClampingMode mAxisClampingMode;
    private Vector3 mTargetAxisClampingVelocity;
    private Vector3 mClampedAxisClampingVelocity;

    /// <summary>
    /// Must run before any tick or setter that projects onto the ground, because those use the
    /// rigidbody, player logic and ground given here.
    /// </summary>
    public void MyStart(PlayerLogic playerLogic, Rigidbody rigidBody, TickLog tickLog, PlayerGround playerGround)
    {
        mRigidbody = rigidBody;
        mPlayerLogic = playerLogic;
        mTickLog = tickLog;
        mGround = playerGround;
    }

    /// <summary>
    /// Mostly used for Yooka's roll. Not entirely sure what the purpose is; doesn't look exactly the same as if you divide it by speedX
    /// </summary>
    public float GetCurrentSpeedXZAsPercentageOf(float speedCompareAgainst, float tolerance = SpeedToleranceDefault)
    {
        // Returns the ratio of horizontal speed to the given speed and snaps to exactly 1 within
        // tolerance. For example, speed 6 against 8 gives 0.75. A zero speedCompareAgainst with
        // nonzero speed gives infinity.
        float speedXZ = Mathf.Sqrt(mVelocity.x * mVelocity.x + mVelocity.z * mVelocity.z);
        if (Mathf.Abs(speedXZ - speedCompareAgainst) <= tolerance)
        {
            speedXZ = speedCompareAgainst;
            return 1;
        }

        return speedXZ / speedCompareAgainst;
    }

    public float GetVelocityMagnitude()
    {
        return mVelocity.magnitude;
    }

    public Vector3 GetVelocity()
    {
        return mVelocity;
    }

    public Vector3 GetVelocityIncorporatingExternalForce()
    {
        // Uses last step's external velocity, because the current one is cleared once it has been
        // applied.
        Vector3 velocity = mVelocity + mPreviouslyAppliedExternalVelocity;

        return velocity;
    }

    public Vector3 GetVelocityXZ()
    {
        return new Vector3(mVelocity.x, 0f, mVelocity.z);
    }

    public float GetVelocityX()
    {
        return mVelocity.x;
    }

    public Vector3 GetExternalVelocity()
    {
        return mExternalVelocity;
    }

    public Vector3 GetPreviouslyAppliedExternalVelocity()
    {
        return mPreviouslyAppliedExternalVelocity;
    }

    public Vector3 GetPreviouslyAppliedExternalVelocityXY()
    {
        // Keeps X and Y and zeroes Z.
        var velocity = mPreviouslyAppliedExternalVelocity;
        velocity.z = 0f;

        return velocity;
    }

    public void ResetVelocity()
    {
        // Clears kinematic and pending external velocity; the previously applied external value is
        // left as it is.
        mVelocity = Vector3.zero;
        mExternalVelocity = Vector3.zero;

        if (IsLoggingChangeVelocityEnabled)
        {
        }
    }

    public float GetVelocityY()
    {
        return mVelocity.y;
    }

    /// <summary>
    /// Only alters XZ component
    /// </summary>
    public void SetVelocityXZ(Vector3 newXZVelocity)
    {
        // In the old mode, part of a projected XZ value can land in Y, and that part is added to
        // the vertical velocity instead of replacing it.
        if (IsNewPlayerMovementSystemEnabled)
        {
            mVelocity.x = newXZVelocity.x;
            mVelocity.z = newXZVelocity.z;
        }
        else
        {
            Vector3 xzToAdd = GetProjectedXZVelocity(newXZVelocity);
            mVelocity.x = xzToAdd.x;
            mVelocity.z = xzToAdd.z;
            mVelocity.y += xzToAdd.y;
        }

        if (IsLoggingChangeVelocityEnabled)
        {
        }
    }

    public void SetVelocity(Vector3 newVelocity)
    {
        // Routed through AddToVelocity as a difference, so it is ignored while velocity is
        // disabled. In the old mode its XZ part is projected onto the ground.
        Vector3 velocityToAdd = newVelocity - mVelocity;
        AddToVelocity(velocityToAdd);
    }

    public void SetVelocityX(float velocityX)
    {
        mVelocity.x = velocityX;
        if (IsLoggingChangeVelocityEnabled)
        {
        }
    }

    //Used by air control and roll, which I think are the only places this class isn't the only thing that alters the r.b lin velocity
    public void SetSpeedX(float speedX)
    {
        // Keeps the current direction. Mathf.Sign returns 1 for zero, so from rest this moves in
        // +X.
        SetVelocityX(Mathf.Sign(mVelocity.x) * speedX);
    }

    public void ScaleVelocityX(float scale, float limit)
    {
        // Scales first, then clamps. For example, x 8 with scale 1.5 and limit 10 gives 10.
        mVelocity.x *= scale;
        mVelocity.x = Mathf.Clamp(mVelocity.x, -limit, limit);
        if (IsLoggingChangeVelocityEnabled)
        {
        }
    }

    public void ScaleVelocityXZ(float scale, float limit)
    {
        // X and Z are clamped separately, so horizontal speed can reach limit times √2, about 1.41
        // × limit.
        mVelocity.Scale(new Vector3(scale, 1f, scale));
        mVelocity.Set(
            Mathf.Clamp(mVelocity.x, -limit, limit),
            mVelocity.y,
            Mathf.Clamp(mVelocity.z, -limit, limit));

        if (IsLoggingChangeVelocityEnabled)
        {
        }
    }

    public void SetVelocityY(float newY)
    {
        // The new mode writes Y even while velocity is disabled. The old mode goes through
        // AddToVelocity and is dropped in that case.
        if (IsNewPlayerMovementSystemEnabled)
        {
            mVelocity.y = newY;
            if (IsLoggingChangeVelocityEnabled)
            {
            }
        }
        else
        {
            Vector3 newVelocity = new Vector3(0, -GetVelocityY() + newY, 0);
            AddToVelocity(newVelocity, "SetVelocityY");
        }
    }

    public void LimitVelocityY(float limitYDownwards, float limitYUpwards)
    {
        // The downward limit comes first. With limits -20 and 15, a Y of 18 becomes 15 and a Y of
        // -25 becomes -20.
        if (mVelocity.y > limitYUpwards)
        {
            SetVelocityY(limitYUpwards);
        }
        else if (mVelocity.y < limitYDownwards)
        {
            SetVelocityY(limitYDownwards);
        }
    }

    public void AddToVelocity(Vector3 velocityToAdd, string source)
    {
        // Every additive change, including SetVelocity and ResetVelocityY, stops here while
        // velocity is disabled.
        if (!mVelocityEnabled)
        {
            return;
        }

        if (IsNewPlayerMovementSystemEnabled)
        {
            mVelocity += velocityToAdd;
            if (IsLoggingChangeVelocityEnabled)
            {
            }
        }
        else
        {
            Vector3 projectedXZVelocityToAdd;
            projectedXZVelocityToAdd = GetProjectedXZVelocity(velocityToAdd);

            // Only the XZ part is projected; Y is added unchanged on top of whatever Y the
            // projection produced.
            projectedXZVelocityToAdd.y += velocityToAdd.y;

            mVelocity += projectedXZVelocityToAdd;

            if (IsLoggingChangeVelocityEnabled)
            {
            }
        }
    }

    public void AddToVelocity(Vector3 velocity)
    {
        AddToVelocity(velocity, string.Empty);
    }

    /// <summary>
    /// Changes not instantly reflected in the RB velocity getter (you have to wait until after the next physics tick)
    /// </summary>
    public void AddToExternalVelocity(Vector3 velocity)
    {
        // Builds up until TickFixedUpdateEnd adds it to the rigidbody for one step.
        // PostPhysicsCacheUpdate then clears it, so it must be added again each tick to last.
        mExternalVelocity += velocity;

        if (IsLoggingAddToExternalVelocityEnabled)
        {
        }

        if (IsDrawingAddToExternalVelocityEnabled)
        {
        }
    }

    public void ResetVelocityY()
    {
        // Goes through AddToVelocity, so it is skipped while velocity is disabled.
        AddToVelocity(new Vector3(0f, -GetVelocityY(), 0f), "Reset Y velocity");
    }

    public void ForceSetVelocity(Vector3 newVelocity)
    {
        // Ignores the enabled flag. In the old mode XZ is still projected, but Y is set as given
        // instead of being added to.
        if (IsNewPlayerMovementSystemEnabled)
        {
            mVelocity = newVelocity;
        }
        else
        {
            Vector3 xzToAdd = GetProjectedXZVelocity(newVelocity);
            xzToAdd.y = newVelocity.y;
            mVelocity = xzToAdd;
        }


        if (IsLoggingChangeVelocityEnabled)
        {
        }
    }

    public void ToggleVelocityEnabled(bool enabled)
    {
        mVelocityEnabled = enabled;
        // Disabling zeroes only the kinematic velocity; pending external velocity still reaches
        // the rigidbody at the next tick end.
        if (!enabled)
        {
            mVelocity = Vector3.zero;
        }
    }

    /// <summary>
    /// Last thing that happens during the fixed update. Sets the rigidbody's velocity according to our calculated values.
    /// </summary>
    public void TickFixedUpdateEnd()
    {
        if (IsLoggingChangeVelocityEnabled)
        {
        }

        // Clamping acts on the sum, and whatever it removes comes out of the external part,
        // leaving mVelocity as it is. For example, mVelocity (4,0,0) and external (2,0,0) clamped
        // to (5,0,0) leave external (1,0,0).
        Vector3 velocity = mVelocity + mExternalVelocity;
        velocity = CalculateVelocityClamping(velocity, mPlayerLogic.MyCapsuleCollider, Time.fixedDeltaTime);

        mExternalVelocity = velocity - mVelocity;
        mRigidbody.velocity = velocity;
        // The baseline that PostPhysicsCacheUpdate compares against after the physics step.
        mRigidbodyVelocityPrePhysics = mRigidbody.velocity;
    }

    // Collider here is only used for 2D clamping mode
    private Vector3 CalculateVelocityClamping(Vector3 velocity, Collider collider, float deltaTime)
    {
        // Target and result are both stored for IsVelocityClampedToZeroByClampingBounds.
        mTargetAxisClampingVelocity = velocity;
        Vector3 clampedVelocity = velocity;

        switch (mAxisClampingMode)
        {
            case AxisClampingMode.Mode2D:
                clampedVelocity = mAxisClamping.ClampVelocity2DFromColliderCorners(velocity, collider, deltaTime);
                break;

            case AxisClampingMode.ModeDefault:
                // Default mode works from the collider's transform position, so a collider is
                // needed in both modes.
                clampedVelocity = mAxisClamping.ClampVelocityFromPosition(velocity, collider.transform.position, deltaTime);
                break;
        }

        mClampedAxisClampingVelocity = clampedVelocity;

        return clampedVelocity;
    }

    public bool IsVelocityClampedToZeroByClampingBounds(float squareZeroVelocityThreshold = 0)
    {
        // With a positive threshold, the result is true when clamping takes a squared speed from
        // above the threshold to below it. For example, with threshold 0.01, a target speed of 2
        // clamped to 0.05 gives 4 against 0.0025, so true. With zero, the result must be exactly
        // zero.
        if (squareZeroVelocityThreshold > 0)
        {
            return mTargetAxisClampingVelocity.sqrMagnitude > squareZeroVelocityThreshold &&
                   mClampedAxisClampingVelocity.sqrMagnitude < squareZeroVelocityThreshold;
        }
        
        return mTargetAxisClampingVelocity.IsNotZero() && mClampedAxisClampingVelocity.IsZero();
    }

    /// <summary>
    /// Removes external velocity intended to go with the direction that we travelled, in case we approach a surface.
    /// In this instance we could have moved more than we had intended to. If we are moving against the external velocity we can stick to walls.
    /// </summary>
    public void AmendExternalVelocityIfRBVelocityChangedDuringPhysics()
    {
        // The difference between what physics left and what was sent in. Per axis, external
        // velocity shrinks only when this difference opposes it, by at most the difference's size
        // and never past zero. For example, external 3 with a difference of -1 becomes 2; with -5
        // it becomes 0.
        Vector3 diffVelocity = mRigidbody.velocity - (mVelocity + mExternalVelocity);

        // reduce external velocity by the amount we moved more than intended
        for (int i = 0; i < 3; i++)
        {
            if (Mathf.Approximately(mExternalVelocity[i], 0))
            {
                continue;
            }

            if (Mathf.Sign(diffVelocity[i]) == Mathf.Sign(mExternalVelocity[i]))
            {
                continue;
            }

            mExternalVelocity[i] =
                Mathf.MoveTowards(mExternalVelocity[i], 0, Mathf.Abs(diffVelocity[i]));
        }
    }

    /// <summary>
    /// After the physics update we can see if the velocity on the rigidbody has been updated within the tick.
    /// When this happens, we take back the excess velocity, in case it went through a wall or something.
    /// </summary>
    /// <param name="rigidbodyVelocityPrePhysics">Current records the velocity of the rigidbody after the physics step,
    /// but we only want to know if it has gone up within the step so we need to pass in the pre-physics velocity.</param>
    public void LimitRBVelocityIfIncreasedDuringPhysics(Vector3 rigidbodyVelocityPrePhysics)
    {
        // if it hasn't changed, we don't need to limit it
        Vector3 velocity = mRigidbody.velocity;
        if (velocity == rigidbodyVelocityPrePhysics)
        {
            return;
        }

        for (int i = 0; i < 3; i++)
        {
            // Per axis: with the same sign, only growth beyond the pre-physics speed is limited,
            // while a sign flip counts the whole new value as excess. Mathf.Sign treats 0 as
            // positive.
            float rbVelocityGone = velocity[i];
            float beforePhysicsVelocity = rigidbodyVelocityPrePhysics[i];

            float velocityRemainderToClamp;
            float velocityAlreadyAccountedFor;

            // 0 represents we change our direction, if that happens we want to remove ALL extra velocity gone in that direction
            if (Mathf.Sign(rbVelocityGone) == Mathf.Sign(beforePhysicsVelocity))
            {
                // if we aren't drifting more than it, then we want to keep going
                if (Mathf.Abs(rbVelocityGone) <= Mathf.Abs(beforePhysicsVelocity))
                {
                    if (IsLoggingDidNotLimitRBVelocityIfChangedDuringPhysics)
                    {
                    }
                    continue;
                }

                // caused by friction, this is who we are going to want to compare against and adjust
                velocityAlreadyAccountedFor = beforePhysicsVelocity;

                // if some new movement has happened, we compare this
                velocityRemainderToClamp = rbVelocityGone - beforePhysicsVelocity;
            }
            else // if we need to change this later to a certain value then put it here
            {
                velocityAlreadyAccountedFor = 0;
                velocityRemainderToClamp = rbVelocityGone;
            }

            // For example, with limit 10, a velocity of 4 before and 20 after gives an excess of
            // 16, clamped to 10, so the axis becomes 14.
            float limitRBVelocity = LimitRBVelocityIfChangedDuringPhysicsThresholdVelocity[i];

            // anything outside the threshold needs to move back into it
            float clampedRemainder = Mathf.Clamp(velocityRemainderToClamp, -limitRBVelocity, limitRBVelocity);

            if (clampedRemainder != velocityRemainderToClamp)
            {
                if (IsLoggingDidLimitRBVelocityIfChangedDuringPhysics)
                {
                }
                velocity[i] = velocityAlreadyAccountedFor + clampedRemainder;
            }
            else if (IsLoggingDidNotLimitRBVelocityIfChangedDuringPhysics)
            {
            }
        }

        mRigidbody.velocity = velocity;
    }

    /// <summary>
    /// Put any checks for RB velocity changes post-physics.
    /// </summary>
    public void PostPhysicsCacheUpdate()
    {
        // Order matters. External velocity is amended first and then taken off the rigidbody, so
        // both the limit and the new mVelocity see only the kinematic part.
        mRigidbodyVelocityPostPhysics = mRigidbody.velocity;
        RigidbodyVelocityDeltaPhysics = mRigidbodyVelocityPostPhysics - mRigidbodyVelocityPrePhysics;

        AmendExternalVelocityIfRBVelocityChangedDuringPhysics();

        // we take this back off so we can later record the kinematic velocity (the deltas from before the physics step
        mRigidbody.velocity -= mExternalVelocity;

        // this removes all extra velocity gained during physics in the same direction. It might not be entirely correct. At the start of the physics step we will have
        // eliminated the extra velocity in the opposite direction, but there are cases where there could be lingering drift from velocity adjustment between the physics steps.
        LimitRBVelocityIfIncreasedDuringPhysics(mRigidbodyVelocityPrePhysics - mExternalVelocity);

        // Saved after amendment, so the reduced value is what later readers see.
        mPreviouslyAppliedExternalVelocity = mExternalVelocity;

        //Reset because we've applied it to the r.b
        mExternalVelocity = Vector3.zero;

        //Add rigid body velocity, then add any velocity that was added while the cache was out of date.
        if (mVelocityEnabled)
        {
            // The next step starts from what physics left on the rigidbody, so collisions and
            // friction carry over into the cache.
            mVelocity = mRigidbody.velocity + mAddVelocitySetWhenCacheWasOutOfDate;
        }
        else
        {
            mVelocity = Vector3.zero;
        }

        mAddVelocitySetWhenCacheWasOutOfDate = Vector3.zero;
    }

    private Vector3 GetProjectedXZVelocity(Vector3 xzVelocity)
    {
        // While grounded, the XZ value is projected onto the ground plane, assuming a unit normal,
        // and can gain Y. For example, (1,0,0) on normal (-0.6,0.8,0) gives (0.64,0.48,0), speed
        // 0.8. Off the ground Y is only dropped.
        xzVelocity.y = 0;

        if (mGround.IsGrounded)
        {
            Vector3 normal = mGround.GetRaycastHitResults().normal;
            xzVelocity = xzVelocity - Vector3.Dot(xzVelocity, normal) * normal;
            return xzVelocity.normalized * xzVelocity.magnitude;
        }

        return xzVelocity;
    }

    private string meLogPrefix()
    {
        return mTickLog.Prefix() + "VCache: ";
    }

    public void SetAxisClampingMode(AxisClampingMode newMode)
    {
        // Clears the recorded clamp so a reading from the previous mode cannot report clamping.
        mTargetAxisClampingVelocity = mClampedAxisClampingVelocity = Vector3.zero;
        mAxisClampingMode = newMode;
    }

    public void SetAxisClampingBounds(Collider bounds)
    {
        mAxisClamping.SetAxisClampingBounds(bounds);
    }

    /// <summary>
    /// Replaces all bounds. The list's contents are copied, so later changes to the passed list
    /// have no effect.
    /// </summary>
    public void SetAxisClampingBounds(List<Collider> bounds)
    {
        mAxisClamping.SetAxisClampingBounds(bounds);
    }

    public void ClearAxisClampingBounds()
    {
        mAxisClamping.ClearAxisClampingBounds();
    }

    // Positions and velocities are recalculated each time due to wind object changes, time-scaling, etc
    private class AxisClamping
    {
        /// <summary>
        /// Caps how far clamping may pull per second. For example, 10 with a 0.02 step moves at
        /// most 0.2 units per tick.
        /// </summary>
        public float MaxClampSpeed = 10;
        private List<Collider> mClampBounds = new List<Collider>();

        /// <summary>
        /// Returns the nearest point on any bounds box; the point itself is returned when no bounds
        /// are set or it already lies inside one.
        /// </summary>
        public Vector3 ClampPosition(Vector3 inputPosition)
        {
            if (mClampBounds.Count > 0)
            {
                float closestDistance = float.PositiveInfinity;
                Vector3 closestPoint = Vector3.positiveInfinity;

                for (int i = 0; i < mClampBounds.Count; i++)
                {
                    Vector3 closestPointPerBounds = mClampBounds[i].bounds.ClosestPoint(inputPosition);
                    float distance = inputPosition.SquareDistance(closestPointPerBounds);
                    if (distance < closestDistance)
                    {
                        closestDistance = distance;
                        closestPoint = closestPointPerBounds;
                    }
                }

                return closestPoint;
            }

            return inputPosition;
        }

        /// <summary>
        /// Works in displacement: move by velocity times deltaTime, pull toward the bounds by at
        /// most MaxClampSpeed times deltaTime, then divide back. deltaTime must be nonzero.
        /// </summary>
        public Vector3 ClampVelocityFromPosition(Vector3 velocity, Vector3 position, float deltaTime)
        {
            Vector3 clampedVelocity = velocity * deltaTime;

            Vector3 clampedPosition = position + clampedVelocity;
            clampedPosition = Vector3.MoveTowards(clampedPosition, ClampPosition(clampedPosition), MaxClampSpeed * deltaTime);

            clampedVelocity = clampedPosition - position;

            return clampedVelocity / deltaTime;
        }

        /// <summary>
        /// Checks the four XY corners of the moved bounds and corrects using the corner farthest
        /// outside, measured from that same corner at the current position.
        /// </summary>
        public Vector3 ClampVelocity2DFromColliderCorners(Vector3 velocity, Collider capsule, float deltaTime)
        {
            Vector3 clampedVelocity = velocity * deltaTime;

            Bounds boundsSinceWorldTransforms = capsule.bounds;
            boundsSinceWorldTransforms.center += clampedVelocity;

            Vector3 outsideCenterPosition = boundsSinceWorldTransforms.center;
            Vector3 insideCenterPosition = outsideCenterPosition;
            // Starts below zero, so a corner is always chosen even when all are inside; ties keep
            // the earliest corner.
            float biggestSquareDistance = float.NegativeInfinity;
            int xOffsetIndex = 0;
            int yOffsetIndex = 0;
            for (int xOffset = -1; xOffset < 2; xOffset += 2)
            {
                for (int yOffset = -1; yOffset < 2; yOffset += 2)
                {
                    Vector3 outsideCorner = boundsSinceWorldTransforms.center + new Vector3(boundsSinceWorldTransforms.extents.x * xOffset, boundsSinceWorldTransforms.extents.y * yOffset, 0f);
                    Vector3 insideCorner = ClampPosition(outsideCorner);
                    float squareDistance = outsideCorner.SquareDistance(insideCorner);

                    if (squareDistance > biggestSquareDistance)
                    {
                        xOffsetIndex = xOffset;
                        yOffsetIndex = yOffset;
                        outsideCenterPosition = outsideCorner;
                        insideCenterPosition = insideCorner;
                        biggestSquareDistance = squareDistance;
                    }
                }
            }

            Vector3 originalCenterPosition = capsule.bounds.center + new Vector3(capsule.bounds.extents.x * xOffsetIndex, capsule.bounds.extents.y * yOffsetIndex, 0f);

            outsideCenterPosition = Vector3.MoveTowards(outsideCenterPosition, insideCenterPosition, MaxClampSpeed * deltaTime);

            clampedVelocity = outsideCenterPosition - originalCenterPosition;

            return clampedVelocity / deltaTime;
        }

        public void SetAxisClampingBounds(Collider bounds)
        {
            mClampBounds.Clear();
            mClampBounds.Add(bounds);
        }

        public void SetAxisClampingBounds(List<Collider> bounds)
        {
            mClampBounds.Clear();
            mClampBounds.AddRange(bounds);
        }

        public void ClearAxisClampingBounds()
        {
            mClampBounds.Clear();
        }
    }

    public enum AxisClampingMode
    {
        ModeDefault,
        Mode2D
    }
}
