/*
 * The 2D flap state. Each flap opens a new window in which another press keeps flapping, and
 * starts a cooldown shaped by FlapCooldownFalloff. While fewer than MaxFlapCount flaps are used,
 * each flap also sets an upward velocity scaled by FlapBoostFalloff. The flap count resets only
 * when an enter-air or re-enter-air event arrives, so the limit is per airtime, not per state
 * entry. The flap gravity set is pushed for the whole state, and the state falls back to plain
 * fall when a window runs out without a flap.
 */
using UnityEngine;

[System.Serializable]
public class PlayerState2DFlapFall : PlayerState
{
	[Tooltip( "The maximum time between each button press to continue flapping" )]
	public float				FlapDuration		= 0.75f;
	[Tooltip( "The cooldown between each flap activation" )]
	public float				FlapCooldownStart	= 0.25f;
	[Tooltip( "The cooldown between each flap activation" )]
	public float				FlapCooldownEnd		= 0.5f;
	[Tooltip( "A decrease in power per flap each time the move is used" )]
	public AnimationCurve		FlapBoostFalloff;
	[Tooltip( "An increasing cooldown between flaps each time the move is used" )]
	public AnimationCurve		FlapCooldownFalloff;
	[Tooltip( "The maximum times the you can flap before touching the ground" )]
	public int					MaxFlapCount		= 5;
	public bool					IsAbilityEnabled;
	
	private float				mFlapDurationCountdown	= 0;
	private float				mFlapCooldownCountdown	= 0;
	/// <summary>
	/// Set after a flap with a positive cooldown so that a press made near the end of the cooldown
	/// is buffered instead of lost.
	/// </summary>
	private bool				mIsAnticipatingFlapInput	= false;
	private static readonly float	sAllowRecentTapForEnterFlapDuration = 0.2f;
	private int					mCurrentFlapCount;
	private PlayerStateFallCommon.UpdateFlags.Flags
								mFallUpdateFlags;



	public override void StateStart()
	{
		mFallUpdateFlags = PlayerStateFallCommon.UpdateFlags.GetFlags( PlayerStateFallCommon.UpdateFlags.UpdateFlagsDefault2D, PlayerStateFallCommon.UpdateFlags.Flags.ENTER_CEILING_SLIDE | PlayerStateFallCommon.UpdateFlags.Flags.ENTER_FREEFALL | PlayerStateFallCommon.UpdateFlags.Flags.WALL_JUMP | PlayerStateFallCommon.UpdateFlags.Flags.ENTER_GLIDE_DIVE );
		mCurrentFlapCount = 0;

		// Subscribed in StateStart and removed in StateOnDestroy, so the count resets on air entry
		// even while another state is active.
		logic.MyObjectEventDispatcher.Subscribe<EnterAirEvent>( OnEnterAirEvent );
		logic.MyObjectEventDispatcher.Subscribe<PlayerReEnterAirEvent>( OnPlayerReEnterAirEvent );
	}
	public override void StateOnDestroy()
	{
		logic.MyObjectEventDispatcher.Unsubscribe<EnterAirEvent>( OnEnterAirEvent );
		logic.MyObjectEventDispatcher.Unsubscribe<PlayerReEnterAirEvent>( OnPlayerReEnterAirEvent );
	}
	public override void StateEnter( CharState fromState )
	{
		states.Common.Common2DMain.StateEnterCheck( fromState, this );
		states.Common.Common2DJumpOn.StateEnterCheck( fromState, this, false );
		states.Common.CommonFall.StateEnterCheck( this );
		logic.GravitySets.Push( logic.GravitySets.Gravity2DFlapFloat );

		Flap();
		StateEnterStartDefaultAnimation( fromState, this );
	}

	public override void StateExit(CharState intoState)
	{
		logic.GravitySets.Pop( logic.GravitySets.Gravity2DFlapFloat );
		// Clearing the timers makes IsFlapping false after exit, so the next entry reads input as
		// a first flap; the flap count is kept.
		mFlapDurationCountdown = 0;
		mFlapCooldownCountdown = 0;
		mIsAnticipatingFlapInput = false;

		states.Common.CommonFall.StateExitCheck();
		states.Common.Common2DJumpOn.StateExitCheck( intoState, this );
		states.Common.Common2DMain.StateExitCheck( intoState, this );
	}

	public override void StateUpdate()
	{
		states.Common.Common2DJumpOn.StateUpdate( this );

		// The cooldown counts down on every update, but the flap window only counts down when no
		// fall transition or new flap happened.
		MoveMath.CountdownToZero( ref mFlapCooldownCountdown );

		if( states.Common.CommonFall.StateUpdate2D( mFallUpdateFlags ) )
		{}
		else if (IsFlapActivated())
			Flap();
		else if( MoveMath.CountdownToZero( ref mFlapDurationCountdown ) )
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

	public bool IsFlapActivated()
	{
		if( IsAbilityEnabled == false )
			return false;

		// A first flap is refused while moving upward; once flapping, rising does not block the
		// next flap.
		if(IsFlapping() == false && velocityCache.GetVelocityY() > 0)
			return false;

		if( logic.MyPlayerAsk.PlayerHasLaylee() == false )
			return false;

		bool isFlapButtonPressed = false;
		// During the cooldown the recent-tap window is used, so a press in the last 0.2 seconds
		// before the cooldown ends flaps on the first update where it reaches zero; after that
		// only a press on the current update counts.
		if( IsFlapping() == false || mIsAnticipatingFlapInput )
		{
			isFlapButtonPressed = logic.InputStore.Flap.IsPressedDownRecently( sAllowRecentTapForEnterFlapDuration );
		}
		else
		{
			isFlapButtonPressed = logic.InputStore.Flap.isPressedDown;
		}

		// The flag is cleared after input is read, so the buffered window applies to that one
		// update only.
		if( mFlapCooldownCountdown == 0 )
			mIsAnticipatingFlapInput = false;

		return isFlapButtonPressed == true && mFlapCooldownCountdown == 0;
	}

	private void Flap()
	{
		mFlapDurationCountdown = FlapDuration;
		// Maps the flaps used so far onto 0..1 for the curves: with MaxFlapCount 5, counts 0 to 4
		// give 0, 0.25, 0.5, 0.75 and 1. A MaxFlapCount of 1 is handled separately to avoid
		// dividing by zero.
		float normalizedCount = 0;
		if( MaxFlapCount == 1 )
		{
			normalizedCount = mCurrentFlapCount != 0 ? 1.0f: 0.0f;
		}
		else
		{
			normalizedCount = (float)mCurrentFlapCount / (MaxFlapCount - 1);
		}
		float evaluationFalloff = 1 - FlapCooldownFalloff.Evaluate( normalizedCount );
		// The curve value picks a point between the two cooldowns: with the defaults, a curve
		// value of 0 gives 0.5 seconds and a value of 1 gives 0.25.
		var cooldown = FlapCooldownStart + (evaluationFalloff * (FlapCooldownEnd-FlapCooldownStart));
		mFlapCooldownCountdown = cooldown;
		if( mFlapCooldownCountdown > 0f )
		{
			mIsAnticipatingFlapInput = true;
		}

		// Once MaxFlapCount flaps are used, further flaps still refresh the window and cooldown
		// but add no upward boost.
		if( mCurrentFlapCount < MaxFlapCount )
		{
			float normalizedBoostCount = 0;
			if( MaxFlapCount == 1 )
			{
				normalizedBoostCount = mCurrentFlapCount != 0 ? 1.0f : 0.0f;
			}
			else
			{
				normalizedBoostCount = (float)mCurrentFlapCount / ( MaxFlapCount -1 );
			}
			// Example: an upward limit of 10 and a curve value of 0.6 set the Y velocity to 6.
			var flapBoost = gravitySets.Gravity2DFlapFloat.LimitYUpwards * FlapBoostFalloff.Evaluate( normalizedBoostCount );
			velocityCache.SetVelocityY(flapBoost);
		}
		// Clamped at MaxFlapCount so the normalized counts never exceed 1.
		mCurrentFlapCount = Mathf.Min( mCurrentFlapCount+1, MaxFlapCount );
	}

	public bool IsFlapping()
	{
		return mFlapDurationCountdown > 0f;
	}

	private void OnEnterAirEvent( EnterAirEvent eventParams )
	{
		OnEnterAir();
	}
	private void OnPlayerReEnterAirEvent( PlayerReEnterAirEvent obj )
	{
		OnEnterAir();
	}
	private void OnEnterAir()
	{
		mCurrentFlapCount = 0;
	}
}
