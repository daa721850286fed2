/*
 * Shared setup, teardown and per-frame work for 2D underwater swimming, called by states such as
 * die and screw-this through StateEnterCheck, StateUpdate and StateExitCheck. Entry setup runs
 * only when the source state is not flagged IsUnderwaterSwimming, and teardown only when the
 * destination is not, so moving between underwater states keeps the swim configuration in place.
 * mState is set on every StateEnterCheck and read by StateUpdate and the velocity helper. MyStart
 * must run before IsUnderwaterDepthIndicatingSwimEnter is used.
 */
using Rewired;
using UnityEngine;
using Input = UnityEngine.Input;

[System.Serializable]
public class PlayerState2DSwimUnderwaterCommon {
    [System.Serializable]
    public struct MapSpeedToEmission {
        public float MinSpeed;
        public float MaxSpeed;
        public float MinEmission;
        public float MaxEmission;
    }
    
    [Tooltip("The player can't do certain things the instant they are underwater (e.g. jumping). Currently implemented by a grace duration on water entry.")]
    public float WaterEntryPhaseDuration = 0.2f;

    [Space(10.0f)]
    public float WaterAirDeltaY = -1.5f;
    /// <summary>
    /// Downward speeds are negative: -8 is below -5 and becomes -2 at 0.25, while -4 is left
    /// unchanged.
    /// </summary>
    public float ReduceVelocityIfEnteringWaterFastMinSpeed = -5.0f;
    public float ReduceVelocityIfEnteringWaterFastReduceScalar = 0.25f;

    public SpeedSet SpeedSet;
    public PlayerLerpSet LerpSet;
    public MapSpeedToEmission mMap;
    
    public CapsuleControllerConfig SwimCapsule;
    
    public Vector3 ModelRootOffset;

    private PlayerLogic mPlayerLogic;
    /// <summary>
    /// Reset on each fresh water entry and grown every StateUpdate; IsWaterEntryPhaseComplete
    /// compares it.
    /// </summary>
    private float mDurationUnderwater;
    private PlayerState mState;

    private void ReduceVelocityIfDroppingIntoWater() {
        float dy = mState.velocityCache.GetVelocityY();

        if (dy < ReduceVelocityIfEnteringWaterFastMinSpeed) {
            dy *= ReduceVelocityIfEnteringWaterFastReduceScalar;
            mState.velocityCache.SetVelocityY(dy);
        }
    }
    
    public void MyStart(PlayerLogic playerLogic) {
        mPlayerLogic = playerLogic;
    }

    public void StateEnterCheck(CharState sourceCharState, CharState enteringCharState) {
        PlayerState sourceState = (PlayerState) sourceCharState;
        PlayerState enteringState = (PlayerState) enteringCharState;

        // Assigned before the early return, so StateUpdate follows the current state even on moves
        // between underwater states.
        mState = enteringState;
        
        // A null source counts as not underwater, so full entry setup runs.
        bool wasPlayerAlreadyUnderwater = sourceState != null && sourceState.StateFlags.IsMaskFlagAllSet(StateFlagMask.Flags.IsUnderwaterSwimming);      
        if (wasPlayerAlreadyUnderwater) return;

        ReduceVelocityIfDroppingIntoWater();
        mDurationUnderwater = 0f;

        // Paired with the disable dispatch in StateExitCheck.
        EventDispatcher<PlayerGlobalPassThroughEnable>.Dispatch();

        enteringState.playerFX.PlayWaterEnterSplashFX();
        enteringState.motion.SetInputCalculationMode(PlayerMotion.InputCalculationModes.ModeNoInputCalculation);
        enteringState.motion.MotionY.SetMode(PlayerMotionY.Modes.NoGravity);
        enteringState.motion.SetAlignMotionToCurrentSurface(false);
        enteringState.rotate.SetMode(PlayerRotate.Modes.Mode2DPlayWithoutSettingTargetYaw);
        enteringState.rotate.SetAlternativeLerpOverride(enteringState.lerpSets.RotateLerpV2SwimUnderwaterYaw, enteringState.lerpSets.RotateLerpV2SwimUnderwaterPitch);
        enteringState.rotate.SetModelRootOffset(ModelRootOffset);
        enteringState.lerpSets.SetCurrentMoveLerpVertical(enteringState.lerpSets.LerpVerticalMotion2DUnderwater);
        // Both pushes are popped in StateExitCheck; the swim setup and teardown must stay
        // symmetrical.
        enteringState.lerpSets.Push(LerpSet);
        enteringState.speedSets.Push(SpeedSet);
        enteringState.motionWater.SetMode(PlayerMotionWater.Modes.LimitToSurface);
        enteringState.ground.SetOverrideMode(PlayerGround.OverrideModes.SimpleSphereCast);
        enteringState.ground.StickToGround = false;

        enteringState.playerFX.StartUnderwaterFX();

        enteringState.MyCapsuleController.SetTargetConfig(SwimCapsule);
    }

    public void StateExitCheck(CharState destinationCharState, CharState exitingCharState) {
        PlayerState destinationState = (PlayerState) destinationCharState;
        PlayerState exitingState = (PlayerState) exitingCharState;
        
        // Unlike entry, the destination is used without a null check.
        bool wasPlayerUnderwater = destinationState.StateFlags.IsMaskFlagAllSet(StateFlagMask.Flags.IsUnderwaterSwimming);
        if (wasPlayerUnderwater) return;
        
        // The exit splash plays only when leaving water by jumping.
        if (destinationState == exitingState.states.State2DJump) {
            exitingState.playerFX.PlayWaterExitSplashFX();
        }
        
        EventDispatcher<PlayerGlobalPassThroughDisable>.Dispatch();
        exitingState.playerFX.EndUnderwaterFX();
        
        exitingState.ground.StickToGround = true;
        exitingState.ground.SetOverrideMode(PlayerGround.OverrideModes.None);
        exitingState.motionWater.SetMode(PlayerMotionWater.Modes.None);
        exitingState.speedSets.Pop(SpeedSet);            
        exitingState.lerpSets.Pop(LerpSet);
        exitingState.lerpSets.SetCurrentMoveLerpVerticalDefault();
        exitingState.rotate.SetMode(PlayerRotate.Modes.Mode2DDefault);
        exitingState.rotate.SetAlternativeLerpOverride(null, null);
        exitingState.rotate.ResetModelRootOffset();
        exitingState.rotate.SetModelRootTargetPitchDeg(0f);
        exitingState.motion.SetAlignMotionToCurrentSurface(true);
        exitingState.motion.MotionY.SetMode(PlayerMotionY.Modes.WithGravity);
        exitingState.motion.SetInputCalculationMode(PlayerMotion.InputCalculationModes.Mode2DDefault);

        exitingState.MyCapsuleController.SetTargetConfigDefault();
    }

    public void StateUpdate() {
        mDurationUnderwater += Time.deltaTime;
        
        float speed = mState.velocityCache.GetVelocityMagnitude();
        // With speed 0–10 mapped to emission 5–50, speed 4 gives 23, and speed 20 clamps to 50.
        float emission = MoveMath.MapClamped(speed, mMap.MinSpeed, mMap.MaxSpeed, mMap.MinEmission, mMap.MaxEmission);

        mState.playerFX.UnderwaterFXSetEmissionRate(emission);
        mState.playerFX.UpdateUnderwaterFX();
    }

    public bool IsWaterEntryPhaseComplete() {
        // Strictly greater, so with 0.2 the phase is still running at exactly 0.2 s.
        return mDurationUnderwater > WaterEntryPhaseDuration;
    }

    public bool IsUnderwaterDepthIndicatingSwimEnter() {
        return mPlayerLogic.MyWaterStateMonitor.IsUnderwaterDepthIndicatingUnderwaterSwimEnter();
    }
}
