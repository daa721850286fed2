/*
 * The 2D fall state. It runs the shared 2D main, jump-on and fall logic with an update-flag set
 * chosen on entry, and picks the entry animation by source state. From a dive it crossfades into
 * the fall animation, using the dive's tongue-out duration when a tongue pickup is active. From a
 * twirl jump it rotates without setting the target yaw and uses the alternate flag set built with
 * PREVENT_TONGUE_TURN. Otherwise it fires the fall trigger. IsFallRequired lets other states ask
 * whether the player is high enough to fall.
 */
using UnityEngine;

[System.Serializable]
public class PlayerState2DFall : PlayerState
{
	public DevBool						IsLoggingPassThroughEvents;

	[Header( "Enter Fall Conditions" )]
	[Tooltip( "The fall can only be entered when the height from ground is beyond this" )]
	public float						EnterFallWhenExceeedingGroundHeight	= 0.3f;

	private PlayerStateFallCommon.UpdateFlags.Flags
										mFallUpdateFlagsCurrent;
	private PlayerStateFallCommon.UpdateFlags.Flags
										mFallUpdateFlagsDefault;
	private PlayerStateFallCommon.UpdateFlags.Flags
										mFallUpdateFlagsNoTurnPrevention;



	public override void StateStart()
	{
		// Both flag sets are built once: the default set is the 2D defaults plus ENTER_JUMP, and
		// the alternate set comes from GetFlags with PREVENT_TONGUE_TURN.
		mFallUpdateFlagsDefault			= PlayerStateFallCommon.UpdateFlags.UpdateFlagsDefault2D | PlayerStateFallCommon.UpdateFlags.Flags.ENTER_JUMP;
		mFallUpdateFlagsNoTurnPrevention= PlayerStateFallCommon.UpdateFlags.GetFlags( mFallUpdateFlagsDefault, PlayerStateFallCommon.UpdateFlags.Flags.PREVENT_TONGUE_TURN );
	}
	public override void StateEnter( CharState fromState )
	{
		states.Common.Common2DMain.StateEnterCheck( fromState, this );
		states.Common.Common2DJumpOn.StateEnterCheck( fromState, this, false );
		states.Common.CommonFall.StateEnterCheck( this );

		// Reset on every entry so flags chosen for an earlier twirl-jump entry do not carry over
		// into a later fall.
		mFallUpdateFlagsCurrent			= mFallUpdateFlagsDefault;

		if( fromState == states.State2DDiveIntoWater )
		{
			if( logic.MyPlayerTongue.IsTonguePickupActive() )
				animationTransition.CrossFadeInFixedTime( PlayerAnimationHash.AnimatorState2DFall, states.State2DDiveIntoWater.TongueOutCrossFadeDuration );
			else
				StateEnterStartDefaultAnimation( fromState, this, PlayerAnimationHash.AnimatorState2DFall );
		}
		else
		{
			if( fromState == states.State2DTwirlJump )
			{
				rotate.SetMode( PlayerRotate.Modes.Mode2DPlayWithoutSettingTargetYaw );
				mFallUpdateFlagsCurrent	= mFallUpdateFlagsNoTurnPrevention;
			}
			PlayerAnimationHash.ParameterState2DFallTrigger.SetTrigger( MyPlayerXFModels.GetAnimatorCurrent() );
		}
	}
	public override void StateUpdate()
	{
		states.Common.Common2DJumpOn.StateUpdate( this );
		states.Common.CommonFall.StateUpdate2D( mFallUpdateFlagsCurrent );
		states.Common.CommonLayleeThrow.StateUpdate( this );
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
		// The fall trigger is reset on exit so it does not stay set and fire after leaving; exit
		// also restores the default 2D rotate mode that a twirl-jump entry changes.
		var animator = MyPlayerXFModels.GetAnimatorCurrent();
		if (animator.isActiveAndEnabled)
			PlayerAnimationHash.ParameterState2DFallTrigger.ResetTrigger( animator );
		rotate.SetMode( PlayerRotate.Modes.Mode2DDefault );
		states.Common.CommonFall.StateExitCheck();
		states.Common.Common2DJumpOn.StateExitCheck( intoState, this );
		states.Common.Common2DMain.StateExitCheck( intoState, this );
	}

	public bool IsFallRequired()
	{
		// Example with the 0.3 default: an airborne player at height 0.5 needs a fall, one at 0.2
		// does not, and a grounded player never does.
		return ground.IsGrounded == false && ground.HeightAboveGround > EnterFallWhenExceeedingGroundHeight;
	}
}
