/*
 * A timed 2D state in which the player's vertical velocity follows a curve while a limited-use
 * ability fires whenever the current animation raises the blast flag. TryEnterState decides
 * whether the state may start, and StateEnter sets up gravity, lerp sets, input blocking, unscaled
 * animation and a TimeMachine time state. StateExit undoes each of these. StateUpdate counts mTime
 * down from TimeOut and hands over to a fall, idle or motion state when it runs out. The use count
 * is refilled from NumberOfUses when this ability is added or the level resets; until then it
 * keeps its default of zero, so entry is refused.
 */
using AK.Wwise;
using UnityEngine;

[System.Serializable]
public class PlayerState2DSuperSonar : PlayerState {
    /// <summary>
    /// Copied into mRemainingUses by both event handlers; each blast flag consumes one.
    /// </summary>
    public int NumberOfUses = 1;
    /// <summary>
    /// Seconds the state lasts, used both as the countdown start and as the TimeMachine time-state
    /// duration.
    /// </summary>
    public float TimeOut = 3.0f;
    /// <summary>
    /// Multiplies the whole entry velocity, so 10 units/s horizontally becomes 3 units/s at 0.3.
    /// </summary>
    public float SpeedXZReductionOnStart = 0.3f;

    public PlayerLerpSet LerpSet;
    public PlayerAbilityID AbilityID;

    public AK.Wwise.Event FailedToUseAudio;

    /// <summary>
    /// Sampled with normalized elapsed time, from 0 on the first update up to about 1 at timeout.
    /// </summary>
    public AnimationCurve YVelocityOverTime;
    public AnimationCurve LightMultiplierBeforeBlast;
    public AnimationCurve LightMultiplierAfterBlast;

    public AnimationCurve TimeProgress;

    public static readonly string animationEventQualifier2DBlast = "2DSonarBlast";

    private int mRemainingUses;
    private float mTime;
    private TimeMachineStateID mTimeStateId;

    private PlayerAnimationEventHandler mPlayerAnimationEventHandler;

    /// <summary>
    /// Runs from 0 at entry towards 1 at timeout; with TimeOut 3 and mTime 1.5 it reads 0.5, and it
    /// can pass 1 once mTime drops below zero.
    /// </summary>
    public float Progress {
        get { return 1.0f - mTime / TimeOut; }
    }

    public override void StateStart() {
        base.StateStart();

        // Subscribed once at start and removed in StateOnDestroy, so the handlers refill uses even
        // while this state is not active.
        logic.MyObjectEventDispatcher.Subscribe<PlayerAbilityAddedEvent>(OnPlayerAbilityAddedEvent);
        EventDispatcher<LevelResetEvent>.Subscribe(OnLevelResetEvent);
    }

    public override void StateOnDestroy() {
        logic.MyObjectEventDispatcher.Unsubscribe<PlayerAbilityAddedEvent>(OnPlayerAbilityAddedEvent);
        EventDispatcher<LevelResetEvent>.Unsubscribe(OnLevelResetEvent);

        base.StateOnDestroy();
    }

    public override void StateEnter(CharState fromState) {
        base.StateEnter(fromState);

        states.Common.Common2DMain.StateEnterCheck(fromState, this);

        logic.MyPlayerTongue.InterruptTongue();

        mPlayerAnimationEventHandler = MyPlayerXFModels.GetPlayerAnimationEventHandlerCurrent();
        // Clears any leftover blast flag so events from an earlier entry are not counted in this
        // one.
        mPlayerAnimationEventHandler.ClearPermaFlag(animationEventQualifier2DBlast);

        swingingRope.ProximityGrabPoseBlendingSetEnable(false);

        // Pushed set and gravity override are popped and cleared in StateExit, so the two must
        // stay paired.
        gravitySets.Push(logic.GravitySets.Gravity2DSuperSonar);
        motion.MotionY.SetGravityOverride(true, 0f);

        StateEnterStartDefaultAnimation(fromState, this);

        rotate.SetGroundAlignEnabled(false);
        rotate.SetMode(PlayerRotate.Modes.Mode2DPlayWithoutSettingTargetYaw);

        // Only XZ takes the scaled velocity; Y is zeroed so YVelocityOverTime starts from rest.
        Vector3 velocity = velocityCache.GetVelocity();
        velocity *= SpeedXZReductionOnStart;
        velocityCache.SetVelocityXZ(velocity);
        velocityCache.SetVelocityY(0f);

        logic.States.Common.CommonCarry.DisableEatAdditive();
        logic.MyPlayerAttackable.ForceRecoveryWindow(true);
        ground.SetPlayerJumped();

        // Balanced by UnregisterDisableXZInputRequest in StateExit; a missing pair would leave
        // horizontal input blocked.
        logic.RegisterDisableXZInputRequest();

        lerpSets.Push(LerpSet);

        // Lets the animation run on real time while the TimeMachine state alters game time;
        // StateExit restores Normal.
        logic.MyPlayerXFModels.GetAnimatorCurrent().updateMode = AnimatorUpdateMode.UnscaledTime;

        // The id is kept so StateExit can reset exactly this time state.
        mTimeStateId = DestroyableMonoBehaviourSingleton<TimeMachine>.instance.AddTimeState(TimeProgress, TimeOut, TimeStateFlag.None);
        mTime = TimeOut;
    }

    public override void StateUpdate() {
        base.StateUpdate();

        // Evaluated before the decrement, so the first frame reads the curve at 0.
        velocityCache.SetVelocityY(YVelocityOverTime.Evaluate(1f - mTime / TimeOut));

        mTime -= Time.deltaTime;
        // The state change does not return early, so a blast flag on the same frame is still
        // handled below.
        if (mTime <= 0) {
            stateLogic.SetState(GetPlayerState2DFallIdleOrMotion());
        }

        // Each frame the flag is set costs one use and activates the ability once.
        if (mPlayerAnimationEventHandler.IsUpdateFlagSet(animationEventQualifier2DBlast)) {
            mRemainingUses--;
            MyPlayerAbilities.ActivateAbility(AbilityID);
        }
    }

    public override void StateExit(CharState intoState) {
        base.StateExit(intoState);

        gravitySets.Pop(logic.GravitySets.Gravity2DSuperSonar);
        motion.MotionY.SetGravityOverride(false, 0f);

        logic.UnregisterDisableXZInputRequest();
        lerpSets.Pop(LerpSet);
        logic.MyPlayerAttackable.ForceRecoveryWindow(false);

        swingingRope.ProximityGrabPoseBlendingSetEnable(true);

        logic.States.Common.CommonCarry.EnableEatAdditive();

        logic.MyPlayerXFModels.GetAnimatorCurrent().updateMode = AnimatorUpdateMode.Normal;

        rotate.SetMode(PlayerRotate.Modes.Mode2DDefault);

        DestroyableMonoBehaviourSingleton<TimeMachine>.instance.ResetTime(mTimeStateId);

        states.Common.Common2DMain.StateExitCheck(intoState, this);
    }

    public bool TryEnterState() {
        if (!MyPlayerAbilities.HasAbility(AbilityID)) {
            return false;
        }

        if (!inputStore.TonicAction.isPressedDown) {
            return false;
        }

        if (!logic.MyPlayerAsk.PlayerHasLaylee()) {
            return false;
        }

        // A press with no uses left plays the failure sound, if one is assigned, and does not
        // enter.
        if (mRemainingUses <= 0) {
            if (FailedToUseAudio.IsValid()) {
                logic.MySoundEffects.PlaySoundEffect((WwiseID)FailedToUseAudio.ID, false);
            }
            return false;
        }

        stateLogic.SetState(this);

        return true;
    }

    private void OnPlayerAbilityAddedEvent(PlayerAbilityAddedEvent eventParams) {
        if (eventParams.AbilityID != AbilityID) {
            return;
        }

        mRemainingUses = NumberOfUses;
    }

    private void OnLevelResetEvent(LevelResetEvent ev) {
        mRemainingUses = NumberOfUses;
    }
}
