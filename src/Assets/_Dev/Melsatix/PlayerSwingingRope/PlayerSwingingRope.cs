/*
 * Tracks the rope nearest the player, decides whether the player is close enough to grab it, and
 * passes position, rotation, rigidity and shimmer calls to that rope while the player hangs on it.
 * MyStart must run first to supply the player components. MyUpdate searches for ropes only while
 * the player is not holding one, and drives an animator override layer with a grab-pose weight
 * that grows as a joint the player is facing gets closer. GrabRope and ReleaseRope switch mode
 * through SetMode. A release starts two timers: an anti-regrab lock on that rope, and an anti-spam
 * window that flags a quick re-grab of the same rope.
 */
using UnityEngine;

[System.Serializable]
public class PlayerSwingingRope
{
    /// <summary>
    /// Sub-state index on the animator override layer for the proximity grab pose; the same index
    /// is used both to request the pose and to clear it.
    /// </summary>
    private const int ProximityGrabPoseBlendingSubStateIndex = 2;

    public DevBool IsDrawingSearchPosition;
    [Tooltip("The player can regrab a rope afte the velocity is less than this.")]
    public float AntiRegrabAllowRegrabVelocityYLessthanThreshold;
    [Tooltip("Ropes with a RopeSwingScale below this value will be considred static")]
    public float StaticRopeThreshold = 0.055f;
    public DevBool IsRopeGrabFailLoggingEnabled;
    public DevBool IsGrabPoseBlendingLoggingEnabled;
    public DevBool IsAntiSpamLoggingEnabled;
    [Header("Blending into grab")]
    public float GrabOverrideAtMaxWeightMinDistance = 1.2f;
    public float GrabOverrideAtMinWeightMaxDistance = 5f;
    [Header("Proximity to allow grab")]
    public float ActivationDistanceToClosestJoint = 1f;
    [Header("Anti-regrab")]
    [Tooltip("The regrab is only allowed if the player has been moving downwards for this duration or more.")]
    public float AntiRegrabEndAfterMovingDownDuration = 0.15f;
    [Tooltip("The player can start to blend in a regrab rope after the velocity is less than this (but still won't actually complete the regrab).")]
    public float AntiRegrabAllowBlendingVelocityYLessThanThreshold = 4f;
    [Header("Anti-SPAM (For grabbing same rope)")]
    public float AntiSpamCheckingDuration = 0.8f;
    public Vector3 SearchPositionOffset;

    /// <summary>
    /// Starts at None so that the first SetMode call in MyStart runs no exit logic.
    /// </summary>
    private Modes mMode;
    private bool mIsRopeAvailable;
    private SwingingRopeTracker mSwingingRopeTracker;
    private float mTotalRopeLength;
    private float mRopeTopLimit;
    private bool mIsRopeStatic;
    /// <summary>
    /// Length along the rope to the point nearest the player, captured on entering GrabbingOnRope
    /// and returned by GrabRope.
    /// </summary>
    private float mGrabbingOnRopeDistanceDownRope;
    private AntiRegrabMode mAntiRegrabMode;
    private bool mAntiRegrabHasStartedMovingDownwards;
    /// <summary>
    /// Instance ID of the rope last released. Zero means no rope is locked, and AntiRegrabUpdate
    /// does nothing when the ID is zero and regrab is allowed.
    /// </summary>
    private int mAntiRegrabRopeInstanceID;
    private float mAntiRegrabEndAfterMovingDownCountdown;
    /// <summary>
    /// Reloaded to AntiSpamCheckingDuration on each release; a grab made while it is above zero is
    /// checked against the locked rope ID.
    /// </summary>
    private float mAntiSpamCheckingCountdown;
    private bool mAntiSpamIsMostRecentGrabSpam;
    private bool mIsProximityGrabPoseBlendingEnabled;
    private Transform mPlayerTransform;
    private PlayerGround mPlayerGround;
    private PlayerRotate mPlayerRotate;
    private PlayerAnimatorLayerOverride mPlayerAnimatorLayerOverride;
    private VelocityCache mVelocityCache;
    private PlayerLogic mPlayerLogic;
    /// <summary>
    /// Result buffers passed by ref into the tracker and rope queries. ClosestRope persists here
    /// and is the rope every later call acts on.
    /// </summary>
    [SerializeField, HideInInspector] private SwingingRopeTracker.AllRopesSearchResults mAllRopesSearchResults;
    [SerializeField, HideInInspector] private SwingingRope.CalculateLengthAlongRopeResults mCalculateLengthAlongRopeResults;
    [SerializeField, HideInInspector] private SwingingRope.CalculatePositionOnRopeResults mCalculatePositionOnRopeResults;

    enum Modes
    {
        None,
        NotOnRopeLookingForRope,
        GrabbingOnRope
    }
    enum AntiRegrabMode
    {
        None,
        RegrabAllowed,
        RegrabForbidden,
        RegrabForbiddenBlendingAllowed
    }

    public void MyStart(Transform playerTransform, SwingingRopeTracker ropeSwingRopeTracker, PlayerAnimatorLayers playerAnimatorLayers,
        PlayerGround playerGround, PlayerRotate playerRotate, VelocityCache velocityCache, PlayerLogic playerLogic)
    {
        mAntiRegrabMode = AntiRegrabMode.None;
        AntiRegrabSetMode(AntiRegrabMode.RegrabAllowed);

        // With mMode at None, SetMode's exit switch does nothing and its entry check for a release
        // fails, so no rope is touched before the references below are assigned.
        mMode = Modes.None;
        SetMode(Modes.NotOnRopeLookingForRope);

        mPlayerTransform = playerTransform;
        mSwingingRopeTracker = ropeSwingRopeTracker;
        mPlayerGround = playerGround;
        mPlayerRotate = playerRotate;
        mVelocityCache = velocityCache;
        mPlayerLogic = playerLogic;

        mPlayerAnimatorLayerOverride = playerAnimatorLayers.LayerOverride;
        mIsProximityGrabPoseBlendingEnabled = true;
    }

    public void DoReset()
    {
        // The mode change comes first so that release handling still sees the held rope; clearing
        // ClosestRope afterwards makes IsGrabbingRope false.
        SetMode(Modes.NotOnRopeLookingForRope);
        mAllRopesSearchResults.ClosestRope = null;
    }

    public void MyUpdate()
    {
        // The anti-spam timer counts down every update, whatever the mode.
        AntiSpamUpdate();

        switch (mMode)
        {
            case Modes.None:
                break;

            case Modes.NotOnRopeLookingForRope:
                // The anti-regrab lock only advances while the player is not on a rope.
                AntiRegrabUpdate();
                Vector3 playerPosition = mPlayerTransform.position + SearchPositionOffset;
                // Only the strict RegrabForbidden mode excludes the released rope from the search.
                // In the blending-allowed mode that rope can still be found, so the pose can blend
                // toward it, and it is then marked unavailable below.
                int ropeToIgnore = (mAntiRegrabMode == AntiRegrabMode.RegrabForbidden) ? mAntiRegrabRopeInstanceID : 0;
                mIsRopeAvailable = mSwingingRopeTracker.FindClosestRope(playerPosition, ref mAllRopesSearchResults, ropeToIgnore);
                // Runs before the availability veto, so a rope that cannot be grabbed can still
                // drive the grab pose.
                UpdateGrabPoseBlending();                               
                if (mAntiRegrabMode == AntiRegrabMode.RegrabForbiddenBlendingAllowed && mIsRopeAvailable && mAllRopesSearchResults.ClosestRope.GetInstanceID() == mAntiRegrabRopeInstanceID)
                {
                    mIsRopeAvailable = false;
                }
                break;

            case Modes.GrabbingOnRope:
                // While the player hangs on a rope, IsCloseEnoughToGrabRope always fails.
                mIsRopeAvailable = false;
                break;

            default:
                break;
        }
    }

    public void ProximityGrabPoseBlendingSetEnable(bool isEnabled)
    {
        mIsProximityGrabPoseBlendingEnabled = isEnabled;
    }

    /// <summary>
    /// Returns 0 if blending is disabled or the player is grounded. It also returns 0 if the joint
    /// is more than 0.1 units off in x on the side the player is not facing. For example, a joint
    /// at x=3 with the player at x=1 gives +2, so the player must face +x.
    /// </summary>
    private float CalculateWeight(Vector3 ropeJointPosition, float ropeJointProximityDistanceSqr)
    {
        if (!mIsProximityGrabPoseBlendingEnabled || mPlayerGround.IsGrounded)
        {
            return 0f;
        }

        float signedDistanceToRopeJoint = ropeJointPosition.x - mPlayerTransform.position.x;
        // Only blend if actually approaching it from facing direction, not moving away, otherwise it can seem confusing. This reduces the likelihood of this.
        if (Mathf.Abs(signedDistanceToRopeJoint) > 0.1f)    // No sign if zero. For this kind of task, insteaded thresholded to 0.1 so no sign if very close.
        {
            float sign = Mathf.Sign(signedDistanceToRopeJoint);
            bool isApproachingJoint = mPlayerRotate.GetSignOfFacedDirection2DInX() == sign;
            if (!isApproachingJoint)
            {
                return 0f;
            }
        }

        // The search result is squared, so the root is taken before mapping to a 0-1 weight.
        float distanceToClosestRopeJoint = Mathf.Sqrt(ropeJointProximityDistanceSqr);
        float blendWeightFloatZeroToOne = MoveMath.MapClamped(distanceToClosestRopeJoint, GrabOverrideAtMaxWeightMinDistance, GrabOverrideAtMinWeightMaxDistance, 1f, 0f);

        return blendWeightFloatZeroToOne;
    }

    /// <summary>
    /// Any positive weight requests the sub-state as active; a zero weight requests it inactive
    /// with weight 0.
    /// </summary>
    private void UpdateGrabPoseBlending()
    {
        float weight = CalculateWeight(mAllRopesSearchResults.ClosestJointResults.ClosestJointPosition , mAllRopesSearchResults.ClosestJointResults.SqrDistanceToClosestJointPosition);

        if (weight > 0f)
        {
            mPlayerAnimatorLayerOverride.RequestSetSubStateAndWeight(isRequestingActive: true, ProximityGrabPoseBlendingSubStateIndex, weight);
        }
        else
        {
            mPlayerAnimatorLayerOverride.RequestSetSubStateAndWeight(isRequestingActive: false, ProximityGrabPoseBlendingSubStateIndex, 0f);
        }
    }

    /// <summary>
    /// Requires an available rope while searching and the closest joint within the activation
    /// distance. If that rope is the locked one, the caller's permission is also required. With an
    /// activation distance of 1, a squared distance of 0.81 passes and 1.21 fails.
    /// </summary>
    public bool IsCloseEnoughToGrabRope(bool isRegrabAllowed)
    {
        if (!mIsRopeAvailable || mMode != Modes.NotOnRopeLookingForRope)
        {
            return false;
        }

        if (mAllRopesSearchResults.ClosestJointResults.SqrDistanceToClosestJointPosition > ActivationDistanceToClosestJoint * ActivationDistanceToClosestJoint)
        {
            return false;
        }

        // The ID check ignores mAntiRegrabMode, so a rope stays locked until AntiRegrabUpdate
        // clears the ID.
        if (AntiRegrabIsGrabbingSameRopeAsLastTime(mAllRopesSearchResults.ClosestRope) && !isRegrabAllowed)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Values cached on grab or by the last CalculatePositionAndRotation call.
    /// </summary>
    public void GetRopeExtents(out float ropeTopLimit, out float ropeLength)
    {
        ropeTopLimit = mRopeTopLimit;
        ropeLength = mTotalRopeLength;
    }

    /// <summary>
    /// ClosestRope must be set, because SetMode uses it directly when entering GrabbingOnRope.
    /// </summary>
    public float GrabRope()
    {
        SetMode(Modes.GrabbingOnRope);
        return mGrabbingOnRopeDistanceDownRope;
    }

    public void ReleaseRope()
    {
        SetMode(Modes.NotOnRopeLookingForRope);
    }

    /// <summary>
    /// Also refreshes the cached length, top limit and static flag, so GetRopeExtents and
    /// IsRopeStatic follow the rope after the grab.
    /// </summary>
    public void CalculatePositionAndRotation(float distanceDownRope, out Vector3 position, out Quaternion rotation)
    {
        SwingingRope closestRope = mAllRopesSearchResults.ClosestRope;
        closestRope.CalculatePositionOnRope(distanceDownRope, ref mCalculatePositionOnRopeResults);
        position = mCalculatePositionOnRopeResults.PositionOnRope;
        rotation = mCalculatePositionOnRopeResults.Rotation;
        mTotalRopeLength = mCalculatePositionOnRopeResults.TotalLength;
        mRopeTopLimit = closestRope.RopeTopLimit;
        // For example, a swing scale of 0.05 is below the 0.055 default and counts as static.
        mIsRopeStatic = (closestRope.RopeSwingScale < StaticRopeThreshold);
    }

    public void UpdateShimmer(float normalisedRopePosition)
    {
        SwingingRope closestRope = mAllRopesSearchResults.ClosestRope;
        closestRope.PlayShimmerAnimFromNormalisedPosition(normalisedRopePosition);
    }

    public bool IsRopeStatic()
    {
        return mIsRopeStatic;
    }

    public void SetRopeRigidity(float distanceDownRope, bool isFastRigidityBlending)
    {
        SwingingRope closestRope = mAllRopesSearchResults.ClosestRope;
        closestRope.SetRigidity(distanceDownRope, isFastRigidityBlending);
    }

    public bool IsGrabbingRope()
    {
        return (mMode == Modes.GrabbingOnRope) && (mAllRopesSearchResults.ClosestRope != null);
    }

    /// <summary>
    /// Runs exit handling for the current mode, then entry handling for the new one, and only then
    /// stores it, so entry code can still read the old mode from mMode.
    /// </summary>
    private void SetMode(Modes newMode)
    {
        switch (mMode)
        {
            case Modes.None:
                break;

            case Modes.NotOnRopeLookingForRope:
                break;

            case Modes.GrabbingOnRope:
                // On leaving a grab, plays the shimmer at the segment nearest the player's current
                // position.
                SwingingRope closestRope = mAllRopesSearchResults.ClosestRope;
                if (closestRope)
                {
                    closestRope.CalculateLengthAlongRope(mPlayerTransform.position, ref mCalculateLengthAlongRopeResults);
                    closestRope.PlayShimmerAnim(mCalculateLengthAlongRopeResults.Closest.SegmentIndex);
                }
                break;

            default:
                break;
        }
        switch (newMode)
        {
            case Modes.None:
                break;

            case Modes.NotOnRopeLookingForRope:
                // Only a real release from a held rope sets rigidity (distance 0, no fast
                // blending), starts the lock and opens the spam window; MyStart and DoReset from
                // other modes skip this.
                if (mMode == Modes.GrabbingOnRope && mAllRopesSearchResults.ClosestRope)
                {
                    SetRopeRigidity(0f, false);
                    AntiRegrabStartForbidRegrab(mAllRopesSearchResults.ClosestRope);
                    AntiSpamSetRopeIsReleased();
                }
                break;

            case Modes.GrabbingOnRope:
                SwingingRope closestRope = mAllRopesSearchResults.ClosestRope;
                // Runs before any lock change and compares against the rope last released. If
                // AntiRegrabUpdate already cleared that ID, for example on landing, the grab is
                // not flagged.
                AntiSpamSetRopeIsGrabbed(closestRope);

                closestRope.CalculateLengthAlongRope(mPlayerTransform.position, ref mCalculateLengthAlongRopeResults);
                mTotalRopeLength = mCalculateLengthAlongRopeResults.TotalLength;
                mRopeTopLimit = closestRope.RopeTopLimit;
                mIsRopeStatic = (closestRope.RopeSwingScale < StaticRopeThreshold);

                mGrabbingOnRopeDistanceDownRope = mCalculateLengthAlongRopeResults.Closest.Length;
                closestRope.SetGrabbedStatus(true);
                closestRope.PlayShimmerAnim(mCalculateLengthAlongRopeResults.Closest.SegmentIndex);

                // Hanging on the rope cancels the proximity pose request.
                mPlayerAnimatorLayerOverride.RequestSetSubStateAndWeight(isRequestingActive: false, ProximityGrabPoseBlendingSubStateIndex, 0f);
                break;

            default:
                break;
        }
        mMode = newMode;
    }

    /// <summary>
    /// Entering RegrabForbidden clears the moving-down latch and reloads the countdown. Other modes
    /// only store the value, so stepping into the blending-allowed mode keeps the running
    /// countdown.
    /// </summary>
    private void AntiRegrabSetMode(AntiRegrabMode newAntiRegrabMode)
    {
        switch (newAntiRegrabMode)
        {
            case AntiRegrabMode.RegrabAllowed:
                break;

            case AntiRegrabMode.RegrabForbidden:
                mAntiRegrabHasStartedMovingDownwards = false;
                mAntiRegrabEndAfterMovingDownCountdown = AntiRegrabEndAfterMovingDownDuration;
                break;

            case AntiRegrabMode.RegrabForbiddenBlendingAllowed:
                break;

            default:
                break;
        }
        mAntiRegrabMode = newAntiRegrabMode;
    }

    private void AntiRegrabUpdate()
    {
        // If we've already ended, and the ID is zero, then do nothing.
        if (mAntiRegrabMode == AntiRegrabMode.RegrabAllowed && mAntiRegrabRopeInstanceID == 0)
        {
            return;
        }

        // No longer forbid regrab when ground if touched.
        PlayerState currentPlayerState = mPlayerLogic.GetCurrentPlayerState();
        PlayerStates playerStates = mPlayerLogic.States;

        // Are we allowed to regrab during bounce. IE are we at the top or above at the moment?
        bool isUnderAntiRegrabBounce = (currentPlayerState == playerStates.State2DJumpBounceOff) ||
            (currentPlayerState == playerStates.State2DTwirlJump && playerStates.State2DTwirlJump.IsAbleToRegrabSameRope());
        // During a bounce or an eligible twirl jump, the lock lifts once vertical velocity is zero
        // or downward.
        bool isRegrab2DBounceForbiddenDueToVelocityDownwards = isUnderAntiRegrabBounce && (mVelocityCache.GetVelocityY() <= 0f);
        bool isForbiddenDueToSwim = currentPlayerState.IsMaskFlagAllSet(StateFlagMask.Flags.IsUnderwaterSwimming);
        bool isForbiddenDueToBounce = isForbiddenDueToSwim || isRegrab2DBounceForbiddenDueToVelocityDownwards;
        // Being grounded, swimming underwater, or falling in such a bounce each clears the lock
        // and the rope ID at once.
        bool isForbiddenDueToGround = mPlayerGround.IsGrounded || isForbiddenDueToBounce;

        if (isForbiddenDueToGround && mAntiRegrabRopeInstanceID != 0)
        {
            AntiRegrabSetMode(AntiRegrabMode.RegrabAllowed);
            mAntiRegrabRopeInstanceID = 0;
            return;
        }

        // With the default of 4, an upward speed of 3 already lets the pose blend toward the
        // locked rope while grabbing it is still refused.
        if (mAntiRegrabMode == AntiRegrabMode.RegrabForbidden && mVelocityCache.GetVelocityY() < AntiRegrabAllowBlendingVelocityYLessThanThreshold)
        {
            AntiRegrabSetMode(AntiRegrabMode.RegrabForbiddenBlendingAllowed);
        }

        // No longer forbid regrab after we start falling and we reach the initial target countdown.
        if (mAntiRegrabMode == AntiRegrabMode.RegrabForbidden || mAntiRegrabMode == AntiRegrabMode.RegrabForbiddenBlendingAllowed)
        {
            // Latches once vertical velocity drops below the regrab threshold; after that the
            // countdown ticks even if the player rises again.
            if (!mAntiRegrabHasStartedMovingDownwards && mVelocityCache.GetVelocityY() < AntiRegrabAllowRegrabVelocityYLessthanThreshold)
            {
                mAntiRegrabHasStartedMovingDownwards = true;
            }

            if (mAntiRegrabHasStartedMovingDownwards)
            {
                MoveMath.CountdownToZero(ref mAntiRegrabEndAfterMovingDownCountdown);
                if (mAntiRegrabEndAfterMovingDownCountdown <= 0f)
                {
                    // The mode returns to RegrabAllowed but the ID is kept, so grabbing this rope
                    // still needs isRegrabAllowed until a landing, swim or bounce clears the ID.
                    AntiRegrabSetMode(AntiRegrabMode.RegrabAllowed);
                }
            }
        }
    }

    private void AntiRegrabStartForbidRegrab(SwingingRope ropeToForbid)
    {
        // The ID is stored before the mode change; AntiRegrabUpdate keys off this ID.
        mAntiRegrabRopeInstanceID = ropeToForbid.GetInstanceID();
        AntiRegrabSetMode(AntiRegrabMode.RegrabForbidden);
    }

    private bool AntiRegrabIsGrabbingSameRopeAsLastTime(SwingingRope ropeThisTime)
    {
        if (ropeThisTime.GetInstanceID() == mAntiRegrabRopeInstanceID)
        {
            return true;
        }
        return false;
    }

    private void AntiSpamSetRopeIsReleased()
    {
        mAntiSpamCheckingCountdown = AntiSpamCheckingDuration;
    }

    private void AntiSpamUpdate()
    {
        MoveMath.CountdownToZero(ref mAntiSpamCheckingCountdown);
    }

    /// <summary>
    /// Outside the window a grab is never spam; inside it, spam means the rope matches the locked
    /// ID. For example, regrabbing the same rope with 0.3 of 0.8 left is flagged.
    /// </summary>
    private void AntiSpamSetRopeIsGrabbed(SwingingRope rope)
    {
        if (mAntiSpamCheckingCountdown <= 0f)
        {
            mAntiSpamIsMostRecentGrabSpam = false;
            return;
        }
        mAntiSpamIsMostRecentGrabSpam = AntiRegrabIsGrabbingSameRopeAsLastTime(rope);
    }
    
    /// <summary>
    /// Holds the result of the latest grab until the next one.
    /// </summary>
    public bool IsMostRecentGrabRegrabSpam()
    {
        return mAntiSpamIsMostRecentGrabSpam;
    }

}
