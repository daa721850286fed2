/*
 * Handles landing in sticky goo in 2D. On entry it disables XZ input, switches to zero gravity
 * plus the sticky gravity set, caches the horizontal speed, zeroes the velocity and snaps the
 * player to just under the goo's top. It then waits PostLandJumpPressWindow seconds before moving
 * to sticky motion. A recent jump press in that time restores the cached horizontal speed and
 * jumps instead. Exit reverses each of these entry settings.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerState2DLandSticky : PlayerState
{
    #region Public Fields
    /// <summary>
    /// How many seconds back a jump press still counts as recent when StateUpdate checks it.
    /// </summary>
    public float PreLandJumpPressWindow = .25f;
    
    /// <summary>
    /// Time spent in this state before it moves on to sticky motion.
    /// </summary>
    public float PostLandJumpPressWindow = 1f;

    /// <summary>
    /// Applied as the ground check distance override while in this state, and cleared on exit.
    /// </summary>
    public float GroundCheckDistance = 0.01f;

    /// <summary>
    /// How far below the goo's top bound the player is placed on landing.
    /// </summary>
    public float UnderGooThreshold = 0.1f;

    #endregion

    #region Private Fields

    private float mCurrentDelay;
    private Vector3 mGooLandPosition;
    private float mCachedVelocityX;

    #endregion

    #region PlayerState implementation
    public override void StateStart()
    {
        base.StateStart();
    }

    public override void StateEnter(CharState fromState)
    {
        base.StateEnter(fromState);
        states.Common.Common2DMain.StateEnterCheck(fromState, this);

        StateEnterStartDefaultAnimation(fromState, this, null);

        logic.RegisterDisableXZInputRequest();
        rotate.SetMode(PlayerRotate.Modes.Mode2DPlayWithoutSettingTargetYaw);
        motion.MotionY.SetGravityOverride(true, 0f);

        gravitySets.Push(gravitySets.Gravity2DSticky);

        ground.SetPlayerJumped();
        ground.SetOverrideGroundCheckDistance(true, GroundCheckDistance);

        // The horizontal speed is saved before the velocity is zeroed, so a jump out of the goo
        // can restore it.
        mCachedVelocityX = velocityCache.GetVelocityX();
        velocityCache.SetVelocity(Vector3.zero);

        mCurrentDelay = PostLandJumpPressWindow;

        // For example, with the goo's bounds max y at 4 and a threshold of 0.1, the player is
        // placed at y 3.9 and keeps its x and z. This needs an active sticky area, which
        // CanEnterState checks.
        mGooLandPosition = logic.transform.position;
        mGooLandPosition.y = logic.MyStickyAreaTracker.ActiveSticky.bounds.max.y - UnderGooThreshold;

        // The snap goes through the motion component and resets interpolation, so the player does
        // not visibly glide to the new height.
        logic.Motion.ForceNewPositionAndResetInterpolation(mGooLandPosition);
    }

    public override void StateUpdate()
    {
        base.StateUpdate();

        // The timeout is checked before the jump press, so on the frame the window ends, the state
        // leaves for sticky motion even if jump was pressed.
        if (MoveMath.CountdownToZero(ref mCurrentDelay))
        {
            logic.StateLogic.SetState(states.State2DMotionSticky);
            return;
        }

        if (inputStore.Jump.IsPressedDownRecently(PreLandJumpPressWindow))
        {
            // The cached horizontal speed is added back just before switching into State2DJump.
            velocityCache.AddToVelocity(Vector3.right * mCachedVelocityX);

            logic.StateLogic.SetState(states.State2DJump);
            return;
        }
    }

    public override void StateFixedUpdate()
    {
        base.StateFixedUpdate();
        if (statesCommon.Common2DTransitions.EvaluateFixedUpdateTransitions()) return;

    }

    /// <summary>
    /// Pops the sticky gravity set pushed on entry and releases the input-disable request. It also
    /// restores the rotation mode, the ground check distance and the gravity override.
    /// </summary>
    public override void StateExit(CharState intoState)
    {
        base.StateExit(intoState);

        gravitySets.Pop(gravitySets.Gravity2DSticky);

        logic.UnregisterDisableXZInputRequest();
        rotate.SetMode(PlayerRotate.Modes.Mode2DDefault);

        states.Common.Common2DMain.StateExitCheck(intoState, this);

        ground.SetOverrideGroundCheckDistance(false, 0f);
        motion.MotionY.SetGravityOverride(false, 0);
    }
    #endregion

    /// <summary>
    /// Entry is allowed only while the tracker reports being inside a sticky area, which StateEnter
    /// relies on to read ActiveSticky.
    /// </summary>
    public bool CanEnterState()
    {
        return logic.MyStickyAreaTracker.IsInSticky;
    }
}
