/*
 * Handles the player's vertical behaviour around water on each physics step. Depending on the
 * mode, it either blends the dynamic gravity set between the default set and a fluid set by depth,
 * or adds an external velocity when the player is past the swim-under depth. It also allows water
 * jumps only within a depth tolerance and feeds the audio position tracker. MyStart wires
 * collaborators and subscribes to control-dimension events, which choose the fluid set;
 * MyOnDestroy unsubscribes.
 */
using UnityEngine;
using UnityEngine.Serialization;

[System.Serializable]
public class PlayerMotionWater 
{
	/// <summary>
	/// Default and None share 0, so both skip the mode step; the jump and audio updates still run.
	/// </summary>
	public enum Modes
	{
		Default = 0, 
		None = 0,	
		NoBlending,
		BlendingGravity, 
		LimitToSurface,
	};

	private Modes mMode;
	
    private GameObject mOverallGameObject;
    private VelocityCache mVelocityCache;
    private PlayerGravitySets mGravitySets;
	private WaterStateMonitor mWaterStateMonitor;
	private PlayerJump mJump;
	private PlayerGround mGround;
	private PlayerAudioPlayerPosition mAudioPlayerPosition;
	private ObjectEventDispatcher mObjectEventDispatcher;
	
	/// <summary>
	/// Assigned only through SetFluidGravitySet, which the control-dimensions handler calls;
	/// blending uses it as the water end.
	/// </summary>
	private PlayerGravitySet mFluidGravitySetOverride;
	private float mWaterAirDeltaY;
	
	public DevBool IsScreenPrintingWaterJumpAllowed;
	[Tooltip("Usually used when about to jump from the water surface.")]
	public DevBool IsLoggingMovePlayerToWaterSurfaceY;
	
// BLENDING GRAVITY	
	[Header("--- BLENDING GRAVITY ---")]
	[Header("Blend gravity settings based on delta Y in water")]
	public float BlendPaddlingDeltaMin;
	public float BlendPaddlingDeltaMax = 1;

	[Space(10)]
	public float BlendGravityFromDefaultToWaterMin;
	public float BlendGravityFromDefaultToWaterMax = 1.8f;

// JUMPING
	[Header("--- JUMP FROM WATER ---")]
	[Header("Water depth jump limit - can't jump if further underwater than this...")]
	public float JumpFromWaterDepthTolerance = 2;

	public void MyStart(PlayerLogic logic)
	{
		mOverallGameObject 					= logic.gameObject;
		mVelocityCache 						= logic.VelocityCache;
		mGravitySets						= logic.GravitySets;
		mWaterStateMonitor					= logic.MyWaterStateMonitor;
		mJump 								= logic.Jump;
		mGround 							= logic.Ground;
		mObjectEventDispatcher 				= logic.MyObjectEventDispatcher;
		mObjectEventDispatcher.Subscribe <PlayerSetControlDimensionsEvent> ( OnPlayerSetControlDimensionsEvent ) ;

		mWaterAirDeltaY = 0;
		mMode = Modes.None;
        SetMode (Modes.None);
		mAudioPlayerPosition = new PlayerAudioPlayerPosition(null);
	}
	
	public void MyOnDestroy()
	{
		mObjectEventDispatcher.Unsubscribe <PlayerSetControlDimensionsEvent> ( OnPlayerSetControlDimensionsEvent ) ;
	}
	
    public void SetMode( Modes newMode )
	{
		// Restore gravity
		if (mMode == Modes.BlendingGravity)
		{
			mGravitySets.ResetDynamicGravitySet();
		}
		
		mMode = newMode;
	}
	
	public void SetWaterAirDeltaY( float deltaToWaterSurfacePosition)
	{
		mWaterAirDeltaY = deltaToWaterSurfacePosition;
	}
	
	public void SetFluidGravitySet( PlayerGravitySet playerGravitySet )
	{
		mFluidGravitySetOverride = playerGravitySet;
	}
	
	public void MyFixedUpdate()
	{
		switch ( mMode )
		{
			case Modes.NoBlending:
				// NoBlending still runs the blend routine, but the delta is forced to 0, so
				// gravity sits at the blend mapped from a delta of 0.
				ModeBlendingGravityUpdate(false);
				break;
				
			case Modes.BlendingGravity:
				ModeBlendingGravityUpdate();
				break;

			case Modes.LimitToSurface:
				ModeLimitToUnderwaterSurface();
				break;
		}

		if (mWaterStateMonitor.GetIsSurfacePositionValid())
		{
			float yDelta = mWaterStateMonitor.GetYDistanceUnderwater();
			// Both bounds are strict: with a tolerance of 2, depths of 0.5 or 1.9 allow a jump,
			// while 0 or 2.5 do not.
			bool enableWaterJump = ( yDelta > 0 && yDelta < JumpFromWaterDepthTolerance );
			mJump.SetWaterJumpAllowed( enableWaterJump );
		}
		else
		{
			mJump.SetWaterJumpAllowed( false );
		}
		
		mAudioPlayerPosition.UpdateStateAndSwitches(mGround.IsGrounded, 
                                                    mWaterStateMonitor.GetDepthZone(),
                                                    mOverallGameObject);
	}
	
	private void ModeLimitToUnderwaterSurface()
	{
		if (mWaterStateMonitor.GetIsSurfacePositionValid() && !mGround.IsGroundedDetected)	// Add grounded check
		{
			float distanceUnderwater = mWaterStateMonitor.GetYDistanceUnderwater();
			float surfaceDelta = mWaterStateMonitor.WaterDepthSettings.GetDepthZoneDeltaY(distanceUnderwater, WaterDepth.DepthZone.SwimUnder);
			// A negative delta from the depth settings adds an external velocity of delta divided
			// by the step time, which would cover that gap in one step, and dispatches the limit
			// event.
			if(surfaceDelta < 0.0f)
			{
				// Move up to surface
				mVelocityCache.AddToExternalVelocity (new Vector3 (0, surfaceDelta / Time.deltaTime, 0));
				mObjectEventDispatcher.Dispatch <PlayerMotionWaterLimitToSurface> ( PlayerMotionWaterLimitToSurface.ev );
			}
		}
	}
	
	private void ModeBlendingGravityUpdate(bool isEnabled = true)
	{
		// Without a valid surface position, the depth falls back to the swim-under depth from the
		// settings.
		float distanceUnderwater = mWaterStateMonitor.WaterDepthSettings.DepthUntilAtSwimUnder;
		if (mWaterStateMonitor.GetIsSurfacePositionValid())
		{
			distanceUnderwater = mWaterStateMonitor.GetYDistanceUnderwater();
		}
		
		// The water-to-air delta is added to the offset from the paddling zone. MapClamped maps
		// this sum from the paddling-delta range onto the gravity blend range.
		float blendPaddlingDeltaY = mWaterAirDeltaY + mWaterStateMonitor.WaterDepthSettings.GetDepthZoneDeltaY(distanceUnderwater, WaterDepth.DepthZone.Paddling);
		
		if (!isEnabled)
			blendPaddlingDeltaY = 0;
		
		float blend = MoveMath.MapClamped(blendPaddlingDeltaY, 
											BlendPaddlingDeltaMin, BlendPaddlingDeltaMax,
											BlendGravityFromDefaultToWaterMin, BlendGravityFromDefaultToWaterMax);

		mGravitySets.BlendDynamic(mGravitySets.GravityDefault, mFluidGravitySetOverride, blend);
	}

	public void MovePlayerToWaterSurfaceY(float waterSurfaceYOffset)
	{
		float surfaceY = mWaterStateMonitor.GetWaterSurfaceY ();
		float playerY = mOverallGameObject.transform.position.y;
		// The target is the surface plus the offset. Dividing by fixedDeltaTime gives the velocity
		// for one fixed step; for example, a gap of 0.3 at 0.02 s gives 15 units per second.
		float changeInY = surfaceY - playerY + waterSurfaceYOffset;

		Vector3 newExternalVelocity = new Vector3(0, changeInY / Time.fixedDeltaTime, 0);
		
		mVelocityCache.AddToExternalVelocity (newExternalVelocity);

	}
	
	public float GetOffsetFromWaterSurface()
	{
		float surfaceY = mWaterStateMonitor.GetWaterSurfaceY ();
		float playerY = mOverallGameObject.transform.position.y;
		// Positive when the surface is above the player.
		float changeInY = surfaceY - playerY;
		
		return changeInY;
	}

	private void OnPlayerSetControlDimensionsEvent( PlayerSetControlDimensionsEvent eventParams )
	{
		switch (eventParams.ControlDimensions)
		{
			// Control3D and any other dimension type get the 3D water-surface set; only Control2D
			// picks the 2D set.
			case PlayerSetControlDimensionsEvent.DimensionsType.Control3D:
			default:
        		SetFluidGravitySet( mGravitySets.Gravity3DWaterSurface );
				break;
			
			case PlayerSetControlDimensionsEvent.DimensionsType.Control2D:
        		SetFluidGravitySet( mGravitySets.Gravity2DWaterSurface );
				break;
		}
	}
	
}
