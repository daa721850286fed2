/*
 * Runs a ground pound as a sub-state machine stepped in StateFixedUpdate. On enter it slows the
 * player, holds them in the air with gravity overridden and turns off XZ input. Animator flags
 * then move it through PrepareStationary and AwaitLayleeImpactPriorToMoveDown into MoveDown, which
 * drives the player down at a fixed speed with the ground pound attacks active until landing or
 * timeout. The impact plays standard or charged effects (charged also knocks on-screen quills),
 * and after a short emphasis timer it hands over to ReboundState or runs its own Rebound and Land
 * sub-states. Subclasses supply target states, constraints and slope, swim and roll transitions
 * through virtual members that default to null, false or 0, and StateExit undoes what StateEnter
 * set up.
 */
using System;
using DG.Tweening;
using Rewired;
using UnityEngine;
using UnityEngine.Animations;

[Serializable]
public abstract class PlayerStateGroundPoundCommon : PlayerState
{
	private const int ColliderResultsBufferCapacity = 150;
	private const AttackTypes GroundPoundAttackTypeBaddies = AttackTypes.GroundPound;
	private const AttackTypes GroundPoundAttackTypeProps = AttackTypes.GroundPoundProp;
	private const AttackTypes GroundPoundAttackUpgradeTypeBaddies = AttackTypes.GroundPoundUpgrade;
	private const AttackTypes GroundPoundAttackUpgradeTypeProps = AttackTypes.GroundPoundUpgradeProp;
	[Header("- 1 - Prepare Stationary")]
	public float SpeedXZReductionOnStart = 0.3f;
	[Space(20f)]
	[Header("- 3 - Pound Move Down")]
	[Tooltip("This timeout is really just there for avoiding softlocks if there's an unexpected bug. It still needs to be quite large (e.g. 5 sec) to avoid it activating in long cases")]
	public float DurationPoundMoveDownTimeout = 5f;
	/// <summary>
	/// Negative means downward; it is set on entering MoveDown and applied again on every MoveDown
	/// step until the player lands or the timer runs out.
	/// </summary>
	public float VelocityPoundMoveDown = -60f;
	/// <summary>
	/// Applied on each MoveDown step, only while mGroundPoundHitWater is set.
	/// </summary>
	public float UnderwaterFXEmissionRate = 100f;
	public float PlayHitGroundSfxIfCloserThanThis = 1f;
	[Space(20f)]
	[Header("- 4 - Impact Emphasis Stationary")]
	public float DurationPoundImpactEmphasisStationaryStandard = 0.06f;
	public float DurationPoundImpactEmphasisStationaryCharged = 0.15f;
	public DevBool IsSubStateLoggingEnabled;
	public PlayerLerpSet LerpSet;
	[Header("- 4 - Impact - Standard")]
	public AK.Wwise.Event PlayHitGround;
	public string GroundPoundImpactVisualEffect;
	[Header("- 4 - Impact - Charged")]
	public AK.Wwise.Event PlayHitGroundCharged;
	public string GroundPoundImpactChargedVisualEffect;
	[Space(20f)]
	[Header("Quill Drop (for Charged Ground Pound)")]
	public DevBool IsLoggingQuillDrop;
	[Tooltip("How much to extend the bounds beyond the screen edge (positive is outward, negative is inward).")]
	public float QuillDropScreenBoundsPercentAdd;
	[Header("Velocity on Impact (related to distance)")]
	public MoveMath.Map DistanceToVelocityYMap;
	public MoveMath.Map DistanceToVelocityXMap;
	/// <summary>
	/// Cleared on enter and copied from the charged commitment on exit, so the next state can read
	/// it through IsStateGroundPoundWithChargedGP.
	/// </summary>
	protected bool WasMostRecentGroundPoundCharged;
	private PlayerStateGroundPoundCommon.SubStates mSubState;
	/// <summary>
	/// One timer shared by MoveDown (timeout) and ImpactEmphasisStationary (emphasis length); each
	/// sub-state sets its own start value.
	/// </summary>
	private float mTimeoutCountdown;
	private bool mGroundPoundHitWater;
	/// <summary>
	/// Set by the attack callback; it stops the next fixed step from counting as a landing and is
	/// cleared right after it is read.
	/// </summary>
	private bool mGroundPoundPassThroughAttackable;
	private Animator mAnimator;
	/// <summary>
	/// Squash mode that was active before enter, returned when squash is turned off and restored on
	/// exit.
	/// </summary>
	private PlayerSquash.SquashMode mIncomingSquashMode;
	/// <summary>
	/// Filled by OverlapBoxNonAlloc; hits beyond 150 are not reported.
	/// </summary>
	private Collider[] mColliderResults = new Collider[150];
	/// <summary>
	/// Captured before XZ input is disabled so that SetEnableXZInput(true) can restore it.
	/// </summary>
	private PlayerMotion.InputCalculationModes mOriginalInputCalculationMode;
	/// <summary>
	/// Snapshot of IsChargedGroundPoundAbilityEnabled taken on enter.
	/// </summary>
	private bool mHasCommittedToBeAbleToInitiateChargedGroundPound;
	private bool mHasCommittedToInitiatingChargedGroundPound;
	/// <summary>
	/// Landing needs the ground check to be true on two fixed steps in a row; this holds the
	/// previous step's value.
	/// </summary>
	private bool mPreviousIsGrounded;
	/// <summary>
	/// Built once in StateStart so that Subscribe and Unsubscribe get the same delegate instance.
	/// </summary>
	private EventDispatcher<PlayerAttackSuccessful>.EventCallback mOnPlayerAttackSuccessful;
	private EventDispatcher<AnimatorStateExitEvent>.EventCallback mOnAnimatorStateExitEvent;

	/// <summary>
	/// Checked before any landing logic in MoveDown and Land; a true result means the state already
	/// changed, so that step does nothing more.
	/// </summary>
	protected abstract bool TryEnterSwimState();

	/// <summary>
	/// Pushed on enter and popped on exit, and the property is read again each time.
	/// </summary>
	protected virtual PlayerGravitySet StateGravitySet
	{
		get
		{
			return null;
		}
	}

	protected virtual PlayerState MotionState
	{
		get
		{
			return null;
		}
	}

	protected virtual PlayerState IdleState
	{
		get
		{
			return null;
		}
	}

	protected virtual PlayerState FallState
	{
		get
		{
			return null;
		}
	}

	/// <summary>
	/// When null, the internal Rebound and Land sub-states are used instead of a separate state.
	/// </summary>
	protected virtual PlayerState ReboundState
	{
		get
		{
			return null;
		}
	}

	protected virtual PlayerRotate.Modes RotateMode
	{
		get
		{
			return PlayerRotate.Modes.ModeYawRotateTowardsTarget;
		}
	}

	protected virtual RigidbodyConstraints DefaultRigidbodyConstraints
	{
		get
		{
			return RigidbodyConstraints.None;
		}
	}

	protected virtual RigidbodyConstraints MoveDownRigidbodyConstraints
	{
		get
		{
			return RigidbodyConstraints.None;
		}
	}

	/// <summary>
	/// Compared with the short name hash of each animator state that exits; a match moves Rebound
	/// to Land.
	/// </summary>
	protected virtual int AnimatorStateHashGroundPoundRebound
	{
		get
		{
			return 0;
		}
	}

	protected virtual bool IsChargedGroundPoundAbilityEnabled
	{
		get
		{
			return false;
		}
	}

	/// <summary>
	/// Needs Laylee and a press edge (isPressedDown), not a held button.
	/// </summary>
	public bool IsMoveActivated()
	{
		return base.logic.MyPlayerAsk.PlayerHasLaylee() && this.inputStore.GroundPound.isPressedDown;
	}

	public override void StateStart()
	{
		this.mOnPlayerAttackSuccessful = new EventDispatcher<PlayerAttackSuccessful>.EventCallback(this.OnPlayerAttackSuccessful);
		this.mOnAnimatorStateExitEvent = new EventDispatcher<AnimatorStateExitEvent>.EventCallback(this.OnAnimatorStateExitEvent);
	}

	public override void StateEnter(CharState fromState)
	{
		this.CommonMainStateEnterCheck(fromState);
		base.logic.States.Common.CommonCarry.DisableEatAdditive();
		this.mHasCommittedToBeAbleToInitiateChargedGroundPound = this.IsChargedGroundPoundAbilityEnabled;
		this.WasMostRecentGroundPoundCharged = false;
		base.gravitySets.Push(this.StateGravitySet);
		base.logic.MyPlayerTongue.InterruptTongue();
		this.mAnimator = base.MyPlayerXFModels.GetAnimatorCurrent();
		// Resets the animation sub-state int to 0 before the default animation starts; SetSubState
		// later sets it to 1.
		PlayerAnimationHash.ParameterAnimationSubStateGroundPound.SetInt(this.mAnimator, 0);
		base.StateEnterStartDefaultAnimation(fromState, this, null);
		base.rotate.SetGroundAlignEnabled(false);
		this.RotateYawFreeze(true);
		Vector3 velocity = base.velocityCache.GetVelocity();
		velocity *= this.SpeedXZReductionOnStart;
		base.velocityCache.SetVelocityXZ(velocity);
		base.velocityCache.SetVelocityY(0f);
		// A zero gravity override keeps the player hanging in the air during the preparation
		// animation.
		base.motion.MotionY.SetGravityOverride(true, 0f);
		// Must run before SetEnableXZInput(false), or the stored mode would be the no-input mode
		// and exit could not restore the original.
		this.mOriginalInputCalculationMode = base.motion.GetInputCalculationMode();
		this.SetEnableXZInput(false);
		this.mIncomingSquashMode = base.squash.SetSquashMode(PlayerSquash.SquashMode.Off);
		// Forcing None first makes SetSubState clear any animator flags left over from a previous
		// ground pound before PrepareStationary starts.
		this.mSubState = PlayerStateGroundPoundCommon.SubStates.None;
		this.SetSubState(PlayerStateGroundPoundCommon.SubStates.PrepareStationary);
		this.mGroundPoundPassThroughAttackable = false;
		this.mGroundPoundHitWater = false;
		base.ground.IgnoreSlopes = true;
		// Seeds the previous grounded value so the first fixed step compares against the real
		// state.
		this.mPreviousIsGrounded = base.ground.IsGrounded;
		base.logic.MyObjectEventDispatcher.Subscribe<PlayerAttackSuccessful>(this.mOnPlayerAttackSuccessful);
		base.logic.MyObjectEventDispatcher.Subscribe<AnimatorStateExitEvent>(this.mOnAnimatorStateExitEvent);
		base.lerpSets.Push(this.LerpSet);
	}

	protected virtual void RotateYawFreeze(bool isFreezeEnabled)
	{
	}

	protected virtual void CommonMainStateEnterCheck(CharState fromState)
	{
	}

	public override void StateUpdate()
	{
		base.logic.States.Common.CommonCarry.StateUpdate(this, CarryBehaviourFlag.None);
	}

	public override void StateFixedUpdate()
	{
		// For example, grounded last step and now, with no pass-through hit since the last step,
		// counts as landed; a pass-through hit in between makes it false for exactly one step.
		bool isLanded = this.mPreviousIsGrounded && base.ground.IsGrounded && !this.mGroundPoundPassThroughAttackable;
		this.mGroundPoundPassThroughAttackable = false;
		// Counts down on every step whatever the sub-state; sub-states that do not use the timer
		// ignore it.
		this.mTimeoutCountdown -= Time.deltaTime;
		switch (this.mSubState)
		{
		case PlayerStateGroundPoundCommon.SubStates.PrepareStationary:
		{
			// The animator raises one of these flags once it has picked the standard or the
			// charged animation; until then the charged option stays open.
			bool @bool = PlayerAnimationHash.ParameterGroundPoundChoseStandardGPAnimatorFlag.GetBool(this.mAnimator);
			bool flag = PlayerAnimationHash.ParameterGroundPoundChoseChargedGPAnimatorFlag.GetBool(this.mAnimator);
			bool flag2 = @bool || flag;
			if (flag2)
			{
				this.mHasCommittedToInitiatingChargedGroundPound = flag;
				this.SetSubState(PlayerStateGroundPoundCommon.SubStates.AwaitLayleeImpactPriorToMoveDown);
			}
			else
			{
				// Keeps the charged option enabled only while the button is held and the ability
				// was enabled on enter; releasing the button turns it off.
				bool value = this.inputStore.GroundPound.isHeld && this.mHasCommittedToBeAbleToInitiateChargedGroundPound;
				PlayerAnimationHash.ParameterGroundPoundChargedIsEnabled.SetBool(this.mAnimator, value);
			}
			break;
		}
		case PlayerStateGroundPoundCommon.SubStates.MoveDown:
			if (this.mGroundPoundHitWater)
			{
				base.playerFX.UnderwaterFXSetEmissionRate(this.UnderwaterFXEmissionRate);
				base.playerFX.UpdateUnderwaterFX();
			}
			// Order on landing: swim, then slip slope, then steep slope, then impact effects, then
			// roll boost. The impact effects are skipped when the pound hit water.
			if (!this.TryEnterSwimState())
			{
				if (isLanded || this.IsTimedOut())
				{
					if (!this.mGroundPoundHitWater)
					{
						if (this.TryEnterSlipSlopeFromGroundPound())
						{
							break;
						}
						if (this.TryEnterSteepSlopeFromGroundPound())
						{
							break;
						}
						this.OnGroundImpact(this.mHasCommittedToInitiatingChargedGroundPound);
						if (this.TryEnterRollAttackBoostedFromGroundPound())
						{
							break;
						}
					}
					this.SetSubState(PlayerStateGroundPoundCommon.SubStates.ImpactEmphasisStationary);
				}
				else
				{
					base.velocityCache.SetVelocityY(this.VelocityPoundMoveDown);
				}
			}
			break;
		// The roll boost is tried on every emphasis step, so it can interrupt before the timer
		// ends.
		case PlayerStateGroundPoundCommon.SubStates.ImpactEmphasisStationary:
			if (!this.TryEnterRollAttackBoostedFromGroundPound() && this.IsTimedOut())
			{
				if (this.ReboundState != null)
				{
					base.stateLogic.SetState(this.ReboundState);
				}
				else
				{
					this.SetSubState(PlayerStateGroundPoundCommon.SubStates.Rebound);
				}
			}
			break;
		case PlayerStateGroundPoundCommon.SubStates.Rebound:
			// The rigidbody keeps the MoveDown constraints until the player is airborne again.
			if (!isLanded)
			{
				base.MyRigidbody.constraints = this.DefaultRigidbodyConstraints;
			}
			break;
		// Reached only after the rebound animation exits; grounded leads to Motion or Idle by move
		// speed, airborne leads to Fall.
		case PlayerStateGroundPoundCommon.SubStates.Land:
			if (!this.TryEnterSwimState())
			{
				if (isLanded)
				{
					if (this.IdleStateIsMoveSpeedIndicatingMotion())
					{
						base.stateLogic.SetState(this.MotionState);
					}
					else
					{
						base.stateLogic.SetState(this.IdleState);
					}
				}
				else
				{
					base.stateLogic.SetState(this.FallState);
				}
			}
			break;
		case PlayerStateGroundPoundCommon.SubStates.AwaitLayleeImpactPriorToMoveDown:
		{
			bool bool2 = PlayerAnimationHash.ParameterGroundPoundYLDropCommonIsActiveAnimatorFlag.GetBool(this.mAnimator);
			if (bool2)
			{
				this.SetSubState(PlayerStateGroundPoundCommon.SubStates.MoveDown);
			}
			break;
		}
		}
		// Recorded after the switch so the next step compares against this step's ground state.
		this.mPreviousIsGrounded = base.ground.IsGrounded;
	}

	public override void StateExit(CharState intoState)
	{
		// Read by the next state's StateEnter through IsStateGroundPoundWithChargedGP, so it has
		// to be set before the transition completes.
		this.WasMostRecentGroundPoundCharged = this.mHasCommittedToInitiatingChargedGroundPound;
		base.squash.SetSquashMode(this.mIncomingSquashMode);
		base.lerpSets.Pop(this.LerpSet);
		base.logic.MyObjectEventDispatcher.Unsubscribe<PlayerAttackSuccessful>(this.mOnPlayerAttackSuccessful);
		base.logic.MyObjectEventDispatcher.Unsubscribe<AnimatorStateExitEvent>(this.mOnAnimatorStateExitEvent);
		// Moving to None clears the animator flags.
		this.SetSubState(PlayerStateGroundPoundCommon.SubStates.None);
		this.StopAttacks();
		this.SetEnableXZInput(true);
		base.motion.MotionY.SetGravityOverride(false, 0f);
		this.RotateYawFreeze(false);
		base.rotate.SetGroundAlignEnabled(true);
		base.MyRigidbody.constraints = this.DefaultRigidbodyConstraints;
		base.ground.IgnoreSlopes = false;
		this.mGroundPoundHitWater = false;
		base.gravitySets.Pop(this.StateGravitySet);
		PlayerAnimationHash.ParameterAnimationSubStateGroundPound.SetInt(this.mAnimator, 0);
		base.logic.States.Common.CommonCarry.EnableEatAdditive();
		this.CommonMainStateExitCheck(intoState);
	}

	protected virtual void CommonMainStateExitCheck(CharState intoState)
	{
	}

	private void ClearAnimatorFlags()
	{
		PlayerAnimationHash.ParameterGroundPoundChoseStandardGPAnimatorFlag.SetBool(this.mAnimator, false);
		PlayerAnimationHash.ParameterGroundPoundChoseChargedGPAnimatorFlag.SetBool(this.mAnimator, false);
		PlayerAnimationHash.ParameterGroundPoundYLDropCommonIsActiveAnimatorFlag.SetBool(this.mAnimator, false);
		PlayerAnimationHash.ParameterGroundPoundChargedIsEnabled.SetBool(this.mAnimator, false);
	}

	/// <summary>
	/// The first switch handles leaving the old sub-state (leaving None clears flags, leaving
	/// AwaitLayleeImpactPriorToMoveDown sets the loop animation 2), and the second handles entering
	/// the new one. Entering MoveDown again from MoveDown restarts the timeout, reapplies the
	/// downward velocity and starts the attacks again.
	/// </summary>
	private void SetSubState(PlayerStateGroundPoundCommon.SubStates newMode)
	{
		switch (this.mSubState)
		{
		case PlayerStateGroundPoundCommon.SubStates.None:
			this.ClearAnimatorFlags();
			break;
		case PlayerStateGroundPoundCommon.SubStates.AwaitLayleeImpactPriorToMoveDown:
			PlayerAnimationHash.ParameterAnimationSubStateGroundPound.SetInt(this.mAnimator, 2);
			break;
		}
		switch (newMode)
		{
		case PlayerStateGroundPoundCommon.SubStates.None:
			this.ClearAnimatorFlags();
			break;
		case PlayerStateGroundPoundCommon.SubStates.PrepareStationary:
			PlayerAnimationHash.ParameterAnimationSubStateGroundPound.SetInt(this.mAnimator, 1);
			break;
		case PlayerStateGroundPoundCommon.SubStates.MoveDown:
			base.MyRigidbody.constraints = this.MoveDownRigidbodyConstraints;
			this.mTimeoutCountdown = this.DurationPoundMoveDownTimeout;
			base.velocityCache.SetVelocityY(this.VelocityPoundMoveDown);
			this.StartAttacks(this.mHasCommittedToInitiatingChargedGroundPound);
			break;
		case PlayerStateGroundPoundCommon.SubStates.ImpactEmphasisStationary:
			// With the defaults this gives 0.06 s for a standard pound and 0.15 s for a charged
			// one.
			this.mTimeoutCountdown = ((!this.mHasCommittedToInitiatingChargedGroundPound) ? this.DurationPoundImpactEmphasisStationaryStandard : this.DurationPoundImpactEmphasisStationaryCharged);
			break;
		case PlayerStateGroundPoundCommon.SubStates.Rebound:
			// A zero timer counts as timed out at once; this sub-state gives back XZ input and
			// slope handling and ends the attacks before exit does.
			this.mTimeoutCountdown = 0f;
			PlayerAnimationHash.ParameterAnimationSubStateGroundPound.SetInt(this.mAnimator, 3);
			this.SetEnableXZInput(true);
			base.ground.IgnoreSlopes = false;
			this.StopAttacks();
			break;
		case PlayerStateGroundPoundCommon.SubStates.Land:
			this.mTimeoutCountdown = 0f;
			// Turning the gravity override off lets the player fall normally while the Land
			// sub-state waits for the ground.
			base.motion.MotionY.SetGravityOverride(false, 0f);
			break;
		case PlayerStateGroundPoundCommon.SubStates.AwaitLayleeImpactPriorToMoveDown:
			break;
		}
		this.mSubState = newMode;
	}

	/// <summary>
	/// While subscribed this can fire in any sub-state, and it always forces MoveDown.
	/// </summary>
	private void OnPlayerAttackSuccessful(PlayerAttackSuccessful ev)
	{
		if (PlayerStateHelper.IsPlayerAllowedToPassThroughObjectDuringAttack(ev.mAttackHitInfo.Attackable.gameObject))
		{
			this.mGroundPoundPassThroughAttackable = true;
			this.SetSubState(PlayerStateGroundPoundCommon.SubStates.MoveDown);
		}
	}

	private void OnAnimatorStateExitEvent(AnimatorStateExitEvent eventParams)
	{
		if (eventParams.StateInfo.shortNameHash == this.AnimatorStateHashGroundPoundRebound)
		{
			this.SetSubState(PlayerStateGroundPoundCommon.SubStates.Land);
		}
	}

	/// <summary>
	/// A charged impact adds the quill reaction and uses the charged effect, camera shake and
	/// sound.
	/// </summary>
	private void OnGroundImpact(bool isChargedAttack)
	{
		if (isChargedAttack)
		{
			this.AllQuillsOnScreenImpactReact();
			base.MyVisualEffects.PlayOneShotEffect(this.GroundPoundImpactChargedVisualEffect);
			CameraManager.Instance.TriggerCameraShake(ECameraShakePreset.GroundPoundCharged, false);
			this.PlayHitGroundCharged.Post(base.logic.gameObject);
		}
		else
		{
			base.MyVisualEffects.PlayOneShotEffect(this.GroundPoundImpactVisualEffect);
			CameraManager.Instance.TriggerCameraShake(ECameraShakePreset.GroundPound, false);
			this.PlayHitGround.Post(base.logic.gameObject);
		}
	}

	/// <summary>
	/// Zero counts as timed out, so sub-states that set the timer to 0 expire on their first check.
	/// </summary>
	private bool IsTimedOut()
	{
		return this.mTimeoutCountdown <= 0f;
	}

	/// <summary>
	/// Prefers the upgrade attack when the pound is charged and the attacker has it. A charged
	/// pound without GroundPoundUpgrade falls back to GroundPound, and an uncharged pound passes
	/// the standard type for both choices.
	/// </summary>
	private void StartAttacks(bool isChargedPreference)
	{
		AttackTypes preferredAttackIfAvailable = this.GetPreferredAttackIfAvailable(this.GetGroundPoundAttackTypeBaddies(isChargedPreference), this.GetGroundPoundAttackTypeBaddies(false));
		AttackTypes preferredAttackIfAvailable2 = this.GetPreferredAttackIfAvailable(this.GetGroundPoundAttackTypeProps(isChargedPreference), this.GetGroundPoundAttackTypeProps(false));
		this.MyPlayerAttacker.StartAttack(preferredAttackIfAvailable);
		this.MyPlayerAttacker.StartAttack(preferredAttackIfAvailable2);
	}

	/// <summary>
	/// Upgrade attacks are stopped only if the attacker has them, while standard ones are stopped
	/// every time. It runs both on entering Rebound and again on exit.
	/// </summary>
	private void StopAttacks()
	{
		AttackTypes groundPoundAttackTypeBaddies = this.GetGroundPoundAttackTypeBaddies(true);
		AttackTypes groundPoundAttackTypeProps = this.GetGroundPoundAttackTypeProps(true);
		if (this.MyPlayerAttacker.HasAttack(groundPoundAttackTypeBaddies))
		{
			this.MyPlayerAttacker.StopAttack(groundPoundAttackTypeBaddies);
		}
		if (this.MyPlayerAttacker.HasAttack(groundPoundAttackTypeProps))
		{
			this.MyPlayerAttacker.StopAttack(groundPoundAttackTypeProps);
		}
		groundPoundAttackTypeBaddies = this.GetGroundPoundAttackTypeBaddies(false);
		groundPoundAttackTypeProps = this.GetGroundPoundAttackTypeProps(false);
		this.MyPlayerAttacker.StopAttack(groundPoundAttackTypeBaddies);
		this.MyPlayerAttacker.StopAttack(groundPoundAttackTypeProps);
	}

	private AttackTypes GetPreferredAttackIfAvailable(AttackTypes firstPreference, AttackTypes secondPreference)
	{
		if (this.MyPlayerAttacker.HasAttack(firstPreference))
		{
			return firstPreference;
		}
		return secondPreference;
	}

	private AttackTypes GetGroundPoundAttackTypeBaddies(bool isChargedAttack)
	{
		return (!isChargedAttack) ? AttackTypes.GroundPound : AttackTypes.GroundPoundUpgrade;
	}

	private AttackTypes GetGroundPoundAttackTypeProps(bool isChargedAttack)
	{
		return (!isChargedAttack) ? AttackTypes.GroundPoundProp : AttackTypes.GroundPoundUpgradeProp;
	}

	protected virtual bool TryEnterZipwireState()
	{
		return false;
	}

	protected virtual bool TryEnterRollAttackBoostedFromGroundPound()
	{
		return false;
	}

	protected virtual bool TryEnterSlipSlopeFromGroundPound()
	{
		return false;
	}

	protected virtual bool TryEnterSteepSlopeFromGroundPound()
	{
		return false;
	}

	protected virtual bool IdleStateIsMoveSpeedIndicatingMotion()
	{
		return false;
	}

	/// <summary>
	/// Only calls SetInputCalculationMode when the mode would actually change.
	/// </summary>
	private void SetEnableXZInput(bool wantOriginalEnabledInputCalculationMode)
	{
		PlayerMotion.InputCalculationModes inputCalculationMode = base.motion.GetInputCalculationMode();
		if (wantOriginalEnabledInputCalculationMode)
		{
			if (inputCalculationMode != this.mOriginalInputCalculationMode)
			{
				base.motion.SetInputCalculationMode(this.mOriginalInputCalculationMode);
			}
		}
		else if (inputCalculationMode != PlayerMotion.InputCalculationModes.ModeNoInputCalculation)
		{
			base.motion.SetInputCalculationMode(PlayerMotion.InputCalculationModes.ModeNoInputCalculation);
		}
	}

	/// <summary>
	/// Returns false for any state that is not a ground pound state, and otherwise reports whether
	/// that state's last exit came from a charged pound.
	/// </summary>
	public static bool IsStateGroundPoundWithChargedGP(CharState fromState)
	{
		return fromState is PlayerStateGroundPoundCommon && (fromState as PlayerStateGroundPoundCommon).WasMostRecentGroundPoundCharged;
	}

	/// <summary>
	/// The viewport bounds' extents are used as the box's half extents, and trigger colliders are
	/// included in the search. Only the first receiver of each sender is checked for a quill.
	/// </summary>
	private void AllQuillsOnScreenImpactReact()
	{
		Bounds worldViewportBounds = ViewportUtils.GetWorldViewportBounds(this.QuillDropScreenBoundsPercentAdd, 2f);
		Vector3 vector = worldViewportBounds.extents;
		Vector3 center = worldViewportBounds.center;
		int num = Physics.OverlapBoxNonAlloc(center, vector, this.mColliderResults, Quaternion.identity, Layers.LayerOnlyCollidesWithDetectionTrigger.Mask, QueryTriggerInteraction.Collide);
		Vector3 position = base.MyTransform.position;
		for (int i = 0; i < num; i++)
		{
			Collider collider = this.mColliderResults[i];
			BasePickupCollectTriggerEventSender component = collider.GetComponent<BasePickupCollectTriggerEventSender>();
			if (component != null)
			{
				BasePickup[] receivers = component.Receivers;
				BasePickup basePickup = receivers[0];
				if (basePickup is QuillPickup)
				{
					this.QuillImpactReact(basePickup as QuillPickup, position);
				}
			}
		}
	}

	/// <summary>
	/// Mathf.Sign returns 1 for a difference of 0, so a quill straight above the player is pushed
	/// toward +X. ForceMode.VelocityChange adds the velocity directly, regardless of mass, and Z is
	/// left unchanged.
	/// </summary>
	private void QuillImpactReact(QuillPickup quillPickup, Vector3 impactPosition)
	{
		quillPickup.EnableGravity(true);
		float num = Vector3.Distance(quillPickup.transform.position, impactPosition);
		float num2 = this.DistanceToVelocityYMap.MapClamped(num);
		float num3 = this.DistanceToVelocityXMap.MapClamped(num);
		float num4 = Mathf.Sign(quillPickup.transform.position.x - impactPosition.x);
		// For example, a quill 3 units left of the impact gets X = -map(3) and Y = map(3).
		num3 *= num4;
		Vector3 force = new Vector3(num3, num2, 0f);
		quillPickup.Rigidbody.AddForce(force, ForceMode.VelocityChange);
	}

	/// <summary>
	/// These are the ints SetSubState writes: 1 on PrepareStationary, 2 when leaving the await
	/// sub-state, 3 on Rebound, and 0 on enter and exit.
	/// </summary>
	public class AnimationSubStates
	{
		public const int None = 0;

		public const int GroundPoundInto = 1;

		public const int GroundPoundLoop = 2;

		public const int GroundPoundRebound = 3;
	}

	/// <summary>
	/// Usual order: PrepareStationary, AwaitLayleeImpactPriorToMoveDown, MoveDown,
	/// ImpactEmphasisStationary, then Rebound and Land when ReboundState is null. A pass-through
	/// hit can send it back to MoveDown.
	/// </summary>
	private enum SubStates
	{
		None,
		PrepareStationary,
		AwaitLayleeImpactPriorToMoveDown,
		MoveDown,
		ImpactEmphasisStationary,
		Rebound,
		Land
	}
}
