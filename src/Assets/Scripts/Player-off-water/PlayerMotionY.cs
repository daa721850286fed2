/*
 * Applies vertical motion each physics step through the shared velocity cache. In gravity mode it
 * adds gravity minus a velocity-proportional drag and then clamps Y speed; in no-gravity mode it
 * eases Y velocity toward the vertical input scaled by the current max speed. MyStart must run
 * first to hand over the collaborators, and it selects gravity mode.
 */
using UnityEngine;

[System.Serializable]
public class PlayerMotionY 
{
	/// <summary>
	/// Default and WithGravity share the value 1, so Default behaves as WithGravity; None (0)
	/// matches no case, and MyFixedUpdate then does nothing.
	/// </summary>
	public enum Modes
	{
		Default = 1,
		None = 0,
		WithGravity = 1,
		NoGravity = 2,
	}

	[System.NonSerialized] public float GravityOverride;
	[System.NonSerialized] public bool IsGravityOverriden;
	
	private Modes mMode;
	
	private Rigidbody mRigidbody;
	private VelocityCache mVelocityCache;
	private PlayerGravitySets mGravitySets;
	private PlayerGround mPlayerGround;
	private PlayerLogic mPlayerLogic;
	private PlayerSpeedSets mSpeedSets;

	public void SetMode( Modes newMode)
	{
		mMode = newMode;
	}

	public void MyStart(PlayerLogic playerLogic, Rigidbody rb, VelocityCache cache, PlayerGravitySets gravitySetsReference, PlayerGround playerGround, PlayerSpeedSets speedSets)
	{
		mRigidbody = rb;
		mVelocityCache = cache;
		mGravitySets = gravitySetsReference;
		mPlayerGround = playerGround;
		mPlayerLogic = playerLogic;
		mSpeedSets = speedSets;
		
		IsGravityOverriden = false;
		
		mMode = Modes.None;
        SetMode (Modes.WithGravity);
	}

	public void SetGravityOverride(bool onOff, float gravityOverride = 0.0f)
	{
		IsGravityOverriden = onOff;
		GravityOverride = gravityOverride;
	}

    public void MyFixedUpdate(float moveInputY)
    {
        switch (mMode)
        {
		case Modes.WithGravity:
			ModeWithGravityFixedUpdate();
			break;
		
		case Modes.NoGravity:
			ModeNoGravityFixedUpdate(moveInputY);
			break;
        }
    }
    
    private void ModeNoGravityFixedUpdate(float moveInputY)
    {
    	MoveLerp lerpSet = mPlayerLogic.LerpSets.GetCurrentMoveLerpVertical();
    	
    	// Despite its name, this holds the current Y velocity; the lerp set moves it one step
    	// toward the input target.
    	float currentMovementPercent = mVelocityCache.GetVelocityY();
    	float newMovementPercent = moveInputY * mSpeedSets.GetCurrentMaxSpeed();

    	currentMovementPercent = lerpSet.Towards(currentMovementPercent, newMovementPercent, 1);
		
		mVelocityCache.SetVelocityY( currentMovementPercent );
    }

    private void ModeWithGravityFixedUpdate()
    {
		// --- Gravity
		bool isGroundAffectDetected = !mPlayerGround.IsGrounded;		// Vertical player moves into ground and has issues with that
		
		float gravity = GetGravity();
		// Gravity is applied while airborne, and also while grounded when gravity is zero or
		// positive.
		if (isGroundAffectDetected || gravity >= 0)
		{
			bool isNavMeshActive = mPlayerLogic.MyPlayerNavMeshAgent.isActiveAndEnabled;
			// While the nav mesh agent is active, both gravity and drag are skipped for this step.
			if (!isNavMeshActive)
			{
				// Navigation is OK with gravity but don't want drag to slowdown when walking agains a wall
				// Bluntly not allowing drag while navigating - stopgap to prevent thinking I can move
				
	        	float velocityY = mVelocityCache.GetVelocityY();

				float currentDrag = velocityY > 0 ? mGravitySets.GetCurrentDragUpwards() : mGravitySets.GetCurrentDragDownwards();
				
				float dragEffect = velocityY * currentDrag;
				// Example: gravity -20, drag 0.5, velocityY -10, dt 0.02 gives -0.4 - (-0.1) =
				// -0.3, so drag eats into the downward gain as the fall speeds up.
				float gravityVelocityChange = (gravity * Time.deltaTime) - (dragEffect * Time.deltaTime);
				
				mVelocityCache.AddToVelocity( new Vector3(0, gravityVelocityChange, 0), "Gravity");
			}
		}
		
		// The clamp runs on every gravity-mode step, even when gravity was skipped above.
		mVelocityCache.LimitVelocityY( mGravitySets.GetCurrentLimitYDownwards(), mGravitySets.GetCurrentLimitYUpwards() );
    }
	
	public float GetGravity()
	{
		if ( IsGravityOverriden )
		{
			return GravityOverride;
		}
		
		return mGravitySets.GetCurrentGravity();
	}
	
}
