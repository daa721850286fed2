/*
 * Turns the player's yaw and the model root's pitch toward target angles each frame, and tilts a
 * chosen root joint to follow the ground. MyStart wires in the dependencies and chooses a starting
 * mode. MyUpdate then sets the target yaw from stick input, steps the pitch along a lerp curve fed
 * by a rolling pitch history, and sets 2D mirroring. MyFixedUpdate applies the yaw change through
 * the rigidbody. Animation and gameplay code drive it by setting modes, targets, lerp overrides
 * and rotation overrides, and read back forward vectors and angles.
 */
using System;
using UnityEngine;
using DG.Tweening;
[Serializable]
public class PlayerRotate
{
	#region Members
	#region Constants
	// Directional Sense
	public const float YawFaceLeft = 270f; // CCW
	public const float YawFaceRight = 90f; // CW
	public const float PitchFaceUp = 270f; // CCW 
	public const float PitchFaceDown = 90f; // CW

	// Delta Pitch History
	private const int DeltaPitchHistoryCapacity = 30; // This is about a seconds worth of history at 30 fps

	#endregion

	#region Modes
	/// <summary>
	/// Default derives the mirror blend from the rigidbody's actual yaw each frame.
	/// BlendToTargetYaw moves the animator's current mirror value toward the sign of the target yaw
	/// at a fixed rate.
	/// </summary>
	public enum MirrorModes
	{
		Default,
		BlendToTargetYaw,
	}
	/// <summary>
	/// The mode chooses where target yaw comes from in UpdateInput, how the model and transform are
	/// written in UpdateModelRotation, and what UpdateRigidBodyRotation does in the fixed step.
	/// </summary>
	public enum Modes
	{
		ModeNull,

		// 3D modes
		ModeYawRotateTowardsTargetFromXZStick = 1,
		ModeYawRotateTowardsTarget = 2,

		// Hybrid mode
		ModeOverrideTransformRotation = 3,
		ModeOverrideTransformRotationFixedUpdate = 4,

		// 2D modes
		Mode2DDefault = 5,
		Mode2DPlayWithoutSettingTargetYaw = 6,
		
		// 3D modes
		Mode3DDefault = ModeYawRotateTowardsTargetFromXZStick,
		/// <summary>
		/// These two are aliases, so 3D and 2D switches must treat the aliased values as the same
		/// case.
		/// </summary>
		Mode3DPlayWithoutSettingTargetYaw = ModeYawRotateTowardsTarget,
	}
	#endregion

	#region Dev
	[Serializable]
	public class PlayerRotateDev
	{
		[Header("Yaw")] 
		[ReadOnly] public float currentRotationYawDeg;
		[ReadOnly] public float targetRotationYawDeg;
		[ReadOnly] public float deltaRotationYawDeg;
		[Header("Pitch")] 
		[ReadOnly] public float currentRotationPitchDeg;
		[ReadOnly] public float targetRotationPitchDeg;
		[ReadOnly] public float deltaRotationPitchDeg;

		[Space(5)] public bool IsDebugDrawEnabled;
		public bool IsModelRootTrailEnabled;

		[Header("2D Mirror")] [Tooltip("The mirror value can be set at runtime as a test")]
		public DevBool Is2DMirroringUsingDevValue = false;
		public DevFloat MirrorDirection2DDev = 0f;
		[Tooltip("This value shows the computed mirror value (no effect from changing this)")]
		public DevFloat MirrorDirectionComputed = 0;
	}

	public DevBool IsLoggingSetMode;
	public DevBool IsLoggingPitchHistoryCalculation;
	public DevBool IsScreenPrintingCurveLookupDeltaDeg;

	public float EditorPitchAlternativeCurveLookupDeltaDeg = 0;

    public PlayerRotateDev Dev;
	#endregion
 	
	#region Model root #1 (ModeYawRotateTowardsTargetFromXZStick)
	[Header("ModeAddToYawPitchFromXZStick (e.g. underwater)")]
	[Tooltip("This is the joint used to offset and pitch the player")]
	public Transform ModelRoot;
	[Space(10)]
	[Header("Pitch rotational speed settings")]
	public RotateLerp PitchRotateSettings;
	[SerializeField] public GroundAlignment GroundAlign;

	public float MirrorBlendToTargetYawSpeed = 10f;
	/// <summary>
	/// Number of newest history entries scanned for the largest absolute pitch delta. That delta
	/// becomes the curve lookup angle when a pitch alternative lerp is active.
	/// </summary>
	[Range(1, 10)] public int MaxFramesPitchHistoryToCheck = 3;
	public float PitchRateMin = 0.1f;
	public float PitchRateMax = 2f;
	[Space(5)]
	public float YawRateMin = 0.1f;
	public float YawRateMax = 2f;

	[Header("Pitch Curve Lookup Override Transition")]
	[Range(0.001f, 5)] public float PitchCurveLookupOverrideAngularSpeedTransitionDuration = 0.2f; 
	/// <summary>
	/// Read only once in MyStart when the offset tween is built, so changing it later does not
	/// alter that tween.
	/// </summary>
	public float ModelRootOffsetTweenDuration;
	private float mModelRootTargetPitchDeg;
	private float mModelRootCurrentPitchDeg;
	/// <summary>
	/// Written by UpdateInput in the stick and 2D default modes, and by the SetTarget* methods in
	/// every mode. The fixed-step yaw rotation reads it.
	/// </summary>
	private float mTargetYawRotationDeg;
	TweenVector3 mModelRootOffsetTween;
	#endregion

	#region Private Data Members
	private Modes mMode;
	/// <summary>
	/// When false, the yaw step still refreshes the Dev stats but leaves the rigidbody untouched.
	/// </summary>
	private bool mIsRotationWriteEnabled;
	private MirrorModes mMirrorMode;

	// Overrides
	private Quaternion mOverrideTransformRotation;
	/// <summary>
	/// While true, the pitch step still advances the current pitch but stops writing it to
	/// ModelRoot, so the rotation set by SetOverrideModelRootRotation stays in place.
	/// </summary>
	private bool mIsModelRootRotationOverridden;
	private Quaternion mModelRootOverrideRotation;
	private RotateLerpV2 mRotateYawAlternativeLerpOverride;	// Irreversibly overrides the default PlayerLerpSets definition if non-null
	private RotateLerpV2 mRotatePitchAlternativeLerpOverride;	// ""

	// Pitch curve lookup and general state
	private float mPreferredRotationalDirectionSign;
	/// <summary>
	/// Seeded with 30 default entries by ResetDeltaPitchHistory, so lookups never run on an empty
	/// buffer.
	/// </summary>
	private CircularArray<DeltaPitchHistoryItem> DeltaPitchHistory = new CircularArray<DeltaPitchHistoryItem>(DeltaPitchHistoryCapacity);
	/// <summary>
	/// A 0..1 blend factor that ramps toward 1 while the lookup speed override is enabled and
	/// toward 0 when it is not.
	/// </summary>
	private float mPitchCurveLookupOverrideAngularSpeedPercent;
	private float mPitchCurveLookupOverrideAngularSpeedPer60Hz; // In deg/60 Hz
	private bool mPitchCurveLookupOverrideAngularSpeedEnabled;
	/// <summary>
	/// Refreshed from the pitch history only while the speed override is disabled; otherwise the
	/// last value is kept.
	/// </summary>
	private float mMostRecentCurveLookupDeltaAngleDeg;

	// 2D input source
	private bool mIsMode2DDefaultInputSourceRaw;

	// Dependencies
	private PlayerLerpSets mLerpSets;
	private PlayerInputStore mInputStore;
	private PlayerGround mGround;
	private VelocityCache mVelocityCache;
	private PlayerXFModels mPlayerXFModels;
	private ObjectSurfaceTracker mObjectSurfaceTracker;
	private Transform mTransform;
	private Rigidbody mRigidBody;
	/// <summary>
	/// Settings and runtime state for tilting RootJointCurrent to match the ground normal.
	/// </summary>
	[Serializable]
	public class GroundAlignment
	{
		[Header("Constant across all uses")]
		public float FractionSlerpGroundNormalToTarget = 0.1f;
		public float BelowThisHeightAboveGroundWillStartBlendingToGroundNormal = 2;
		[Header("Dev")]
		public DevBool IsNormalBlendingDisabled;
		public DevBool IsVisualisationEnabled;
		[Header("Default values")]
		public float MaxSlopeAngleAdjustDefault = 20;
		public float MaxSlopeAngleAdjust;
		public Transform RootJointDefault;
		public bool IsAlignmentDisabled;

		// No need to expose these fields in the class but if serialized then they would be saved
		[NonSerialized] public Vector3 GroundNormalCurrent;
		[NonSerialized] public Transform RootJointCurrent;
	}

	/// <summary>
	/// One pitch sample per frame with a nonzero delta time, recorded before that frame's pitch
	/// step.
	/// </summary>
	protected struct DeltaPitchHistoryItem
	{
		public float CurrentPitch;
		public float TargetPitch;
		public float DeltaPitch;
		public float DeltaTime;
	}
	#endregion
	#endregion

	#region Overrides

	/// <summary>
	/// Passing null for either axis sends that axis back to its default RotateLerp path. MyStart
	/// does this for both axes.
	/// </summary>
	public void SetAlternativeLerpOverride(RotateLerpV2 alternativeLerpYaw,  RotateLerpV2 alternativeLerpPitch)
	{
		mRotateYawAlternativeLerpOverride = alternativeLerpYaw;
		mRotatePitchAlternativeLerpOverride = alternativeLerpPitch;
	}

	/**
	 * The pitch lookup override angular speed is the speed at the maximum angular speed delta angle, so this sets the clamp
	 * maximum on the pitch's respective accelleration curve asset
	 */
	public void SetAlternativeLerpOverridePitchAngularSpeedClamp(float angularSpeedClamp)
	{
		// Requires a non-null pitch override set through SetAlternativeLerpOverride. It writes
		// into that override's curve, so every holder of the same RotateLerpV2 sees the change.
		mRotatePitchAlternativeLerpOverride.AccelerationCurve.CurveAngularSpeedClampMax = angularSpeedClamp;
	}
	
	/**
	 * From inside animation to replace rotation
	 * e.g. Using ClampStickOutsideCircle>Rotation>RotateTowardsLerpTargetFromXZStick
	 * e.g. Using RotationOverTime>Rotation>PlayWithoutSettingTargetYawRotation
	 */
	public RotateLerpV2 GetCurrentAlternativeLerpOverrideYaw() { return mRotateYawAlternativeLerpOverride; }
	public RotateLerpV2 GetCurrentAlternativeLerpOverridePitch() { return mRotatePitchAlternativeLerpOverride; }

	#endregion

	#region Main API

	// Function: MyStart
	public void MyStart(PlayerLogic playerLogic)
	{
		// Get dependencies
		mTransform = playerLogic.transform;
		// Dependencies are read first because every later step in this method uses them, including
		// the ground-align defaults and the mode setup.
		mRigidBody = playerLogic.MyRigidbody;
		mInputStore = playerLogic.InputStore;
		mLerpSets = playerLogic.LerpSets;
		mGround = playerLogic.Ground;
		mVelocityCache = playerLogic.VelocityCache;
		mPlayerXFModels = playerLogic.MyPlayerXFModels;
		mObjectSurfaceTracker = playerLogic.ObjectSurfaceTracker;

		// Null the overrides
		SetAlternativeLerpOverride(null, null);

		// Enable writing to rotation at first
		SetRotationWriteEnabled(true);

		// Applies the default root joint and slope limit, turns alignment on, and starts the
		// blended ground normal at straight up.
		alignWithGroundStart();
		// Before SetMode runs, mMode is forced to ModeNull, so the first SetMode reports ModeNull
		// as the previous mode.
		ResetDeltaPitchHistory();

		// Set to some dummy mode
		mMode = Modes.ModeNull;
		
		// Start the rotation
        SetMode(Modes.ModeYawRotateTowardsTargetFromXZStick);
        SetMirrorMode(MirrorModes.Default);

		// The tween is created last. SetModelRootOffset and the pitch step both use it, so they
		// must not run before MyStart.
		mModelRootOffsetTween = new TweenVector3(Vector3.zero, Vector3.zero, new TweenParams()
		{ Duration = ModelRootOffsetTweenDuration, Ease = ETweens.Linear, Mode = TweenMode.Once });
	}

	// Function: Rotation Write Enabling / Disabling
	public void SetRotationWriteEnabled(bool onOff) { mIsRotationWriteEnabled = onOff; }
	public bool GetRotationWriteEnabled() { return mIsRotationWriteEnabled; }

	/// <summary>
	/// Tweens from the model root's present local position to the new offset. The pitch step
	/// applies the tweened value every frame.
	/// </summary>
	public void SetModelRootOffset(Vector3 offset)
	{
		mModelRootOffsetTween.ChangeTweenParameters(ModelRoot.localPosition, offset);
	}

	public void ResetModelRootOffset()
	{
		mModelRootOffsetTween.ChangeTweenParameters(ModelRoot.localPosition, Vector3.zero);
	}

	// Function: Mode get / set (set returns the previous mode)
	public Modes GetMode() { return mMode; }

	/// <summary>
	/// Returns the mode that was replaced, so a caller can switch temporarily and restore it later.
	/// </summary>
	public Modes SetMode(Modes newMode)
	{
		Modes previousMode = mMode;
		mMode = newMode;
		return previousMode;
	}

	public MirrorModes SetMirrorMode(MirrorModes newMode)
	{
		MirrorModes previousMirrorMode = mMirrorMode;
		mMirrorMode = newMode;
		return previousMirrorMode;
	}

	/**
	 * All update steps
	 * To be called every update frame:
	 * (1) Rotate velocity towards current/future target yaw direction from input
	 * (2) Update 2d mirroring
	 * (3) Update model root 3d rotation towards target pitch
	 */
	public void MyUpdate()
	{
		// History is recorded before the pitch step, so the step's lookup sees this frame's
		// current-to-target gap.
		UpdateInput();
		UpdatePitchCurveLookup();
		UpdateModelRotation();
	}

	// Input update
	public void UpdateInput()
	{
		// Only the stick mode and the 2D default mode derive target yaw from input here. Every
		// other mode keeps whatever target was last set through SetTargetYaw and its variants.
		switch (mMode)
		{
			case Modes.ModeYawRotateTowardsTargetFromXZStick: modeYRotateFromXZStickTargetUpdate(); break;
			case Modes.ModeYawRotateTowardsTarget: break;
			case Modes.ModeOverrideTransformRotation: break;
			case Modes.ModeOverrideTransformRotationFixedUpdate: break;
			case Modes.Mode2DDefault: Mode2DDefaultUpdateYawFromInput(); break;
			case Modes.Mode2DPlayWithoutSettingTargetYaw:break;
		}
	}

	public void SetMode2DDefaultInputSourceRaw(bool isRaw)
	{
		mIsMode2DDefaultInputSourceRaw = isRaw;
	}

	public void Update2DMirroring()
	{
		// Writes the computed value into the current animator's 2D mirror blend parameter.
		Animator animator = mPlayerXFModels.GetAnimatorCurrent();
		PlayerAnimationHash.Parameter2DMirrorDirectionBTBlend.SetFloat(animator, CalculateMirrorDirection());
	}

	public float CalculateMirrorDirection()
	{
		Animator animator = mPlayerXFModels.GetAnimatorCurrent();
		float mirrorDirection = 0;
		switch (mMirrorMode)
		{
			case MirrorModes.Default:
				// Shifting by 90 puts facing right at 0 and facing left at 180.
				float playerYawShifted = MoveMath.DegClamp0To360(mRigidBody.rotation.eulerAngles.y - 90);
				// Values within 0.001 degrees of 0 or 180 are snapped, so a yaw just off exact
				// facing still maps to exactly 1 or -1.
				if (Mathf.Abs(Mathf.DeltaAngle(playerYawShifted, 0)) < 0.001f) playerYawShifted = 0;
				else if (Mathf.Abs(Mathf.DeltaAngle(playerYawShifted, 180)) < 0.001f) playerYawShifted = 180;
				// Folds the circle so that equal angles on either side of right give the same
				// value.
				float halved = playerYawShifted < 180f ? playerYawShifted : 360 - playerYawShifted;
				// Example: a yaw of 90 shifts to 0 and maps to 1; a yaw of 270 shifts to 180 and
				// maps to -1; a yaw of 180 shifts to 90 and maps to 0.
				mirrorDirection = MoveMath.MapClamped(halved, 0, 180, 1f, -1);
				break;
			case MirrorModes.BlendToTargetYaw:
				float current = PlayerAnimationHash.Parameter2DMirrorDirectionBTBlend.GetFloat(animator);
				float target = GetSignOfTargetDirection2DInX();
				// The step is deltaTime times the speed. At the default speed of 10 and a delta
				// time of 0.02, the value moves 0.2 per frame, so a full swing from 1 to -1 takes
				// 10 frames.
				mirrorDirection = Mathf.MoveTowards(current, target, Time.deltaTime * MirrorBlendToTargetYawSpeed);
				break;
		}
		return mirrorDirection;
	}

	public void UpdateModelRotation()
	{
		// Update current pitch towards target pitch
		rotateCurrentPitchTowardsTargetPitch();

		// Mode-based model pitch and yaw
		switch (mMode)
		{
			// Pitch is stepped in every mode before this switch. In these modes the transform is
			// left alone here, and yaw is handled in the fixed step.
			case Modes.ModeYawRotateTowardsTargetFromXZStick: break;
			case Modes.ModeYawRotateTowardsTarget: break;
			case Modes.ModeOverrideTransformRotationFixedUpdate: break;
			case Modes.Mode2DDefault: Update2DMirroring(); break;
			case Modes.Mode2DPlayWithoutSettingTargetYaw: Update2DMirroring(); break;
			// This mode writes the transform rotation directly every Update. The FixedUpdate
			// variant writes it through the rigidbody instead.
			case Modes.ModeOverrideTransformRotation: mTransform.rotation = mOverrideTransformRotation; break;
		}
	}

	// Function: MyFixedUpdate
	public void MyFixedUpdate()
	{
		// Yaw is applied here and not in MyUpdate, so rigidbody rotation changes happen in the
		// physics step.
		UpdateRigidBodyRotation();
	}

	public float CalculateIdealYawFromXZStick()
	{
		// Uses the same convention as GetYawFromXZDirection: a stick pointing along +z gives 0 and
		// along +x gives 90. A neutral stick returns the current yaw so the target does not jump.
		Vector3 stick = mInputStore.MoveStick.InputVectorXZCameraAdjusted;
		if (stick.magnitude > 0)
			return MoveMath.DegClamp0To360(Mathf.Atan2(stick.x, stick.z) * Mathf.Rad2Deg);
		return mTransform.eulerAngles.y;
	}

	/**
	 * Yaw rotation for different control mode
	 * 		xzstick
	 */
	private void modeYRotateFromXZStickTargetUpdate()
	{
		// Compute ideal yaw, or current if stick is neutral
		mTargetYawRotationDeg = CalculateIdealYawFromXZStick();
	}
	
	private void Mode2DDefaultUpdateYawFromInput()
	{
		Vector3 xAxis;
		// Raw input ignores the camera, so left and right on the stick stay screen-independent. A
		// zero x component leaves the previous target in place.
		if (mIsMode2DDefaultInputSourceRaw)
			xAxis = mInputStore.MoveStick.InputVectorXZ;
		else
			xAxis = mInputStore.MoveStick.InputVectorXZCameraAdjusted;

		// If the xAxis is positive, set target yaw equal to 90 deg, otherwise, i.e. it is negative, set target yaw equal to 270
		if (xAxis.x > 0) mTargetYawRotationDeg = 90;
		else if (xAxis.x < 0) mTargetYawRotationDeg = 270;
	}

	private void rotateCurrentYawTowardsTargetYaw(bool isAdjusting180RotationToFaceForwards = false)
	{
		// Called from UpdateRigidBodyRotation in FixedUpdate, where Unity's Time.deltaTime equals
		// the fixed step.
		if (mIsRotationWriteEnabled)
		{
			float currentYaw;

			Vector3 transformEulerAngles = mTransform.eulerAngles;
			currentYaw = transformEulerAngles.y;
			// Rotate current yaw towards target
			float currentYawProcessed = currentYaw;
			// Always resolved, even though the override branch does not use it.
			RotateLerp rotateLerpToUse = GetRotateLerp();
			if (mRotateYawAlternativeLerpOverride == null)
			{
				// True only when the 2D caller asks for it and the current yaw is about exactly
				// facing right. The flag is passed through as RotateLerp.Towards's last argument.
				bool rotationDirection = isAdjusting180RotationToFaceForwards && Mathf.Approximately(currentYawProcessed, YawFaceRight);
				currentYawProcessed = rotateLerpToUse.Towards(currentYawProcessed, mTargetYawRotationDeg, Time.deltaTime, rotationDirection);	
			}
			else
			{
				// Unlike the pitch call, yaw passes a zero lookup delta, a zero direction sign, -1
				// in the override-speed position and a zero blend percent.
				currentYawProcessed = mRotateYawAlternativeLerpOverride.Towards(currentYawProcessed, mTargetYawRotationDeg, Time.deltaTime, 0, 0, -1, 0);
			}
			

			// Compute delta difference and rotate rigidbody
			float deltaAngle = Mathf.DeltaAngle(currentYaw, currentYawProcessed);
			// Only the signed step from the current yaw is applied, wrapped to at most 180 degrees
			// either way.
			Vector3 yawEuler = new Vector3(0, deltaAngle, 0);
			
			// Kinematic bodies rotate through MoveRotation. Dynamic bodies get an angular velocity
			// that covers the step in one physics tick.
			if (mRigidBody.isKinematic)
			{
				mRigidBody.MoveRotation(mRigidBody.rotation * Quaternion.Euler(yawEuler));
			}
			else
			{
				// Example: a 3 degree step with a fixed delta time of 0.02 gives about 0.0524 /
				// 0.02 = 2.62 rad/s about Y.
				mRigidBody.angularVelocity = yawEuler * Mathf.Deg2Rad / Time.fixedDeltaTime;
				// Removes the rigidbody's angular speed cap, so large turns are not clipped to the
				// default limit.
				mRigidBody.maxAngularVelocity = float.PositiveInfinity;
			}

		}

		// Update dev inspector stats
		Dev.currentRotationYawDeg = mTransform.eulerAngles.y;
		// Inspector-only values that record current, target and the 0..360 gap.
		Dev.targetRotationYawDeg = mTargetYawRotationDeg;
		Dev.deltaRotationYawDeg = MoveMath.DegClamp0To360(Dev.targetRotationYawDeg - Dev.currentRotationYawDeg);
	}

	/// <summary>
	/// Each of these three getters returns one field of the history entry chosen by
	/// GetPreviousHistoryItem.
	/// </summary>
	public float GetHistoricalCurrentPitch(float historicalDuration)
	{
		DeltaPitchHistoryItem item = GetPreviousHistoryItem(historicalDuration);
		return item.CurrentPitch;
	}

	public float GetHistoricalTargetPitch(float historicalDuration)
	{
		DeltaPitchHistoryItem item = GetPreviousHistoryItem(historicalDuration);
		return item.TargetPitch;
	}
	
	public float GetHistoricalDeltaPitch(float historicalDuration)
	{
		DeltaPitchHistoryItem item = GetPreviousHistoryItem(historicalDuration);
		return item.DeltaPitch;
	}

	private DeltaPitchHistoryItem GetPreviousHistoryItem(float durationInPast)
	{
		int historyCount = DeltaPitchHistory.Count;
		// Index head is t=0s, -ve time is 0+deltaTime etc
		DeltaPitchHistoryItem firstHistoryItem = DeltaPitchHistory.IndexFromHead(0);
		// If the duration fits inside the head entry's own delta time, or only one entry exists,
		// the head entry is returned.
		if (firstHistoryItem.DeltaTime >= durationInPast || historyCount == 1)
			return firstHistoryItem;
		
		float accumTime = 0;
		// Walks from the head, adding delta times until the total first passes the duration.
		// Example: with entries of 1/60 s each and a duration of 0.04, the totals are 0.0167,
		// 0.0333 and then 0.05, so the entry at index 2 is returned.
		for (int i = 0; i < historyCount; ++i)
		{
			DeltaPitchHistoryItem item = DeltaPitchHistory.IndexFromHead(i);
			float newItemAccumTime = accumTime + item.DeltaTime;
			if (newItemAccumTime > durationInPast)
				return item;
			accumTime = newItemAccumTime;
		}
		
		// If the whole history covers less time than asked, the tail entry is used instead.
		return DeltaPitchHistory.IndexFromTail(0);
	}

	private float GetLargestRecentDeltaPitch(int maxFramesHistoryToCheck)
	{
		float deltaPitchDegrees = 0;
		// Capped to the number of stored entries. The result is the largest absolute delta, never
		// negative: deltas of -5, 2 and 3 give 5.
		maxFramesHistoryToCheck = Mathf.Min(maxFramesHistoryToCheck, DeltaPitchHistory.Count);
		for (int i = 0; i < maxFramesHistoryToCheck; ++i)
		{
			DeltaPitchHistoryItem item = DeltaPitchHistory.IndexFromHead(i);
			float itemDeltaDegrees = item.DeltaPitch;
			float itemDeltaDegreesAbsolute = Mathf.Abs(itemDeltaDegrees);
			if (itemDeltaDegreesAbsolute > deltaPitchDegrees)
				deltaPitchDegrees = itemDeltaDegreesAbsolute;
		}

		return deltaPitchDegrees;
	}

	// Step 1 - UpdateDeltaPitchHistory output data to DeltaPitchHistory and eventually update animator float values
	private void UpdateDeltaPitchHistory( )
	{
		float dt = Time.deltaTime;
		// Frames with zero delta time, such as when the time scale is zero, add no sample.
		// Otherwise a duration walk could never advance past them.
		if (dt == 0)
			return;
		float deltaPitch = Mathf.DeltaAngle(mModelRootCurrentPitchDeg, mModelRootTargetPitchDeg); // Signed angular distance between A and B measured CCW in deg
		DeltaPitchHistoryItem item = new DeltaPitchHistoryItem()
		{
			CurrentPitch = mModelRootCurrentPitchDeg,
			TargetPitch = mModelRootTargetPitchDeg,
			DeltaPitch = deltaPitch,
			DeltaTime = dt,
		};
		// Stores the gap between current and target before this frame's step. Example: current 350
		// and target 10 give +20.
		DeltaPitchHistory.Add(item);
	}

	private void ResetDeltaPitchHistory()
	{
		DeltaPitchHistoryItem defaultItem = new DeltaPitchHistoryItem()
		{
			CurrentPitch = 0,
			TargetPitch = 0,
			DeltaPitch = 0,
			DeltaTime = 1 / 60f,
		};
		// Fills the full capacity with flat samples of 1/60 s each, so duration lookups have data
		// from the first frame.
		for (int i = 0; i < DeltaPitchHistoryCapacity; ++i)
			DeltaPitchHistory.Add(defaultItem);
	}

	private void UpdatePitchCurveLookupOverrideAngularSpeedPercent()
	{
		// Lerp towards 100% if override is true, 0% if not
		float speedY = Time.deltaTime / PitchCurveLookupOverrideAngularSpeedTransitionDuration;
		// Each frame moves the percent by deltaTime divided by the transition duration. With 0.2 s
		// and a delta time of 0.02 that is 0.1, so a full ramp takes 10 frames. The Range
		// attribute keeps the divisor above zero.
		if (mPitchCurveLookupOverrideAngularSpeedEnabled)
		{
			mPitchCurveLookupOverrideAngularSpeedPercent = Mathf.Min(1, mPitchCurveLookupOverrideAngularSpeedPercent + speedY);
		}
		else if (mPitchCurveLookupOverrideAngularSpeedPercent != 0)
		{
			mPitchCurveLookupOverrideAngularSpeedPercent = Mathf.Max(0, mPitchCurveLookupOverrideAngularSpeedPercent - speedY);
		}
	}

	private void UpdatePitchCurveLookup()
	{
		// Delta Pitch History
		UpdateDeltaPitchHistory();
		// Must run before the pitch step so that step reads this frame's history and percent.
		UpdatePitchCurveLookupOverrideAngularSpeedPercent();
	}

	public void SetPitchCurveLookupOverrideAngularSpeedPer60Hz(bool wantEnabled, float pitchCurveLookupOverrideDeltaAnglePer60Hz = 0)
	{
		// Disabling keeps the last speed value. The percent then fades it out over the transition
		// duration instead of cutting it off.
		mPitchCurveLookupOverrideAngularSpeedEnabled = wantEnabled;
		if ( wantEnabled )
			mPitchCurveLookupOverrideAngularSpeedPer60Hz = pitchCurveLookupOverrideDeltaAnglePer60Hz;
	}

	public void SetRotateTrendSign(float rotateTrendSign)
	{
		// Used with the faced direction's sign to produce the direction argument for the pitch
		// override lerp.
		mPreferredRotationalDirectionSign = rotateTrendSign;
	}
	
	public float GetRotateTrendSign()
	{
		return mPreferredRotationalDirectionSign;
	}

	// Core StateUtility routines
	private void rotateCurrentPitchTowardsTargetPitch()
	{
		// The offset tween is advanced and applied here every frame, in every mode.
		ModelRoot.localPosition = mModelRootOffsetTween.TweenValue();
		
		RotateLerp rotateLerpToUse = PitchRotateSettings;
		if (mRotatePitchAlternativeLerpOverride == null)
		{
			mModelRootCurrentPitchDeg = rotateLerpToUse.Towards(mModelRootCurrentPitchDeg, mModelRootTargetPitchDeg, Time.deltaTime, false);
		}
		else
		{
			float signOfFacedDirection = GetSignOfFacedDirection2DInX();
			// The preferred sign is flipped when facing left. Example: a sign of 1 with a yaw of
			// 270 gives -1.
			float REQUIRED = mPreferredRotationalDirectionSign * signOfFacedDirection;
			
			// Prepare the lookup angles if we are not using the speed override, otherwise the angles shouldnt be used
			if ( mPitchCurveLookupOverrideAngularSpeedEnabled == false )
				mMostRecentCurveLookupDeltaAngleDeg = GetLargestRecentDeltaPitch(MaxFramesPitchHistoryToCheck);

			// While the speed override is enabled, the lookup angle stays frozen at its last
			// history value, and the override speed and percent are passed instead.
			mModelRootCurrentPitchDeg = mRotatePitchAlternativeLerpOverride.Towards( mModelRootCurrentPitchDeg , mModelRootTargetPitchDeg,
				Time.deltaTime, mMostRecentCurveLookupDeltaAngleDeg,
				REQUIRED, mPitchCurveLookupOverrideAngularSpeedPer60Hz, mPitchCurveLookupOverrideAngularSpeedPercent);
		}

		// Only pitch about local X is written; local yaw and roll are forced to 0.
		if (!mIsModelRootRotationOverridden)
			ModelRoot.localRotation = Quaternion.Euler(mModelRootCurrentPitchDeg, 0, 0);
		
		// Update dev inspector stats
		Dev.currentRotationPitchDeg = mModelRootCurrentPitchDeg;
		Dev.targetRotationPitchDeg = mModelRootTargetPitchDeg;
		Dev.deltaRotationPitchDeg = MoveMath.DegClamp0To360(Dev.targetRotationPitchDeg - Dev.currentRotationPitchDeg);
	}

	private RotateLerp GetRotateLerp()
	{
		// A RotateLerp from the tracked surface's movement settings for the current lerp set takes
		// priority. Otherwise the lerp sets' current rotate lerp is used.
		PlayerLerpSet set = mLerpSets.GetCurrentLerpSet();
		ObjectSurfaceMovementSettings settings = mObjectSurfaceTracker.SurfaceMovementSettings;
		if (settings)
		{
			RotateLerp settingsRotateLerp = settings.GetRotateLerpOverride(set);
			if (settingsRotateLerp != null)
				return settingsRotateLerp;
		}

		return mLerpSets.GetCurrentLerpRotate();
	}
	#endregion
	

	// Function: UpdateRigidBodyRotation
	public void UpdateRigidBodyRotation()
	{
		mRigidBody.angularVelocity = Vector3.zero; // This prevents the loss of yaw by zero ing out the extraneous alignment
		// The zeroing above runs in every mode, including those that do not rotate here.
		switch (mMode)
		{
			// Dont rotate with respect to target directions/faces
			case Modes.ModeOverrideTransformRotation:
			break;
			
			// Applies the override through the rigidbody in the physics step; the non-FixedUpdate
			// variant is written in UpdateModelRotation.
			case Modes.ModeOverrideTransformRotationFixedUpdate:
			mRigidBody.MoveRotation(mOverrideTransformRotation);
			break;

			// Rotate with respect to target faces
			case Modes.Mode2DDefault:
			case Modes.Mode2DPlayWithoutSettingTargetYaw:
			// 2D modes pass true so a turn from exactly facing right can get the special direction
			// handling.
			rotateCurrentYawTowardsTargetYaw(true);
			break;
			
			// Default
			default:
			// ModeNull and both 3D modes take this path.
			rotateCurrentYawTowardsTargetYaw();
			break;
		}
	}

	public void SetOverrideTransformRotation(Quaternion rotation)
	{
		mOverrideTransformRotation = rotation;
	}

	/// <summary>
	/// Writes the transform immediately, whatever the mode, and does not change the stored
	/// override.
	/// </summary>
	public void ForceOverrideTransformRotation(Quaternion rotation)
	{
		mTransform.rotation = rotation;
	}

	public void SetOverrideModelRootRotation(Quaternion rotation)
	{
		mIsModelRootRotationOverridden = true;
		mModelRootOverrideRotation = rotation;
		// This is a world-space rotation. The normal pitch write uses local rotation, and it stays
		// off until SetOverrideModelRootRotationDisable is called.
		ModelRoot.rotation = mModelRootOverrideRotation;
	}

	public void SetOverrideModelRootRotationDisable()
	{
		mIsModelRootRotationOverridden = false;
	}
	
	// *********************************************************************************************************************
	// Use these to obtain active rotation data
	// *********************************************************************************************************************
	public Vector3 GetForwardVectorWithModelRootTargetPitch()
	{
		// Builds the direction from the target pitch and the transform's yaw, with roll dropped.
		// Example: pitch 0 and yaw 90 give (1,0,0), and a pitch of 90 points straight down.
		Vector3 modelRootEulers = new Vector3(mModelRootTargetPitchDeg, mTransform.rotation.eulerAngles.y, 0);
		return Quaternion.Euler(modelRootEulers) * Vector3.forward;
	}

	public Vector3 GetForwardVectorDirect()
	{
		Vector3 modelRootEulers = new Vector3(mModelRootCurrentPitchDeg, mTransform.rotation.eulerAngles.y, 0);
		// Same as above but with the pitch actually reached so far.
		return Quaternion.Euler(modelRootEulers) * Vector3.forward;
	}

	public Vector3 GetForwardVector()
	{
		// 3D modes use the transform's own forward. 2D and override modes rebuild it from the
		// model-root pitch. ModeNull returns a zero vector.
		switch (mMode)
		{
			case Modes.ModeYawRotateTowardsTargetFromXZStick:
			case Modes.ModeYawRotateTowardsTarget: return mTransform.forward;
			case Modes.ModeOverrideTransformRotation:
			case Modes.ModeOverrideTransformRotationFixedUpdate:
            case Modes.Mode2DDefault: 
			case Modes.Mode2DPlayWithoutSettingTargetYaw: return GetForwardVectorDirect();
            default: return Vector3.zero;
        }
	}

	public void SetGroundAlignEnabled(bool isEnabled)
	{
		// Stored inverted because the settings class keeps a disabled flag.
		GroundAlign.IsAlignmentDisabled = !isEnabled;
	}

	public void SetGroundAlignSettingsDefault()
	{
		SetGroundAlignSettings(GroundAlign.RootJointDefault, GroundAlign.MaxSlopeAngleAdjustDefault);
	}

	public void SetGroundAlignSettings(Transform t, float maxSlopeAngleAdjust)
	{
		// Ensure current joint doesnt hold a different rotation
		if (GroundAlign.RootJointCurrent != null && GroundAlign.RootJointCurrent != t)
		{
			GroundAlign.RootJointCurrent.localRotation = Quaternion.identity;
		}
		
		// Switching joints also turns alignment back on.
		GroundAlign.RootJointCurrent = t;
		GroundAlign.MaxSlopeAngleAdjust = maxSlopeAngleAdjust;
		SetGroundAlignEnabled(true);
	}

	public void SetGroundAlignSettingMaxSlopeAngleAdjust(float maxSlopeAngleAdjust)
	{
		GroundAlign.MaxSlopeAngleAdjust = maxSlopeAngleAdjust;
	}
	
	private void alignWithGroundStart()
	{
		// Run from MyStart to set up defaults before any alignment step.
		SetGroundAlignSettingsDefault();
		GroundAlign.GroundNormalCurrent = Vector3.up;
	}

	private void alignWithGroundLateUpdate()
	{
		// Does nothing until a root joint is assigned.
		if (GroundAlign.RootJointCurrent == null)
			return;
		
		// LateUpdate means anims are done (hopefully)
		bool isAboveTransitionGroundHeight = mVelocityCache.GetVelocityY() < 0 &&  mGround.HeightAboveGround < GroundAlign.BelowThisHeightAboveGroundWillStartBlendingToGroundNormal;
		// Aligning is allowed when grounded, or when falling and below the blend height (default
		// 2).
		bool isConditionsSuitable = !GroundAlign.IsAlignmentDisabled && (mGround.IsGrounded || isAboveTransitionGroundHeight);
		// Otherwise the target is straight up, so the joint eases back to level.
		Vector3 groundSurfaceNormal = isConditionsSuitable ? mGround.GetGroundedNormal() : Vector3.up;

		// Limit Max Slope
		if(groundSurfaceNormal.y < 0.9999f)
		{
			// Normals with a y of at least 0.9999 are treated as flat. This also avoids
			// normalizing a near-zero horizontal part.
			Vector3 gsnXZ = new Vector3(groundSurfaceNormal.x, 0, groundSurfaceNormal.z);
			Vector3 gsnDir = gsnXZ.normalized;
			
			// Slope angle of the ground surface in degrees
			float deg = 90-Vector3.Angle(groundSurfaceNormal, gsnDir);
			
			// The slope angle is 90 minus the angle between the normal and its horizontal
			// direction. Example: a normal of (0.5, 0.866, 0) gives 30 degrees.
			if(deg > GroundAlign.MaxSlopeAngleAdjust)
			{
				// The horizontal direction is rotated up toward vertical, so the new normal leans
				// exactly MaxSlopeAngleAdjust from up. With a limit of 20, the 30 degree normal
				// above becomes about (0.342, 0.94, 0).
				Quaternion rot = Quaternion.AngleAxis(GroundAlign.MaxSlopeAngleAdjust-90, Vector3.Cross(groundSurfaceNormal, gsnDir));
				groundSurfaceNormal = rot * gsnDir;
			}
		}
		
		// This makes it turn slowly https://answers.unity.com/questions/1357238/why-rotation-doesnt-work-properly.html
		
		if (GroundAlign.IsNormalBlendingDisabled)
		{
			GroundAlign.GroundNormalCurrent = groundSurfaceNormal;
		}
		else
		{
			// Slerp current groundnormal towards target, then compute target quaternion
			Quaternion qNormalToTarget = Quaternion.FromToRotation(GroundAlign.GroundNormalCurrent, groundSurfaceNormal);
			// Each call covers a fixed fraction (default 0.1) of the remaining angle, so the
			// easing speed depends on how often this runs.
			Quaternion qNormalToTargetSlerped = Quaternion.Slerp(Quaternion.identity, qNormalToTarget,
				GroundAlign.FractionSlerpGroundNormalToTarget);
			GroundAlign.GroundNormalCurrent =
				qNormalToTargetSlerped * GroundAlign.GroundNormalCurrent; // Slerped ground normal towards target ground normal
		}

		// Make adjust mTransform's default orientation
		Quaternion rotationFromZToGround = Quaternion.FromToRotation(mTransform.up, GroundAlign.GroundNormalCurrent);
		// The player's forward is tilted by the same rotation that takes its up onto the blended
		// normal. The joint then looks along it with the normal as up, which keeps heading and
		// follows the slope.
		Vector3 groundForwardAlignedWithPlayer = rotationFromZToGround * mTransform.forward;
		GroundAlign.RootJointCurrent.rotation = Quaternion.LookRotation(groundForwardAlignedWithPlayer,
			GroundAlign.GroundNormalCurrent);
	}
	
	// *********************************************************************************************************************
	// Rotate X Axis
	// *********************************************************************************************************************
	public void SetModelRootTargetPitchDeg(float angleInDegrees)
	{
		// Only the target changes; the pitch step eases the current pitch toward it.
		mModelRootTargetPitchDeg = angleInDegrees;
	}
	public void SetModelRootTargetAndCurrentPitchDeg(float angleInDegrees)
	{
		// Snaps instantly, with no easing.
		ResetModelRootCurrentAndTargetPitch(angleInDegrees);
	}

	public float GetModelRootTargetPitchDeg() { return mModelRootTargetPitchDeg; }

	// *********************************************************************************************************************
	// Rotate Y Axis
	// *********************************************************************************************************************
	public float GetTargetYawDeg() { return mTargetYawRotationDeg; }
	
	private float GetYawFromXZDirection(Vector3 xzDirection)
	{
		// Example: (1,0,0) gives 90, the YawFaceRight heading. (-1,0,0) gives the YawFaceLeft
		// heading, which may come out as -90, the same direction as 270.
		return Mathf.Atan2(-xzDirection.z, xzDirection.x) * Mathf.Rad2Deg + 90;
	}

	public float GetYawFromDirection2D(float direction)
	{
		// Zero and negative values both give YawFaceLeft.
		return direction > 0 ? YawFaceRight : YawFaceLeft;
	}
	
	// *********************************************************************************************************************
	// Target Yaw
	// *********************************************************************************************************************
	public void SetTargetYaw(float angleInDegrees) { mTargetYawRotationDeg = angleInDegrees; }

	public void SetTargetYawFromXZDirection( Vector3 xzDirection )
	{
		SetTargetYaw(GetYawFromXZDirection(xzDirection));
	}
	
	public void SetTargetAndCurrentYawFromXZDirection( Vector3 xzDirection )
	{
		SetTargetAndCurrentYaw(GetYawFromXZDirection(xzDirection));
	}

	public void SetTargetAndCurrentYawFromTargetDirection2D( )
	{
		SetTargetAndCurrentYawFromDirection2D(GetSignOfTargetDirection2DInX());
	}

	public void SetTargetYawFromDirection2D(float direction)
	{
		// The 2D direction becomes an x-axis vector, so positive values target 90 and negative
		// values target the left heading.
		SetTargetYawFromXZDirection(new Vector3(direction,0,0));
	}
	
	public void SetTargetAndCurrentYawFromDirection2D(float direction)
	{
		SetTargetAndCurrentYawFromXZDirection(new Vector3(direction,0,0));
	}

	public float GetSignOfFacedYaw2DInX(float yaw)
	{
		float yawClamped = MoveMath.DegClamp0To360(yaw);
		// Yaws in 0..180 count as facing +x. Example: 90 gives 1 and 270 gives -1; 0 gives 1 and
		// 180 gives -1.
		return yawClamped < 180 ? 1 : -1;
	}

	public float GetSignOfFacedDirection2DInX()
	{
		return GetSignOfFacedYaw2DInX(mTransform.eulerAngles.y);
	}
	
	public float GetSignOfTargetDirection2DInX()
	{
		return GetSignOfFacedYaw2DInX(mTargetYawRotationDeg);
	}

	public void ResetModelRootCurrentAndTargetPitch(float resetValue=0)
	{
		// Setting both leaves no gap for the next pitch step, and the model root's local rotation
		// is set at once to match. Any pitch override lerp is also reset.
		mModelRootCurrentPitchDeg = mModelRootTargetPitchDeg = resetValue;
		ModelRoot.localEulerAngles = new Vector3(resetValue,0,0);
		if ( mRotatePitchAlternativeLerpOverride != null)
			mRotatePitchAlternativeLerpOverride.Reset();
	}

	// Function: SetTargetAndCurrentYaw
	public void SetTargetAndCurrentYaw(float yawDeg)
	{
		mTargetYawRotationDeg = yawDeg;

		// Skip lerp for instant reset
		Vector3 eulers = mTransform.eulerAngles;
		eulers.y = yawDeg;
		Quaternion rotation = Quaternion.Euler(eulers.x, eulers.y, eulers.z);
		// Keeps the transform's X and Z euler angles and replaces only the yaw, writing the
		// transform directly instead of through the rigidbody.
		mTransform.rotation = rotation;
		// The yaw override lerp, if one is set, is reset along with the snap.
		if (mRotateYawAlternativeLerpOverride != null)
			mRotateYawAlternativeLerpOverride.Reset();
	}

	// Function: IsYawAngleDegFullyLeftOrRight2d
	public bool IsYawAngleDegFullyLeftOrRight2D(float angleDeg)
	{
		// Evaluate the angle to directly left and right
		float absoluteDifferenceFromLeft = Mathf.Abs(Mathf.DeltaAngle(270, angleDeg));
		float absoluteDifferenceFromRight = Mathf.Abs(Mathf.DeltaAngle(90, angleDeg));
		bool isFacingLeft = absoluteDifferenceFromLeft < 0.01f;
		bool isFacingRight = absoluteDifferenceFromRight < 0.01f;
		// True within 0.01 degrees of 90 or 270. Because DeltaAngle wraps, -90 also counts as
		// facing left.
		return isFacingLeft ? true : isFacingRight;
	}

	// Function: IsRotating
	public bool IsRotating()
	{
		// Uses the same 0.01 degree tolerance as the 2D facing check.
		return Mathf.Abs(Mathf.DeltaAngle(GetCurrentYawDeg(), GetTargetYawDeg())) >= 0.01f;
	}

	// Function: GetCurrentYaw
	public float GetCurrentYawDeg()
	{
		return mTransform.rotation.eulerAngles.y;
	}

	public float GetYawDeltaTargetCurrentAngle()
	{
		// Signed shortest turn from the transform's yaw to the target, in -180..180.
		return Mathf.DeltaAngle(mTransform.eulerAngles.y, mTargetYawRotationDeg);
	}
	
	public float GetModelRootPitchDeltaTargetCurrentAngle()
	{
		return Mathf.DeltaAngle(mModelRootCurrentPitchDeg, mModelRootTargetPitchDeg);
	}

	public float GetModelRootPitchDeltaTargetCurrentAngleWithRotationDirection(float rotationDirection)
	{
		float cameraForwardWorldSpacePitchDeg = mModelRootTargetPitchDeg;
		float characterForwardWorldSpacePitchDeg = mModelRootCurrentPitchDeg;
		// The current pitch is passed as the first angle and the target as the second, along with
		// the requested rotation direction.
		return MoveMath.DeltaAngleWithRotationDirection(characterForwardWorldSpacePitchDeg, cameraForwardWorldSpacePitchDeg, rotationDirection);
	}
	
	public float GetModelRootCurrentPitchDeg() { return mModelRootCurrentPitchDeg; }
	
	// Function: GetModelRootRotation
	public Quaternion GetModelRootRotation()
	{
		// World-space values, so they include the offset tween and any ground-aligned parent
		// joints.
		return ModelRoot.rotation;
	}

	// Function: GetModelRootPosition
	public Vector3 GetModelRootPosition()
	{
		return ModelRoot.position;
	}
}
