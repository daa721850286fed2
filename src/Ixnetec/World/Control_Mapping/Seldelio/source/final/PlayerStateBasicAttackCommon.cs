/*
 * Base for a basic attack state, with subclasses supplying animation event names, rotation modes
 * and the states to move to through virtual members that default to empty or null. Entry saves the
 * input calculation mode, then turns off input calculation and joint updates; exit restores them.
 * Each update switches the attack hitboxes on and off from animation events and leaves on a jump,
 * a swim, an early exit while moving, or the end event. TryEnterStandOrRollAttackState picks
 * between a roll attack and a standing attack from a recent button press.
 */
using System;
using UnityEngine;

[Serializable]
public abstract class PlayerStateBasicAttackCommon : PlayerState
{
	public PlayerAbilityID BasicAttackAbilityID;

	private const AttackTypes BasicGroundAttackTypeBaddies = AttackTypes.BasicGround;

	private const AttackTypes BasicGroundAttackTypeProps = AttackTypes.BasicGroundProp;

	public DevBool IsLoggingAttackChoiceLogic = false;

	public DevBool IsLoggingIgnoredRollPressesDueToAntiSpam = false;

	[Header("Choose Roll attack over Stand attack")]
	[Tooltip("Target velocity must be larger than this percent (where 1.0 = 100%). Think of it as the percent the thumbstick has moved to the full extent.")]
	[Range(0f, 1f)]
	public float MinTargetVelocityPercentForRollingAttack = 0.2f;

	[Tooltip("Current velocity must be more than this to choose rolling attack over static attack. Note the value is actually = speed * speed, not speed!")]
	public float MinVelocitySqrForRollingAttack = 35f;

	private PlayerMotion.InputCalculationModes mPreviousMode;

	private PlayerAnimationEventHandler mAnimationEventHandler;

	protected virtual string AnimationEventQualifierBasicAttackEnd => string.Empty;

	protected virtual string AnimationEventQualifierBasicAttackEarlyExit => string.Empty;

	protected virtual string AnimationEventQualifierBasicAttackStartAttack => string.Empty;

	protected virtual string AnimationEventQualifierBasicAttackStopAttack => string.Empty;

	protected virtual PlayerRotate.Modes StateRotateMode => PlayerRotate.Modes.ModeNull;

	protected virtual PlayerRotate.Modes StateExitRotateMode => PlayerRotate.Modes.ModeNull;

	protected virtual PlayerState StateJump => null;

	protected virtual PlayerStateRollAttack StateRollAttack => null;

	protected virtual PlayerState StateBasicAttack => null;

	protected abstract bool TryEnterSwimState();

	protected virtual PlayerState GetPlayerStateFallIdleOrMotion()
	{
		return null;
	}

	public override void StateEnter(CharState fromState)
	{
		CommonMainStateEnterCheck(fromState);
		StateEnterStartDefaultAnimation(fromState, this);
		logic.MyPlayerTongue.InterruptTongue();
		mAnimationEventHandler = MyPlayerXFModels.GetPlayerAnimationEventHandlerCurrent();
		mAnimationEventHandler.ClearPermaFlag(AnimationEventQualifierBasicAttackEarlyExit);
		// This must be read before the next line overwrites it, because exit restores it.
		mPreviousMode = motion.GetInputCalculationMode();
		motion.SetInputCalculationMode(PlayerMotion.InputCalculationModes.ModeNoInputCalculation);
		rotate.SetMode(StateRotateMode);
		joints.SetJointUpdateEnabled(false);
		CalculateAttackDirection();
	}

	protected virtual void CommonMainStateEnterCheck(CharState fromState)
	{
	}

	protected virtual void CalculateAttackDirection()
	{
	}

	public override void StateUpdate()
	{
		bool tryingToMove = IsTryingToMove();
		// Both flags are checked every frame; if both fire in the same frame, the attack ends up
		// disabled.
		if (mAnimationEventHandler.IsUpdateFlagSet(AnimationEventQualifierBasicAttackStartAttack))
		{
			AttackSetEnabled(isEnabled: true);
		}
		if (mAnimationEventHandler.IsUpdateFlagSet(AnimationEventQualifierBasicAttackStopAttack))
		{
			AttackSetEnabled(isEnabled: false);
		}
		if (jump.isJumpTriggered(false))
		{
			stateLogic.SetState(StateJump);
		}
		else if (!TryEnterSwimState())
		{
			if (tryingToMove && mAnimationEventHandler.IsPermaFlagSet(AnimationEventQualifierBasicAttackEarlyExit))
			{
				stateLogic.SetState(GetPlayerStateFallIdleOrMotion());
			}
			else if (mAnimationEventHandler.IsEndFlagSet(AnimationEventQualifierBasicAttackEnd))
			{
				stateLogic.SetState(GetPlayerStateFallIdleOrMotion());
			}
		}
	}

	protected virtual bool IsTryingToMove()
	{
		return false;
	}

	public override void StateExit(CharState intoState)
	{
		rotate.SetMode(StateExitRotateMode);
		joints.SetJointUpdateEnabled(true);
		motion.SetInputCalculationMode(mPreviousMode);
		mAnimationEventHandler.ClearPermaFlag(AnimationEventQualifierBasicAttackEarlyExit);
		// Stops the attacks even when the stop event never fired, for example when the state is
		// left early by a jump.
		AttackSetEnabled(isEnabled: false);
		CommonMainStateExitCheck(intoState);
	}

	protected virtual void CommonMainStateExitCheck(CharState intoState)
	{
	}

	public virtual bool AreStateEnterConditionsValid()
	{
		return false;
	}

	/// <summary>
	/// Returns false when nothing is chosen or when the standing attack lacks its ability; the roll
	/// attack is not gated by an ability here.
	/// </summary>
	public bool TryEnterStandOrRollAttackState()
	{
		PlayerState stateToEnter = GetStateToEnter();
		if (stateToEnter == null)
		{
			return false;
		}
		if (stateToEnter == StateBasicAttack && !MyPlayerAbilities.HasAbility(BasicAttackAbilityID))
		{
			return false;
		}
		stateLogic.SetState(stateToEnter);
		return true;
	}

	protected PlayerState GetStateToEnter()
	{
		// The attack button must have been pressed within the last 0.2 seconds.
		if (!IsInputPressedDownRecently(inputStore.BasicAttack, 0.2f))
		{
			return null;
		}
		bool isThrowing = states.Common.CommonCarry.IsThrowing() || states.Common.CommonCarry.IsThrowingAnimActive();
		// With roll anti-spam active, only the standing attack is offered, and only when entry
		// conditions hold and no throw is under way. Otherwise a required roll wins unless the
		// surface is sticky, and the standing attack follows unless the player is throwing.
		if (StateRollAttack.IsRollAntiSpamEnabled)
		{
			if (AreStateEnterConditionsValid() && !isThrowing)
			{
				return StateBasicAttack;
			}
		}
		else
		{
			bool isRollAttackRequired = IsRollAttackRequired();
			if (isRollAttackRequired && !logic.ObjectSurfaceTracker.IsOnStickySurface())
			{
				return StateRollAttack;
			}
			if (!isThrowing)
			{
				return StateBasicAttack;
			}
		}
		return null;
	}

	protected virtual bool IsRollAttackRequired()
	{
		return false;
	}

	/// <summary>
	/// Starts or stops the enemy and prop attack types as a pair, so they always share the same
	/// state.
	/// </summary>
	private void AttackSetEnabled(bool isEnabled)
	{
		if (isEnabled)
		{
			MyPlayerAttacker.StartAttack(AttackTypes.BasicGround);
			MyPlayerAttacker.StartAttack(AttackTypes.BasicGroundProp);
		}
		else
		{
			MyPlayerAttacker.StopAttack(AttackTypes.BasicGround);
			MyPlayerAttacker.StopAttack(AttackTypes.BasicGroundProp);
		}
	}
}
