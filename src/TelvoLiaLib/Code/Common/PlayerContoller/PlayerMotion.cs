using System;
using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// Drives player velocity each physics step. It turns stick input into an XZ target according to
/// InputCalculationModes, lerps toward that target with slope alignment in ModeDefault, and hands
/// vertical or linear movement to MotionY and MotionLinear according to MotionModes. MyStart must
/// run before any member that uses the cached references.
/// </summary>
[Serializable]
public class PlayerMotion
{
    [Header("Main")]
    public DevBool IsRecordingDisplacement;

    public DevBool IsDrawingSlopeAlignmentEnabled;
    public DevBool IsDrawingAlignToSlopeNormalEnabled;

    [Tooltip(
        "We cap the boost value so (max speed + boost) does not exceed current speed. However various other interactions (rigidbody micro collisions on collider edges typically) etc can give us a slight downwards boost drift, " +
        "so we only perform the capping if we've exceeded the limit by more than this value.")]
    public float BoostCappingEagernessTolerance = 0.8f;

    [Header("Speed Boosting")]
    public DevBool IsMaxSpeedBoostLoggingEnabled;

    /// <summary>
    /// Degrees per second that the slope normal used for alignment may turn, unless it is snapping.
    /// </summary>
    public float MaxSlopeAlignDeltaDegrees = 100.0f;

    private float mAccelerationScalar = 1;

    [Space(10)] public PlayerMoveXZLerping ModeLerping = null;

    public PlayerMotionY MotionY = null;

    public PlayerMotionLinear MotionLinear = null;

    public PlayerLerpSetCalculator LerpSetCalculator = null;

    /// <summary>
    /// Lerpsets can stretch themselves dynamically based on current speed-lookup-multipler
    /// </summary>
    public bool ScaleAccelerationBasedOnSpeedModifier = false;

    /// <summary>
    /// Lerpsets can account for the speed-lookup based stretching
    /// </summary>
    public bool StretchLerpSetBasedOnSpeedModifier = false;

    public DevBool IsLoggingSetInputCalculationMode;

    [Header("Dev only")]
    public MoveLerp DevCurrentMoveLerp = null;

    [Header("WWISE RTPC")]
    [Tooltip("Value is between 0 to 1")]
        public string PlayerCurrentXZSpeedRTPC;

    [ReadOnly]  public float CurrentXZSpeedPercent;

    public bool IsXZInputDisabled { get; set; }
    public bool IsMotionDisabled { get; set; }

    // Used by tilting.
    private Vector3 mIdleInputXZOverride;
    private Vector3 mAlignToSlopeNormal = Vector3.up;

    /// <summary>
    /// Whether the current motion is XZ aligned to the current surface normal.
    /// It is often the case that non-grounded motion should not be aligned to the current (non-grounded) surface normal.
    /// Disable this if so.
    /// </summary>
    private bool mIsAlignMotionToCurrentSurfaceEnabled = false;

    /// <summary>
    /// Max speed boost based on player interactions (wall-running etc)
    /// </summary>
    private float mMaxSpeedBoost = 0;

    // Wall running.
    // Want to keep this as an approximate for now, as it is unclear what the long term use of this velocity-align-to-rotation thing is.
    private bool mIsVelocityVectorAlignRotationEnabled = false;

    /// <summary>
    /// Last slope-aligned velocity written while grounded, or zero once airborne. Only its Y is
    /// read.
    /// </summary>
    private Vector3 mPreviousXZGroundedVelocity = new Vector3();

    //---

    private PlayerLogic mLogic;

    private Rigidbody mRigidbody;
    private Transform mTransform;

    // References.
    private PlayerGround mGround;

    private PlayerInputStore mInputStore;
    private VelocityCache mVelocityCache;
    private PlayerLerpSets mLerpSets;
    private PlayerSpeedSets mSpeedSets;

    // The modes.

    private InputCalculationModes mInputCalculationMode = InputCalculationModes.ModeNone;

    public enum InputCalculationModes
    {
        ModeNone,
        Mode3DDefault,
        Mode3DDefaultMaxMoveStick,
        Mode2DDefault,

        ModeUseXZInputOverride,
        Mode2DFourWay,  // x AND z input
        ModeLinearInput,    // z only
        ModeNoInputCalculation, // XZ is always zero
    }

    private MotionModes mMotionMode = MotionModes.ModeNone;

    // MOVE METHODS

    public void SetVelocityVectorAlignWithRotation(bool isEnabled)
    {
        mIsVelocityVectorAlignRotationEnabled = isEnabled;
    }

    // ------ Common stuff ------ //

    /// <summary>
    /// Current XZ motion
    /// </summary>
    /// <returns></returns>
    public float GetCurrentFlattenedSpeedXZ()
    {
        return GetCurrentFlattenedVelocityXZ().magnitude;
    }

    public Vector3 GetCurrentFlattenedVelocityXZ()
    {
        return ModeLerping.VelocityCurrent;
    }

    public Vector3 GetCurrentFlattenedVelocityXZIncludingForceVolumes()
    {
        // The force volume total is treated as slope-aligned and flattened the same way, so its Y
        // is lost when airborne.
        return GetCurrentFlattenedVelocityXZ() +
               CalculateXZAlignedVelocityFromSlopeAlignedVelocity(mLogic.MyForceVolumeTracker
                   .GetTotalForce());
    }

    public Vector3 GetCurrentSlopeAlignedVelocityXZ()
    {
        return CalculateSlopeAlignedVelocityFromXZAlignedVelocity(GetCurrentFlattenedVelocityXZ());
    }

    /// <summary>
    /// Note you might want to call getCurrentFlatVelocity if you wish to know
    /// the actual current speed (not the targeted speed).
    /// </summary>
    /// <returns></returns>
    public float GetTargetFlattenedSpeedXZ()
    {
        return GetTargetFlattenedVelocityXZ().magnitude;
    }

    public Vector3 GetTargetFlattenedVelocityXZ()
    {
        return ModeLerping.VelocityTarget;
    }

    public Vector3 GetTargetFlattenedVelocityXZIncludingForceVolumes()
    {
        return GetTargetFlattenedVelocityXZ() +
               CalculateXZAlignedVelocityFromSlopeAlignedVelocity(mLogic.MyForceVolumeTracker
                   .GetTotalForce());
    }

    public Vector3 GetTargetSlopeAlignedVelocityXZ()
    {
        return CalculateSlopeAlignedVelocityFromXZAlignedVelocity(GetTargetFlattenedVelocityXZ());
    }

    public bool IsFlattenedVelocityCurrentMatchingTargetDirection()
    {
        return Vector3.Dot(GetCurrentFlattenedVelocityXZ(), GetTargetFlattenedVelocityXZ()) >= 0.0f;
    }

    /// <summary>
    /// Get current speed as a percentage of target speed.
    /// </summary>
    /// <returns></returns>
    public float GetCurrentSpeedXZAsCappedPercentOfTargetSpeed()
    {
        var value = mVelocityCache.GetCurrentSpeedXZAsPercentageOf(ModeLerping.VelocityTarget.magnitude);
        return value > 1.0f ? 1.0f : value;
    }

    /// <summary>
    /// Get current speed as a percentage of max speed.
    /// </summary>
    /// <returns></returns>
    public float GetCurrentSpeedXZAsCappedPercentOfMaxSpeed()
    {
        var value = mVelocityCache.GetCurrentSpeedXZAsPercentageOf(GetCurrentMaxSpeedIncorporatingAnyBoost());
        return value > 1.0f ? 1.0f : value;
    }

    /// <summary>
    /// How much we need to adjust our current speed to match target speed (-ve if we need to de-accelerate).
    /// </summary>
    /// <returns></returns>
    public float GetSignedTargetCurrentXZSpeedDifference()
    {
        // Take a target of 4. With current 3 in the same direction the result is 1, and with
        // current 6 it is -2. With current 3 in the opposite direction the result is 7, because
        // the old speed must be shed before the new one is gained.
        if (IsMovingInTargetDirection())
        {
            return GetTargetFlattenedSpeedXZ() - GetCurrentFlattenedSpeedXZ();
        }
        else
        {
            return GetTargetFlattenedSpeedXZ() + GetCurrentFlattenedSpeedXZ();
        }
    }

    /// <summary>
    /// Get a speed value somewhere between current flat speed and target flat speed.
    /// </summary>
    /// <returns></returns>
    public float GetMixOfCurrentAndTargetSpeeds()
    {
        var targetSpeed = ModeLerping.VelocityTarget.magnitude;
        var currentSpeed = mVelocityCache.GetVelocityMagnitude();
        // With no target, current speed is returned rather than half of it. Otherwise the result
        // is the midpoint, so 6 and 2 give 4.
        if (targetSpeed == 0)
        {
            return currentSpeed;
        }

        return Mathf.Lerp(currentSpeed, targetSpeed, 0.5f);
    }

    public float GetTargetSpeedAsCappedPercentOfMaxSpeed()
    {
        // Capped at 1, so a target above max speed still reads as 100%.
        return Mathf.Min(ModeLerping.VelocityTarget.magnitude / GetCurrentMaxSpeedIncorporatingAnyBoost(), 1.0f);
    }

    /// <summary>
    /// Is our new target direction different to our current actual direction?
    /// </summary>
    /// <returns></returns>
    public bool IsTargetMotionZeroOrOppositeToCurrentMotion()
    {
        // Outside ModeDefault the XZ lerp doesn't run, so this always reports false there.
        if (mMotionMode != MotionModes.ModeDefault)
        {
            return false;
        }

        var targetVelocity = ModeLerping.VelocityTarget;
        var targetMagSqr = targetVelocity.sqrMagnitude;

        // If the *target* velocity is zero-ish, then consider it neither the same direction nor
        // opposite.
        if (targetMagSqr == 0.0f)
        {
            return true;
        }

        var currentVelocity = ModeLerping.VelocityCurrent;
        // The check is strict, so a perpendicular or zero current velocity doesn't count as
        // opposite.
        var dotProd = Vector3.Dot(currentVelocity, targetVelocity);

        // Do any (non-0) components in the same direction?
        return dotProd < 0;
    }

    public bool IsMovingInTargetDirection()
    {
        // Zero or perpendicular velocities count as moving in the target direction.
        return Vector3.Dot(ModeLerping.VelocityCurrent, ModeLerping.VelocityTarget) >= 0;
    }

    /// <summary>
    /// Current lerp type.
    /// </summary>
    /// <returns></returns>
    public PlayerLerpSet.LerpTypes GetCurrentLerpType()
    {
        return ModeLerping.CurrentLerpType;
    }

    public string DevGetPlayerStatsMessage()
    {
        return "Motion: MaxSpeed=" + GetCurrentMaxSpeedIncorporatingAnyBoost().ToString("0.000") + " = (speedSet=" +
               mSpeedSets.GetCurrentMaxSpeed().ToString("0.000")
               + " + boost=" + mMaxSpeedBoost + ")"
               + " internalFlatVelocity Current=(" + ModeLerping.VelocityCurrent.x + ", " +
               ModeLerping.VelocityCurrent.y + ", " + ModeLerping.VelocityCurrent.z + "),  Target=(" +
               ModeLerping.VelocityTarget.x + ", " + ModeLerping.VelocityTarget.y + ", " +
               ModeLerping.VelocityTarget.z + ")"
               + "    IsAlignedToRotation=" + mIsVelocityVectorAlignRotationEnabled

               + "    InputCalcMode=" + mInputCalculationMode + "    MotionMode=" + mMotionMode;
    }

    /// <summary>
    /// Some animations require a slightly larger speed in order to 'take off'.
    /// If our actual speed is greater than our target speed, use the actual value instead.
    /// </summary>
    /// <returns></returns>
    public float CalculateSpeedMixForAnimatorMotion()
    {
        var targetSpeed = GetTargetFlattenedSpeedXZ();
        var currentSpeed = GetCurrentFlattenedSpeedXZ();

        // Take a target of 3. Same-direction current speeds of 3.4 give 3.4. An opposing current
        // speed gives 3.
        if (IsMovingInTargetDirection() && currentSpeed >= targetSpeed)
        {
            return currentSpeed;
        }

        return targetSpeed;
    }

    // ---- Calculated motion ------ //

    public float AdjustBoostToNotExceedHorizontalVelocity(float attemptedBoostToMaxSpeed)
    {
        var maxSpeed = mSpeedSets.GetCurrentMaxSpeed();
        var maxSpeedAlongXToCurrentVelocity = Mathf.Abs(ModeLerping.VelocityCurrent.x);

        // Only |X| is compared, so Z speed never makes room for a boost. Take max speed 5,
        // tolerance 0.8 and |x| 6. A boost of 1.5 (total 6.5) is kept. A boost of 3 (total 8) is
        // cut to 1. With |x| 4, any boost becomes 0.
        if (maxSpeed + attemptedBoostToMaxSpeed >
            maxSpeedAlongXToCurrentVelocity + BoostCappingEagernessTolerance)
        {
            var availableBoostAmount = maxSpeedAlongXToCurrentVelocity - maxSpeed;
            if (IsMaxSpeedBoostLoggingEnabled)
            {
            }

            // cap boost so we don't exceed velocity
            attemptedBoostToMaxSpeed = Mathf.Max(0, availableBoostAmount);
        }
        else if (IsMaxSpeedBoostLoggingEnabled)
        {
        }

        return attemptedBoostToMaxSpeed;
    }

    public void SetAccelerationScalar(float accelerationScalar)
    {
        mAccelerationScalar = accelerationScalar;
    }

    public void ResetAccelerationScalar()
    {
        mAccelerationScalar = 1.0f;
    }

    public float AttemptToBoostMaxSpeed2DNextFixedUpdate(float attemptedBoostToMaxSpeed)
    {
        attemptedBoostToMaxSpeed = AdjustBoostToNotExceedHorizontalVelocity(attemptedBoostToMaxSpeed);
        // Repeated calls within one step replace each other rather than summing, so the last call
        // wins.
        mMaxSpeedBoost = attemptedBoostToMaxSpeed; // take most recent
        return attemptedBoostToMaxSpeed;
    }

    private void ResetMaxSpeedBoostAccumulator()
    {
        mMaxSpeedBoost = 0;
    }

    public float GetCurrentMaxSpeedIncorporatingAnyBoost()
    {
        // The stored boost goes through the speed set's surface lookup, so it is not necessarily
        // added unchanged.
        return mSpeedSets.GetCurrentMaxSpeed() + mSpeedSets.GetMaxSpeedBoostBasedOnCurrentSurface(mMaxSpeedBoost);
    }


    // calcluates velocity used for lerping
    private Vector3 calculateTargetVector(Vector3 inputVector, float inputVectorMagnitude,   float minSpeed, float maxSpeed)
    {
        // A released stick yields exact zero here rather than the low end of the mapped speed
        // range, and it avoids normalizing a zero vector.
        if (inputVectorMagnitude == 0)
        {
            return Vector3.zero;
        }

        // map to our speed range (between min and max speed)
        var speed = MoveMath.MapClamped(inputVectorMagnitude, 
            0, 1, minSpeed, maxSpeed);

        return inputVector.normalized * speed;
    }

    /// <summary>
    /// Convert e.g., (0,5.0,3.0) slope (5.83 actual speed) to transform XZ HUD speed assuming we are grounded (3.0).
    /// </summary>
    public Vector3 CalculateXZAlignedVelocityFromSlopeAlignedVelocity(Vector3 slopeAlignedVelocity)
    {
        // Airborne, Y is simply dropped. A velocity of (0, 5, 3) becomes (0, 0, 3).
        if (!mGround.IsGrounded)
        {
            slopeAlignedVelocity.y = 0;
            return slopeAlignedVelocity;
        }

        // Grounded, the full magnitude is laid along the horizontal direction, so (0, 5, 3)
        // becomes about (0, 0, 5.83). A purely vertical velocity has no horizontal direction, and
        // normalizing it gives zero.
        Vector3 transformRelativeVelocity = Vector3.ProjectOnPlane(slopeAlignedVelocity, Vector3.up);

        // Stops gravity pulling down the speed.
        Vector3 currentXZAlignedVel = transformRelativeVelocity.normalized * slopeAlignedVelocity.magnitude;

        if (IsDrawingSlopeAlignmentEnabled)
        {
            var debugStartPos = mLogic.transform.position + slopeAlignedVelocity;
            var debugEndPos = mLogic.transform.position + currentXZAlignedVel;
            var debugDelta = (debugEndPos - debugStartPos);

        }

        return currentXZAlignedVel;
    }


    /// <summary>
    /// Convert e.g. xzAlignedVelocity (4.0, 0, 0) to (4.4, y, 0) offset by current slope.
    /// </summary>
    /// <param name="xzAlignedVelocity"></param>
    /// <returns></returns>
    private Vector3 CalculateSlopeAlignedVelocityFromXZAlignedVelocity(Vector3 xzAlignedVelocity)
    {
        return CalculateSlopeAlignedVelocityFromXZAlignedVelocity(xzAlignedVelocity, mGround.GetGroundedNormal());
    }

    private Vector3 CalculateSlopeAlignedVelocityFromXZAlignedVelocity(Vector3 xzAlignedVelocity, Vector3 surfaceNormal)
    {
        Vector3 dirForProj = xzAlignedVelocity.normalized;

        // Only the normal's lean along the direction of travel is kept. Sideways tilt is dropped,
        // so motion pitches up or down but never veers across the slope.
        Vector3 normalVelocityAlignedXZ = Vector3.Project(surfaceNormal, dirForProj);

        normalVelocityAlignedXZ.y = surfaceNormal.y;

        // Used to align positive Y to the horizontal (XZ) projection of the currently grounded normal.
        Quaternion forSlopeDirectionAlign = Quaternion.FromToRotation(Vector3.up, normalVelocityAlignedXZ);

        // A rotation keeps length, so a grounded round trip through
        // CalculateXZAlignedVelocityFromSlopeAlignedVelocity returns the same speed.
        var slopeAlignedVelocity = forSlopeDirectionAlign * xzAlignedVelocity;

        if (IsDrawingSlopeAlignmentEnabled)
        {
        }

        return slopeAlignedVelocity;
    }

    public void SetVelocityXAccountingForSlope(float x)
    {
        // The currentVelocity property is actually the ground speed, so we need to
        // get the actual movement.
        if (mGround.IsGrounded)
        {
            // because mini gravity every frame is accounted for in the actual rigidbody velocity.
            // just use it!
            // Then: rotate to relevenat slope
            var vel = mVelocityCache.GetVelocity();

            // flatten (reconstructing VELOCITY_MOVE):
            var flat = CalculateXZAlignedVelocityFromSlopeAlignedVelocity(vel);

            // Set new x.
            flat.x = x;

            // save to VELOCITY:
            var final = CalculateSlopeAlignedVelocityFromXZAlignedVelocity(flat);
            mVelocityCache.SetVelocity(final);
        }
        else
        {
            mVelocityCache.SetVelocityX(x);
        }
    }

    public void SetVelocityXZAccountingForSlope(Vector3 velocityXZ)
    {
        // The currentVelocity property is actually the ground speed, so we need to
        // get the actual movement.
        if (mGround.IsGrounded)
        {
            // because mini gravity every frame is accounted for in the actual rigidbody velocity.
            // just use it!
            // Then: rotate to relevenat slope
            var vel = mVelocityCache.GetVelocity();

            // flatten (reconstructing VELOCITY_MOVE):
            var flat = CalculateXZAlignedVelocityFromSlopeAlignedVelocity(vel);

            // Set new x.
            flat.x = velocityXZ.x;
            flat.z = velocityXZ.z;

            // save to VELOCITY:
            var final = CalculateSlopeAlignedVelocityFromXZAlignedVelocity(flat);
            mVelocityCache.SetVelocity(final);
        }
        else
        {
            mVelocityCache.SetVelocityXZ(velocityXZ);
        }
    }

    /// <summary>
    /// Process velocity lerp for XZ.
    /// </summary>
    /// <param name="inputVector"></param>
    private void MoveXZLerpingFixedUpdate(Vector3 inputVector)
    {
        var isGrounded = mGround.IsGrounded;

        if (!isGrounded)
        {
            mPreviousXZGroundedVelocity = Vector3.zero;
        }

        bool isSurfaceAligned = mVelocityCache.IsNewPlayerMovementSystemEnabled && (mIsAlignMotionToCurrentSurfaceEnabled);
        Vector3 xzAlignedVelocity;
        if (isSurfaceAligned)
        {
            var fullVelocity = mVelocityCache.GetVelocity();
            // The Y of the last grounded slope velocity written here replaces the live Y. Gravity
            // or other vertical changes made since then therefore don't leak into the flattened XZ
            // speed. When airborne this Y is zero.
            fullVelocity.y = mPreviousXZGroundedVelocity.y;


            // This will translate the velocity (which must be in relation to the current surface normal)
            // to our raw XZ space.
            xzAlignedVelocity = CalculateXZAlignedVelocityFromSlopeAlignedVelocity(fullVelocity);

        }
        else
        {
            xzAlignedVelocity = mVelocityCache.GetVelocityXZ();
        }

        // If our velocity is not a direct match with our desired rotation, then treat
        // the velocity as if it is aligned to be forward.
        // Noting ths will mean any move input will be ignored as well (we'll only support max throttle in this case).
        Vector3 fwd;
        if (mIsVelocityVectorAlignRotationEnabled)
        {
            fwd = mTransform.forward;
            fwd.y = 0;
            fwd.Normalize(); // just in case
            inputVector = fwd * inputVector.magnitude;
            xzAlignedVelocity = fwd * xzAlignedVelocity.magnitude;
        }

        var newXZVelocity = CalculateNewXZVelocity(inputVector, xzAlignedVelocity, GetCurrentMaxSpeedIncorporatingAnyBoost());

        // MaxSlopeAlignDeltaDegrees is a rate per second. At 100 with a 0.02 s delta, the stored
        // normal turns at most 2 degrees per call.
        var deltaInRad = MaxSlopeAlignDeltaDegrees * Mathf.Deg2Rad * Time.deltaTime;
        // A velocity moving along or away from the ground eases the normal over. A velocity
        // pressing into the new surface snaps it at once.
        if (Vector3.Dot(mVelocityCache.GetVelocity(), mGround.GetGroundedNormal()) >= 0.0f)
        {
            // slowly realign to new ground
            mAlignToSlopeNormal = Vector3.RotateTowards(mAlignToSlopeNormal,
                mGround.GetGroundedNormal(), deltaInRad, 0);
        }
        else
        {
            mAlignToSlopeNormal = mGround.GetGroundedNormal();
            // immediately realign
        }

        if (isSurfaceAligned && isGrounded && (mIsAlignMotionToCurrentSurfaceEnabled))
        {
            ModeLerping.VelocityCurrent = newXZVelocity;

            // slopeAlignedCurrentVel
            var slopeAlignedVelocity = CalculateSlopeAlignedVelocityFromXZAlignedVelocity(newXZVelocity, mAlignToSlopeNormal);

            Vector3 delta = slopeAlignedVelocity - mVelocityCache.GetVelocity();
            // Adding the difference leaves the cache at exactly slopeAlignedVelocity, including Y,
            // since the slope tilt owns vertical speed while grounded.
            mVelocityCache.AddToVelocity(delta, "moveXZLerp");

            mPreviousXZGroundedVelocity = slopeAlignedVelocity;
        }
        else 
        {
            // Off this branch, VelocityCurrent is the unaligned XZ result, while the grounded
            // branch stores it before tilting.
            Vector3 delta = newXZVelocity - mVelocityCache.GetVelocity();
            delta.y = 0;   // we handle Y separately
            mVelocityCache.AddToVelocity(delta, "moveXZLerp");


            ModeLerping.VelocityCurrent = newXZVelocity;
        }

        if (ModeLerping.IsDebugDrawEnabled)
        {
            Vector3 oldVel = mRigidbody.velocity;
            Vector3 newVel = mVelocityCache.GetVelocity();
            var debugPos = mTransform.position;
            debugPos.y += 0.1f;

        }
    }

    private MoveLerp GetMoveLerp(PlayerLerpSet.LerpTypes lerpType, out float accelerationScalar)
    {
        accelerationScalar = 1;

        PlayerLerpSet currentLerpSet = mLerpSets.GetCurrentLerpSet();

        ObjectSurfaceMovementSettings ms = mLogic.ObjectSurfaceTracker.SurfaceMovementSettings;
        if (ms != null)
        {
            MoveLerp slerp = ms.GetMoveLerpOverride(currentLerpSet, lerpType);
            if (slerp != null)
            {
                // An override lerp returns with the scalar left at 1, so the surface's
                // acceleration and deceleration scalars are ignored for it.
                return slerp;
            }

            {
               // Every lerp type other than Accel uses the deceleration scalar.
               accelerationScalar = lerpType != PlayerLerpSet.LerpTypes.Accel ? 
                    ms.DecelerationScalar : ms.AccelerationScalar;
            }
        }

        return currentLerpSet.GetMoveLerp(lerpType);
    }

    private AnimationCurve GetSlopeAccelerationCurve()
    {
        if (!mGround.IsGrounded)
        {
            return null;
        }

        ObjectSurfaceMovementSettings ms = mLogic.ObjectSurfaceTracker.SurfaceMovementSettings;
        if (ms == null)
        {
            return null;
        }

        PlayerLerpSet currentLerpSet = mLerpSets.GetCurrentLerpSet();

        return ms.GetSlopeAccelerationCurve(currentLerpSet);
    }

    /// <summary>
    /// Calculate the new XZ velocity using internal state.
    /// Note: Updates lerpsets state from Instant to CurrentLerp on each lerp. May be worth seeing if this can be moved
    /// elsewhere/allow for e.g. unit testing.
    /// </summary>
    /// <param name="inputVector">The vector of user input (controller, keyboard, mouse),
    /// e.g., (0.4, 0.0, 0.9).</param>
    /// <param name="xzCurrentVelocity">Our previous XZ velocity, e.g, (4cms, 0, 0)</param>
    /// <param name="currentMaxSpeed"></param>
    /// <returns></returns>
    private Vector3 CalculateNewXZVelocity(Vector3 inputVector, 
        Vector3 xzCurrentVelocity,
        float currentMaxSpeed)
    {
        @Vector3 xzVelocityPrev = xzCurrentVelocity;

        Vector3 velocity = xzVelocityPrev;

        // Make a lerp target with magnitude of input using...
        var xzTarget = calculateTargetVector(inputVector, inputVector.magnitude, ModeLerping.MinSpeed, currentMaxSpeed);
        // The target is stored before the instant check, so target getters stay current even when
        // lerping is skipped. The instant path leaves the lerp type untouched.
        ModeLerping.VelocityTarget = xzTarget;

        if (ModeLerping.IsLerpingInstant)
        {
            return ModeLerping.VelocityTarget;
        }

        var lerpType = LerpSetCalculator.CalculateLerpType(xzCurrentVelocity, xzTarget, currentMaxSpeed);

        mLerpSets.SetCurrentLerpType(lerpType);
        ModeLerping.CurrentLerpType = lerpType;


        float surfaceAccelerationScalar = 1;

        MoveLerp currentMoveLerp = GetMoveLerp(lerpType, out surfaceAccelerationScalar);

        Vector3 xzVelocityToLerp = xzVelocityPrev;

        var accelerationScalar = surfaceAccelerationScalar;

        // The extra scalars apply only when accelerating without reversing. Decelerating, or
        // accelerating against the current velocity, uses the surface scalar alone.
        if (lerpType == PlayerLerpSet.LerpTypes.Accel && Vector3.Dot(xzCurrentVelocity, xzTarget) >= 0)
        {
            accelerationScalar *= mAccelerationScalar;
            if (ScaleAccelerationBasedOnSpeedModifier)
            {
                accelerationScalar *= mSpeedSets.GetCurrentSpeedSet().GetAccelerationLookupStretchFactor();
            }

            if (StretchLerpSetBasedOnSpeedModifier)
            {
                // This only changes where the lerp curve is sampled. With a stretch factor of 2, a
                // speed of 6 is looked up as 3. The velocity actually moved starts from the
                // unscaled value.
                xzVelocityToLerp /= mSpeedSets.GetCurrentSpeedSet().GetAccelerationLookupStretchFactor();
            }
        }
        var accelerationAmount = currentMoveLerp.TowardsXZAcceleration(xzVelocityToLerp, xzTarget);

        // move towards the target using our acceleration as the delta, multiplying by accelerationScalar
        {
            // The lerp result is a rate per second, hence the delta time factor. MoveTowards never
            // overshoots the target.
            velocity =
                Vector3.MoveTowards(velocity, xzTarget, accelerationAmount 
                                                        * accelerationScalar
                                                        * Time.deltaTime);
        }

        AnimationCurve slopeCurve = GetSlopeAccelerationCurve();
        if (slopeCurve != null)
        {
            float groundedSlopeAngleDeg = mGround.GetGroundedSlopeAngleDeg();
            float xVal = slopeCurve.Evaluate(groundedSlopeAngleDeg);


               Vector3 min = mGround.GetDownhillDirection2D(Vector3.zero);

            Vector3 maxXZ = CalculateXZAlignedVelocityFromSlopeAlignedVelocity(min * currentMaxSpeed);
            // The curve maps slope angle to a per-second pull toward max speed in the downhill
            // direction. It is applied after the input lerp and can drag velocity away from the
            // input target.
            velocity = Vector3.MoveTowards(velocity, maxXZ, xVal * Time.deltaTime);
        }

        return velocity;
    }

    public void SetAlignMotionToCurrentSurface(bool isEnabled)
    {
        mIsAlignMotionToCurrentSurfaceEnabled = isEnabled;
    }

    // ----  player lifecycle ---- //

    public void MyStart(PlayerLogic logic)
    {
        mLogic = logic;

        mVelocityCache = logic.VelocityCache;
        mRigidbody = logic.MyRigidbody;
        mTransform = mRigidbody.transform;
        mGround = logic.Ground;
        mInputStore = logic.InputStore;
        mLerpSets = logic.LerpSets;
        mSpeedSets = logic.SpeedSets;



        mIsAlignMotionToCurrentSurfaceEnabled = true;

        LerpSetCalculator.MyStart();

        mInputCalculationMode = InputCalculationModes.ModeNone;
        // The mode is cleared first so the setter starts from a known state.
        SetInputCalculationMode(InputCalculationModes.Mode3DDefault);

        mMotionMode = MotionModes.ModeNone;
        // Entering ModeDefault touches neither MotionY nor MotionLinear. That is why this can run
        // before their MyStart calls below. Entering another mode here would need them started
        // first.
        SetMotionMode(MotionModes.ModeDefault);

        MotionY.MyStart(logic, mRigidbody, mVelocityCache, logic.GravitySets, mGround, mSpeedSets);
        MotionLinear.MyStart(mVelocityCache);

        mLogic.MyObjectEventDispatcher.Subscribe<ObjectSurfaceChangedEvent>(OnSurfaceChangeEvent);

    }

    public void OnDestroy()
    {
        // mLogic is only assigned in MyStart, so this must not run unless MyStart has.
        mLogic.MyObjectEventDispatcher.Unsubscribe<ObjectSurfaceChangedEvent>(OnSurfaceChangeEvent);
    }

    private void OnSurfaceChangeEvent(ObjectSurfaceChangedEvent eventParams)
    {
        ObjectSurfaceMovementSettings ms = mLogic.ObjectSurfaceTracker.SurfaceMovementSettings;
        if (ms != null)
        {
            // Surface entry can only slow the player. Scalars of 1 or more are ignored.
            if (ms.VelocityScalarOnEnter < 1.0f)
            {
                var xzVel = Mathf.Abs(mLogic.VelocityCache.GetVelocityXZ().magnitude);

                mVelocityCache.ScaleVelocityXZ(ms.VelocityScalarOnEnter, xzVel);
            }
        }
    }

    public InputCalculationModes GetInputCalculationMode()
        {
        return mInputCalculationMode;
        }

    public void SetInputCalculationMode(InputCalculationModes newMode)
    {
        if (IsLoggingSetInputCalculationMode)
        {

        }
        mInputCalculationMode = newMode;
    }

    /// <summary>
    /// Forces calculation moveInput to be the given X/Z input while mode mInputCalcMode is ModeUseXZInputOverride.
    /// </summary>
    /// <param name="inputXZ"></param>
    public void SetIdleInputXZOverride(Vector3 inputXZ)
    {
        mIdleInputXZOverride = inputXZ;
    }

    /// <summary>
    /// Processes move inputs into an XZ Vector and separate y scalar.
    /// </summary>
    /// <param name="moveInputXZ">The calculated XZ input.</param>
    /// <param name="moveInputY">The calculated Y input (-1, 0, 1).</param>
    private void mCalculateMoveInput(out Vector3 moveInputXZ, out float moveInputY)
    {
        moveInputXZ = mInputStore.MoveStick.InputVectorXZCameraAdjusted;
        moveInputY = 0;

        // ModeNone and Mode3DDefault match no case, so the camera-adjusted stick passes through
        // unchanged.
        switch (mInputCalculationMode)
        {
            // 3D movement using camera angle to push player away and 
            // stick eccentricity (0-1) to vary force.
            case InputCalculationModes.Mode3DDefault:
                break;
            case InputCalculationModes.Mode3DDefaultMaxMoveStick:
                // A zero stick stays zero. Any other deflection becomes full throttle.
                moveInputXZ.Normalize();
                break;
            case InputCalculationModes.ModeUseXZInputOverride:
                moveInputXZ = mIdleInputXZOverride;
                break;
            // 2D movement using x value only from input.
            // (z would be depth on a normal FPS/TPS base camera rig).
            case InputCalculationModes.Mode2DDefault:
                moveInputXZ.z = 0;
                break;
            case InputCalculationModes.Mode2DFourWay:
                // In both 2D four-way and linear modes, stick Z feeds the Y channel and is removed
                // from XZ.
                moveInputY = moveInputXZ.z;
                moveInputXZ.z = 0;
                break;
            case InputCalculationModes.ModeLinearInput:
                moveInputY = moveInputXZ.z;
                moveInputXZ.z = 0;
                break;
            case InputCalculationModes.ModeNoInputCalculation:
                moveInputXZ = Vector3.zero;
                break;
        }
    }

    // ---- main lifecycle ---- //

    public void MyFixedUpdate()
    {
        // Returning here also skips the boost reset at the end, so a pending boost survives until
        // motion is enabled again.
        if (IsMotionDisabled)
        {
            return;
        }

        Vector3 moveInputXZ;
        float moveInputY;

        if (IsXZInputDisabled)
        {
            moveInputXZ = Vector3.zero;
            moveInputY = 0;
        }
        else
        {
            mCalculateMoveInput(out moveInputXZ, out moveInputY);
        }


        // The boost read during this switch is cleared right after it.
        // AttemptToBoostMaxSpeed2DNextFixedUpdate must therefore be called again before every
        // fixed step for the boost to persist.
        switch (mMotionMode)
        {
            case MotionModes.ModeDefault:
                MoveXZLerpingFixedUpdate(moveInputXZ);
                MotionY.MyFixedUpdate(moveInputY);
                break;
            case MotionModes.ModeXZLerpingDisabled:
                MotionY.MyFixedUpdate(moveInputY);
                break;
            case MotionModes.ModeLinearMotionFixedUpdate:
                MotionLinear.MyFixedUpdate(moveInputY);
                break;
            case MotionModes.ModeNoMotion:
                break;
            case MotionModes.ModeNone:
            default:
                break;
        }

        // reset accumulated max speed boost
        ResetMaxSpeedBoostAccumulator();
    }

    public void MyLateUpdate()
    {
        if (IsMotionDisabled)
        {
            return;
        }

        Vector3 moveInputXZ;
        float moveInputY;

        if (IsXZInputDisabled)
        {
            moveInputXZ = Vector3.zero;
            moveInputY = 0;
        }
        else
        {
            mCalculateMoveInput(out moveInputXZ, out moveInputY);
        }

        
        switch (mMotionMode)
        {
            case MotionModes.ModeLinearMotionLateUpdate:
                MotionLinear.MyLateUpdate(moveInputY);
                break;
            case MotionModes.ModeNone:
            case MotionModes.ModeDefault:
            case MotionModes.ModeXZLerpingDisabled:
            case MotionModes.ModeLinearMotionFixedUpdate:
            case MotionModes.ModeNoMotion:
            default:
                break;
        }
    }

    public MotionModes GetMotionMode()
    {
        return mMotionMode;
    }

    public enum MotionModes
    {
        ModeNone,
        ModeDefault,
        ModeLinearMotionFixedUpdate, // linear movement (1/-1 velocity: currently always vertical)
        ModeLinearMotionLateUpdate,
        ModeXZLerpingDisabled,  // no lerping (y motion always available)
        ModeNoMotion,
        ModeKinematic
    }

    public void SetMotionMode(MotionModes newMode)
    {
        // Linear motion exits only on a real mode change, but the switches below run even when the
        // mode is set to itself.
        if (mMotionMode != newMode)
        {
            if (mMotionMode == MotionModes.ModeLinearMotionFixedUpdate ||
                mMotionMode == MotionModes.ModeLinearMotionLateUpdate)
            {
                MotionLinear.Exit();
            }
        }

        // Leaving ModeNoMotion restores gravity, and leaving ModeKinematic makes the body dynamic
        // again. Re-setting the same mode reapplies its entry actions after this.
        switch (mMotionMode)
        {
            case MotionModes.ModeNoMotion:
                MotionY.SetMode(PlayerMotionY.Modes.WithGravity);
                break;
            case MotionModes.ModeKinematic:
                mLogic.MyRigidbody.isKinematic = false; break;
        }


        switch (newMode)
        {
            case MotionModes.ModeDefault:
                break;
            case MotionModes.ModeXZLerpingDisabled:
                break;
            case MotionModes.ModeLinearMotionFixedUpdate:
            case MotionModes.ModeLinearMotionLateUpdate:
                // Enter zeroes linear velocity every time this is set, including when already in
                // that mode.
                MotionLinear.Enter();
                break;
            case MotionModes.ModeNoMotion:
                // Velocity is cleared and gravity removed so the player stays exactly where it is.
                mVelocityCache.ResetVelocity();
                MotionY.SetMode(PlayerMotionY.Modes.NoGravity);
                break;
            case MotionModes.ModeKinematic:
                mLogic.MyRigidbody.isKinematic = true;
                mLogic.MyRigidbodyMover.enabled = true; break;
            case MotionModes.ModeNone:
            default:
                break;
        }

        mMotionMode = newMode;
    }

    public void ForceNewPositionAndResetInterpolation(Vector3 position)
    {
        // Both are written so the transform and the physics body agree immediately.
        mTransform.position = position;
        mRigidbody.position = position;
        mLogic.Predict.ForgetPreviousTransforms();
    }

    public bool IsMovingAtBoostedSpeed(float tolerance)
    {
        // Only |X| counts. With a max boosted 2D speed of 8 and a tolerance of 0.5, an |x| of 7.5
        // or more passes.
        return Mathf.Abs(mVelocityCache.GetVelocityX()) >= mSpeedSets.GetMaxBoostedSpeed2D() - tolerance;

    }

    private void RecordDisplacement()
    {
    }
}
