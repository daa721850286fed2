using UnityEngine;

/*
	Code for the main acceleration/deceleration/strafe motion player state.
*/

[System.Serializable]
public class PlayerState3DMotionSkidTurn : PlayerState
{
public DevBool IsTryEnterSkidLoggingEnabled;

	////////////////////////////////////////////////////////////////////////

	//Standard animation property to determine state animation
	public PlayerLerpSet LerpSet;

	/////////////////////
	
	//If state enter from a tongue grab then restart the tongue grab from its base
	public float RestartTongueOnEntryThreshold = 0.10f;

	////////////////////////

	public float MaxTurnDuration = 0.5f;

	/// <summary>
	/// This is evaluated with elapsed seconds, and its output of 0 to 1 maps to 0 to 180 degrees.
	/// Example: 0.5 adds 90 degrees to the entry yaw.
	/// </summary>
	public AnimationCurve ElapsedDurationVsPercentRotation;

	////////////////////////

	[Header("CHECK: IsHoldingStickEnough")]
	public float OppositeDirectionThresholdStickPercent = 0.5f;

	[Header("CHECK: IsPushingStickAwayFromTheDirectionOfMotion")]
	public float OppositeDirectionThresholdAngleDeg = 140f;

	[Header("CHECK: HasStickFlippedDirectionButNotRotated")]

	[Tooltip("Duration period to check")]
	public float RecentStickHistoricalDuration = 0.6f;

	public float PlusMinusToleranceAngleAround180 = 30f;

	////////////////////////////////////////////////////////////////////////

	float mInStateUpdateDuration;
	/// <summary>
	/// The yaw is captured once on entry, so the turn is always measured from where it started.
	/// </summary>
	float mRotateOverTimeOriginalRotationYaw;

	////////////////////////////////////////////////////////////////////////

	public override void StateEnter(CharState fromState)
	{
		StateEnterStartDefaultAnimation(fromState, this);
		
		//Ensure we have no tongue grab - the player is only in this state if changing direction
		//The tongue has been updating to face the old direction, when entering this state the player has changed direction
		//so we need to respond

		logic.MyPlayerTongue.InterruptTongue();
		// The tongue is interrupted before the mode change, so any grab aimed the old way is
		// dropped.
		logic.MyPlayerTongue.SetTongueMode(PlayerTongue.TongueMode.ReverseDirection);

		// If pickup was pressed within the last 0.10 s and nothing is held, the grab restarts
		// facing the new direction.
		if (inputStore.Pickup.IsPressedDownRecently(RestartTongueOnEntryThreshold) && !logic.MyPlayerThrow.Item)
		{
			logic.MyPlayerTongue.StartTonguePickup();
		}

		//Do be careful how changes to Target and Current Yaw are used in this state :)
		rotate.SetMode(PlayerRotate.Modes.ModeYawRotateTowardsTarget);
		//No CheckChange for these two calls because the mode is the only thing that has changed, rotation is safe:
		rotate.SetTargetYaw( rotate.GetCurrentYawDeg() );

		// Pushed here and popped in StateExit, so the two must stay paired.
		lerpSets.Push(LerpSet);

		// This must be reset before RotateOverTimeSetup, because it drives both the curve and the
		// exit timer.
		mInStateUpdateDuration = 0;

		RotateOverTimeSetup();
	}

	public override void StateUpdate()
	{
		// It is accumulated before RotateOverTimeUpdate, so the first frame already advances the
		// turn.
		mInStateUpdateDuration += Time.deltaTime;

		////////////////////////

		RotateOverTimeUpdate();

		////////////////////

		//Allow a grace period for going from ground to a steepslope state
		//This preserves momentum going down slopes like on the Pirate Ship which are not true steepslopes
		bool steepSlopeStateRequired = states.State3DSteepSlope.IsSteepSlopeStateRequired();

		//Check for exit first
		//Check specific states first
		if (jump.isJumpTriggered() && !steepSlopeStateRequired)
		{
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
		else if (states.State3DFall.IsFallRequired())
		{
			stateLogic.SetState(states.State3DFall);
		}
		else if (states.State3DXZAlignedAutoSlide.IsMoveActivated())
		{
			stateLogic.SetState(states.State3DXZAlignedAutoSlide);
		}
		else if (mInStateUpdateDuration >= MaxTurnDuration)
		{
			// The curve should reach 1 by MaxTurnDuration (0.5 s), otherwise the state exits short
			// of a full 180.
			stateLogic.SetState(states.State3DMotion);
		}

		////////////////////

		statesCommon.CommonCarry.StateUpdate(this, CarryBehaviourFlag.None);
	}
	
	public override void StateExit(CharState intoState)
	{
		RotateOverTimeTearDown();

		// This pops the set pushed in StateEnter.
		lerpSets.Pop(LerpSet);
		logic.MyPlayerTongue.SetTongueMode(PlayerTongue.TongueMode.Default);
		logic.MyPlayerTongue.SetOverrideTongueParams(null);
		rotate.SetMode(PlayerRotate.Modes.ModeYawRotateTowardsTargetFromXZStick);
	}
	
	////////////////////////////////////////////////////////////////////////

	bool IsHoldingStickEnough()
	{
		//Needed for the next method
		Vector3 stick = inputStore.MoveStick.InputVectorXZCameraAdjusted;
		// The squared values are compared. With the default 0.5 the limit is 0.25.
		float stickMagSqr = stick.sqrMagnitude;

		//Stick is normalized, range: 0 to 1
		return (stickMagSqr > Mathf.Pow(OppositeDirectionThresholdStickPercent,2));
	}

	public bool IsPushingStickAwayFromTheDirectionOfMotion()
	{
		//Needed for the next method
		Vector3 stick = inputStore.MoveStick.InputVectorXZCameraAdjusted;

		////////////////////

		Vector3 veloxz = velocityCache.GetVelocityXZ();
		
		// At zero velocity this becomes the zero vector. Unity's Vector3.Angle then returns 0, so
		// the check is false.
		Vector3 velocityDirection = veloxz.normalized;

		////////////////////

		float angle = Vector3.Angle(stick, velocityDirection);

		////////////////////

		bool ret = (angle >= OppositeDirectionThresholdAngleDeg);

		return ret;
	}

	bool HasStickFlippedDirectionButNotRotated()
	{
		StickHistory stickHist = inputStore.MoveStick.StickHistory;
		
		////////////////////
		
		float deltaTotal;
		float deltaAvg;
		
		// deltaTotal is the signed stick-angle change over the last 0.6 s.
		stickHist.CalculateSumDeltas(RecentStickHistoricalDuration, out deltaTotal, out deltaAvg);
		
		float deltaAbs = Mathf.Abs(deltaTotal);

		////////////////////
		
		//We want 180
		//Find how far from 180 deltaAbs is. Fortunately 180 is a perfect test boundary, given the circle.
		float distFrom180 = Mathf.Abs(deltaAbs - 180);
		float distFrom180Abs = Mathf.Abs(distFrom180);
		
		// With a tolerance of 30, a total swing between 150 and 210 degrees passes.
		bool st180DegreeThreshold = (distFrom180Abs < PlusMinusToleranceAngleAround180);
		
		return st180DegreeThreshold;
	}

	////////

	public bool TryEnterSkidTurnOnDirectionChange()
	{
		//Note: The stick must be neutral on exit, otherwise this test will fail, the below method checks this
		if (ground.IsGrounded //Some types of object can impare the turn speed on slopes
			&& IsHoldingStickEnough()
			&& IsPushingStickAwayFromTheDirectionOfMotion()
			&& HasStickFlippedDirectionButNotRotated()
			)
		{
			// All four checks must hold. The stick checks are cheapest, so they run after
			// IsGrounded.
			stateLogic.SetState(states.State3DMotionSkidTurn);

			return true;
		}

		return false;
	}

	////////////////////////

	void RotateOverTimeSetup()
	{
		mRotateOverTimeOriginalRotationYaw = rotate.GetCurrentYawDeg();
	}

	void RotateOverTimeUpdate()
	{
		float elapsedPercent = ElapsedDurationVsPercentRotation.Evaluate(mInStateUpdateDuration);
		
		// Example: 0.25 from the curve gives 45 degrees.
		float rotateToDeg = Mathf.Lerp(0, 180, elapsedPercent);

		float setYawDeg = mRotateOverTimeOriginalRotationYaw + rotateToDeg;

		// Target and current yaw are both set, so the yaw follows the curve directly.
		rotate.SetTargetAndCurrentYaw(setYawDeg);
	}

	void RotateOverTimeTearDown()
	{
		//Do nothing
	}
}
