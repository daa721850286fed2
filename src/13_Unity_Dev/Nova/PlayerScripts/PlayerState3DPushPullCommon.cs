/*
 * Shared push-pull logic that both the idle and motion push-pull player states call, so one grab
 * carries over while the player switches between them. Entering from a state outside push-pull
 * starts a two-step sub-state machine. First the player is eased onto the handle's grab position
 * with motion and input calculation suspended. Then the player is jointed to the object and moves
 * it, with motion modes restored and a speed set pushed. The nested Handle tracks which holder and
 * index is available or grabbed and checks whether a grab fits. MyStart must run before the other
 * calls, since it stores the player logic and creates the Handle.
 */
using UnityEngine;

[System.Serializable]
public class PlayerState3DPushPullCommon
{
    /// <summary>
    /// Pushed onto the player's speed-set stack when the object-moving sub-state begins. It is
    /// popped in StateExitCheck only if that sub-state is current, which keeps pushes and pops
    /// paired.
    /// </summary>
    public SpeedSet SpeedSet;
    /// <summary>
    /// Passed to the Handle for its capsule overlap and capsule sweep when checking whether a grab
    /// fits.
    /// </summary>
    public LayerMask PlayerCollisionMask;
    /// <summary>
    /// Copied into the Handle at the start of the approach. The Handle passes it to
    /// GetPushPullHandleInfo when refreshing HandleInfo, which gives the grab position.
    /// </summary>
    public float DistanceToStandFromHandle = 0.7f;
    /// <summary>
    /// Multiplied by deltaTime to give the lerp factor for the animation direction. For example, 15
    /// at 60 fps gives 0.25, so each frame closes a quarter of the remaining gap.
    /// </summary>
    public float MotionAnimationLerpSpeed = 15.0f;
    /// <summary>
    /// Input range 2 to 6 for MapClamped, which turns the measured XZ speed into the animator's
    /// speed multiplier.
    /// </summary>
    public MoveMath.Map AnimationSpeedMap = new MoveMath.Map { MinInput = 2.0f, MaxInput = 6.0f, OutputForMinInput = 1.0f, OutputForMaxInput = 2.0f };

    /// <summary>
    /// None means there is no grab yet or it has been released. StartGrabMoveToHandle is the easing
    /// approach. GrabHandleMoveObject is jointed to the object and moving it.
    /// </summary>
    public enum SubStates
    {
        None, StartGrabMoveToHandle, GrabHandleMoveObject
    };

    private SubStates mSubState = SubStates.None;
    /// <summary>
    /// Per-second lerp factor for the approach, applied in the physics step. At 4.5 with a 0.02
    /// step, each step closes 9% of the remaining distance.
    /// </summary>
    private float lerpToHandleSpeed = 4.5f;
    private Handle mHandle;

    private PlayerLogic mPlayerLogic;
    /// <summary>
    /// Motion and input modes saved at the start of the approach. They are restored when the
    /// object-moving sub-state begins, and again in StateExitCheck.
    /// </summary>
    private PlayerMotion.MotionModes mCachedMotionMode;
    private PlayerMotion.InputCalculationModes mCachedInputMode;
    /// <summary>
    /// Smoothed, player-local move direction sent to the animator. It is reset to zero on entry
    /// from outside push-pull.
    /// </summary>
    private Vector3 mAnimMoveDirection;

    /// <summary>
    /// Eased point that moves from the player's starting position toward the grab position during
    /// the approach.
    /// </summary>
    private Vector3 mMoveToHandlePosition;
    /// <summary>
    /// Player position at the previous update while grabbing, used to estimate speed from the
    /// change in position.
    /// </summary>
    private Vector3 mPreviousPosition = Vector3.zero;

    /// <summary>
    /// The push-pull state (idle or motion) entered most recently; its components are used by every
    /// per-step call.
    /// </summary>
    private PlayerState mState;

    /// <summary>
    /// Runs the exit work of the current sub-state, then the entry work of newState, then stores
    /// it. Leaving the approach turns force volumes back on. Leaving the object-moving sub-state
    /// removes the Y-rotation freeze it added.
    /// </summary>
    private void SetSubState(SubStates newState)
    {
        switch (mSubState)
        {
            case SubStates.None:
                break;

            case SubStates.StartGrabMoveToHandle:
                mPlayerLogic.MyForceVolumeUserSettings.IsAffectedByForce = true;
                break;

            case SubStates.GrabHandleMoveObject:
                // Clears only the FreezeRotationY bit, so other constraints on the rigidbody stay
                // as they were.
                mState.MyRigidbody.constraints &= ~RigidbodyConstraints.FreezeRotationY;
                break;
        }

        switch (newState)
        {
            case SubStates.None:
                // With the button released, ReleaseHandle keeps the holder and index and goes back
                // to AvailableToGrab, so the same handle can be grabbed again. With the button
                // still held, Clear drops to NoHandleFound. Either way the holder's grabbed flag
                // is cleared.
                if (!mState.inputStore.PushPull.isHeld)  // secondary check for early release logic
                {
                    mHandle.ReleaseHandle();
                }
                else
                {
                    mHandle.Clear();
                }
                break;

            case SubStates.StartGrabMoveToHandle:
                // Force volumes are ignored during the approach, so only the easing moves the
                // player. They are turned back on when the approach is left.
                mPlayerLogic.MyForceVolumeUserSettings.IsAffectedByForce = false;
                mCachedMotionMode = mState.motion.GetMotionMode();
                // The previous mode is read before it is overwritten, so that it can be restored
                // later.
                mState.motion.SetMotionMode(PlayerMotion.MotionModes.ModeNoMotion);
                mCachedInputMode = mState.motion.GetInputCalculationMode();
                mState.motion.SetInputCalculationMode(PlayerMotion.InputCalculationModes.ModeNoInputCalculation);

                // Must be set before GrabAvailableHandle, which recomputes HandleInfo using this
                // distance.
                mHandle.DistanceToStandFromHandle = DistanceToStandFromHandle;
                mState.velocityCache.SetVelocity(Vector3.zero);                                 // cancel out any player input to prvent unwanted movement prior to, or during, entering
                mMoveToHandlePosition = mState.MyTransform.position;
                // Refreshes HandleInfo and enters GrabbingActive. The target yaw is then read from
                // the fresh HandleInfo.
                mHandle.GrabAvailableHandle();
                mState.rotate.SetTargetYaw(mHandle.HandleInfo.CalculateGrabbersYawRotationDeg());
                break;

            case SubStates.GrabHandleMoveObject:
                mState.motion.SetMotionMode(mCachedMotionMode);
                mState.motion.SetInputCalculationMode(mCachedInputMode);
                mState.speedSets.Push(SpeedSet);
                // Snaps the current yaw to the target, so the player faces the handle exactly
                // before the joint is made.
                mState.rotate.SetTargetAndCurrentYaw(mState.rotate.GetTargetYawDeg());
     
                // features we don't want while push-pulling
                mState.logic.MyPlayerAsk.StopMoving();
                // Clears spin and locks Y rotation so the joint holds the facing. The lock is
                // removed when this sub-state is left.
                mState.MyRigidbody.angularVelocity = Vector3.zero;
                mState.MyRigidbody.constraints |= RigidbodyConstraints.FreezeRotationY;
                // The joint uses HandleInfo.HandleOffset from the latest refresh.
                mHandle.AttachGrabberToFixedJoint(mState.MyRigidbody);
                break;
        }

        mSubState = newState;
    }

    /// <summary>
    /// Called when a holder offers or withdraws a handle. It does nothing before MyStart. A
    /// withdrawal clears only when holder and index match the tracked handle (a tracked index of -1
    /// matches any index).
    /// </summary>
    public void SetHandleAvailableEnable(bool wantEnabled, PushPullHandleHolder pushPullHandle, int handleIndex)
    {
        if (mHandle == null)
        {
            return;
        }

        if (wantEnabled)
        {
            // Accepted only in NoHandleFound or AvailableToGrab, so an offer made while grabbing
            // does not replace the grabbed handle.
            mHandle.TrySetAvailableForGrab(pushPullHandle, handleIndex);
        }
        else if (mHandle.IsMatch(pushPullHandle, handleIndex))
        {
            mHandle.Clear();
        }
    }

    /// <summary>
    /// Refused while the tongue pickup is active. Otherwise the button must be held and the full
    /// grab check must pass. On success it switches to the motion push-pull state, whose entry
    /// starts the approach. mHandle is used without a null check, so MyStart must have run.
    /// </summary>
    public bool TryEnterState()
    {
        if (mPlayerLogic.MyPlayerTongue.IsTonguePickupActive())
        {
            return false;
        }

        if (mPlayerLogic.InputStore.PushPull.isHeld)
        {
            if (mHandle.IsAbleToGrabAvailableHandle())
            {
                mPlayerLogic.StateLogic.SetState(mPlayerLogic.States.State3DPushPullMotion);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Null-safe form for callers that may run before MyStart.
    /// </summary>
    public bool IsHandleAvailable() { return (mHandle != null && mHandle.IsAbleToGrabAvailableHandle()); }

    public void MyStart(PlayerLogic playerLogic)
    {
        mPlayerLogic = playerLogic;
        mHandle = new Handle(mPlayerLogic, PlayerCollisionMask);
    }

    /// <summary>
    /// Always records the entering state. Setup runs only when coming from a null state or one
    /// without the push-pull flag, so a switch between idle and motion keeps the grab and
    /// sub-state.
    /// </summary>
    public void StateEnterCheck(CharState sourceCharState, CharState enteringCharState)
    {
        PlayerState sourceState = (PlayerState)sourceCharState;
        PlayerState enteringState = (PlayerState)enteringCharState;

        mState = enteringState;

        if (sourceState == null || !sourceState.StateFlags.IsMaskFlagAllSet(StateFlagMask.Flags.Is3DPushPullState))
        {
            mState.ground.SetEdgeDetectionMode(PlayerGround.EdgeDetectionMode.EdgeClamping);
            enteringState.rotate.SetMode(PlayerRotate.Modes.ModeYawRotateTowardsTarget);
            mAnimMoveDirection = Vector3.zero;
            // Forced to None so that SetSubState runs no exit work left over from an earlier grab.
            mSubState = SubStates.None;
            SetSubState(SubStates.StartGrabMoveToHandle);
        }
    }

    /// <summary>
    /// Teardown runs only when the destination is non-null and lacks the push-pull flag. The joint
    /// and speed set are undone first, modes are restored, then SetSubState(None) resets the
    /// handle, rigidbody constraints and force settings, and finally the stick-driven rotate mode
    /// is restored.
    /// </summary>
    public void StateExitCheck(CharState destinationCharState, CharState exitingCharState)
    {
        PlayerState destinationState = (PlayerState)destinationCharState;
        PlayerState exitingState = (PlayerState)exitingCharState;

        if (destinationCharState != null && !destinationState.StateFlags.IsMaskFlagAllSet(StateFlagMask.Flags.Is3DPushPullState))
        {
            // Only this sub-state has a joint attached and a speed set pushed.
            if (mSubState == SubStates.GrabHandleMoveObject)
            {
                mHandle.DetatchFixedJoint();
                mState.speedSets.Pop(SpeedSet);
            }

            mState.ground.SetEdgeDetectionMode(PlayerGround.EdgeDetectionMode.None);

            // failsafe to restore motion modes, if the player somehow exits the state before this can be restored
            mState.motion.SetMotionMode(mCachedMotionMode);
            mState.motion.SetInputCalculationMode(mCachedInputMode);

            // If the exit happens during the approach, leaving it turns force volumes back on. If
            // it happens during the object-moving sub-state, leaving it unfreezes Y rotation.
            SetSubState(SubStates.None);

            exitingState.rotate.SetMode(PlayerRotate.Modes.ModeYawRotateTowardsTargetFromXZStick);
        }
    }

    /// <summary>
    /// Runs each frame from whichever push-pull state is current. While grabbing, in the
    /// object-moving sub-state it estimates speed from the change in position and drives the
    /// animator's speed and direction parameters. Then it records the position. After that it
    /// leaves push-pull when the button is up or grabbing has ended.
    /// </summary>
    public void StateUpdate()
    {
        Animator animator = mPlayerLogic.MyPlayerXFModels.GetAnimatorCurrent();

        if (mHandle.IsGrabbingActive())
        {
            if (mSubState == SubStates.GrabHandleMoveObject)
            {
                float deltaTime = Time.deltaTime;
                Vector3 deltaPos = Vector3.zero;
                // A zero deltaTime leaves the speed at zero instead of dividing by zero.
                if (deltaTime != 0.0f)
                {
                    deltaPos = (mState.MyTransform.position - mPreviousPosition) / deltaTime;
                }

                // Axis speeds under 0.5 are zeroed to drop small jitter. For example, (0.3, 0,
                // 2.0) becomes (0, 0, 2.0), with magnitude 2, the low end of the map.
                deltaPos.x = (Mathf.Abs(deltaPos.x) < 0.5f) ? 0.0f : deltaPos.x;
                deltaPos.z = (Mathf.Abs(deltaPos.z) < 0.5f) ? 0.0f : deltaPos.z;

                float speedMultiplier = AnimationSpeedMap.MapClamped(deltaPos.magnitude);
                PlayerAnimationHash.ParameterSpeedMultiplier.SetFloat(animator, speedMultiplier);

                #region calculate 2D direction (needed for 3D animator movement)
                // Keeps only the sign on each axis, so the direction is one of eight XZ directions
                // or zero whatever the speed. For example, (0, 0, 2) gives (0, 0, 1). Converting
                // it to the player's local space makes the blend relative to the player's facing.
                Vector3 signVector = new Vector3();
                signVector.x = Mathf.Abs(deltaPos.x) != 0.0f ? Mathf.Sign(deltaPos.x) : 0.0f;
                signVector.z = Mathf.Abs(deltaPos.z) != 0.0f ? Mathf.Sign(deltaPos.z) : 0.0f;
                signVector.y = 0.0f;

                Vector3 newMoveDirection = mState.MyTransform.InverseTransformDirection(signVector);
                // Vector3.Lerp clamps its factor to 1, so when deltaTime is at least 1/15 the
                // direction snaps to the new value.
                mAnimMoveDirection = Vector3.Lerp(mAnimMoveDirection, newMoveDirection, MotionAnimationLerpSpeed * deltaTime);
                PlayerAnimationHash.Parameter3DPushPullMotionX.SetFloat(animator, mAnimMoveDirection.x);
                PlayerAnimationHash.Parameter3DPushPullMotionY.SetFloat(animator, mAnimMoveDirection.z);
                #endregion
            }

            // Also recorded during the approach, so the first object-moving frame measures from a
            // recent position rather than an old one.
            mPreviousPosition = mState.MyTransform.position;
        }

        // Switching to the state from GetPlayerState3DIdleOrMotion leads into StateExitCheck,
        // which does the teardown.
        if (!mPlayerLogic.InputStore.PushPull.isHeld ||             // inputs no longer valid
            !mHandle.IsGrabbingActive())                            // check for external events
        {
            mState.stateLogic.SetState(mState.GetPlayerState3DIdleOrMotion());
        }
    }

    /// <summary>
    /// Physics step, skipped unless grabbing. During the approach it eases the target point toward
    /// the grab position. When the point is close and rotation has finished, it snaps the player
    /// there and starts moving the object. Otherwise it closes the gap by moving the player, or the
    /// object when the player is on an edge. While moving the object, it stops both bodies when
    /// there is no stick input.
    /// </summary>
    public void StateFixedUpdate()
    {
        if (!mHandle.IsGrabbingActive())
        {
            return;
        }

        switch (mSubState)
        {
            case SubStates.StartGrabMoveToHandle:
            {
                Vector3 gotoHandlePosition = mHandle.HandleInfo.CalculateGrabbersPosition();
                mMoveToHandlePosition = Vector3.Lerp(mMoveToHandlePosition, gotoHandlePosition, lerpToHandleSpeed * Time.deltaTime);
                // A squared distance of 0.005 is about 0.07 units, and the player must also have
                // stopped rotating.
                if (Vector3Extensions.SquareDistance(mMoveToHandlePosition, gotoHandlePosition) < 0.005f &&
                    !mPlayerLogic.Rotate.IsRotating())
                {
                    // Forcing the exact position removes the small remaining gap before the joint
                    // is made.
                    mState.motion.ForceNewPositionAndResetInterpolation(gotoHandlePosition);
                    SetSubState(SubStates.GrabHandleMoveObject);
                }
                else
                {
                    // we only use grabbable's velocity
                    if (mState.ground.IsOnAnEdge)
                    {
                        // On an edge, the object is shifted by the opposite offset instead of
                        // moving the player, so the gap closes from the object's side.
                        mHandle.GrabbableAddToPosition((-1.0f * (mMoveToHandlePosition - mState.MyTransform.position)));
                    }
                    else
                    {
                        // The offset divided by the step time gives a velocity that covers the gap
                        // in one step. For example, 0.09 units over 0.02 s is 4.5 units/s.
                        mState.velocityCache.AddToExternalVelocity((mMoveToHandlePosition - mState.MyTransform.position) / Time.deltaTime);
                    }
                }
                break;
            }


            case SubStates.GrabHandleMoveObject:
            {
                // With no stick input, both the player and the object have their velocities
                // stopped.
                if (mState.logic.InputStore.MoveStick.InputVectorXZCameraAdjusted == Vector3.zero)
                {
                    mState.MyRigidbody.velocity = Vector3.zero; // hacks due to inconsistencies in the rendering fps, pull, and push-pull lags between player and object
                    mHandle.StopPushPullVelocity();
                }
                break;
            }
        }
    }

    /// <summary>
    /// Tracks one candidate handle as a holder plus an index, with a state of None, NoHandleFound,
    /// AvailableToGrab or GrabbingActive. SetHandleState sets the holder's grabbed flag when
    /// entering GrabbingActive and clears it when leaving.
    /// </summary>
    private class Handle
    {
        /// <summary>
        /// Refreshed by IsAbleToGrabAvailableHandle. It supplies the grab position, the grab yaw
        /// and the joint offset.
        /// </summary>
        public PushPullHandleHolder.HandleInfoSpec HandleInfo = new PushPullHandleHolder.HandleInfoSpec();
        public float DistanceToStandFromHandle;
        private enum HandleStates { None, NoHandleFound, AvailableToGrab, GrabbingActive };

        private HandleStates mHandleState = HandleStates.None;
        private PushPullHandleHolder mPushPullHandle;
        /// <summary>
        /// -1 means no index is set; IsMatch treats -1 as matching any index of the same holder.
        /// </summary>
        private int mHandleIndex;
        /// <summary>
        /// Set by ReleaseHandle so that the next move to NoHandleFound keeps the holder and index.
        /// Clear resets it afterwards.
        /// </summary>
        private bool mHandleReleased;

        private PlayerLogic mPlayerLogic;

        /// <summary>
        /// Largest allowed vertical gap between the grab position and the player's origin.
        /// </summary>
        private const float mMaxGrabOffset = 1.0f;
        private const int mMaxCapsuleHits = 6;
        /// <summary>
        /// Preallocated buffers for the NonAlloc queries, so at most 6 results from each query are
        /// examined.
        /// </summary>
        private RaycastHit[] mCapsuleHits = new RaycastHit[mMaxCapsuleHits];
        private Collider[] mOverlapColliders = new Collider[mMaxCapsuleHits];
        private LayerMask mPlayerCollisionMask;

        public Handle(PlayerLogic playerLogic, LayerMask layerMask)
        {
            mPlayerLogic = playerLogic;
            mPlayerCollisionMask = layerMask;

            // Starting from None means no exit work runs, and entering NoHandleFound sets the
            // holder to null and the index to -1.
            mHandleState = HandleStates.None;
            SetHandleState(HandleStates.NoHandleFound);
        }

        public bool IsGrabbingActive() { return (mHandleState == HandleStates.GrabbingActive); }

        public void AttachGrabberToFixedJoint(Rigidbody grabberRigidbody)
        {
            mPushPullHandle.AttachGrabberToFixedJoint(grabberRigidbody, HandleInfo.HandleOffset);
        }

        /// <summary>
        /// Null-checked because exit teardown can run without a holder.
        /// </summary>
        public void DetatchFixedJoint()
        {
            if (mPushPullHandle != null)
            {
                mPushPullHandle.DetatchFixedJoint();
            }
        }

        public void StopPushPullVelocity() { mPushPullHandle.StopPushPullVelocity(); }

        public void GrabbableAddToPosition(Vector3 velocity) { mPushPullHandle.AddToPosition(velocity); }

        /// <summary>
        /// The check is called to refresh HandleInfo, which the caller reads next. The state then
        /// becomes GrabbingActive and the holder's grabbed flag is set.
        /// </summary>
        public void GrabAvailableHandle()
        {
            bool availableHandleOk = IsAbleToGrabAvailableHandle();

            SetHandleState(HandleStates.GrabbingActive);
        }

        /// <summary>
        /// Returns true only when a handle is available and the holder is present, and three checks
        /// pass. The grab position must be within 1 unit of the player vertically. No other
        /// geometry may overlap the player capsule. Nothing may lie on the horizontal path to the
        /// grab position. Hits on the holder's own rigidbody or the player capsule are ignored. As
        /// a side effect it refreshes HandleInfo.
        /// </summary>
        public bool IsAbleToGrabAvailableHandle()
        {
            if (mHandleState != HandleStates.AvailableToGrab ||
                !mPushPullHandle)
            {
                return false;
            }

            // height check
            mPushPullHandle.GetPushPullHandleInfo(mHandleIndex, DistanceToStandFromHandle, ref HandleInfo);
            Vector3 handlePosition = HandleInfo.CalculateGrabbersPosition();

            float handlerHeight = handlePosition.y;
            float heightDiff = handlerHeight - mPlayerLogic.transform.position.y;
            // For example, a grab height of 1.5 with the player at 0.2 gives 1.3, which is more
            // than 1, so the grab is refused.
            if (Mathf.Abs(heightDiff) > mMaxGrabOffset)
            {
                return false;
            }

            // geometry inside capsule?
            CapsuleCollider capsuleCollider = mPlayerLogic.MyCapsuleCollider;
            float height = capsuleCollider.height;
            float halfHeight = height / 2.0f;
            Vector3 origin = mPlayerLogic.transform.TransformPoint(capsuleCollider.center);

            // The top point sits at the collider's top and the bottom point 0.1 above its bottom.
            // For example, height 2 places them 1 above and 0.9 below the world-space center.
            Vector3 point1 = origin;
            Vector3 point2 = origin;
            point1.y = point1.y + halfHeight;
            point2.y = point2.y + (0.1f - halfHeight);
            float radius = capsuleCollider.radius;

            int overlapCount = Physics.OverlapCapsuleNonAlloc(point2, point1, radius, mOverlapColliders, mPlayerCollisionMask, QueryTriggerInteraction.Ignore);

            // Any hit that is neither on the holder's rigidbody nor the player capsule refuses the
            // grab.
            for (int i = 0; i < overlapCount; i++)
            {
                if (!mOverlapColliders[i].attachedRigidbody ||
                    mOverlapColliders[i].attachedRigidbody != mPushPullHandle.Rigidbody)
                {
                    if (mOverlapColliders[i] != capsuleCollider)
                    {
                        return false;
                    }
                }
            }

            // check if object is close to wall / other object  
            Vector3 castDirection = handlePosition - mPlayerLogic.transform.position;
            castDirection.y = 0.0f;
            Vector3 normalizedDirection = castDirection.normalized;

            overlapCount = Physics.CapsuleCastNonAlloc(point2, point1, radius, normalizedDirection, mCapsuleHits, castDirection.magnitude, mPlayerCollisionMask, QueryTriggerInteraction.Ignore);
            for (int i = 0; i < overlapCount; i++)
            {
                if (!mCapsuleHits[i].collider.attachedRigidbody ||
                    mCapsuleHits[i].collider.attachedRigidbody != mPushPullHandle.Rigidbody)
                {
                    if (mCapsuleHits[i].collider != capsuleCollider)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Overwrites any earlier available holder and index.
        /// </summary>
        public void TrySetAvailableForGrab(PushPullHandleHolder pushPullHandle, int handleIndex)
        {
            // can sometimes miss capture handle out activation when exiting
            if (mHandleState == HandleStates.NoHandleFound ||
                mHandleState == HandleStates.AvailableToGrab)
            {
                mPushPullHandle = pushPullHandle;
                mHandleIndex = handleIndex;
                SetHandleState(HandleStates.AvailableToGrab);
            }
        }

        public bool IsMatch(PushPullHandleHolder pushPullHandle, int handleIndex)
        {
            // A stored index of -1 matches any index of this holder.
            return (mPushPullHandle == pushPullHandle && (mHandleIndex == handleIndex || mHandleIndex == -1));
        }

        /// <summary>
        /// The flag is checked inside SetHandleState before it is reset here. So after a
        /// ReleaseHandle, one Clear keeps the holder while moving to NoHandleFound.
        /// </summary>
        public void Clear()
        {
            SetHandleState(HandleStates.NoHandleFound);
            mHandleReleased = false;
        }

        public void ReleaseHandle()
        {
            // Set before the transition so that a later Clear keeps the holder.
            mHandleReleased = true;
            SetHandleState(HandleStates.AvailableToGrab);
        }

        /// <summary>
        /// Exit-then-enter, like SetSubState. Only entering or leaving GrabbingActive touches the
        /// holder's grabbed flag, and both steps need a non-null holder.
        /// </summary>
        private void SetHandleState(HandleStates newHandleState)
        {
            switch (mHandleState)
            {
                case HandleStates.NoHandleFound:
                    break;

                case HandleStates.AvailableToGrab:
                    break;

                case HandleStates.GrabbingActive:
                    if (newHandleState != HandleStates.GrabbingActive)
                    {
                        mPushPullHandle.SetIsGrabbedEnable(false);
                    }
                    break;
            }

            switch (newHandleState)
            {
                case HandleStates.NoHandleFound:
                    // A released handle keeps its holder and index.
                    if (!mHandleReleased)
                    {
                        mPushPullHandle = null;
                        mHandleIndex = -1;
                    }
                    break;

                case HandleStates.AvailableToGrab:
                    break;

                case HandleStates.GrabbingActive:
                    mPushPullHandle.SetIsGrabbedEnable(true);
                    break;
            }
            mHandleState = newHandleState;
        }
    }
}
