using System;
using UnityEngine;

//===============================================================================
// SWIMSURFACE STATES "COMMON"
//===============================================================================

[Serializable]
public class PlayerState3DSwimSurfaceCommon
{
    public class AnimationSubStates
    {
        public const int None = 0;
        public const int Goto3DSwimSurfaceIdle = 1;
        public const int Goto3DSwimUpToSurface = 2;
        public const int Goto3DSwimSurfaceMotion = 3;
        public const int Goto3DSwimUnderwaterBoost = 4;
    }



    // EMISSION
    public const float WaterSurfaceHeightOffset = -1.5f;


    // INSTANCE REFERENCE
    private PlayerLogic mPlayerLogic;
    /// <summary>
    /// Shared by every swim surface state and reassigned on each enter and exit, so it always
    /// refers to the most recent one.
    /// </summary>
    private PlayerState mState;

    // GRACE TIMES - ranging from 0 ~ 1
    private float mNoJumpGraceDuration;


    [Tooltip("Cannot jump out of water until this amount of time has passed in the underwater state")]
    public float NoJumpGraceDuration = 0.25f;
	public float MovingDownInWaterBubbleEmissionRate = 60.0f;
	public float MovingDownBubbleEmissionBoostVelocityYMinTolerance = -1.0f;
	public float DefaultSwimSurfaceBubbleEmissionRate = 10.0f;



    // 07.07.2018 - Changed this by 2 units to "pop off the waves" as you land on them.  Tested at 30fps for a jump upwards in the 4,4 water on stagevol1 test
    [Header("Jumping from water")]
    [Tooltip("On jumping, we move the player to the water surface + this offset below (as the jump animation is offset up from the base position).")]
    public float ExitToState3DJumpWaterSurfaceYOffset = -0.7f;



    public void UnderwaterFXUpdateCheck()
    {
        // VELOCITY EMISSION BURST - falling fast underwater on initial jump in only.
        var currentEmissionRate = mState.velocityCache.GetVelocityY() < MovingDownBubbleEmissionBoostVelocityYMinTolerance ? MovingDownInWaterBubbleEmissionRate : DefaultSwimSurfaceBubbleEmissionRate;
        mState.playerFX.UnderwaterFXSetEmissionRate(currentEmissionRate);
        mState.playerFX.UpdateUnderwaterFX(); // background bubbles.
    }
    public void MyStart(PlayerLogic playerLogic)
    {
        // Must run before IsUnderwaterDepthIndicatingSwimEnter, which reads mPlayerLogic.
        mPlayerLogic = playerLogic;
    }
    public void StateUpdate(CharState thisCharState)
    {
        // COUNTDOWNS
        MoveMath.CountdownToZero(ref mNoJumpGraceDuration);

        // FX
        UnderwaterFXUpdateCheck();


        // 24.12.2017 - Entirely "Chain of Command" style message passing - done SO MUCH better 2hrs work vs 1 week work from the old game...
        // CarryBehaviourFlag.DropDestroy
        mState.statesCommon.CommonCarry.StateUpdate(mState, CarryBehaviourFlag.DropDestroy);
    }
    public void StateFixedUpdate(CharState thisCharState)
    {
    }
    public void StateEnterCheck(CharState sourceCharState, CharState enteringCharState)
    {
        mState = (PlayerState)enteringCharState;

        // GRACE TIME - avoid pressing B too early, when you first enter the state.  Original timing was 0.08f for this grace duration
        mNoJumpGraceDuration = 0.0f;
        // Moving between surface idle and motion allows an immediate jump. Any other source,
        // including boost, re-arms the 0.25s grace.
        if (!(sourceCharState is PlayerState3DSwimSurfaceIdle) && !(sourceCharState is PlayerState3DSwimSurfaceMotion))
        {
            mNoJumpGraceDuration = NoJumpGraceDuration;
        }

        mState.logic.MyPlayerTongue.InterruptTongue(); // immediately cut tongues entirely (to land safely and make this feel immediate)

        // Surface alignment and ground sticking are switched off here and switched back on in
        // StateExitCheck.
        mState.motion.SetAlignMotionToCurrentSurface(false);
        mState.ground.StickToGround = false;

        // 24.12.2017 - Entirely "Chain of Command" style message passing - done SO MUCH better 2hrs work vs 1 week work from the old game...
        // CarryBehaviourFlag.DropDestroy
        mState.statesCommon.CommonCarry.StateUpdate(mState, CarryBehaviourFlag.DropDestroy);

        // FLOATING MOTION MODE
        mState.motionWater.SetMode(PlayerMotionWater.Modes.BlendingGravity);
    }
    public void StateExitCheck(CharState destinationCharState, CharState exitingCharState)
    {
        mState = (PlayerState)exitingCharState;

        // FLOATING MOTION MODE
        mState.motionWater.SetMode(PlayerMotionWater.Modes.None);

        mState.motion.SetAlignMotionToCurrentSurface(true);
        mState.ground.StickToGround = true;
        // Only a jump exit is snapped to the water surface, 0.7 below it.
        if (destinationCharState as PlayerState == mState.states.State3DJump)
        {
            // Jumps into AIR but is returned to WATER
            mState.motionWater.MovePlayerToWaterSurfaceY(ExitToState3DJumpWaterSurfaceYOffset);
        }
    }
    public PlayerState GetState3DIdleOrMotion()
    {
        // Returns idle when speed is low enough to count as idle, otherwise motion.
        return mState.states.State3DSwimSurfaceIdle.IsConsideredMovingEnoughToSwitchIntoIdle() ?
            mState.states.State3DSwimSurfaceIdle : mState.states.State3DSwimSurfaceMotion;
    }

    public bool CanJumpOutOfWater()
    {
        // A jump is allowed only once the countdown is exactly zero.
        return mNoJumpGraceDuration == 0.0f;
    }
    public bool IsUnderwaterDepthIndicatingSwimEnter()
    {
        return mPlayerLogic.MyWaterStateMonitor.IsUnderwaterDepthIndicatingUnderwaterOrPaddlingSwimEnter();
    }
}
