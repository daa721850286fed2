/*
 * The 2D state for falling toward water in a dive pose. TryEnterState lets other states enter it
 * when the player is airborne, not rising, no tongue pickup is active, and the player is within
 * the min and max heights above a valid water surface, with the ground no nearer than the water.
 * While diving, the shared fall update runs with flags built from the 2D defaults and the dive
 * flag. The state drops back to plain fall once the dive conditions stop holding; the minimum
 * height no longer applies at that point.
 */
using UnityEngine;

[System.Serializable]
public class PlayerState2DDiveIntoWater : PlayerState
{
	public float				TongueOutCrossFadeDuration	= 0.1f;
	[Header("Distance range above water for entering dive.")]
	public float				AboveWaterSurfaceMaxThresholdDistance	= 21.0f;
	public float				AboveWaterSurfaceMinThresholdDistance	= 6.0f;
	private PlayerStateFallCommon.UpdateFlags.Flags
								mFallUpdateFlags;



	public override void StateStart()
	{
		mFallUpdateFlags = PlayerStateFallCommon.UpdateFlags.GetFlags( PlayerStateFallCommon.UpdateFlags.UpdateFlagsDefault2D, PlayerStateFallCommon.UpdateFlags.Flags.ENTER_DIVE_INTO_WATER );
	}

	public override void StateEnter( CharState fromState )
	{
		states.Common.Common2DMain.StateEnterCheck( fromState, this );
		states.Common.Common2DJumpOn.StateEnterCheck( fromState, this, false );
		states.Common.CommonFall.StateEnterCheck( this );
		StateEnterStartDefaultAnimation( fromState, this );
	}

	public override void StateUpdate()
	{
		states.Common.Common2DJumpOn.StateUpdate( this );

		// A true result means the shared fall logic already handled a transition, so the dive
		// check is skipped for that update.
		if( states.Common.CommonFall.StateUpdate2D( mFallUpdateFlags ) )
		{}
		else if( IsWantingToEnterWaterWithDive( isAlreadyInDive: true ) == false )
			stateLogic.SetState( states.State2DFall );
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
		states.Common.CommonFall.StateExitCheck();
		states.Common.Common2DJumpOn.StateExitCheck( intoState, this );
		states.Common.Common2DMain.StateExitCheck( intoState, this );
	}

	private bool IsWantingToEnterWaterWithDive(bool isAlreadyInDive)
	{
		if (logic.MyPlayerTongue.IsTonguePickupActive())
			return false;
		Vector3			velocityCached					= velocityCache.GetVelocityIncorporatingExternalForce();
		// Being grounded or rising rules out a dive; the Y velocity includes external forces, so
		// being pushed upward also counts.
		if (ground.IsGrounded || velocityCached.y > 0.0f)
			return false;
		if (MyWaterStateMonitor.GetIsSurfacePositionValid() == false)
			return false;
		// The value is negated so that a return of -12 gives 12, the height above the surface as
		// the thresholds below read it.
		float			distanceUnderwater				= -MyWaterStateMonitor.GetYDistanceUnderwater();
		//Can't enter for the dive when too high above the water
		if (distanceUnderwater > AboveWaterSurfaceMaxThresholdDistance)
			return false;

		// Example: 12 above water with the ground 8 below fails because the ground would be
		// reached first; with the ground 30 below the check passes.
		float			distanceGround					= ground.HeightAboveGround;

		//Can't enter for dive when too close to ground
		if ( distanceUnderwater >= distanceGround )
			return false;

		// Entry needs 6 to 21 units above the water by default, so 4 above is too low to start a
		// dive, but once diving the lower bound is dropped and the dive continues down to the
		// surface.
		if( isAlreadyInDive == true)
		{
			//If already in dive then don't bother with min distance below the water range
			return true;
		}

		//Can't enter dive when not underwater enough.
		if (distanceUnderwater < AboveWaterSurfaceMinThresholdDistance)
			return false;
		return true;
	}


	public bool TryEnterState()
	{
		if (IsWantingToEnterWaterWithDive( isAlreadyInDive: false ) == true)
		{
			stateLogic.SetState(states.State2DDiveIntoWater);
			return true;
		}
		return false;
	}
}
