/*
 * The 2D crouch state. Entry stops move input calculation, moves the capsule toward CrouchConfig,
 * pushes a lerp set and sets the crouch animation sub-state, and exit undoes each of these. Each
 * update turns the player toward horizontal stick input, counts down a minimum crouch time and
 * picks a transition: jump when headroom allows, idle or motion once the timer ends and crouch is
 * no longer active, or slip slope or freefall otherwise. IsMoveActivated is also used by the
 * sticky variant to decide when crouching ends.
 */
using UnityEngine;

[System.Serializable]
public class PlayerState2DCrouch : PlayerState
{
	public class AnimationSubStates
	{
		public const int None = 0;
		public const int CrouchIntoOrLoop = 1;
	}



	[Tooltip("Minimum stick X input for the player to change direction")]
	public float					StickXDeadzone									= 0.25f;
	public PlayerLerpSet			LerpSet;
	[Tooltip("This is the crouching configuration used as this state is entered.")]
	public CapsuleControllerConfig	CrouchConfig;

	[Tooltip("Remain in crouch for this time after being triggered (to avoid it looking glitchy if you just tap downwards).")]
	public float					MinimumCrouchDuration							= 0.27f;

	/// <summary>
	/// Seconds left before crouch may end; protected so the sticky variant can count it down in its
	/// own update.
	/// </summary>
	protected float					mMinimumCrouchCountdown;
	private Animator				mAnimator;
	private PlayerMotion.InputCalculationModes
									mPreviousInputCalculationMode;



	public override void StateEnter( CharState fromState )
	{
		states.Common.Common2DMain.StateEnterCheck( fromState, this );
		// Coming out of a roll attack, the animation cuts straight to crouch idle with a
		// zero-length fade instead of playing the default entry animation.
		if( fromState == states.State2DRollAttack )
			animationTransition.CrossFadeInFixedTime( PlayerAnimationHash.AnimatorState2DCrouchIdle, 0f, 0 );
		else
			StateEnterStartDefaultAnimation( fromState, this );

		// The previous mode is saved so exit restores whatever was active before, not a fixed
		// mode.
		mPreviousInputCalculationMode	= motion.GetInputCalculationMode();
		motion.SetInputCalculationMode( PlayerMotion.InputCalculationModes.ModeNoInputCalculation );

		rotate.SetMode( PlayerRotate.Modes.Mode2DPlayWithoutSettingTargetYaw );

		lerpSets.Push( LerpSet );
		// 0.25 is passed as the transition value toward the crouch capsule; exit returns the
		// capsule to the default config.
		MyCapsuleController.SetTargetConfig( CrouchConfig, 0.25f );

		// The animator is cached so exit clears the sub-state on the same animator that entry set
		// it on.
		mAnimator = MyPlayerXFModels.GetAnimatorCurrent();
		PlayerAnimationHash.ParameterAnimationSubStateCrouch.SetInt( mAnimator, AnimationSubStates.CrouchIntoOrLoop );

		mMinimumCrouchCountdown = MinimumCrouchDuration;

		rotate.SetMode2DDefaultInputSourceRaw( true );
	}

	public override void StateUpdate()
	{
		float xMoveInput	= inputStore.MoveStick.InputVectorXZ.x;
		// Example with the 0.25 deadzone: x = -0.6 gives direction -1 and sets a new target yaw,
		// while x = 0.1 leaves facing unchanged. Turning is skipped while a tongue tween is
		// active.
		bool becomingStill	= Mathf.Abs( xMoveInput ) < StickXDeadzone;
		if( !becomingStill )
			if( logic.MyPlayerTongue.IsTongueTweenActive() == false )
				rotate.SetTargetYaw( rotate.GetYawFromDirection2D( Mathf.Sign( xMoveInput ) ) );

		MoveMath.CountdownToZero( ref mMinimumCrouchCountdown );

		// A jump is accepted only when headroom is not limited, so the player stays down under a
		// low ceiling.
		if( logic.Headroom.IsAvailableHeadroomLimited() == false && jump.isJumpTriggered() )
			stateLogic.SetState( states.State2DJump );

		// Leaving crouch needs both the countdown at zero and neither a crouch hold nor limited
		// headroom, so a quick tap still crouches for MinimumCrouchDuration, 0.27 seconds by
		// default.
		if( mMinimumCrouchCountdown == 0 && IsMoveActivated() == false )
			stateLogic.SetState( GetPlayerState2DIdleOrMotion() );
		else if( states.State2DSlipSlope.IsMoveActivated() )
			stateLogic.SetState( states.State2DSlipSlope );
		else if( states.State2DFreefall.TryEnterState() )
		{}

		// These checks run even if a state was set above in the same update; the empty branch only
		// gives the attack priority over swimming.
		if( states.State2DBasicAttack.TryEnterStandOrRollAttackState() )
		{}
		else if( statesCommon.Common2DSwimUnderwater.IsUnderwaterDepthIndicatingSwimEnter() )
			stateLogic.SetState( GetPlayerState2DSwimUnderwaterIdle() );

		statesCommon.CommonCarry.StateUpdate( this, CarryBehaviourFlag.CanPick | CarryBehaviourFlag.CanDrop );
		statesCommon.CommonLayleeThrow.StateUpdate( this );
	}
	public override void StateFixedUpdate()
	{
		base.StateFixedUpdate();
		if (statesCommon.Common2DTransitions.EvaluateFixedUpdateTransitions())
		{
			return;
		}
	}
	public override void StateExit( CharState intoState )
	{
		rotate.SetMode2DDefaultInputSourceRaw( false );

		PlayerAnimationHash.ParameterAnimationSubStateCrouch.SetInt( mAnimator, AnimationSubStates.None );
		joints.SetJointUpdateEnabled( true );

		MyCapsuleController.SetTargetConfigDefault();
		lerpSets.Pop( LerpSet );
		motion.SetInputCalculationMode( mPreviousInputCalculationMode );
		rotate.SetMode( PlayerRotate.Modes.Mode2DDefault );

		states.Common.Common2DMain.StateExitCheck( intoState, this );
	}


	/// <summary>
	/// True while crouch is held or limited headroom forces the player to stay down.
	/// </summary>
	public bool IsMoveActivated()
	{
		return inputStore.Crouch.isHeld || logic.Headroom.IsAvailableHeadroomLimited();
	}
}
