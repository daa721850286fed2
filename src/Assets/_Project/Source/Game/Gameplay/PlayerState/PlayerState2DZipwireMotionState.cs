/*
 * Base for the grind and hang zipwire states. Entry runs the common checks, points idle input
 * along the wire, and picks an entry animation. Each fixed update keeps the player's velocity on
 * the wire and allows jumps from the second fixed update after entry onwards.
 * CanTransitionToOtherMotionState holds back grind and hang swaps until the animation raises its
 * allow flag.
 */
using System;
using UnityEngine;

[Serializable]
public abstract class PlayerState2DZipwireMotionState : PlayerState
{
    /// <summary>
    /// Animation update flag that ends the lock set when swapping between grind and hang.
    /// </summary>
    private const string AnimationFlagAllowTransition = "ZipwireAllowTransition";

    public abstract PlayerState GetKnockbackState();

    public bool CanTransitionToOtherMotionState { get; private set; }

    private PlayerAnimationEventHandler mPlayerAnimationEventHandler;
    private bool mCanSwitchStates;

    public override void StateEnter(CharState fromState)
    {
        // Must be called to conditionally run common code
        statesCommon.Common2DMain.StateEnterCheck(fromState, this);
        statesCommon.Common2DZipwire.StateEnterCheck(fromState, this);

        motion.SetInputCalculationMode(PlayerMotion.InputCalculationModes.ModeUseXZInputOverride);
        // Overrides idle XZ input with the wire direction, so the player keeps moving along the
        // wire without stick input.
        motion.SetIdleInputXZOverride(statesCommon.Common2DZipwire.GetInputDirectionVector());

        mPlayerAnimationEventHandler = MyPlayerXFModels.GetPlayerAnimationEventHandlerCurrent();
        CanTransitionToOtherMotionState = true;

        var fromPlayerState = (PlayerState) fromState;
        if (fromPlayerState == null || !fromPlayerState.StateFlags.IsMaskFlagAllSet(StateFlagMask.Flags.Is2DZipwire))
        {
            PlayerAnimationHashItem animationHash = null;
            // Falling or level velocity picks the jump-to-grind-above animation, and rising
            // velocity picks the below one.
            if (MyRigidbody.velocity.y <= 0f)
            {
                animationHash = PlayerAnimationHash.AnimatorState2DZipwireJumpToGrindAbove;
            }
            else
            {
                animationHash = PlayerAnimationHash.AnimatorState2DZipwireJumpToGrindBelow;
            }
            animationTransition.CrossFadeInFixedTime(animationHash, DefaultAnimatorState.CrossFadeFixedTimeDuration, DefaultAnimatorState.CrossFadeFixedTimeStart);
        }
        else if (!fromPlayerState.IsMaskFlagAnySet(StateFlagMask.Flags.Is2DZipwireKnockback))
        {
            PlayerAnimationHash.ParameterZipwireTransitionTrigger.SetTrigger(MyPlayerXFModels.GetAnimatorCurrent());
            CanTransitionToOtherMotionState = false;
        }

        // Reset on every entry, so the jump check is skipped on the first fixed update.
        mCanSwitchStates = false;
	}

    public override void StateExit(CharState intoState)
    {
        motion.SetInputCalculationMode(PlayerMotion.InputCalculationModes.Mode2DDefault);

        // Teardown runs in the reverse order of StateEnter.
        statesCommon.Common2DZipwire.StateExitCheck(intoState, this);
        statesCommon.Common2DMain.StateExitCheck(intoState, this);
    }

    public override void StateUpdate()
    {
        statesCommon.Common2DZipwire.StateUpdate(this);

        // Check if knockback is complete, allow transition
        if (mPlayerAnimationEventHandler.IsUpdateFlagSet(AnimationFlagAllowTransition))
        {
            CanTransitionToOtherMotionState = true;
        }
    }

    public override void StateFixedUpdate()
    {
        // Must be called to conditionally run common code
        base.StateFixedUpdate();

        if (statesCommon.Common2DTransitions.EvaluateFixedUpdateTransitions())
        {
            return;
        }

        // Allows time for player to touch ground, in case they should be in a grounded state instead
        if (mCanSwitchStates)
        {
            if (jump.isJumpTriggered(true))
            {
                // Records the wire before switching, so rejoining it uses LerpSet in the common
                // enter check.
                statesCommon.Common2DZipwire.OnJumpedFromZipwire();
                stateLogic.SetState(GetJumpState());
            }
        }
        else
        {
            mCanSwitchStates = true;
        }

        // Always kept velocity aligned with zipwire
        AlignWithZipwire();
    }

    public bool HasRoomInDirection(Vector3 checkDirection)
    {
        // Casts from the transform position for one capsule height against the ground layers,
        // ignoring triggers; any hit means there is no room.
        return !(Physics.Raycast(new Ray()
        {
            origin = logic.transform.position,
            direction = checkDirection,
        }, out RaycastHit hitInfo, MyCapsuleCollider.height, ground.GetCastLayerMask(), QueryTriggerInteraction.Ignore));
    }
    
    protected void AlignWithZipwire()
    {
        var playerPosition = logic.transform.position;
        var alignPosition = statesCommon.Common2DZipwire.GetClosestPositionOnZipwire(playerPosition);

        // Inside FixedUpdate, Unity's Time.deltaTime returns the fixed step. When falling or
        // level, the full offset divided by the step snaps the player onto the wire within one
        // step.
        if (velocityCache.GetVelocityY() <= 0f)
        {
            velocityCache.AddToExternalVelocity((alignPosition - playerPosition) / Time.deltaTime);
        }
        else
        {
            // When rising, the pull is capped at MoveToZipwireSpeed per second; for example, 10 ×
            // 0.02 moves at most 0.2 units in one step.
            var target = Vector3.MoveTowards(playerPosition, alignPosition, statesCommon.Common2DZipwire.MoveToZipwireSpeed * Time.deltaTime) - playerPosition;
            velocityCache.AddToExternalVelocity(target / Time.deltaTime);
        }

        var projectOntoZip = Vector3.Project(velocityCache.GetVelocity(), statesCommon.Common2DZipwire.TouchingZipwire.GetDirectionVector());
        // Removes every velocity component that is not along the wire.
        velocityCache.AddToVelocity(projectOntoZip - velocityCache.GetVelocity());
    }

    protected abstract PlayerState GetJumpState();
}
