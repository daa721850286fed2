using UnityEngine;

/*
	Code for the main acceleration/deceleration/strafe motion player state.
*/

[System.Serializable]
public class PlayerState3DMotion : PlayerState
{
public DevBool IsLoggingSubStateChange;
public DevBool IsLoggingAnimationSpeedChoice;


	////////////////////////////////////////////////////////////////////////


	//When switching to this state from idle we need to get from one speed to the other
	//This is the LerpSet used
	[Header("LerpSet used for the initial inertia and the Flip180 inertia.")]
	public PlayerLerpSet InitialInertiaLerpSet;
	public PlayerLerpSet AskPlayerGoToTargetLerpSet;

	////////////////////////

	//Walk/Run <--> Sprint
	[Header("Walk/Run <--> Sprint")]
	[Tooltip("The speed at which the player blends to/from sprinting. This value represents the delta % per second.")]
	public float SprintBlendPercentSpeed = 6f;

	//Idle --> Motion ('into motion' turning)
	[Header("Idle --> Motion ('into motion' turning)")]
	[Tooltip("The velocity must be less than this on entry to cause the player to turn on the spot")]
	public float DefaultToTurningVelocityThreshold = 1.25f;

	[Space(15)]
	public float SwitchIntoPickupCurrentVelocityThreshold = 70f;

	//If entering this state from idle at zero velocity then we actually want one or two frames of lerping with 0 velocity, while turning
	//We achieve this using Inertia Whilst Rotating
	//The player may start entering with a velocity, if Attack/Roll is after entry then these two states
	// may use velocity that is non-zero on entry
	public float InitialInertiaWhilstRotatingToTargetDuration = 0.12f;

	//After Initial Inertia completes switch to a min duration steop forward
	public float InitialMinStepForwardDuration = 0.18f;

	public float Flip180InertiaWhilstRotatingToTargetYawDuration = 0.12f;

	////////////////////////////////////////////////////////////////////////

	//The first sub-state, for turn on spot, etc.
	enum SubStates { None, InitialInertiaWhilstRotatingToTargetYaw, Flip180InertiaWhilstRotatingToTargetYaw, InitialMotionMinStepForward, AskPlayerGoToTarget, DefaultMotion };
	/// <summary>
	/// Change this only through SetSubState, which pops the lerp set the old sub-state pushed.
	/// Assigning it directly would leave InitialInertiaLerpSet or AskPlayerGoToTargetLerpSet on the
	/// stack.
	/// </summary>
	SubStates mSubState;

	////////////////////////

	float mInitialInertiaWhilstRotatingToTargetCountdown;

	float mInitialMinStepForwardCountdown;

	//Check for Idle State changes
	bool mIsIdleStateChangeAllowed;

	bool mAskPlayerGoToTargetActive;
	
	////////////////////////////////////////////////////////////////////////
	
	void SetSubState(SubStates newState)
	{
		//Exit old State
		switch (mSubState)
		{
		// Both inertia sub-states push the same InitialInertiaLerpSet, so leaving either one pops
		// it. Going straight from one to the other pops before the new push, so the stack only
		// ever holds one copy.
		case SubStates.InitialInertiaWhilstRotatingToTargetYaw:
		case SubStates.Flip180InertiaWhilstRotatingToTargetYaw:
			lerpSets.Pop(InitialInertiaLerpSet);
			break;

		case SubStates.AskPlayerGoToTarget:
			lerpSets.Pop(AskPlayerGoToTargetLerpSet);
			break;
		}

		//Enter new state
		switch (newState)
		{
		// Only DefaultMotion allows idle changes again. Every other entered sub-state clears the
		// flag, and None leaves it as it was.
		case SubStates.DefaultMotion:
			mIsIdleStateChangeAllowed = true;
			break;

		case SubStates.InitialInertiaWhilstRotatingToTargetYaw:
			mIsIdleStateChangeAllowed = false;

			mInitialInertiaWhilstRotatingToTargetCountdown = InitialInertiaWhilstRotatingToTargetDuration;

			lerpSets.Push(InitialInertiaLerpSet);
			break;

		case SubStates.Flip180InertiaWhilstRotatingToTargetYaw:
			mIsIdleStateChangeAllowed = false;

			mInitialInertiaWhilstRotatingToTargetCountdown = Flip180InertiaWhilstRotatingToTargetYawDuration;

			lerpSets.Push(InitialInertiaLerpSet);
			break;

		case SubStates.InitialMotionMinStepForward:
			mIsIdleStateChangeAllowed = false;
			mInitialMinStepForwardCountdown = InitialMinStepForwardDuration;
			break;

		case SubStates.AskPlayerGoToTarget:
			lerpSets.Push(AskPlayerGoToTargetLerpSet);
			mIsIdleStateChangeAllowed = false;
			break;
		}
		
		// This is assigned last so that the exit switch above still sees the old sub-state.
		mSubState = newState;
	}
	
	////////////////////////

	public override void StateStart()
	{
		// These subscriptions last from StateStart to StateOnDestroy, not just enter to exit, so
		// mAskPlayerGoToTargetActive is tracked even while another state is running.
		logic.MyObjectEventDispatcher.Subscribe<AskPlayerGoToTarget.AskPlayerGoToTargetStartEvent>(OnAskPlayerGoToTargetStartEvent);
		logic.MyObjectEventDispatcher.Subscribe<AskPlayerGoToTarget.AskPlayerGoToTargetEndEvent>(OnAskPlayerGoToTargetEndEvent);
	}
	public override void StateOnDestroy()
	{
		logic.MyObjectEventDispatcher.Unsubscribe<AskPlayerGoToTarget.AskPlayerGoToTargetStartEvent>(OnAskPlayerGoToTargetStartEvent);
		logic.MyObjectEventDispatcher.Unsubscribe<AskPlayerGoToTarget.AskPlayerGoToTargetEndEvent>(OnAskPlayerGoToTargetEndEvent);
	}

	public override void StateEnter(CharState fromState)
	{
		//Put the player into Face Last Input mode automatically - as the game has made input amenable to this
		// away from the player char
		logic.RotationFaceLastInput.SetMode(PlayerRotationFaceLastInput.Modes.ModeDefault, PlayerRotate.Modes.ModeYawRotateTowardsTargetFromXZStick);

		// A previous visit may have left this false. SetSubState below clears it again for every
		// sub-state except DefaultMotion.
		mIsIdleStateChangeAllowed = true;

		////////////////////////

		SubStates subState = SubStates.DefaultMotion;
		
		// The squared values are compared to avoid a square root. With the default 1.25 the
		// squared limit is 1.5625.
		bool currentVelocityNearZeroAndCanTurnTowardsTarget = (MoveMath.SqrMagnitudeXZ(motion.ModeLerping.VelocityCurrent) < Mathf.Pow(DefaultToTurningVelocityThreshold,2) );

		// A pending go-to-target request takes priority over the turn-on-spot checks.
		if (mAskPlayerGoToTargetActive)
		{
			subState = SubStates.AskPlayerGoToTarget;
		}
		else if (currentVelocityNearZeroAndCanTurnTowardsTarget)
		{
			// If the player is already facing roughly the right way, or the tongue tween is
			// running, the turn is skipped and the player takes a forced step forward.
			if (logic.RotationFaceLastInput.IsFacingNearTargetDirection() || logic.MyPlayerTongue.IsTongueTweenActive())
			{
				subState = SubStates.InitialMotionMinStepForward;
			}
			else
			{
				subState = SubStates.InitialInertiaWhilstRotatingToTargetYaw;
			}
		}

		////////////////////////

		//Ensure we 'exit' if nothing set
		mSubState = SubStates.None;
		// mSubState is reset to None just above, so this call pops nothing. StateExit has already
		// popped whatever the previous visit pushed.
		SetSubState(subState);

		StateEnterStartDefaultAnimation(fromState, this);

		//Force set to on while in default & motion because on quick state changes Update would not be called and it would alter back to off
		motion.SetVelocityVectorAlignWithRotation(true);
	}
	
	public override void StateExit(CharState intoState)
	{
		motion.SetVelocityVectorAlignWithRotation(false);

		//---------------------------------------------------

		//Put the player back into the default user controlled mode
		logic.RotationFaceLastInput.SetMode(PlayerRotationFaceLastInput.Modes.ModeDisabled, PlayerRotate.Modes.ModeYawRotateTowardsTargetFromXZStick);

		////////////////////////

		SetSubState(SubStates.None);
	}
	
	public override void StateUpdate()
	{
		// This is false in every sub-state except DefaultMotion, so the idle transition below
		// cannot fire during the inertia, step or go-to-target phases.
		bool isUserFacingTarget = mIsIdleStateChangeAllowed && logic.RotationFaceLastInput.IsFacingTargetDirection();

		bool isForcingMotionAnimationSpeed = !isUserFacingTarget;
		
		////////////////////
		
		UpdateSubState();

		//Now check for a blend change
		UpdateWalkRunSprintBlend(isForcingMotionAnimationSpeed);

		////////////////////

		//Allow a grace period for going from ground to a steepslope state
		//This preserves momentum going down slopes like on the Pirate Ship which are not true steepslopes
		bool steepSlopeStateRequired = states.State3DSteepSlope.IsSteepSlopeStateRequired();

		//Check specific states first
		if (jump.isJumpTriggered() && !steepSlopeStateRequired)
		{
			// Only the first matching branch runs. A jump is ignored while a steep-slope state is
			// required.
			stateLogic.SetState(states.State3DJump);
		}
		else if (statesCommon.Common3DSwimSurface.IsUnderwaterDepthIndicatingSwimEnter())
		{
			stateLogic.SetState(GetPlayerState3DSwimSurfaceIdle());
		}
		else if (steepSlopeStateRequired && states.State3DSteepSlope.TrySetState())
		{
			//State changed, nothing if statement logic else required
		}
		else if (states.Common.Common3DPushPull.TryEnterState())
		{
			//A push-pull interaction start event has changed the state
		}
		else if (states.State3DBasicAttack.TryEnterStandOrRollAttackState())
		{
			//Note this attack is slightly different from the trigger attack only in that there is a successful 'mAttackState' check
			//This check is only made at the MONENT of motion on the attack trigger, so it is done when it is needed, to save on cpu & complexity
		}
		else if (states.State3DFall.IsFallRequired())
		{
			stateLogic.SetState(states.State3DFall);
		}
		else if (states.State3DXZAlignedAutoSlide.IsMoveActivated())
		{
			stateLogic.SetState(states.State3DXZAlignedAutoSlide);
		}
		else if (isUserFacingTarget && states.State3DIdle.IsMoveSpeedIndicatingIdle())
		{
			//Force the state change if animation fully faded out during transition to idle in true 3D movement mode
			//Otherwise we risk causing the player to appear to sit in zero velocity mode in a TRUE 3D movement mode until we decide to change state
			stateLogic.SetState(states.State3DIdle);
		}

		////////////////////

		statesCommon.CommonCarry.StateUpdate(this, CarryBehaviourFlag.CanPick | CarryBehaviourFlag.CanThrow);
	}

	////////////////////////////////////////////////////////////////////////
	//Blend Between MotionWalkRun <--> MotionSprint

	//We cannot use targets which just blend between because they would fail to take into account
	// gamepad magnitude spread

	public void UpdateWalkRunSprintBlend(bool isForcingMaxAnimationSpeed)
	{
		//Update mixer blend
		float speedBlendTarget = motion.CalculateSpeedMixForAnimatorMotion();
		
		////////////////////////

		//Now set the the Walk/Run <--> Sprint 'main' blend
		Animator animF = MyPlayerXFModels.GetAnimatorCurrent();

		PlayerAnimationHash.Parameter3DMotionDefaultBTBlend.SetFloat( animF, speedBlendTarget );
	}
	
	////////////////////////////////////////////////////////////////////////

	void UpdateSubState()
	{
		switch (mSubState)
		{
		//Allow the player to begin to move in the direction they want, assists 'tight circle within the radius of the capsule on startup' issue
		case SubStates.InitialInertiaWhilstRotatingToTargetYaw:
		case SubStates.Flip180InertiaWhilstRotatingToTargetYaw:
			// The exact == 0 test relies on CountdownToZero stopping at zero rather than going
			// below it.
			MoveMath.CountdownToZero(ref mInitialInertiaWhilstRotatingToTargetCountdown);
			if (mInitialInertiaWhilstRotatingToTargetCountdown == 0)
			{
				SetSubState(SubStates.DefaultMotion);
			}
			break;

		//Take one more step
		case SubStates.InitialMotionMinStepForward:
			// Each frame this overwrites the stick input with the facing direction, or with zero
			// when movement is disabled. The player therefore steps forward whatever the stick is
			// doing.
			inputStore.MoveStick.InputVectorXZCameraAdjusted = (logic.IsMovementEnabled() ? rotate.GetForwardVector() : Vector3.zero);
			//Note will lerp up faster in this state due to the Lerpy Vector3
			MoveMath.CountdownToZero(ref mInitialMinStepForwardCountdown);
			if (mInitialMinStepForwardCountdown == 0)
			{
				SetSubState(SubStates.DefaultMotion);
			}
			break;
		
		//Just wait
		case SubStates.DefaultMotion:
			//Wait for the player to change direction enough to do a flip 180
			if (PlayerStateHelper.Flip180Check(this, false) )
			{
				// The flip runs its own inertia timer and then returns to DefaultMotion, where it
				// can trigger again.
				SetSubState(SubStates.Flip180InertiaWhilstRotatingToTargetYaw);
			}
			break;
		}
	}

	/// <summary>
	/// This returns true unless the velocity passes SwitchIntoPickupCurrentVelocityThreshold.
	/// </summary>
	bool IsConsideredMovingSlowEnoughToPickup()
	{
		//Note: Kind of indicates that there should be different pickup code for xform/3D mode
		if (IsState3DVelocityOverSqrThreshold(SwitchIntoPickupCurrentVelocityThreshold))
		{
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// The event can arrive in any state. When it does, the flag is picked up by StateEnter on the
	/// next entry.
	/// </summary>
	void OnAskPlayerGoToTargetStartEvent(AskPlayerGoToTarget.AskPlayerGoToTargetStartEvent obj)
	{
		mAskPlayerGoToTargetActive = true;

		//If we are in this state already then the player has pressed A twice, so nothing more to do
		//Switch animators to use the state immediately in this case
		if (logic.StateLogic.GetNewOrCurrentState().GetType() == typeof(PlayerState3DMotion) )
		{
			// The exact type is compared, so subclasses of this state do not switch sub-state
			// here.
			SetSubState(SubStates.AskPlayerGoToTarget);
		}
	}
	
	void OnAskPlayerGoToTargetEndEvent(AskPlayerGoToTarget.AskPlayerGoToTargetEndEvent obj)
	{
		mAskPlayerGoToTargetActive = false;

		// If the sub-state has already moved on, clearing the flag is enough.
		if (mSubState == SubStates.AskPlayerGoToTarget)
		{
			SetSubState(SubStates.DefaultMotion);
		}
	}
}
