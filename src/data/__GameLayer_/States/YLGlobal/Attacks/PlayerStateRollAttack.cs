using System.Collections;
using UnityEngine;
using System;


[Serializable]
public abstract class PlayerStateRollAttack : PlayerState
{
  // Note: /// <see cref="StateExit(CharState)"/> is expected to clear up all the 'bool' states back to disabled (i.e. false) to return to our standard state.

  //
  // Methods intended for implementing wrapper classes to specialise functionality (i.e. to provide 3D or 2D versions)
  //

  // Animation Events can't call protected or private methods, so in order for the rest of the
  // activity to react to an (external) request to extend the roll attack state we're using a boolean.
  public virtual bool IsRollAttackActiveBeyondOriginalState { get { return false; }}
  public virtual void SetRollAttackActiveBeyondOriginalState(bool isActive) { }

  // The Rotate Mode that is set on entry to this state.  Used to provide the different control scheme when stick left/right does not imply a transition
  // to roll in that direction.
  protected virtual PlayerRotate.Modes StateRotateMode { get { return PlayerRotate.Modes.ModeNull; }}

  // The Rotate Mode that it set on exit back to basic control.
  protected virtual PlayerRotate.Modes StateExitRotateMode { get { return PlayerRotate.Modes.ModeNull; }}
  
  // Events (for when the roll is about to complete) are of the form QUALIFIER.PermaFlagNames.EVENT_NAME i.e. with a fixed EVENT_NAME and a varying QUALIFIER part.
  // The subclass must provide the QUALIFIER part.
  protected virtual string animationEventQualifierRollAttackOutOfEnd { get { return null; }}

  // The basic attack state - used to exit immediately if the player attempts to roll backwards (i.e. the attack is no longer appropriate/wanted in that case).
  protected virtual PlayerState StateBasicAttack { get { return null; }}
  
  // The jump state, which the player is transitioned into when they initiate a jump during the roll.  This property is robust to the case where jump is not 
  // used in the roll, so in that case can simply return null.
  protected virtual PlayerState StateJump { get { return null; }}

  // Headroom related items.  Options as follows:
  // - HasLimitedHeadroom : if this returns true, then at the end of the roll the state will transition to the crouch state where the player is curled up like they would normally
  //   be when headroom is limited.
  // - HasToSetStateToExitState : if set true, this allows the state to transition directly to the exit state as soon as the roll out of begins.
  protected virtual bool HasLimitedHeadroom { get { return false; }}
  protected virtual bool HasToSetStateToExitState { get { return false; }}
  
  // Allow restarts from the timing window after the roll starts
  protected virtual bool IsRestartRollFromTimedPressEnabled { get { return false; }}
    
  // Whether the jump from roll feature is configured for this game (level)
  protected virtual bool IsJumpFromRollAllowed { get { return true; }}
  
  // Before calculating a directional input change we can wait for a while; this is useful for games (e.g. wall climbing systems) where the player 
  // often has to knock its direction to exit a set plane, causing false positives with regard to trying to roll in the other direction.
  protected virtual float WaitBeforeCheckingSlideTurnDuration { get { return 0f; }}
  
  //
  // Setup overrides for game-related functionality
  //
  
  // Only to be utilised by subclasses; sets the roll restart mode from sources other than attack (e.g. collisions with boundary walls)
  protected void SetRollRestartMode(RollRestartModes rollRestartMode)
  {
    // This overwrites any pending restart. StateUpdate acts on it once and then clears it.
    mRollRestartModeFromAttackOrCollision = rollRestartMode;
  }
  
  protected virtual void CommonMainStateEnterCheck(CharState fromState) { }
  
  protected virtual void CommonMainStateExitCheck(CharState intoState) { }

  protected bool IsYookaSoloPhaseActive()
  {
    // This is true only during the dive and single grace loop, before any restart.
    return SubState == SubStates.YookaDiveIntoAndSingleLoopGrace;
  }

  // Stores the direction the roll heads in, as provided by the subclass
  protected void UpdateInitialDirection(bool isConsideringStickInput)
  {
    RollDirection = CalculateInitialDirection(isConsideringStickInput);
  }

  [Header("Lerp Sets")]
  public PlayerLerpSet LerpSet;
  public PlayerLerpSet LerpSetPart2;

  [NonSerialized] 
  private PlayerLerpSet CurrentLerpSet;

  [Header("Boost Status Effect")]  public StatusEffectData YLTeamRollPlayerBoostData;

  [Header("Animation Clips - Need to match those used in Animator Graph")]

  public AnimationClip YLRollDiveIntoClip;    // slightly:  This should match the clip named "YLTeam_DiveNew"
                                              //            (using actual clips is used to calculate animation speed based on game world velocity)

  [Tooltip("The mirror clip is only used for assertion purposes")]
  public AnimationClip YLRollDiveIntoMirrorClip;        // See above, clip named "YLTeam_LeftDiveNew"

  public AnimationClip YLRollSingleGraceRollClip;       // See YLRollDiveIntoClip, clip named "YLTeam_GraceLoopNew"

  [ReadOnly]
  public float CalculatedYLRollDiveAndSingleGraceRollDuration;        // How long it takes for YLRollDiveIntoStateName and YLRollSingleGraceRollStateName to play out
  
  [ReadOnly]
  public float CalculatedYLAllStagesDuration;                         // How long it takes for YLRollDiveIntoStateName, YLRollSingleGraceRollStateName, and YLRollOutOf to play out

  [Space(10)]
  public AnimationClip YLRollOutOfClip;       // See YLRollDiveIntoClip, clip named "YLTeam_GraceOutNew"

  [Space(10)]
  public AnimationClip YLTeamRollLoopClip;   // Used to scale the looping roll animation speed to match the velocity of the player
                                            
  [Header("Speed Variation - Dive Into + Grace Roll + [excluding any looping Yooka or Laylee roll] + OutOf")]

  // Note, we can't use: [Min(0)] as Unity's AnimationCurve doesn't support fixed +ve domain
  public DataCurve EntrySpeedSlowVariationCurve;
  [Space(10)]
  public DataCurve EntrySpeedMediumVariationCurve;
  [Space(10)]
  public DataCurve EntrySpeedHighVariationCurve;

  [Header("Roll Timing Window")]
  
  [Tooltip("If true, there is no timing window and the restart button can be pressed at any point")]
  public bool IsTimingWindowIgnored;

  [Tooltip("If true, the roll is restarted the instant the player represses the button. Otherwise the next roll will only restart once the first one has run for the specified duration.")]
  public bool IsNextRollInstant;

  [Header("Max Speed Override")]
  public float MaxSpeedOverrideCountdownTimeMultiplier;

  [Space(25)]
  [Header("Returning Laylee")]

  public Transform LayleeBatBaseChild;
  
  [Tooltip("Where Laylee should be placed across the duration of the roll. Curve values of Y=0.0 will place Laylee at the origin (when the roll started) and Y=1.0 will be he endpoint.")]
  public AnimationCurve ReturningLayleeRelativePosition;

  public DataCurve ReturningLayleeOffsetX;
  public DataCurve ReturningLayleeOffsetY;

  [Space(10)]
  [Tooltip("When zero, Laylee will appear to return to Yooka at the very end point of the roll (where the new roll begins). Larger values will cause Laylee to arrive at Yooka sooner (note this will compress the overall movement specified in the AnimationCurve).")]
  public float LayleeTouchdownRemainingRollDuration;
  
  [Header("Roll Capsule")]

  [Tooltip("Capsule size settings during roll")]
  public CapsuleControllerConfig RollConfig;

  [Space(20)]
  public PlayerStateRollAttackSpeedSetList SpeedSetList;
  public PlayerStateRollAttackGravitySuspension GravitySuspension;
  public PlayerStateRollAttackRollAttackDetector Detector;
  
  [NonSerialized] [HideInInspector]
  public bool IsRollAntiSpamEnabled;

  [Header("On Collision with solid objects - Common (3D & 2D)")]
  public DevBool IsOnCollisionLoggingEnabled;
  public DevBool IsOnCollisionDrawingEnabled;

  [Header("Audio")]
  public AK.Wwise.Event FirstTimeLayleeRollAudio;
  
  [Header("Dev Settings")]

  public DevBool IsScreenPrintingInfo;

  public DevBool IsLoggingAttackStartStop, IsLoggingWhenTopSpeedEnds, IsLoggingTimingWindowPresses;    // Set true for lots of logging to see attack start/stop
  public DevBool IsLoggingSetSubState;
  public DevBool IsLoggingSpeedCurveLookup;
  public DevBool IsLoggingVelocityChange;
  public DevBool IsLoggingRollExtensionFromVulnerableObjectAhead;
    

  public float ChangeToLerpSetPart2Duration = 0.25f;
  
  [Tooltip("This is the duration we want the first clip (the dive into) to take. Note this will break if the Animator state has its speed set to a value other than 1")]
  public float YLRollDiveIntoAnimationStateDuration = 0.4f;
  
  [Tooltip("This is the duration we want the single grace roll clip to take. Note this will break if the Animator state has its speed set to a value other than 1")]
  public float YLRollSingleGraceRollAnimationStateDuration = 0.2f;
  
  [Tooltip("This is the duration we want the clip to take. Note this will break if the Animator state has its speed set to a value other than 1")]
  public float YLRollOutOfAnimationStateDuration = 0.15f;

  public float RollSpeedMaxCap = 18f;                                 // Playtest - "there needs to be a speed top end limit on the roll"
  
  // Note that these aren't distances (which can always be larger if you choose a fast entry speed), they are speeds:
  [Space(20)]
  public float SlowToMediumEntrySpeedThreshold = 2f;              // Any entry speed up to and including this speed us a climb on the 'slow' curve, thereafter until hitting the medium-high transition we sample using the medium curve
  [Space(20)]
  public float MediumToHighEntrySpeedThreshold = 10f;             // Any speed between the previous thresholds uses the 'medium' curve; any entry speed >= this value uses the high curve

  [Header("Roll Duration - Initial Roll")]
  public float YLTeamRollDuration = 0.2f;

  [Header("Roll Duration - Restarted Roll")]
  [Tooltip("If an attack was successful the roll duration is reset to this value.")]
  public float YookaSoloRestartedRollDuration = 0.3f;
  public float YLTeamRestartedRollDuration = 0.3f;

  [Header("Roll Duration - Continuing Roll (e.g. landing from Jump with roll active)")]
  [Tooltip("These values are used when we maintain a roll into the jump and then return back to the roll again.")]
  public float YLTeamContinuingExistingRollDuration = 0.05f;
  public float YookaSoloContinuingExistingRollDuration = 0.05f;

  [Header("Roll Duration - Detected Vulnerable Object Ahead")]
  [Tooltip("Safety margin - When the roll is due to exit, if there is an object ahead that is vulnerable to the roll attack then the roll is extended by this duration. This is just a very small non-zero value so the roll countdown doesn't hit zero.")]
  public float AttackVulnerableDetectorExtendRollDuration = 0.001f;

  [Tooltip("The duration of the window within which the player can restart the roll. Includes the grace duration, which is defined by the length of the Grace Loop Clip.")]
  public float TimingWindowIntoFirstRollAndGraceDuration = 0.15f;

  [Header("Returning Laylee (values not currently used!)")]
  [Tooltip("Not currently used!")]
  public float BatBaseOffsetY = 3.0f;

  [Tooltip("Not currently used!")]
  public float UntilWindowMidpointMaxDuration = 0.4f;
  
  [Header("Max possible rolls (including first one)")]
  [Range(1, 9)]
  public int MaxPossibleRollCount = 2;

  [Space(25)]
  [Header("Roll Animation Speed")]

  [Tooltip("With the correct value, this will make the roll animation speed match the distance travelled. Too large it will seem to spin on the spot, too small and it will appear as if the surface is slippy.")]
  public float RollAnimationSpeedMultiplier = 0.035f;
  
  [Tooltip("The animation speed is connected to the velocity of the player, but even if the player is stationary their roll will never animate slower than this speed")]
  public float RollAnimationSpeedMin = 0.45f;

  [Header("Early Exit Roll")]

  [Tooltip("Ignore opposite direction press for this duration; thereafter opposite duration will end the roll.")]
  public float InitialIgnoreOppositeDirectionDuration = 0.5f;

  [Header("Exit Roll Blocks Reentry/Run [ANTI-SPAM]")]
  [Tooltip("Player can't re-enter roll within this duration after leaving the roll.")]
  public float OnExitNoRollAttackReentryDuration = 0.3f;
  
  [Tooltip("Player is unable to run for this duration after leaving the roll.")]
  public float OnExitForceDisableRunDuration = 0.3f;

  [Header("Exit Roll Speed Override")]

  [Tooltip("On exiting a YLTeam roll, the top *allowable* speed is kept at the YLTeamRoll speed. Note this doesn't just mean the speed is maintained, but more correctly that the *top possible* speed is maintained; i.e. if you were holding the direction at full extent then yes, the top speed would be maintained.")]
  public float OnExitYLTeamRollMaintainTopSpeedDuration = 0.8f;
  
  [Tooltip("After the above duration for maintaining the top speed expires we blend back towards the 'standard' top speed across this duration.")]
  public float OnExitYLTeamRollBlendBackTopSpeedDuration = 0.8f;

  [Header("Jump from Roll")]
  [Tooltip("The player can jump in air during the roll and also just after the roll ends and the player starts their 'out of roll' animation. This value extends the 'can jump in air ability for this duration after 'out of' animation begins")]
  public float CanJumpInAirDuringOutOfDuration = 0.2f;

  [Header("Off-edge Gravity Suspension")]
  [Tooltip("First roll = Yooka solo. Gravity is suspended for a short while after leaving the ground. Note that this is only during the rolling phase and also applies from the point you leave the ground.")]
  public float OffEdgeGravitySuspendYookaDiveIntoDuration = 0.1f;

  [Tooltip("Second roll = Extended Yooka roll. Gravity is suspended for a short while after leaving the ground. Note that this is only during the rolling phase and also applies from the point you leave the ground.")]
  public float OffEdgeGravitySuspendYookaSoloDuration = 0.1f;

  [Tooltip("Second roll = YL Team. Gravity is suspended for a short while after leaving the ground. Note that this is only during the rolling phase and also applies from the point you leave the ground.")]
  public float OffEdgeGravitySuspendYLTeamDuration = 0.1f;

  [Header("Slope Clamping Angle")]
  [Tooltip("During a roll, the player will only clamp to slopes that are less than the angle below.")]
  public float SlopeClampingAngleMaxAngleToConsiderAsGround = 54f;

  [Header("Ground Hug Override Distance")]
  [Tooltip("Uses an increased ground hug value so the player can roll down steep slopes.")]
  public float GroundHugOverrideDistance = 0.56f;

  [Header("Immediate Boost From Stationary (e.g. from GroundPound)")]

  [Tooltip("This is the velocity used to give the player a tiny vertical rebound as they come away from the ground.")]
  public float BoostFromStationaryInitialVelocityYStandard = 14f;

  public float BoostFromStationaryInitialVelocityYCharged = 20f;
    
  [Space(10)]
  [Tooltip("Overall duration of roll (for the extra boost and deceleration from this, see below).")]
  public float BoostFromStationaryRollDurationStandard = 0.9f;

  public float BoostFromStationaryRollDurationCharged = 1.6f;

  [Space(10)]
  [Tooltip("Start with an *additional* boost and this tails off over the duration specified.")]
  public float BoostFromStationaryBoostInitialSpeedStandard = 4f;
  
  public float BoostFromStationaryBoostTailoffDurationStandard = 0.9f;

  public float BoostFromStationaryBoostInitialSpeedCharged = 8f;
  
  public float BoostFromStationaryBoostTailoffDurationCharged = 1.6f;

  [Header("Anti-Spam Logging")]
  public DevBool IsAntiSpamLoggingEnabled = false;

  [Tooltip("If moving slower than this speed, then do not react to the collision.")]
  public float OnCollisionIgnoreVelocityThresholdMagnitude = 2.0f;

  [Tooltip("If collided with anything that is less steep than this then to not react to the collision.")]
  public float OnCollisionIgnoreVerticalSlopeAngleDegThreshold = 60.0f;

  [Header("Hold Keeps Rolling (aka Infinite Roll)")]
  [Tooltip("[Used only when the 'hold roll button keeps player rolling' is active] When releasing the roll button the player will continue to roll for this duration thereafter. (Because the game logic works by continually resetting the roll duration to this value whilst you hold the button).")]
  public float HoldKeepsRollingInputActiveMinRollDuration = 0.05f;

  // The direction from the initial stick/rotation geometry; only updated when the roll starts or restarts
  protected Vector3 RollDirection = Vector3.zero;

  protected SubStates SubState;

  protected float InitialIgnoreOppositeDirectionCountdown;                    // Ignore any opposite direction movement during this duration, at which time it stops overriding opposite directions
  protected float WaitForAnyKindOfTurnCheckCountdown;                         // Wait before checking to allow slide turning (may be used to allow for false positives caused by wall boundary structures)
  protected float GeneralSubStateCountdown;                                   // Multi-purpose for each sub-state

  protected bool IsSettingActiveHoldingRollMaintainsRolling;

  // Animator
  protected Animator PlayerAnimator;
  [NonSerialized] public StateInputParameters StateInput;    // Standard pattern for performing an immediate roll from stationary
  StateInputParameters mStateInput;                // Temporary to allow StateInput to be 'cleared' immediately whilst the state internals remain stable for the whole state during the state update
  PlayerAnimationEventHandler mPlayerAnimationEventHandler;

  public struct StateInputParameters
  {
    public bool IsImmediateBoostWanted;
    public bool IsChargedBoost;
    
    public void Reset()
    {
      IsImmediateBoostWanted = false;
      IsChargedBoost = false; 
    }
    
    public void CopyFrom(StateInputParameters source)
    {
      IsImmediateBoostWanted = source.IsImmediateBoostWanted;
      IsChargedBoost = source.IsChargedBoost;
    }
  }

  // Values of the roll attack sub state parameter in the Animator Graph
  protected class AnimationSubStates
  {
    public const int None = 0;
    public const int GotoRollOutOf = 1;
    public const int GotoYookaSoloRollLoop = 2;
    public const int GotoYLTeamRollLoop = 3;
    public const int GotoYookaRollInto = 4;
  }

  float mCanJumpInAirDuringOutOfCountdown;
  bool mIsAntiSpamMonitorStarted;
  bool mHasYLTeamBoostedRollHappenedSoFar;
  bool mIsAbleToJumpInAir;
  int mRollRestartCount;

  float mEntryAbsSpeed;                   // The speed that the player start their roll with; used to determine what speed-variation curve to use
  protected enum SubStates
  {
    None,
    YookaDiveIntoAndSingleLoopGrace,
    RestartedRollLoopYookaSolo,
    RestartedRollLoopYLTeam,                          // RollLoopYLTeam restarts come from a timed window press or a restart whilst already in this sub state
    RollOutOf,                                        // I.e. when the actual roll is over - typical 'grace' period.
    ImmediateBoostFromStationary,
  }

  //
  // Debounce information
  //

  // Flags always need to be set false in OnStateExit() to set them up for the next debounce entry
  bool mHasRollRestartBeenPressedWithinTimingWindow;

  // If restarting the roll, what type of restart is happening (i.e. depending on whether we were coming from a collision or an attack) will determine
  // how it is handled internally, in particular what the speed and timing is when restarting.
  protected enum RollRestartModes
  {
    NotRestarted,                       // Hasn't yet had a roll restart
    RestartedFromSolidReboundWithDirectionFlip,         // Player has hit a boundary (e.g. wall/rock rebound), so update the direction from this and also move to YLTeam equivalent state
    RestartedFromAttackingItemNoBoost,                  // Player has attacked, hence move to start the roll again, but a non-bat-granting item, therefore no momentum conversion from bat  to roll occurs
    RestartedFromAttackingEnemyWantBoost,               // Roll restarts from a successful attack as before, but as an attack started this attack, we want to be able to update the speed based on the attack start that triggered the attack
  };
  
  // If non-zero, a roll restart on the next update (note that you could use a bool for this, but as each restart has a type; this means there is no possibility of an
  // attack restart being lost because say a boundary restart was also occurring at the same time - doesn't matter in practice, but why not have the stability anyway).
  RollRestartModes mRollRestartModeFromAttackOrCollision;

  // The most recent restart that was acted upon
  RollRestartModes mRollRestartModeMostRecentlyActive;

  // The animation speed is variable and derived from the velocity of the player vs the animation clip (i.e. to make it appear to spin at a sensible speed).
  // Note that the animator handles the Original + Mirror clip check (hence the speed multiplier can be consistently +ve, i.e. no need to know direction).
  PlayerAnimationHashItem mRollDiveIntoSpeedMultiplierParameter;
  PlayerAnimationHashItem mRollSingleGraceRollSpeedMultiplierParameter;
  PlayerAnimationHashItem mRollOutOfSpeedMultiplierParameter;
  PlayerAnimationHashItem mYLTeamRollSpeedMultiplierParameter;
  
  //
  // Immediate-boost from stationary (e.g. from GroundPound recovery)
  //
  
  float mBoostFromStationaryBoostTailoffCountdown;   // Represents time into boost at which we're currently at
  float mBoostFromStationaryBoostInitialSpeed;
  float mBoostFromStationaryTailoffDuration;


  float mChangeToLerpSetPart2Countdown;
  bool mDevIsYookaRollTimingWindowIncludingGraceActive, mDevIsYookaRollGracePeriodActive;
  float mMaxSpeedLerpSmoothness;
  float mCurrentMaxSpeed;

  bool mDevAssertFirstUpdate;

  //
  // Methods that may vary by player (or world) state (e.g. Yooka or Laylee).
  //

  // Coroutine run once the roll has completed to prevent re-entry for a while.
  protected abstract IEnumerator PreventRollReentry();
  
  // Returns the normalised vector that is to be used by ApplyInitialSpeed() (i.e. defines the direction we start our roll off in).
  public abstract Vector3 CalculateInitialDirection(bool isConsideringStickInput);
    
  // Sets the maximum speed of the roll in various ways (e.g. based on ground surface type, entry speed, etc).
  protected abstract void ApplyInitialSpeedAndDirection(bool isRollStartingUp);
  
  // Checks special states of the player that mean they can't enter a roll state (e.g. they've been knocked on their back).
  protected abstract bool BasicAttackAreStateEnterConditionsValid();
  
  // This method evaluates whether the roll state should relinquish control back towards the 'run' state because
  // the player has moved the stick in the direction opposite to their roll.
  protected abstract bool IsPlayerInputPressingOppositeDirectionToMovement();
  
  // Whether to cause an early out to run when the player pressing a direction other than their current roll direction.
  protected abstract bool IsPressingDirectionToEarlyOutToRun();

  // Force player input to maximum - forces the magnitude (not the direction) of player control input to
  // the max possible for the 'player direction input'; in other words, the player is unable to scale this input, they are either pressing forwards or they are not).
  protected abstract void ForcePlayerInputToMaximumExtent(bool isEnabled);
  
  // Whether to transition to a skid turn when the player changes direction.
  protected abstract bool TryEnterSkidTurnOnDirectionChange();

  protected abstract bool TryEnterSwimState();

  //
  // Base class methods
  //

  public override void StateEnter(CharState fromState)
  {
    // The copy must come before StateInput is reset. SetSubStateTo(ImmediateBoostFromStationary)
    // reads mStateInput.IsChargedBoost later, and StateInput can then be filled again for the next
    // entry.
    mStateInput.CopyFrom(StateInput);          // Must do this first because of debounce dependency
    StateInput.Reset();
    
    IsSettingActiveHoldingRollMaintainsRolling = logic.MyPlayerAsk.GetPlayerSettingHoldingRollMaintainsRolling();

    mRollDiveIntoSpeedMultiplierParameter = PlayerAnimationHash.ParameterSpeedMultiplier2;
    mRollSingleGraceRollSpeedMultiplierParameter = PlayerAnimationHash.ParameterSpeedMultiplier3;
    mRollOutOfSpeedMultiplierParameter = PlayerAnimationHash.ParameterSpeedMultiplier4;
    mYLTeamRollSpeedMultiplierParameter = PlayerAnimationHash.ParameterSpeedMultiplier;
    
    // Animator
    CalculatedYLRollDiveAndSingleGraceRollDuration = YLRollDiveIntoAnimationStateDuration + YLRollSingleGraceRollAnimationStateDuration;
    // Both totals are computed before any SetSubState call below, because the dive sub state loads
    // its countdown from the first one. The defaults give 0.4 + 0.2 = 0.6 s and 0.6 + 0.15 = 0.75
    // s.
    CalculatedYLAllStagesDuration = CalculatedYLRollDiveAndSingleGraceRollDuration + YLRollOutOfAnimationStateDuration;
    
    Detector.Setup(motion);

    mPlayerAnimationEventHandler = MyPlayerXFModels.GetPlayerAnimationEventHandlerCurrent();
    // This clears any flag left by an earlier out-of animation. Otherwise RollOutOf would see it
    // set and exit at once.
    mPlayerAnimationEventHandler.ClearPermaFlag(animationEventQualifierRollAttackOutOfEnd);
    PlayerAnimator = MyPlayerXFModels.GetAnimatorCurrent();
    
    CommonMainStateEnterCheck(fromState);

    // Disable the eat additive, if we have anything loaded to eat
    logic.States.Common.CommonCarry.DisableEatAdditive();
    logic.MyPlayerTongue.InterruptTongue();
    
    mDevAssertFirstUpdate = false;
    
    // Various animation speed multipliers
    float diveMultiplier = AnimationUtils.CalculateSpeedMultiplier(YLRollDiveIntoClip, YLRollDiveIntoAnimationStateDuration);
    mRollDiveIntoSpeedMultiplierParameter.SetFloat(PlayerAnimator, diveMultiplier);

    float graceMultiplier = AnimationUtils.CalculateSpeedMultiplier(YLRollSingleGraceRollClip, YLRollSingleGraceRollAnimationStateDuration);
    mRollSingleGraceRollSpeedMultiplierParameter.SetFloat(PlayerAnimator, graceMultiplier);

    float exitMultiplier = AnimationUtils.CalculateSpeedMultiplier(YLRollOutOfClip, YLRollOutOfAnimationStateDuration);
    mRollOutOfSpeedMultiplierParameter.SetFloat(PlayerAnimator, exitMultiplier);

    // We need to set this now so that we can lead-in to the direction prior to acceleration
    rotate.SetMode(StateRotateMode);
    
    // We cease joint updates during the roll attack (joint update is enabled again when the state is exited).
    joints.SetJointUpdateEnabled(false);

    mChangeToLerpSetPart2Countdown = ChangeToLerpSetPart2Duration;
    // The field is nulled so that SetLerpSet pushes LerpSet without popping anything. Each entry
    // pushes exactly one set, and StateExit pops it with SetLerpSet(null).
    CurrentLerpSet = null;
    SetLerpSet(LerpSet);
    logic.MyObjectEventDispatcher.Subscribe<PlayerAttackSuccessful>(OnPlayerAttackSuccessful);
    
    // Use a greater ground-hug depth during this state to allow the player to roll down steep slopes.
    // This is restored back to the default when the state is exited.
    ground.SetOverrideGroundCheckDistance(true, GroundHugOverrideDistance);
    
    // Setting None before any SetSubState call below makes the first transition run the From(None)
    // initialisation.
    SubState = SubStates.None;

    // Starting roll from immediate boost from stationary is a fairly special case 
    if (mStateInput.IsImmediateBoostWanted)
    {
      PlayerAnimationHash.ParameterAnimationSubStateRollAttack.SetInt(PlayerAnimator, AnimationSubStates.None);
      StateEnterStartDefaultAnimation(fromState, this);
      
      SetSubState(SubStates.ImmediateBoostFromStationary);
    }
    // Use this in lieu of "IsFromRollAttack()" as due to timing window we can get into 1-frame transitions back and forth,
    // which would be a problem if we relied solely on our own states
    else if (IsRollAttackActiveBeyondOriginalState)
    {
      // This reads the animator value that StateExit leaves in place while the roll continues
      // beyond this state, so the matching loop sub state resumes. For any other value no sub
      // state is set and SubState stays None, so nothing in StateUpdate's sub state switch runs.
      int animationSubState = PlayerAnimationHash.ParameterAnimationSubStateRollAttack.GetInt(PlayerAnimator);
      switch (animationSubState)
      {
        case AnimationSubStates.GotoYookaSoloRollLoop:
          SetSubState(SubStates.RestartedRollLoopYookaSolo);
          break;
        case AnimationSubStates.GotoYLTeamRollLoop:
          SetSubState(SubStates.RestartedRollLoopYLTeam);
          break;
      }
      
      // Otherwise there was no previous rolling substate, hence don't consider this a vanilla state entry
    }
    else
    {
      // Begin with the entry sub state
      PlayerAnimationHash.ParameterAnimationSubStateRollAttack.SetInt(PlayerAnimator, AnimationSubStates.None);
      StateEnterStartDefaultAnimation(fromState, this);

      SetSubState(SubStates.YookaDiveIntoAndSingleLoopGrace);
    }

    mCurrentMaxSpeed = speedSets.GetCurrentMaxSpeed();
    ObjectSurfaceMovementSettings surfaceMovementSettings = logic.ObjectSurfaceTracker.SurfaceMovementSettings;
    // With no surface settings, smoothing is zero and the maximum speed follows its target
    // immediately.
    mMaxSpeedLerpSmoothness = (surfaceMovementSettings == null) ? 0.0f : surfaceMovementSettings.RollMaxSpeedLerpSmoothness;
  }

  void SetAnimatorRollSpeedToMatchVelocity()
  {
    float loopMultiplier = AnimationUtils.CalculateSpeedMultiplier(YLTeamRollLoopClip, 1.0f);

    float animationSpeed = loopMultiplier * RollAnimationSpeedMultiplier * velocityCache.GetVelocityMagnitude();
    // Speed is the clip factor × 0.035 × velocity. With a factor of 1 and velocity 10 this gives
    // 0.35, which is raised to the 0.45 minimum. Velocity 20 gives 0.7.
    animationSpeed = Mathf.Max(animationSpeed, RollAnimationSpeedMin);
    
    mYLTeamRollSpeedMultiplierParameter.SetFloat(PlayerAnimator, animationSpeed);
  }

  void ScreenPrintInfo()
  {
    float x = 460.0f;
    float y = 90.0f;
    float yInc = 12.0f;
    Color colour = DevColours.Cyan;
    
    switch (SubState)
    {
      case SubStates.YookaDiveIntoAndSingleLoopGrace:
        // In the timing window or not, based on countdown
        string rollInGraceWindow = (!mDevIsYookaRollTimingWindowIncludingGraceActive) ? "[outside timing window]" : "[CAN PRESS FOR ROLL]";

        // In the "Dive In" to Yooka roll grace period (a smaller window than the above) or not, based on countdown
        string rollInYookaGraceWindow =  (!mDevIsYookaRollGracePeriodActive) ? "[outside grace period]" : "[GRACE ACTIVE]";
        
        string enteredInWindow = (!mHasRollRestartBeenPressedWithinTimingWindow) ? "[no press in timing window yet]" : "[HAS PRESSED IN TIMING WINDOW]";

        string mostRecentPress = " mRollRestartModeMostRecentlyActive=" + mRollRestartModeMostRecentlyActive;
        break;
      case SubStates.RestartedRollLoopYookaSolo:
      case SubStates.RestartedRollLoopYLTeam:
        break;
      case SubStates.RollOutOf:
        break;
      case SubStates.None:
        break;
      case SubStates.ImmediateBoostFromStationary:
        break;
    }
  }
  
  // Updates the direction and restarts the current rolling sub state
  void ChangeSubStateToRestartRollFromCollision(RollRestartModes rollRestartMode)
  {
    // Update direction [NB: We just retain the current speed]
    UpdateInitialDirection(false);
    // The current speed is kept, with only the direction re-derived, because stick input is not
    // considered here.
    ApplyInitialSpeedAndDirection(false);

    mRollRestartModeMostRecentlyActive = rollRestartMode;

    // During the dive, no sub state change happens. Even so, recording the mode above makes
    // HasRollRestartFromAttackHappenedSoFar true, which counts as a restart trigger in the dive
    // update. RollOutOf and None fall through with only the direction and speed updated.
    switch (SubState)
    {
      case SubStates.RestartedRollLoopYookaSolo:
        // Re-entering the same sub state re-runs its setup. That resets the countdown, increments
        // the roll count and may advance the speed set.
        SetSubState(SubStates.RestartedRollLoopYookaSolo);
        break;
      case SubStates.RestartedRollLoopYLTeam:
      case SubStates.ImmediateBoostFromStationary:
        // A restart from a YL team roll or from the stationary boost becomes a YL team roll only
        // if Laylee is present. Otherwise it becomes a Yooka solo roll.
        if (logic.MyPlayerAsk.PlayerHasLaylee())
        {
          SetSubState(SubStates.RestartedRollLoopYLTeam);
        }
        else
        {
          SetSubState(SubStates.RestartedRollLoopYookaSolo);
        }
        break;
      case SubStates.YookaDiveIntoAndSingleLoopGrace:
        break;
    }
  }

  public override void StateUpdate()
  {
    if (mDevAssertFirstUpdate)
    {
      mDevAssertFirstUpdate = false;

      AnimationClip diveClip = PlayerAnimator.GetNextOrCurrentAnimationClip();
    }
    
    logic.States.Common.CommonCarry.StateUpdate(this, CarryBehaviourFlag.None);

    // A pending restart is consumed once, at the top of the update and before the countdowns run.
    // Any later SetRollRestartMode call before the next update replaces the pending mode.
    if (mRollRestartModeFromAttackOrCollision != RollRestartModes.NotRestarted)
    {
      ChangeSubStateToRestartRollFromCollision(mRollRestartModeFromAttackOrCollision);
      // Mark that this has been consumed
      SetRollRestartMode(RollRestartModes.NotRestarted);
    }
    
    SetAnimatorRollSpeedToMatchVelocity();

    // SubStates can end due to the sub state countdown hitting zero so update the countdown each Update() to check for this
    MoveMath.CountdownToZero(ref GeneralSubStateCountdown);
    
    MoveMath.CountdownToZero(ref InitialIgnoreOppositeDirectionCountdown);

    MoveMath.CountdownToZero(ref WaitForAnyKindOfTurnCheckCountdown);
      
    if (MoveMath.CountdownToZero(ref mChangeToLerpSetPart2Countdown))
    {
      SetLerpSetIfNotAlreadySet(LerpSetPart2);
    }

    // Holding the attack button whilst airborne (with the 'hold keeps rolling' setting) keeps the roll going
    bool isTryRollRestartFromBackroll = IsSettingActiveHoldingRollMaintainsRolling && !ground.IsGrounded && logic.InputStore.BasicAttack.isHeld;
    
    // When player is in certain anim stuck states, we should cancel the roll or allow restart.
    bool isPlayerInFloundering = logic.MyPlayerStuckMonitor.IsStuck();

    // Very important, cache the SubState as by the top of each case in te switch below we don't know whether a transition (which will change that) has already occurred
    SubStates subStateThisUpdate = SubState;
    
    switch (subStateThisUpdate)
    {
      case SubStates.YookaDiveIntoAndSingleLoopGrace:
      {
        // Check whether the internal countdown has reached the timing window
        bool isRollInTimingWindowActive = (GeneralSubStateCountdown <= TimingWindowIntoFirstRollAndGraceDuration);

        mDevIsYookaRollTimingWindowIncludingGraceActive = isRollInTimingWindowActive;
        
        // Are we in the roll-in grace period?
        bool isRollDuringGracePeriodActive = (GeneralSubStateCountdown <= YLRollSingleGraceRollAnimationStateDuration);
        mDevIsYookaRollGracePeriodActive = isRollDuringGracePeriodActive;
        
        // Standard update to the roll state
        SubStateUpdateCommon();

        bool isAttackDetectedObjectAhead = Detector.IsDetectingAnyColliderVulnerableToAttack();
            
        // With IsNextRollInstant set, a restart can happen on any update once a trigger exists.
        // Otherwise it waits until the countdown is within the grace duration.
        bool isTryRollRestartFromTimingWindowAllowed = IsNextRollInstant ? true : isRollDuringGracePeriodActive;
        
        // Floundering blocks restarts during the dive but does not end it early. The loop sub
        // states below do end on floundering.
        if (!isPlayerInFloundering)
        {
          if (logic.MyPlayerAsk.PlayerHasLaylee())
          {
            // Record a timed button press event lest the roll can restart
            if (logic.InputStore.BasicAttack.isPressedDown && IsRestartRollFromTimedPressEnabled)
            {
              if (IsTimingWindowIgnored || isRollInTimingWindowActive)
              {
                // The press is remembered until the next roll starts, because only the None
                // initialisation clears it. An early press in the window therefore still restarts
                // the roll once grace allows it.
                mHasRollRestartBeenPressedWithinTimingWindow = true;
                if (IsLoggingTimingWindowPresses)
                {
                }
              }
              else
              {
                if (IsLoggingTimingWindowPresses)
                {
                }
              }
            }
            
            // A timed press, any earlier attack or collision restart, or a vulnerable object ahead
            // all count as a trigger.
            bool hasTimingWindowPressOccurred = mHasRollRestartBeenPressedWithinTimingWindow || HasRollRestartFromAttackHappenedSoFar() || isAttackDetectedObjectAhead;
            
            if (isTryRollRestartFromTimingWindowAllowed && hasTimingWindowPressOccurred)
            {
              if (mHasRollRestartBeenPressedWithinTimingWindow)
              {
                // The audio plays only on a press-driven YL team restart, not on extensions
                // triggered by an attack or by detection.
                StartFirstTimeLayleeRollAudio();

                // On restart, we move into the "YLTeam" animation sub-state and the logic for that (expiry) state now dictates when the roll is finished
                SetSubState(SubStates.RestartedRollLoopYLTeam);
              }
              else
              {
                if (IsLoggingRollExtensionFromVulnerableObjectAhead)
                {
                  if (isAttackDetectedObjectAhead
                      && !mHasRollRestartBeenPressedWithinTimingWindow
                      && !HasRollRestartFromAttackHappenedSoFar())
                  {
                  }
                }

                // On restart, we move into the "YookaSolo" animation sub-state and the logic for that (expiry) state now dictates when the roll is finished
                SetSubState(SubStates.RestartedRollLoopYookaSolo);
              }
            }
          }
          else 
          {
            // Without Laylee, button presses are not considered. Only attack or collision restarts
            // and detected vulnerable objects can extend the roll.
            bool hasTimingWindowPressOccurred = HasRollRestartFromAttackHappenedSoFar() || isAttackDetectedObjectAhead;
            
            if (isTryRollRestartFromTimingWindowAllowed && hasTimingWindowPressOccurred)
            {
              if (IsLoggingRollExtensionFromVulnerableObjectAhead)
              {
                if (isAttackDetectedObjectAhead
                    && !mHasRollRestartBeenPressedWithinTimingWindow
                    && !HasRollRestartFromAttackHappenedSoFar())
                {
                }
              }

              // On restart, we move into the "YookaSolo" animation sub-state and the logic for that (expiry) state now dictates when the roll is finished
              SetSubState(SubStates.RestartedRollLoopYookaSolo);
            }
          }
        }
        
        // Now check for the end of the roll

        // Check again, as may have changed state above
        bool isStillInYookaDiveIntoAndSingleLoopGrace = (SubState == SubStates.YookaDiveIntoAndSingleLoopGrace);
        
        // The sub state is checked again because a restart above may already have changed it. The
        // exact comparison relies on the countdown settling at zero.
        bool isUngraceWorthyCountdownToZero = isStillInYookaDiveIntoAndSingleLoopGrace && (GeneralSubStateCountdown == 0.0f);
        
        if (isUngraceWorthyCountdownToZero)
        {
          // With hold-to-roll active, holding the button while airborne at the end of the dive
          // continues into a Yooka solo loop instead of rolling out.
          if (isTryRollRestartFromBackroll && !isPlayerInFloundering)
          {
            SetSubState(SubStates.RestartedRollLoopYookaSolo);
          }
          else
          {
            // Play normal roll out
            SetSubState(SubStates.RollOutOf);
          }
        }
        break;
      }

      case SubStates.RestartedRollLoopYookaSolo:
      {
        // This must run before the exit check below. When the countdown has just reached zero and
        // a vulnerable object is ahead, it becomes non-zero again, so the roll does not exit this
        // update.
        UpdateGeneralSubStateCountdownIfDetectingAnyColliderVulnerableToAttack();

        SubStateUpdateCommon();
        
        // Standard update and also exit case
        if (GeneralSubStateCountdown == 0.0f || isPlayerInFloundering)
        {
          SetSubState(SubStates.RollOutOf);
        }
        break;
      }

      case SubStates.RestartedRollLoopYLTeam:
      {
        // If user has infinite roll enabled and user is holding down the BasicAttack(roll), keep the roll going.
        if (IsSettingActiveHoldingRollMaintainsRolling && logic.InputStore.BasicAttack.isHeld)
        {
          // While the button is held, the countdown never drops below the hold duration. After
          // release, the roll continues for whatever remains, which is at least 0.05 s with the
          // default.
          GeneralSubStateCountdown = Mathf.Max(GeneralSubStateCountdown, HoldKeepsRollingInputActiveMinRollDuration);  
        }
        
        UpdateGeneralSubStateCountdownIfDetectingAnyColliderVulnerableToAttack();

        SubStateUpdateCommon();
        
        // Standard update and also exit case
        if (GeneralSubStateCountdown == 0.0f || isPlayerInFloundering)
        {
          // When the hold-to-roll airborne condition holds, the sub state is kept even at zero
          // countdown or when floundering.
          if (!isTryRollRestartFromBackroll)
          {
            SetSubState(SubStates.RollOutOf);
          }
        }
        break;
      }

      case SubStates.ImmediateBoostFromStationary:
      {
        UpdateGeneralSubStateCountdownIfDetectingAnyColliderVulnerableToAttack();

        // Gravity suspension is not updated here. Its mode for this sub state is set once on
        // entry.
        SubStateUpdateCommon(false);
        
        // Standard update and also exit case
        if (GeneralSubStateCountdown == 0.0f || isPlayerInFloundering)
        {
          // No restart here
          SetSubState(SubStates.RollOutOf);
        }
        break;
      }

      case SubStates.RollOutOf:
      {
        SubStateRollOutOf();
        break;
      }
    }
    
    // Screen-printing (off by default)
    if (IsScreenPrintingInfo)
    {
      ScreenPrintInfo();
    }

    // Check transitions
    bool isHeadroomUnrestricted = !logic.Headroom.IsAvailableHeadroomLimited();
    
    // Transitions are checked after the sub state update, in priority order: jump, swim, rope grab
    // (only when airborne), free fall, then skid turn once the wait countdown has expired.
    if (IsJumpFromRollAllowed && isHeadroomUnrestricted && jump.isJumpTriggered(mIsAbleToJumpInAir))
      {
        stateLogic.SetState(StateJump);
      }
    else if (TryEnterSwimState())
    {
      
    }
    // Before leaving the ground carry out grab check
    else if (!ground.IsGrounded && states.State2DSwingingRopeMotion.TryEnterSwingingRope())
    {
    }
    // If we've left the ground, jump back in as a fall
    else if (TryEnterFreeFall())
    {
    }
    // Note that we wait for a small countdown when checking for skid turn transitions
    else if (WaitForAnyKindOfTurnCheckCountdown == 0)
    {
      // A skid turn also needs unrestricted headroom, the same as jumping.
      if (isHeadroomUnrestricted && TryEnterSkidTurnOnDirectionChange())
      {
      }
    }
  }
            
  bool HasRollRestartFromAttackHappenedSoFar()
  {
    return (mRollRestartModeMostRecentlyActive != RollRestartModes.NotRestarted);
  }
  
  // Common update shared by the rolling sub states
  void SubStateUpdateCommon(bool isGravitySuspensionUpdated=true)
  {
    if (isGravitySuspensionUpdated)
    {
      GravitySuspension.MyUpdate();
    }
    
    ForcePlayerInputToMaximumExtent(true);
  }

  // Each state will share the same countdown property, as by definition only one item is active at once.
  // Extends the roll whilst an object vulnerable to the attack is detected ahead.
  // Returns false if we were not detecting a colliders.
  bool UpdateGeneralSubStateCountdownIfDetectingAnyColliderVulnerableToAttack()
  {
    // The extension only happens once the countdown has reached exactly zero. The next countdown
    // step zeroes it again, so the check repeats on each update for as long as the detector sees a
    // target.
    if (GeneralSubStateCountdown == 0 && Detector.IsDetectingAnyColliderVulnerableToAttack())
    {
      // Extend by a very small amount (to avoid the standard out-of an immediate remove from end-of-countdown == 0)
      GeneralSubStateCountdown = AttackVulnerableDetectorExtendRollDuration;
      if (IsLoggingRollExtensionFromVulnerableObjectAhead)
      {
      }

      return true;
    }

    return false;
  }
  
  void SubStateRollOutOf()
  {
    // In these configurations the exit state is requested on every RollOutOf update, without
    // waiting for the out-of animation event.
    if (HasLimitedHeadroom || HasToSetStateToExitState)
    {
      EnterExitState();
    }

    MoveMath.CountdownToZero(ref mCanJumpInAirDuringOutOfCountdown);

    // An airborne jump stays possible for CanJumpInAirDuringOutOfDuration (0.2 s by default) after
    // the out-of phase begins. mIsAbleToJumpInAir is set true again only at the start of a roll.
    if (mCanJumpInAirDuringOutOfCountdown == 0f)
    {
      mIsAbleToJumpInAir = false;
    }

    if (!ground.IsGrounded)
    {
      stateLogic.SetState(GetPlayerStateFall());
    }

    // We enter the exit state as soon as the out of animation signals its end
    if (mPlayerAnimationEventHandler.IsPermaFlagSet(animationEventQualifierRollAttackOutOfEnd))
    {
      // The re-entry block is started at most once per roll, and only after a YL team roll. The
      // flag is reset on the next entry.
      if (!mIsAntiSpamMonitorStarted && mHasYLTeamBoostedRollHappenedSoFar)
      {
        // The coroutine runs on the shared helper object, so it is not tied to this state's
        // update.
        MonoBehaviourSingleton<CoroutineHelper>.instance.StartCoroutine(PreventRollReentry());        
        mIsAntiSpamMonitorStarted = true;
      }
      EnterExitState();
    }
  }

  protected virtual void EnterExitState()
  {
    if (HasLimitedHeadroom)
    {
      stateLogic.SetState(GetPlayerStateCrouch());
    }
    else
    {
      stateLogic.SetState(GetPlayerStateMotion());
    }
  }

  // The time of the roll so far within the current sub state
  float GetDurationThroughSubState()
  {
    switch (SubState)
    {
      case SubStates.YookaDiveIntoAndSingleLoopGrace:
        // The dive countdown starts at the dive-plus-grace total, so elapsed time is that total
        // minus what remains, clamped at zero. For example, 0.6 - 0.45 gives 0.15 s.
        return Mathf.Max(0.0f, CalculatedYLRollDiveAndSingleGraceRollDuration - GeneralSubStateCountdown);
      case SubStates.RollOutOf:
        return Mathf.Max(0.0f, YLRollOutOfAnimationStateDuration - GeneralSubStateCountdown);
    }

    return 0.0f;
  }

  /// <summary>
  /// This is the time along the whole dive, grace and out-of sequence, used to sample the speed
  /// curve. For example, in RollOutOf with 0.05 s of 0.15 s left: 0.1 + 0.6 gives 0.7 s.
  /// </summary>
  float GetDurationThroughAllStages()
  {
    float roll = GetDurationThroughSubState();

    if (SubState == SubStates.RollOutOf)
    {
      roll += CalculatedYLRollDiveAndSingleGraceRollDuration;
    }

    return roll;
  }

  /// <summary>
  /// The entry speed picks a curve. With the defaults 2 and 10, a speed of 2 uses the slow curve, 6
  /// uses medium, and 10 or more uses high.
  /// </summary>
  DataCurve GetSpeedVariationCurve()
  {
    if (mEntryAbsSpeed <= SlowToMediumEntrySpeedThreshold)
    {
      return EntrySpeedSlowVariationCurve;
    }
    if (mEntryAbsSpeed >= MediumToHighEntrySpeedThreshold)
    {
      return EntrySpeedHighVariationCurve;
    }
    return EntrySpeedMediumVariationCurve;
  }

  public override void StateFixedUpdate()
  {
    switch (SubState)
    {
      case SubStates.YookaDiveIntoAndSingleLoopGrace:
      case SubStates.RollOutOf:
      {
        // Suppress slowdown if already boosted
        if (mHasYLTeamBoostedRollHappenedSoFar)
        {
          // Suppress slowdown
          SetSpeedToMax();
        }
        else
        {
          // Sample along entire roll
          float rollDuration = GetDurationThroughAllStages();
          DataCurve speedVariationCurve = GetSpeedVariationCurve();
          // The curve value is added on top of the maximum roll speed. It is not the speed itself.
          float speedDelta = speedVariationCurve.Evaluate(rollDuration);

          if (IsLoggingSpeedCurveLookup)
          {
          }
          
          SetSpeedToMax(speedDelta);
        }
        
        break;
      }
      
      case SubStates.RestartedRollLoopYookaSolo:
      case SubStates.RestartedRollLoopYLTeam:
      case SubStates.ImmediateBoostFromStationary:
      {
        // The restarted loops use the same tail-off as the stationary boost. Once its countdown is
        // zero they add nothing.
        float speedDelta = CalculateBoostSpeedWithTailoff();
        SetSpeedToMax(speedDelta);
        break;
      }
    }
    
    // The tail-off countdown runs in every sub state, not just the boost.
    MoveMath.CountdownToZero(ref mBoostFromStationaryBoostTailoffCountdown);

    Detector.FixedUpdate();
  }

  // The additional boost speed, which tails off to zero across the boost duration
  float CalculateBoostSpeedWithTailoff()
  {
    // A full countdown maps to the initial boost speed, and zero maps to zero. For example, a
    // standard boost with 0.45 s of 0.9 s left adds 2 of 4.
    float speedTailoff = MoveMath.MapClamped(mBoostFromStationaryBoostTailoffCountdown, mBoostFromStationaryTailoffDuration, 0.0f, mBoostFromStationaryBoostInitialSpeed, 0.0f);
    return speedTailoff;
  }

  protected virtual bool TryEnterFreeFall() { return false; }

  public override void StateExit(CharState intoState)
  {
    // Revert back to standard hug depth value after getting off the roll
    ground.SetOverrideGroundCheckDistance(false, 0.0f);
    
    // Stop this anim event from being leaked between the states
    mPlayerAnimationEventHandler.ClearPermaFlag(animationEventQualifierRollAttackOutOfEnd);

    // Carefully ordered tear-down
    
    // Resets the state back to None
    SetSubState(SubStates.None);
    
    // *MUST* be done after the above for correct tear-down sequencing
    SetLerpSet(null);
    
    rotate.SetMode(StateExitRotateMode);
    joints.SetJointUpdateEnabled(true);
    
    logic.MyObjectEventDispatcher.Unsubscribe<PlayerAttackSuccessful>(OnPlayerAttackSuccessful);
    if (IsLoggingAttackStartStop)
    {
    }
    // The attack is stopped here even if RollOutOf already stopped it. A continuing roll starts it
    // again on re-entry.
    SetRollAttackEnable(false);

    // While the roll continues beyond this state, the animator value is kept so that StateEnter
    // can read it back to pick the loop sub state.
    if (!IsRollAttackActiveBeyondOriginalState)
    {
      // If we are still inside animation states that use this, we want to maintain the value
      PlayerAnimationHash.ParameterAnimationSubStateRollAttack.SetInt(PlayerAnimator, AnimationSubStates.None);
    }
    
    // Re-enable the eat additive, if we have anything loaded to eat
    logic.States.Common.CommonCarry.EnableEatAdditive();

    CommonMainStateExitCheck(intoState);
  }

  /// <summary>
  /// CurrentLerpSet is the only set this state has pushed. It is popped before the new one is
  /// pushed, so the stack stays balanced, and passing null just pops.
  /// </summary>
  void SetLerpSet(PlayerLerpSet newPlayerLerpSet)
  {
    if (CurrentLerpSet != null)
    {
      lerpSets.Pop(CurrentLerpSet);
    }

    if (newPlayerLerpSet != null)
    {
      lerpSets.Push(newPlayerLerpSet);
    }
    
    CurrentLerpSet = newPlayerLerpSet;
  }

  void SetLerpSetIfNotAlreadySet(PlayerLerpSet newPlayerLerpSet)
  {
    // Don't reset exactly the same values repeatedly
    if (CurrentLerpSet != newPlayerLerpSet)
    {
      SetLerpSet(newPlayerLerpSet);
    }
  }


  void SetSpeedToMax(float deltaMaxSpeed= 0.0f)
  {
    float maxRollSpeed = GetCurrentMaxRollSpeed();

    // Smooth the max speed between surfaces to avoid frame-by-frame discrepancies of the max speed
    mCurrentMaxSpeed = Mathf.Lerp(maxRollSpeed, mCurrentMaxSpeed, Time.deltaTime * mMaxSpeedLerpSmoothness);

    //Velocity whole = intialSpeed or 'Entry Speed' + MaxRollSpeed
    Vector3 velocity = Mathf.Max(mEntryAbsSpeed, mCurrentMaxSpeed) * RollDirection + deltaMaxSpeed * RollDirection;
      
    if (IsLoggingVelocityChange)
    {
    }

    // Takes the relative slope into account/direction of the roll against it.
    motion.SetVelocityXZAccountingForSlope(velocity);
  }

  protected float GetCurrentMaxRollSpeed()
  {
    SpeedSet speedSet = speedSets.GetCurrentSpeedSet();
    return GetMaxRollSpeed(speedSet);
  }

  protected virtual float GetMaxRollSpeed(SpeedSet speedSet)
  {
    return speedSets.GetSpeedBasedOnCurrentSurface(speedSet);
  }
  
  void SetSubStateFrom(SubStates fromState)
  {
    switch (fromState)
    {
      case SubStates.YookaDiveIntoAndSingleLoopGrace:
        break;
      case SubStates.RestartedRollLoopYookaSolo:
      case SubStates.RestartedRollLoopYLTeam:
        break;
      case SubStates.ImmediateBoostFromStationary:
        // Leaving the stationary boost zeroes the tail-off, so following loops get no extra speed.
        // It also counts as a YL team roll for the exit boost and the re-entry block.
        mBoostFromStationaryBoostTailoffCountdown = 0f;
        mHasYLTeamBoostedRollHappenedSoFar = true;
        break;
      case SubStates.None:
      {
        // Leaving None is the start of a fresh roll, so all per-roll flags, counters and restart
        // modes are reset here. StateExit goes back through None, so the next entry starts clean.
        mRollRestartModeFromAttackOrCollision = RollRestartModes.NotRestarted;
        mRollRestartModeMostRecentlyActive = RollRestartModes.NotRestarted;
      }
        mRollRestartCount = 0;
        mIsAbleToJumpInAir = true;
        mHasYLTeamBoostedRollHappenedSoFar = false;
        mHasRollRestartBeenPressedWithinTimingWindow = false;
        mIsAntiSpamMonitorStarted = false;
        mDevIsYookaRollGracePeriodActive = false;
        mDevIsYookaRollTimingWindowIncludingGraceActive = false;
        mBoostFromStationaryBoostTailoffCountdown = 0f;

        // The Boost effect is paused for the whole roll. It is unpaused on teardown, and only then
        // is the YL team boost applied.
        logic.MyStatusEffects.PauseEffect(StatusEffectType.Boost);
        InitialIgnoreOppositeDirectionCountdown = InitialIgnoreOppositeDirectionDuration;
        // The roll capsule stays in place until teardown restores the default.
        MyCapsuleController.SetTargetConfig(RollConfig, 0.01f);
        
        SpeedSetList.Setup(speedSets, statesCommon.CommonRollAttack.Speed2DRollYookaSoloRampUp);
        
        GravitySuspension.Setup(ground, motion, velocityCache);
        
        SlopeClampingAngleSetup();
        // The direction must be set before the entry speed below is worked out, because it is
        // projected onto RollDirection. ApplyInitialSpeedAndDirection also uses it.
        UpdateInitialDirection(true);
        
        // Calculated at start of the roll
        mEntryAbsSpeed = (Vector3.Dot(velocityCache.GetVelocityXZ(), RollDirection) >= 0f) ? velocityCache.GetVelocityXZ().magnitude : 0f;
        
        ApplyInitialSpeedAndDirection(true);
        break;
    }
  }

  void SetSubStateTo(SubStates toState)
  { 
    switch (toState)
    {
      // Teardown undoes, in turn, each setting made when leaving None.
      case SubStates.None:
        SpeedSetList.TearDown();
        
        GravitySuspension.TearDown();
        
        SlopeClampingAngleTearDown();

        // Immediately unpause boost
        logic.MyStatusEffects.UnpauseEffect(StatusEffectType.Boost);

        // The boost status effect is applied only if a YL team roll or stationary boost happened
        // during this roll.
        if (mHasYLTeamBoostedRollHappenedSoFar
            && YLTeamRollPlayerBoostData != null)
        {
          // Apply the boost status effect once a YL team roll has happened
          StatusEffects statusEffects = logic.MyStatusEffects;
          statusEffects.ApplyStatusEffect(YLTeamRollPlayerBoostData, true);
        }

        MyCapsuleController.SetTargetConfigDefault();
        
        ForcePlayerInputToMaximumExtent(false);
        break;
      
      case SubStates.YookaDiveIntoAndSingleLoopGrace:

        // Ensure the player continues to be forced into the direction, i.e. not returning control back to the player
        ForcePlayerInputToMaximumExtent(true);
        
        // The turn-check wait is armed only at the start of the dive, so later restarts do not
        // delay skid turns again.
        WaitForAnyKindOfTurnCheckCountdown = WaitBeforeCheckingSlideTurnDuration;
        PlayerAnimationHash.ParameterAnimationSubStateRollAttack.SetInt(PlayerAnimator, AnimationSubStates.GotoYookaRollInto);
        
        if (IsLoggingAttackStartStop)
        {
        }

        SetRollAttackEnable(true);
        SetSpeedToMax();
        
        GravitySuspension.SetSuspendMaxDuration(OffEdgeGravitySuspendYookaDiveIntoDuration);
        
        GeneralSubStateCountdown = CalculatedYLRollDiveAndSingleGraceRollDuration;
        break;
      case SubStates.RestartedRollLoopYookaSolo:

        // A roll continuing from beyond this state clears the flag and starts the attack again,
        // because StateExit stopped it. It then uses the short continuing duration.
        if (IsRollAttackActiveBeyondOriginalState)
        {
          SetRollAttackActiveBeyondOriginalState(false);

          SetRollAttackEnable(true);
          GeneralSubStateCountdown = YookaSoloContinuingExistingRollDuration;
        }
        else
        {
          GeneralSubStateCountdown = YookaSoloRestartedRollDuration;
        }
        
        PlayerAnimationHash.ParameterAnimationSubStateRollAttack.SetInt(PlayerAnimator, AnimationSubStates.GotoYookaSoloRollLoop);
        GravitySuspension.SetSuspendMaxDuration(OffEdgeGravitySuspendYookaSoloDuration);

        // Only restarts from attacking an enemy advance the speed set. Item and collision restarts
        // keep the current ramp.
        if (mRollRestartModeMostRecentlyActive == RollRestartModes.RestartedFromAttackingEnemyWantBoost)
        {
          // When the roll restarts from an attack, the attack adds to momentum and starts the speed accelerating again
          SpeedSetList.IncrementIndexAndUpdateSpeedSet();
        }
        
        SetSpeedToMax();

        // Count how many rolls
        mRollRestartCount++;
        break;
      case SubStates.RestartedRollLoopYLTeam:

        if (IsRollAttackActiveBeyondOriginalState)
        {
          SetRollAttackActiveBeyondOriginalState(false);

          SetRollAttackEnable(true);
          GeneralSubStateCountdown = YLTeamContinuingExistingRollDuration;
        }
        else
        {
          // The first YL team roll, from a timed press, uses YLTeamRollDuration (0.2 s). After any
          // attack or collision restart it uses YLTeamRestartedRollDuration (0.3 s).
          GeneralSubStateCountdown = (!HasRollRestartFromAttackHappenedSoFar()) ? YLTeamRollDuration : YLTeamRestartedRollDuration;
        }
        
        if (logic.MyPlayerAsk.PlayerHasLaylee())
        {
          PlayerAnimationHash.ParameterAnimationSubStateRollAttack.SetInt(PlayerAnimator, AnimationSubStates.GotoYLTeamRollLoop);
        }

        // This flag suppresses the speed curve in later phases, enables the re-entry block and
        // grants the boost effect on teardown.
        mHasYLTeamBoostedRollHappenedSoFar = true;
        GravitySuspension.SetSuspendMaxDuration(OffEdgeGravitySuspendYLTeamDuration);

        // For a YL team roll that was not restarted from an attack, the suspension period is made active
        if (!HasRollRestartFromAttackHappenedSoFar())
        {
          // Only a YL team roll started by a press forces the suspension period active. Restarts
          // keep the current suspension mode.
          GravitySuspension.SetMode(PlayerStateRollAttackGravitySuspension.Modes.NotGroundedAndSuspensionPeriodIsActive);
        }

        SpeedSetList.SetSpeedSetList(statesCommon.CommonRollAttack.Speed2DRollYLTeamRampUp);
        SetSpeedToMax();

        // Count how many rolls
        mRollRestartCount++;
        break;
      case SubStates.RollOutOf:
        if (IsLoggingAttackStartStop)
        {
        }
        SetRollAttackEnable(false);
        
        SlopeClampingAngleResetToDefault();

        // This countdown lets the elapsed out-of time be measured against the clip duration.
        GeneralSubStateCountdown = YLRollOutOfAnimationStateDuration;
        
        mCanJumpInAirDuringOutOfCountdown = CanJumpInAirDuringOutOfDuration;

        PlayerAnimationHash.ParameterAnimationSubStateRollAttack.SetInt(PlayerAnimator, AnimationSubStates.GotoRollOutOf);
        
        // Suspension is switched off for the out-of phase, so gravity applies normally while
        // rolling out.
        GravitySuspension.SetMode(PlayerStateRollAttackGravitySuspension.Modes.SuspensionDisabled);
        
        // Give the player back control of their direction input
        ForcePlayerInputToMaximumExtent(false);
        break;
      case SubStates.ImmediateBoostFromStationary:
        // Before we exit the ground we have to set the direction we are heading towards
        float rotateAngle = PlayerStateHelper.Calculate2DDirectionFromStickElseFromRotation(this);
        rotate.SetTargetAndCurrentYawFromDirection2D(rotateAngle);
        
        SetRollAttackEnable(true);

        PlayerAnimationHash.ParameterAnimationSubStateRollAttack.SetInt(PlayerAnimator, AnimationSubStates.GotoYLTeamRollLoop);

        // The player is bounced off the ground, so mark them as having jumped
        ground.SetPlayerJumped();
        
        if (mStateInput.IsChargedBoost)
        {
          mBoostFromStationaryBoostInitialSpeed = BoostFromStationaryBoostInitialSpeedCharged;
          mBoostFromStationaryTailoffDuration = BoostFromStationaryBoostTailoffDurationCharged;
          velocityCache.SetVelocityY(BoostFromStationaryInitialVelocityYCharged);
          GeneralSubStateCountdown = BoostFromStationaryRollDurationCharged;
        }
        else
        {
          mBoostFromStationaryBoostInitialSpeed = BoostFromStationaryBoostInitialSpeedStandard;
          mBoostFromStationaryTailoffDuration = BoostFromStationaryBoostTailoffDurationStandard;
          velocityCache.SetVelocityY(BoostFromStationaryInitialVelocityYStandard);
          GeneralSubStateCountdown = BoostFromStationaryRollDurationStandard;
        }
        
        // The tail-off must start full before the speed is applied below, so the first frame gets
        // the whole initial boost.
        mBoostFromStationaryBoostTailoffCountdown = mBoostFromStationaryTailoffDuration;
        
        GravitySuspension.SetMode(PlayerStateRollAttackGravitySuspension.Modes.NotGroundedAndNoSuspensionButWillReevaluateIfBecomeGrounded);
        
        // Ramp up begins as per YL Team restarted roll
        SpeedSetList.SetSpeedSetList(statesCommon.CommonRollAttack.Speed2DRollYLTeamRampUp);

        SetSpeedToMax(CalculateBoostSpeedWithTailoff());
        
        // Count how many rolls
        mRollRestartCount++;
        break;
    }
  }

  // Tears down the old sub state before setting up the new one
  void SetSubState(SubStates newSubState)
  {
    if (IsLoggingSetSubState)
    {
    }
    
    // SetSubStateFrom receives the old sub state. When that is None, which is the case on every
    // state entry, this call runs the one-time roll initialisation before the new sub state is set
    // up. That initialisation covers direction, entry speed, speed sets, gravity suspension and
    // slope clamping.
    SetSubStateFrom(SubState);
    SetSubStateTo(newSubState);

    // SubState is assigned last, so the From and To handlers both still see the old value.
    SubState = newSubState;
  }

  // Listen for a successful attack so that the results influence the roll state.
  void OnPlayerAttackSuccessful(PlayerAttackSuccessful ev)
  {
    RollRestartModes rollRestartMode;
    // Any reaction other than the two listed, including unknown ones, is treated as an enemy hit
    // that wants a boost.
    switch (PlayerStateHelper.GetPlayerRollReactionFromAttackedObject(ev.mAttackHitInfo.Attackable.gameObject))
    {
      case PlayerStateHelper.PlayerRollReactionFromAttackedObject.ExtendDisabled:
        rollRestartMode = RollRestartModes.NotRestarted;
        break;
      case PlayerStateHelper.PlayerRollReactionFromAttackedObject.ExtendEnabledAndBoostDisabled:
        rollRestartMode = RollRestartModes.RestartedFromAttackingItemNoBoost;
        break;
      default:
        rollRestartMode = RollRestartModes.RestartedFromAttackingEnemyWantBoost;
        break;
    }

    SetRollRestartMode(rollRestartMode);
  }

  void SetRollAttackEnable(bool wantEnabled)
  {
    if (wantEnabled)
    {
      MyPlayerAttacker.StartAttack(AttackTypes.RollAttack);
    }
    else
    {
      MyPlayerAttacker.StopAttack(AttackTypes.RollAttack);
    }
  }

  // Checks shared by the 3D / 2D subclasses when deciding whether to react to a collision
  protected bool IsCommonReboundSubStateValid()
  {
    if (SubState == SubStates.RollOutOf)
    {
      if (IsOnCollisionLoggingEnabled)
      {
      }

      return false;
    }

    return true;
  }

  protected bool IsCommonReboundIncomingSpeedValid()
  {
    // Squared magnitudes are compared to avoid a square root. The default threshold of 2 means a
    // squared speed of at least 4.
    if (velocityCache.GetVelocity().sqrMagnitude >= Mathf.Pow(OnCollisionIgnoreVelocityThresholdMagnitude, 2))
    {
      return true;
    }

    if (IsOnCollisionLoggingEnabled)
    {
    }

    return false;
  }

  protected bool IsCommonReboundSlopeSteepEnoughValid(Collision collision)
  {
    // Only the first contact point is considered.
    ContactPoint cp = collision.contacts[0];
    float slopeDeg = Vector3Extensions.CalculateAngleDegFromNormal(cp.normal);
    if (slopeDeg >= OnCollisionIgnoreVerticalSlopeAngleDegThreshold)
    {
      return true;
    }

    if (IsOnCollisionLoggingEnabled)
    {
    }

    return false;
  }
  
  protected bool IsCommonReboundUnbreakableObjectValid(Collision collision)
  {
    ContactPoint cp = collision.contacts[0];

    bool isPlayerAllowedToPassThroughObject = PlayerStateHelper.IsPlayerAllowedToPassThroughObjectDuringAttack(cp.otherCollider.gameObject);
    if (!isPlayerAllowedToPassThroughObject)
    {
      // This returns true when the object cannot be passed through, meaning the rebound applies.
      return true;
    }

    if (IsOnCollisionLoggingEnabled)
    {
    }

    return false;
  }

  void StartFirstTimeLayleeRollAudio()
  {
    FirstTimeLayleeRollAudio.Post(logic.gameObject);
  }

  //
  // Surface changed override to manage roll speed
  //
  public override void OnSurfaceChanged(ObjectSurfaceMovementSettings surfaceSettings)
  {
    base.OnSurfaceChanged(surfaceSettings);
    
    if (logic.ObjectSurfaceTracker.IsOnStickySurface())
    {
      // Zeroing the countdown ends the current rolling phase on the next update, unless a
      // vulnerable object ahead extends it. Smoothing then follows the new surface.
      GeneralSubStateCountdown = 0f;

      mMaxSpeedLerpSmoothness = surfaceSettings.RollMaxSpeedLerpSmoothness;

      if (IsLoggingWhenTopSpeedEnds)
      {
      }
    }
  }

  //
  // Slope Clambing Angle Control
  //

  void SlopeClampingAngleSetup()
  {
    ground.SetMaxAngleToConsiderAsGround(SlopeClampingAngleMaxAngleToConsiderAsGround);
  }

  void SlopeClampingAngleResetToDefault()
  {
    ground.SetMaxAngleToConsiderAsGroundDefault();
  }

  void SlopeClampingAngleTearDown()
  {
    ground.SetMaxAngleToConsiderAsGroundDefault();
  }
}
