 /*
  * Shares transition logic between fall-like player states. The owning state passes a bitmask of
  * UpdateFlags, and StateUpdate2D or StateUpdate3D tests candidate transitions in a fixed priority
  * order, switching state and returning true at the first one that applies. Both also run the
  * common carry update, with the 2D or 3D carry mask. MyStart must be called first to create the
  * sticky-area callback. StateEnterCheck must run before the update methods, because it stores the
  * state they use and subscribes that callback; StateExitCheck unsubscribes it.
  */
 using UnityEngine;

// Reference to the general 'Fall' state which can go to several states
// These include 'Skid' in landing states, and 'Grounded' for other states - idle/motion

[System.Serializable]
public class PlayerStateFallCommon
{
	public static readonly CarryBehaviourFlag CarryBehaviour2D = CarryBehaviourFlag.CanPick | CarryBehaviourFlag.CanThrow | CarryBehaviourFlag.CanDrop;
	/// <summary>
	/// The 3D mask lacks CanDrop, so in 3D a release that cannot throw falls through without
	/// dropping the item.
	/// </summary>
	public static readonly CarryBehaviourFlag CarryBehaviour3D = CarryBehaviourFlag.CanPick | CarryBehaviourFlag.CanThrow;

	public class UpdateFlags
	{
		/// <summary>
		/// Each named flag is its own bit, up to bit 30. The aliases at the end reuse existing
		/// bits, so for example NO_SWIM and ENTER_SWIM are the same value and a mask cannot tell
		/// them apart.
		/// </summary>
		public enum Flags
		{	
			// Go through each one while predicting next position and determine if 
			// we should enter any other states
			// Intended for use in the Fall state only
			
			NONE						= 0,		// none

			ENTER_SWIM					= 1 << 0,	// Swimming
			ENTER_WALL_STUCK			= 1 << 1,	// 2D
			ENTER_NETTING				= 1 << 2,	// 2D
			ENTER_SWING_ROPE			= 1 << 3,	// 2D
			ENTER_ZIPWIRE				= 1 << 4,	// 2D

			ENTER_SLIP_SLOPE			= 1 << 5,	// 2D
			ENTER_DIVE_INTO_WATER		= 1 << 6,	// 2D
			ENTER_FREEFALL				= 1 << 7,	// 2D

			ENTER_GROUNDED				= 1 << 8,	// 2D/3D unique
			ENTER_GROUND_POUND			= 1 << 9,	// 2D/3D	
			ENTER_FLAP_FALL			 	= 1 << 10,	// 2D/3D	
			ENTER_TWIRL_JUMP			= 1 << 11,	// 2D/3D	
			
			UPDATE_COMMON_CARRY			= 1 << 12,	// 2D/3D	

			ENTER_LAND_ON_STICKY		= 1 << 13,	// 2D/3D	
			ENTER_GROUNDED_ROLL			= 1 << 14,	// 2D/3D
			ENTER_FALL_AGAIN			= 1 << 15,	// 2D/3D	
			ENTER_SUPER_SONAR			= 1 << 16,	// 2D/3D

			ENTER_STEEP_SLOPE			= 1 << 17,	// 3D
			
			PREVENT_TONGUE_TURN			= 1 << 18,

			ENTER_JUMP					= 1 << 19,

			SetAir2DHeightAboveWall		= 1 << 20,
			Grounded2DAnimMotionRope	= 1 << 21,
			ApplyCollectableEntryVelocityXZ	= 1 << 22,
			UpdateModeFixedUseInput		= 1 << 23,
			FixedGroundSnapTowards		= 1 << 24,
			AirVelocityXorZPermitted	= 1 << 25,
			ENTER_CEILING_SLIDE			= 1 << 26,
			WALL_JUMP					= 1 << 27,
			ENTER_GLIDE_DIVE			= 1 << 28,
			SkipInitJumpOnFromGround	= 1 << 29,
			SkipJumpOnToGravity			= 1 << 30,

			None						= NONE,
			NO_SWIM						= ENTER_SWIM,
			SkipLandOnTryEnter			= ENTER_LAND_ON_STICKY,
			UpdateBasedOnAttackCondition	= ENTER_FALL_AGAIN,
			SkipTransitionIdleOrMoveIdleToGroundPound	= ENTER_GROUND_POUND,
		}

		public static readonly Flags UpdateFlagsDefault2D = (Flags.ENTER_SWIM 
			| Flags.ENTER_WALL_STUCK
			| Flags.ENTER_NETTING
			| Flags.ENTER_SWING_ROPE

			| Flags.ENTER_ZIPWIRE

			| Flags.ENTER_SLIP_SLOPE
			| Flags.ENTER_DIVE_INTO_WATER
			| Flags.ENTER_FREEFALL

			| Flags.ENTER_GROUND_POUND
			| Flags.ENTER_GROUNDED
			| Flags.ENTER_FLAP_FALL
			| Flags.ENTER_TWIRL_JUMP
			
			| Flags.UPDATE_COMMON_CARRY

			| Flags.ENTER_LAND_ON_STICKY
			| Flags.ENTER_SUPER_SONAR

			| Flags.PREVENT_TONGUE_TURN);

		public static readonly Flags UpdateFlagsDefault3D = (Flags.ENTER_SWIM 
	
			| Flags.ENTER_STEEP_SLOPE
			
			| Flags.ENTER_GROUND_POUND
			| Flags.ENTER_GROUNDED
			
			| Flags.UPDATE_COMMON_CARRY);

		/// <summary>
		/// Removes the excluded bits from the included ones. For example,
		/// GetFlags(UpdateFlagsDefault2D, Flags.ENTER_SWIM) gives the 2D defaults without swimming;
		/// excluding a bit that is not set changes nothing.
		/// </summary>
		public static Flags GetFlags(Flags includeFlags, Flags excludeFlags = Flags.NONE)
		{
			return (includeFlags & ~excludeFlags);
		}

		/// <summary>
		/// True if any bit of flag is set in updateFlags; for a single-bit flag this is a plain
		/// membership test.
		/// </summary>
		public static bool PerformUpdate(Flags flag, Flags updateFlags)
		{
			return (flag & updateFlags) != 0;
		}
	}
	
	private PlayerState	mState; // to allow for general states that can go several ways

	/// <summary>
	/// Created once in MyStart and reused by StateEnterCheck and StateExitCheck.
	/// </summary>
	private EventDispatcher<StickyAreaEnteredEvent>.EventCallback mOnStickyAreaEntered;

	private DevBool 	mIsEntered = false;
	

	public PlayerStateFallCommon()
	{
		
	}
	
	public void MyStart()
	{
		mOnStickyAreaEntered = OnStickyAreaEntered;
	}

	public void StateEnterCheck(CharState enteringCharState)
	{
		mIsEntered = true;
		
		// The entering state must be a PlayerState; anything else makes this cast throw.
		PlayerState state = (PlayerState)enteringCharState;

		mState = state;
		mState.logic.MyObjectEventDispatcher.Subscribe(mOnStickyAreaEntered);
	}
	
	public void StateExitCheck()
	{
		mIsEntered = false;
		mState.logic.MyObjectEventDispatcher.Unsubscribe(mOnStickyAreaEntered);		
	}

	public bool StateUpdate2D(UpdateFlags.Flags updateFlags)
	{	
		// The roll attack can add flags for this update; because this is an OR, it can add bits
		// but never remove them.
		updateFlags |= mState.states.State2DRollAttack.GetAdditionalFallCommonUpdateFlags();

		// While the tongue tween runs, rotation switches to a mode that does not set target yaw,
		// and yaw is pinned to the current facing sign. Once the tween ends, any mode other than
		// the default is reset to the default.
		if(UpdateFlags.PerformUpdate(UpdateFlags.Flags.PREVENT_TONGUE_TURN, updateFlags))
		{
			if (mState.logic.MyPlayerTongue.IsTongueTweenActive() && mState.rotate.GetMode() == PlayerRotate.Modes.Mode2DDefault)
			{
				mState.rotate.SetMode(PlayerRotate.Modes.Mode2DPlayWithoutSettingTargetYaw);
				mState.rotate.SetTargetYawFromDirection2D(mState.rotate.GetSignOfTargetDirection2DInX());
			}
			else if (!mState.logic.MyPlayerTongue.IsTongueTweenActive() && mState.rotate.GetMode() != PlayerRotate.Modes.Mode2DDefault)
			{
				mState.rotate.SetMode(PlayerRotate.Modes.Mode2DDefault);
			}
		}

		if(UpdateFlags.PerformUpdate(UpdateFlags.Flags.ENTER_SUPER_SONAR, updateFlags))
		{
			if(mState.states.State2DSuperSonar.TryEnterState())
				return true;
		}

		if(UpdateFlags.PerformUpdate(UpdateFlags.Flags.UPDATE_COMMON_CARRY, updateFlags))
		{	
			mState.statesCommon.CommonCarry.StateUpdate(mState, CarryBehaviour2D);
		}

		// This check sits outside the else-if chain below, so it runs whatever that chain would
		// pick.
		if(UpdateFlags.PerformUpdate(UpdateFlags.Flags.ENTER_SWIM, updateFlags)
			&& mState.statesCommon.Common2DSwimUnderwater.IsUnderwaterDepthIndicatingSwimEnter())
		{	
			mState.stateLogic.SetState(mState.GetPlayerState2DSwimUnderwaterIdle());
			return true;
		}
		
		// When sticky landing is enabled and the expected surface is sticky, the whole chain below
		// is skipped for this update and the method returns false.
		if(UpdateFlags.PerformUpdate(UpdateFlags.Flags.ENTER_LAND_ON_STICKY, updateFlags)
			&& mState.ground.ExpectedSurfaceType == SurfaceType.Sticky)
		{
			// The state change is made in OnStickyAreaEntered rather than here
		}
		else if(UpdateFlags.PerformUpdate(UpdateFlags.Flags.ENTER_WALL_STUCK, updateFlags)
			&& mState.states.State2DWallStuck.IsStuck())
		{	
			mState.stateLogic.SetState(mState.states.State2DWallStuck);
			return true;
		}
		else if(UpdateFlags.PerformUpdate(UpdateFlags.Flags.ENTER_NETTING, updateFlags)
			&& mState.statesCommon.Common2DNetting.IsMoveActivated(true))
		{
			mState.stateLogic.SetState(mState.states.State2DNettingMotion);
			return true;
		}
		else if(UpdateFlags.PerformUpdate(UpdateFlags.Flags.ENTER_SWING_ROPE, updateFlags)
			&& mState.states.State2DSwingingRopeMotion.TryEnterSwingingRope())
		{
			return true;
		}
		else if(UpdateFlags.PerformUpdate(UpdateFlags.Flags.ENTER_SLIP_SLOPE, updateFlags)
			&& mState.states.State2DSlipSlope.IsMoveActivated(false))
		{
			mState.stateLogic.SetState(mState.states.State2DSlipSlope);
			return true;
		}
		else if(UpdateFlags.PerformUpdate(UpdateFlags.Flags.ENTER_DIVE_INTO_WATER, updateFlags)
			&& mState.states.State2DDiveIntoWater.TryEnterState())
		{
			return true;
		}
		else if (UpdateFlags.PerformUpdate(UpdateFlags.Flags.ENTER_JUMP, updateFlags)
			&& mState.jump.isJumpTriggered(false))
		{
			mState.stateLogic.SetState(mState.GetPlayerState2DJump());
			return true;
		}
		else if(UpdateFlags.PerformUpdate(UpdateFlags.Flags.ENTER_FREEFALL, updateFlags)
			&& mState.states.State2DFreefall.TryEnterState())
		{
			return true;
		}
		else if(UpdateFlags.PerformUpdate(UpdateFlags.Flags.ENTER_FALL_AGAIN, updateFlags)
			&& mState.states.State2DRollAttack.TryEnterFallAgainWhenRollAttackActiveBeyondOriginalState())
		{
			return true;
		}
		else if(UpdateFlags.PerformUpdate(UpdateFlags.Flags.ENTER_GROUNDED, updateFlags)
			&& mState.ground.IsGrounded && mState.states.State2DMotionSkidTurn.TryEnterSkidTurnOnDirectionChange())
		{
			// Only do skid when grounded and the input is in the opposite direction of where player is facing
			return true;
		}
		else if(UpdateFlags.PerformUpdate(UpdateFlags.Flags.ENTER_GROUNDED_ROLL, updateFlags)
			&& mState.states.State2DRollAttack.TryEnterRollAttackWhenRollAttackActiveBeyondOriginalState())
		{
			return true;
		}
		else if(UpdateFlags.PerformUpdate(UpdateFlags.Flags.ENTER_GROUNDED, updateFlags)
			&& mState.ground.IsGrounded)	
		{
			mState.stateLogic.SetState(mState.GetPlayerState2DIdleOrMotion());
			return true;
		}
		else if(UpdateFlags.PerformUpdate(UpdateFlags.Flags.ENTER_GROUND_POUND, updateFlags)
                && mState.states.State2DGroundPound.IsMoveActivated())
		{
			mState.stateLogic.SetState(mState.states.State2DGroundPound);
			return true;
		}
		else if(UpdateFlags.PerformUpdate(UpdateFlags.Flags.ENTER_FLAP_FALL, updateFlags)
			&& mState.states.State2DFlapFall.IsFlapActivated())
		{	
			mState.stateLogic.SetState(mState.states.State2DFlapFall);
			return true;
		}
		else if(UpdateFlags.PerformUpdate(UpdateFlags.Flags.ENTER_TWIRL_JUMP, updateFlags)
			&& mState.states.State2DTwirlJump.IsMoveActivated())
		{	
			mState.stateLogic.SetState(mState.states.State2DTwirlJump);
			return true;
		}

		return false;
	}	
	
	/// <summary>
	/// A shorter chain than the 2D one. On landing it picks the auto-slide state if that move is
	/// activated, and idle or motion otherwise.
	/// </summary>
	public bool StateUpdate3D(UpdateFlags.Flags updateFlags)
	{
		if(UpdateFlags.PerformUpdate(UpdateFlags.Flags.UPDATE_COMMON_CARRY, updateFlags))
		{
			mState.statesCommon.CommonCarry.StateUpdate(mState, CarryBehaviour3D);
		}

		if(UpdateFlags.PerformUpdate(UpdateFlags.Flags.ENTER_SWIM, updateFlags)
			&& mState.statesCommon.Common3DSwimSurface.IsUnderwaterDepthIndicatingSwimEnter())
		{	
			mState.stateLogic.SetState(mState.GetPlayerState3DSwimSurfaceIdle());
			return true;
		}
		else if(UpdateFlags.PerformUpdate(UpdateFlags.Flags.ENTER_STEEP_SLOPE, updateFlags)
			&& mState.states.State3DSteepSlope.TrySetState())
		{	
			return true;
		}
		else if(UpdateFlags.PerformUpdate(UpdateFlags.Flags.ENTER_GROUNDED, updateFlags) 
			&& mState.ground.IsGrounded)
		{
			if(mState.states.State3DXZAlignedAutoSlide.IsMoveActivated())
			{
				mState.stateLogic.SetState(mState.states.State3DXZAlignedAutoSlide);
			}
			else
			{
				mState.stateLogic.SetState(mState.GetPlayerState3DIdleOrMotion());
			}

			return true;
		}
		else if(UpdateFlags.PerformUpdate(UpdateFlags.Flags.ENTER_GROUND_POUND, updateFlags)
                && mState.states.State3DGroundPound.IsMoveActivated())
		{
			mState.stateLogic.SetState(mState.states.State3DGroundPound);
			return true;
		}
		return false;
	}	
	
	public void OnStickyAreaEntered(StickyAreaEnteredEvent ev)
	{	
		// Subscribed only between StateEnterCheck and StateExitCheck. It switches to the sticky
		// landing state without checking ENTER_LAND_ON_STICKY or whether the scene is 2D.
		mState.stateLogic.SetState(mState.states.State2DLandSticky);
	}
}
