/*
 * Answers queries about the player and issues commands to it, passing almost every call through
 * the PlayerLogic found on the same GameObject in Awake, so no method other than SetMoveOnNavMesh
 * may run before Awake. Queries read the current PlayerState's flags, health, grounding and input.
 * Commands ask StateLogic for state changes, move the Transform and Rigidbody, and change
 * held-item, collider and input settings. Warping is layered: the SpawnPoint overload calls the
 * Transform overload, which calls the position overload; that overload uses ForcePosition, settles
 * water and state, then dispatches PlayerTeleportedEvent. Two inspector bools let Update start or
 * stop a conversation once.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.AI;

public class PlayerAsk : MonoBehaviour
{
    /// <summary>
    /// Ticked in the inspector; Update consumes it and clears it, and while it is still true
    /// ConversationSetActive(true) skips its movement check.
    /// </summary>
    [Header("Dev - Conversation")]
    public bool DevAskStartConversation;
    public bool DevAskStopConversation;
    [Header("Dev - Default Settings")]
    public DevBool IsInfiniRollDefaultEnabled;
    [Header("Ability ID")]
    public PlayerAbilityID GroundPoundChargedPlayerAbilityID;
    [Header("Warp To Position")]
    public DevBool IsWarpToPositionLoggingEnabled;
    /// <summary>
    /// Written only by SetMoveOnNavMesh in this class.
    /// </summary>
    public bool IsMovingOnNavMesh;   // for dev debugging

    private PlayerLogic mPlayerLogic;
    /// <summary>
    /// One instance is reused for every spawn-point warp; WarpToPosition(SpawnPoint) overwrites its
    /// fields before each dispatch, so listeners must not keep it.
    /// </summary>
    private PlayerWarpedToSpawnPointEvent mPlayerWarpedToSpawnPointEvent = new PlayerWarpedToSpawnPointEvent();
    private bool mIsSettingHoldingRollMaintainsRollingEnabled;
    /// <summary>
    /// Reused for both broadcasts in ToggleCapsuleColliderTriggersIgnoreOnDisable; only its Ignore
    /// field changes between them.
    /// </summary>
    private TriggerAreaIgnoreOnDisableNotifierEvent mTriggerAreaIgnoreEvent = new TriggerAreaIgnoreOnDisableNotifierEvent();

    void Awake()
    {
        mPlayerLogic = GetComponent<PlayerLogic>();
        mIsSettingHoldingRollMaintainsRollingEnabled = IsInfiniRollDefaultEnabled;
    }

    /// <summary>
    /// If both dev flags are ticked together, only the start is handled this frame and the stop on
    /// the next frame.
    /// </summary>
    void Update()
    {
        if (DevAskStartConversation)
        {
            ConversationSetActive(true);
            // Cleared only after the call, because ConversationSetActive reads this flag to bypass
            // its movement check.
            DevAskStartConversation = false;
        }
        else if (DevAskStopConversation)
        {
            ConversationSetActive(false);
            DevAskStopConversation = false;
        }
    }

    /// <summary>
    /// Dead means either the state's IsDead flag is set or health is exactly 0, so a player at zero
    /// health counts as dead before the state machine reaches a death state. The current state must
    /// be a PlayerState.
    /// </summary>
    public bool IsDead()
    {
        PlayerState playerState = mPlayerLogic.StateLogic.GetState() as PlayerState;
        bool isDeadStateFlag = playerState.StateFlags.IsMaskFlagAllSet(StateFlagMask.Flags.IsDead);
        return isDeadStateFlag || mPlayerLogic.MyHealth.CurrentHealth == 0;
    }

    public bool IsGrounded()
    {
        return mPlayerLogic.Ground.IsGrounded;
    }

    /// <summary>
    /// Only records the flag and always returns true.
    /// </summary>
    public bool SetMoveOnNavMesh(bool isEnabled)
    {
        IsMovingOnNavMesh = isEnabled;
        return true;
    }

    /// <summary>
    /// Each PlayerState supplies its own idle counterpart, so the idle chosen depends on the state
    /// GetNewOrCurrentState returns. The swim and play-anim variants work the same way, while the
    /// fall variant asks GetState instead.
    /// </summary>
    public void SetAppropriateIdleState()
    {
        PlayerState playerState = (PlayerState)mPlayerLogic.StateLogic.GetNewOrCurrentState();
        mPlayerLogic.StateLogic.SetState(playerState.GetPlayerStateIdle());
    }

    public void SetAppropriateSwimState()
    {
        PlayerState playerState = (PlayerState)mPlayerLogic.StateLogic.GetNewOrCurrentState();
        mPlayerLogic.StateLogic.SetState(playerState.GetPlayerStateSwim());
    }

    public void SetAppropriateFallState()
    {
        PlayerState playerState = (PlayerState)mPlayerLogic.StateLogic.GetState();
        mPlayerLogic.StateLogic.SetState(playerState.GetPlayerStateFall());
    }

    public void SetAppropriatePlayAnimState()
    {
        PlayerState playerState = (PlayerState)mPlayerLogic.StateLogic.GetNewOrCurrentState();
        mPlayerLogic.StateLogic.SetState(playerState.GetPlayerStatePlayAnim());
    }

    public bool IsSwimmingUnderwater()
    {
        return IsCurrentStateMaskFlag(StateFlagMask.Flags.IsUnderwaterSwimming);
    }

    /// <summary>
    /// Needs every bit in the mask: for a mask of two flags it is true only if the current state
    /// has both.
    /// </summary>
    public bool IsCurrentStateMaskFlag(StateFlagMask.Flags maskFlag)
    {
        PlayerState playerState = (PlayerState)mPlayerLogic.StateLogic.GetState();
        return playerState.IsMaskFlagAllSet(maskFlag);
    }
    /// <summary>
    /// True if at least one bit of the mask is set in the current state.
    /// </summary>
    public bool IsCurrentStateMaskFlagAnySet(StateFlagMask.Flags maskFlag)
    {
        PlayerState playerState = (PlayerState)mPlayerLogic.StateLogic.GetState();
        return playerState.IsMaskFlagAnySet(maskFlag);
    }

    /// <summary>
    /// Starting is refused (returns false) while movement is enabled, unless the dev start flag is
    /// set; stopping is never refused. The conversation exists only as the animator bool, and true
    /// is still returned when there is no animator, although then nothing changes.
    /// </summary>
    public bool ConversationSetActive(bool onOff)
    {
        if(onOff &&
            mPlayerLogic.IsMovementEnabled() &&
            DevAskStartConversation == false)
        {
            return false;
        }
        if (mPlayerLogic.MyPlayerXFModels.YookaLaylee.XFAnimator != null)
        {
            mPlayerLogic.MyPlayerXFModels.YookaLaylee.XFAnimator.SetBool(PlayerAnimationHash.ParameterIsConversing.Hash, onOff);
        }
        return true;
    }

    /// <summary>
    /// Velocity is always reset here, and both the target and the current yaw are set, so the
    /// player faces the new direction at once.
    /// </summary>
    public bool ForcePosition(Vector3 newPosition, float yawRotationToFace)
    {
        if (!ForcePosition(newPosition, true))
        {
            return false;
        }

        mPlayerLogic.Rotate.SetTargetAndCurrentYaw(yawRotationToFace);
        return true;
    }

    /// <summary>
    /// Both the Transform and the Rigidbody get the new position so the two agree at once. Always
    /// returns true.
    /// </summary>
    public bool ForcePosition(Vector3 newPosition, bool isVelocityReset = true)
    {
        // Puts the player at a world position (used when the player should appear at location regardless of dimension).
        gameObject.transform.position = newPosition;
        mPlayerLogic.MyRigidbody.position = newPosition;
        if (isVelocityReset)
        {
            StopMoving();
        }

        // Clears Predict's stored history so it holds no transforms from before the jump.
        mPlayerLogic.Predict.ForgetPreviousTransforms();

        return true;
    }

    /// <summary>
    /// The order is position and yaw, stop any material flash, drop the held item (3D scenes only),
    /// then water state and state machine for the chosen environment. Any other environment value
    /// skips the switch, but the teleport event is still dispatched. Always returns true.
    /// </summary>
    public bool WarpToPosition(Vector3 newPosition, float yawRotationDeg, SpawnPoint.EnvironmentTypeEnum environmentType)
    {
        ForcePosition(newPosition, yawRotationDeg);
        mPlayerLogic.MyPlayerMaterial.StopFlash();

        if (!WorldInfo.instance.IsScene2D)
        {
            DropHeldItem();
        }

        switch (environmentType)
        {
            case SpawnPoint.EnvironmentTypeEnum.Grounded:
                mPlayerLogic.MyWaterStateMonitor.SetOutOfWater();
                SetAppropriateIdleState();
                // The flush follows right after SetState, so the idle change goes through before
                // the capsule is settled and the teleport event is sent.
                mPlayerLogic.StateLogic.FlushStateChange();
                // Make sure the character controller isn't in anything weird when we've teleported into another level.
                mPlayerLogic.MyCapsuleController.CompleteBlending();
                break;
            case SpawnPoint.EnvironmentTypeEnum.Underwater:
                mPlayerLogic.MyWaterStateMonitor.SetInWater();
                SetAppropriateSwimState();
                // Same sequence as the grounded case, but the water monitor is set to in-water and
                // the swim counterpart is chosen.
                mPlayerLogic.StateLogic.FlushStateChange();
                // Make sure the character controller isn't in anything weird when we've teleported into another level.
                mPlayerLogic.MyCapsuleController.CompleteBlending();
                break;
        }
        EventDispatcher<PlayerTeleportedEvent>.Dispatch();
        return true;
    }

    public bool PlayerHasLaylee()
    {
        // Only the YookaAndLaylee status counts; any other status returns false.
        return mPlayerLogic.MyPlayerLayleeHandler.GetCurrentStatus() == PlayerLayleeHandler.Status.YookaAndLaylee;
    }

    public bool WarpToPosition(Transform transform, SpawnPoint.EnvironmentTypeEnum environmentType)
    {
        // Only the yaw (Y Euler angle) of the transform is used; pitch and roll are ignored.
        return WarpToPosition(transform.position, transform.rotation.eulerAngles.y, environmentType);
    }

    public bool WarpToPosition(SpawnPoint spawnPoint)
    {
        // By the time this returns, PlayerTeleportedEvent has already gone out, so listeners get
        // it before the spawn-point event below.
        bool isSuccessful = WarpToPosition(spawnPoint.transform, spawnPoint.EnvironmentType);
        if(isSuccessful)
        {
            mPlayerWarpedToSpawnPointEvent.SpawnPoint = spawnPoint;
            mPlayerWarpedToSpawnPointEvent.PlayerLogic = mPlayerLogic;
            EventDispatcher<PlayerWarpedToSpawnPointEvent>.Dispatch(mPlayerWarpedToSpawnPointEvent);
        }
        return isSuccessful;
    }

    /// <summary>
    /// Clears both VelocityCache and the Rigidbody velocity, so neither one can carry old motion
    /// into the next step. Always returns true.
    /// </summary>
    public bool StopMoving()
    {
        mPlayerLogic.VelocityCache.ResetVelocity();
        mPlayerLogic.MyRigidbody.velocity = Vector3.zero;
        return true;
    }

    /// <summary>
    /// Always false while movement is disabled. In 2D the EnterDoor2D button must be held; in 3D
    /// the Context button must be pressed down.
    /// </summary>
    public bool IsOpeningDoor()
    {
        if(mPlayerLogic.IsMovementEnabled() == false)
        {
            return false;
        }

        return WorldInfo.instance.IsScene2D ? mPlayerLogic.InputStore.EnterDoor2D.isHeld : mPlayerLogic.InputStore.Context.isPressedDown;
    }

    public bool IsUsingScrewThis()
    {
        return mPlayerLogic.States.Common.Common2DScrewThis.IsUsingScrewThis();
    }

    public float GetScrewThisInteractionProgress()
    {
        return mPlayerLogic.MyPlayerLevelCheckpointInteractor.InteractionProgress;
    }

    /// <summary>
    /// Compares the current state against the 2D and the 3D ground-pound state objects by
    /// reference.
    /// </summary>
    public bool IsInStateGroundPound()
    {
        return mPlayerLogic.StateLogic.GetState() == mPlayerLogic.States.State2DGroundPound ||
               mPlayerLogic.StateLogic.GetState() == mPlayerLogic.States.State3DGroundPound;
    }

    public bool TryInterruptThrow()
    {
        return mPlayerLogic.States.Common.CommonCarry.TryInterruptThrow();
    }

    public bool IsThrowing()
    {
        return mPlayerLogic.States.Common.CommonCarry.IsThrowing();
    }

    public void DropHeldItem()
    {
        // Allows the held item to be dropped without user input.
        bool originalValue = mPlayerLogic.MyPlayerThrow.ReleaseEnabled;
        // Release is forced on for the Drop call and then restored, so a release disabled by
        // ToggleObjectPicking stays disabled afterwards.
        mPlayerLogic.MyPlayerThrow.ReleaseEnabled = true;
        mPlayerLogic.MyPlayerThrow.Drop(true, true, true);
        mPlayerLogic.MyPlayerThrow.ReleaseEnabled = originalValue;
    }

    public void DropHeldItemAt(Vector3 dropPosition)
    {
        ThrowablePickup pickedUpItem = mPlayerLogic.MyPlayerThrow.Item;     // Save a ref to the item as DropHeldItem() sets this to null
        DropHeldItem();
        // Unity's null check: if nothing was held, nothing is moved. The position is set after the
        // drop, so the item ends at dropPosition.
        if (pickedUpItem)
        {
            pickedUpItem.transform.position = dropPosition;
        }
    }

    /// <summary>
    /// Feeds the item's position from before the drop back in, so the item stays where it was; does
    /// nothing when no item is held.
    /// </summary>
    public void DropHeldItemRetainPosition()
    {
        if (mPlayerLogic.MyPlayerThrow.Item)
        {
            DropHeldItemAt(mPlayerLogic.MyPlayerThrow.Item.transform.position);
        }
    }

    /// <summary>
    /// One flag drives both picking up and releasing, so disabling it also blocks normal drops;
    /// DropHeldItem still works.
    /// </summary>
    public void ToggleObjectPicking(bool active)
    {
        mPlayerLogic.MyPlayerThrow.PickingEnabled = active;
        mPlayerLogic.MyPlayerThrow.ReleaseEnabled = active;
    }

    /// <summary>
    /// The vector is added to the external velocity as given, with no scaling by time here.
    /// </summary>
    public void ApplyForceToPlayer(Vector3 forcePerSecond)
    {
        mPlayerLogic.VelocityCache.AddToExternalVelocity(forcePerSecond);
    }

    public void SetPushPullHandleAvailableEnable(bool wantEnabled, PushPullHandleHolder pushPullHandle, int handleIndex)
    {
        mPlayerLogic.States.Common.Common3DPushPull.SetHandleAvailableEnable(wantEnabled, pushPullHandle, handleIndex);
    }

    public void SetJumpIntoLevelState(PathFollower.InitialiseParams followerParams)
    {
        mPlayerLogic.States.State3DJumpIntoLevel.SetJumpIntoLevelParams(followerParams);
        mPlayerLogic.StateLogic.SetState(mPlayerLogic.States.State3DJumpIntoLevel);
    }

    public void SetExitLevelSuccessState(PathFollower.InitialiseParams followerParams, Vector3 levelForward)
    {
        mPlayerLogic.States.State3DExitLevelSuccess.SetExitLevelParams(followerParams, levelForward);
        mPlayerLogic.StateLogic.SetState(mPlayerLogic.States.State3DExitLevelSuccess);
    }

    public void SetExitLevelFailState(PathFollower.InitialiseParams followerParams, Vector3 levelForward)
    {
        mPlayerLogic.States.State3DExitLevelFail.SetExitLevelParams(followerParams, levelForward);
        mPlayerLogic.StateLogic.SetState(mPlayerLogic.States.State3DExitLevelFail);
    }

    public void SetPlayerSettingHoldingRollMaintainsRolling(bool isEnabled)
    {
        mIsSettingHoldingRollMaintainsRollingEnabled = isEnabled;
    }

    public bool GetPlayerSettingHoldingRollMaintainsRolling()
    {
        return mIsSettingHoldingRollMaintainsRollingEnabled;
    }

    public bool GetPlayerSettingGroundPoundChargeable()
    {
        return mPlayerLogic.MyPlayerAbilities.HasAbility(GroundPoundChargedPlayerAbilityID);
    }

    /// <summary>
    /// Needs the CanBeInteractedWith flag and nonzero health. The state must be a PlayerState.
    /// </summary>
    public bool CanInteract()
    {
        PlayerState playerState = mPlayerLogic.StateLogic.GetState() as PlayerState;
        bool isInteractableStateFlag = playerState.StateFlags.IsMaskFlagAllSet(StateFlagMask.Flags.CanBeInteractedWith);
        return isInteractableStateFlag && mPlayerLogic.MyHealth.CurrentHealth != 0;
    }

    /// <summary>
    /// Calls must be paired, since each true registers one disable-movement request and each false
    /// unregisters one. Suspending makes the body kinematic, overrides gravity, clears vertical
    /// velocity and turns off the capsule collider with the trigger-ignore broadcast; resuming
    /// undoes these.
    /// </summary>
    public void SetSuspended(bool suspended)
    {
        if (suspended)
        {
            mPlayerLogic.MyRigidbody.isKinematic = true;
            mPlayerLogic.Motion.MotionY.IsGravityOverriden = true;
            mPlayerLogic.VelocityCache.ResetVelocityY();
            mPlayerLogic.RegisterDisableMovementAndActionsRequest();
            ToggleCapsuleColliderTriggersIgnoreOnDisable(false);
        }
        else
        {
            mPlayerLogic.UnregisterDisableMovementAndActionsRequest();
            mPlayerLogic.Motion.MotionY.IsGravityOverriden = false;
            mPlayerLogic.MyRigidbody.isKinematic = false;
            ToggleCapsuleColliderTriggersIgnoreOnDisable(true);
        }
    }

    /// <summary>
    /// When disabling, the collider is switched off between an Ignore = true and an Ignore = false
    /// broadcast, so listeners see Ignore set during the disable. Enabling sends no event.
    /// </summary>
    public void ToggleCapsuleColliderTriggersIgnoreOnDisable(bool enable)
    {
        if (enable)
        {
            mPlayerLogic.ToggleCapsuleCollider(true);
        } 
        else
        {
            mTriggerAreaIgnoreEvent.Ignore = true;
            EventDispatcher<TriggerAreaIgnoreOnDisableNotifierEvent>.Dispatch(mTriggerAreaIgnoreEvent);
            mPlayerLogic.ToggleCapsuleCollider(false);
            mTriggerAreaIgnoreEvent.Ignore = false;
            EventDispatcher<TriggerAreaIgnoreOnDisableNotifierEvent>.Dispatch(mTriggerAreaIgnoreEvent);
        }
    }

    /// <summary>
    /// With isEnabled true, every button takes faked input and the stick is given the world-space
    /// XZ vector; with false, both return to normal.
    /// </summary>
    public void SetFakedInput(bool isEnabled, Vector3 fakedVectorXZWorldSpace)
    {
        PlayerInputStore inputStore = mPlayerLogic.InputStore;

        // Disable all buttons
        inputStore.SetFakedInputAllButtons(isEnabled);

        // Disable stick input
        inputStore.MoveStick.SetFakedInput(isEnabled, fakedVectorXZWorldSpace);
    }

    /// <summary>
    /// Kill is only called while the player is alive, so repeated calls have no further effect.
    /// </summary>
    public void KillYourself()
    {
        if (!mPlayerLogic.MyHealth.IsDead())
        {
            mPlayerLogic.MyHealth.Kill();
        }
    }

    /// <summary>
    /// The caller passes +1 or -1, and each +1 should later be matched by a -1.
    /// </summary>
    public void SquishyDeathDisabledCountAdd(int positiveOrNegativeOne)
    {
        mPlayerLogic.SquishyDeathEventHandler.DisabledCountAdd(positiveOrNegativeOne);
    }
}
