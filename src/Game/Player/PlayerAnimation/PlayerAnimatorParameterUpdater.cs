/*
 * Feeds the player's animator from movement, force-volume, ground and surface state. Awake caches
 * the Animator and PlayerLogic's motion and ground objects, then subscribes to surface and
 * grounded events on PlayerLogic's dispatcher. OnDestroy removes those three subscriptions. Update
 * writes the per-frame parameters: acceleration phase, signed horizontal speed, vertical speed,
 * force-volume direction and behaviour flags, and a blended signed slope angle. The event handlers
 * set the surface-type and grounded parameters only when their events fire.
 */
using System;
using UnityEngine;

/// <summary>
/// Some animation parameters are set here. 
/// See Animations/PlayerAnimationHash.cs for all parameters.
/// </summary>
public class PlayerAnimatorParameterUpdater : MonoBehaviour
{
	#region Public members

	public PlayerLogic PlayerLogic;

	/// <summary>
	/// Pairs a force behaviour with the animator bool that is true while the force tracker reports
	/// that behaviour.
	/// </summary>
	[Serializable]
	public struct ForceVolumeAnimParameters
	{
		public AddForceBehaviour AddForceBehaviour;
		public AnimatorStringHash Parameter;
	}

	public ForceVolumeAnimParameters[] ForceVolumeParameters;

	#endregion

	#region Serializable members

	/// <summary>
	/// Multiplied by frame delta time and passed to BlendFloat as the step limit for the target XZ
	/// speed parameter.
	/// </summary>
	public float TargetXZSpeedMaxDelta = 15.0f;

	/// <summary>
	/// Scaled the same way to limit each step of the slope-angle blend.
	/// </summary>
	public float SlopeAngleBlendMaxDelta = 15.0f;

	#endregion

	#region Private members
	
	private Animator mAnimator;

	private PlayerMotion mPlayerMotion;

	private PlayerGround mPlayerGround;
	
	#endregion

	#region Unity methods

	private void Awake()
	{
		mAnimator = this.GetComponentWithAssert<Animator>();

		// PlayerLogic must be assigned before Awake; its Motion and Ground are cached here and
		// read every frame.
		mPlayerMotion = PlayerLogic.Motion;
		mPlayerGround = PlayerLogic.Ground;

		// Subscribe to update animator based on these events.
		PlayerLogic.MyObjectEventDispatcher.Subscribe<ObjectSurfaceChangedEvent>(OnObjectSurfaceChangedEvent);
		PlayerLogic.MyObjectEventDispatcher.Subscribe<EnterGroundedEvent>(OnEnterGroundedEvent);
		PlayerLogic.MyObjectEventDispatcher.Subscribe<ExitGroundedEvent>(OnExitGroundedEvent);
	}
	

	private void OnDestroy()
	{
		PlayerLogic.MyObjectEventDispatcher.Unsubscribe<ObjectSurfaceChangedEvent>(OnObjectSurfaceChangedEvent);
		PlayerLogic.MyObjectEventDispatcher.Unsubscribe<EnterGroundedEvent>(OnEnterGroundedEvent);
		PlayerLogic.MyObjectEventDispatcher.Unsubscribe<ExitGroundedEvent>(OnExitGroundedEvent);
	}

	#endregion

	#region Private methods

	void Update()
	{
		var movementLerpType = mPlayerMotion.GetCurrentLerpType();

		// DecelToMaxSpeed counts as accelerating, and only Decel sets the decelerating flag; every
		// other lerp type leaves both false.
		bool isAccelerating = movementLerpType == PlayerLerpSet.LerpTypes.Accel
		                      || movementLerpType == PlayerLerpSet.LerpTypes.DecelToMaxSpeed;
		PlayerAnimationHash.ParameterIsAccelerating.SetBool(mAnimator, isAccelerating);


		bool isDecelerating = movementLerpType == PlayerLerpSet.LerpTypes.Decel;
		PlayerAnimationHash.ParameterIsDecelerating.SetBool(mAnimator, isDecelerating);

		var currentVelocity = mPlayerMotion.GetCurrentFlattenedVelocityXZIncludingForceVolumes();
		var targetVelocity = mPlayerMotion.GetTargetFlattenedVelocityXZIncludingForceVolumes();

		// Flip the magnitude if the current velocity is opposite the target velocity
		float currentMag = currentVelocity.magnitude;
		// Current speed is signed by direction: current (2,0,0) against target (-3,0,0) gives a
		// dot of -6, so the parameter receives -2.
		if (Vector3.Dot(currentVelocity, targetVelocity) < 0)
		{
			currentMag *= -1.0f;
		}

		PlayerAnimationHash.ParameterCurrentYSpeed.SetFloat(mAnimator, PlayerLogic.VelocityCache.GetVelocityY());
		PlayerAnimationHash.ParameterCurrentXZSpeed.SetFloat(mAnimator, currentMag);
		// Target speed is blended toward its value rather than set, so sudden input changes ramp
		// in over several frames.
		PlayerAnimationHash.ParameterTargetXZSpeed.BlendFloat(mAnimator, targetVelocity.magnitude, TargetXZSpeedMaxDelta * Time.deltaTime);
		PlayerAnimationHash.ParameterTargetCurrentXZSpeedDifference.SetFloat(mAnimator, mPlayerMotion.GetSignedTargetCurrentXZSpeedDifference());


		// Use a force volume animation if getting push by - or resisted against - a force volume
		var totalForce = PlayerLogic.MyForceVolumeTracker.GetTotalForce();

		// 1 if the force volume pushes along the player's facing, -1 if against it.
		var forceDirection = Vector3.Dot(PlayerLogic.transform.forward, totalForce) >= 0 ? 1.0f : -1.0f;

		// A zero total force gives a dot of 0 and therefore counts as +1.
		PlayerAnimationHash.ParameterForceVolumeForceDirection.SetFloat(mAnimator, forceDirection);

        AddForceBehaviour addForceBehaviour = PlayerLogic.MyForceVolumeTracker.GetForceBehaviour();
        // Every listed parameter is rewritten each frame and is true only for entries matching the
        // tracker's current behaviour; entries sharing one behaviour turn true together.
        for (int i = 0; i < ForceVolumeParameters.Length; i++)
        {
            var forceVolumeData = ForceVolumeParameters[i];
            bool behaviourActioning = forceVolumeData.AddForceBehaviour == addForceBehaviour;
            mAnimator.SetBool((StringHash)forceVolumeData.Parameter, behaviourActioning);
        }

        var groundedSlopeAngle = mPlayerGround.GetGroundedSlopeAngleDeg();
		// The slope angle is negated when the player's forward has a non-negative dot with the
		// ground normal, so 20 becomes -20; the sign separates facing along the normal's lean from
		// facing against it.
		if (Vector3.Dot(PlayerLogic.transform.forward, mPlayerGround.GetGroundedNormal()) >= 0)
		{
			groundedSlopeAngle *= -1.0f;
		}
		PlayerAnimationHash.ParameterSlopeAngleBlend.BlendFloat(mAnimator, groundedSlopeAngle, SlopeAngleBlendMaxDelta * Time.deltaTime);
	}
	
	#region Event callbacks

	private void OnObjectSurfaceChangedEvent(ObjectSurfaceChangedEvent eventParams)
	{
		bool surfaceIsSlippery = false;
		bool surfaceIsSticky = false;

		// With no surface settings, both flags fall back to false and slipperiness to 0.
		if (eventParams.SurfaceMovementSettings)
		{
			surfaceIsSlippery = eventParams.SurfaceMovementSettings.SurfaceType == SurfaceType.Slippery;
			surfaceIsSticky = eventParams.SurfaceMovementSettings.SurfaceType == SurfaceType.Sticky;
		}

		PlayerAnimationHash.ParameterSurfaceIsSlippery.SetBool(mAnimator, surfaceIsSlippery);
		PlayerAnimationHash.ParameterSurfaceIsSticky.SetBool(mAnimator, surfaceIsSticky);
		// Slipperiness is a 0-or-1 float copy of the slippery flag.
		PlayerAnimationHash.ParameterSurfaceSlipperiness.SetFloat(mAnimator, surfaceIsSlippery ? 1.0f : 0.0f);
	}

	void OnEnterGroundedEvent(EnterGroundedEvent eventParams)
	{
		PlayerAnimationHash.ParameterIsGrounded.SetBool(mAnimator, true);
	}

	void OnExitGroundedEvent(ExitGroundedEvent eventParams)
	{
		PlayerAnimationHash.ParameterIsGrounded.SetBool(mAnimator, false);
	}
	#endregion

	#endregion
}
