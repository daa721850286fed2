/*
 * A throwable with two phases: while thrown it follows the base projectile arc, and once a
 * collision finds ground under its downward rays it turns on gravity and walks horizontally at
 * WalkSpeed, following the slope through mRigidbodyMover. Wall rays cast along the current travel
 * direction reverse the walk or bounce the thrown arc, at most once per UpdateMovement tick,
 * optionally pausing in WaitWallHit before moving on. Becoming grounded resets the mover, may play
 * the hit effect and dispatches OnGroundedEvent. InitProjectile and DoReset clear the phase state,
 * so each throw starts in the thrown phase.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WalkingThrowableProjectile : ThrowableProjectile
{
	/// <summary>
	/// Dispatched through the object event dispatcher each time the projectile goes from airborne
	/// to grounded.
	/// </summary>
	public class OnGroundedEvent : EventParams {}

	[HeaderAttribute("Movement Parameters")]
	[Tooltip("The base grounded walk speed of the projectile")]
	public float WalkSpeed = 5f;	
	
	[Header("Wall/Ground collision checks")]
	public DevBool DebugRaycasts = false;
	public DevBool DebugVelocity = false;
	
	public bool PlayHitFXOnGrounded = false;
	public bool PlayHitFXOnBounceOff = false;
	
	public float BounceOffWallDrag = 0.9f;
	/// <summary>
	/// Used only while walking; zero reverses straight away with no pause.
	/// </summary>
	[Tooltip("Optional wait time before continuing in the opposite direction after hitting a will")]
	public float WaitTimeOnWallHit = 0.0f;
	
	/// <summary>
	/// Offsets in these arrays are added to the world position untransformed, unlike
	/// GroundNormalCheck.
	/// </summary>
	[Tooltip("Wall check parameters while grounded")]
	public RayData[] GroundedWallChecks = null;
	
	[Tooltip("Wall check parameters while thrown")]
	public RayData[] ThrownWallChecks = null;
	
	[Tooltip("Grounded check parameters")]
	public RayData[] GroundChecks = null;
	
	/// <summary>
	/// Its offset is rotated by the transform and mirrored in x when walking left.
	/// </summary>
	[Tooltip("Ground direction check parameters")]
	public RayData GroundNormalCheck;
	
	public LayerMask WallLayerMask;
	public LayerMask GroundLayerMask;

	public System.Action<RaycastHit> OnWallBounce = null;
	public System.Action OnInitProjectile = null;
	public System.Action OnGrounded = null;
	
	//--------------------------------------------------------------------------

	// Grounded, Jumping, Wall
	public bool Grounded { get; private set; } = false;	
	public bool WallDetected { get; private set; } = false;
	public bool Walking { get; private set; } = false;	
	public Level2DDirection MovementDirection { get; private set; }
	
	//--------------------------------------------------------------------------
	
	private OnGroundedEvent mOnGroundedEvent = new OnGroundedEvent();
	/// <summary>
	/// Local-space walk vector with WalkSpeed in x, signed by direction, e.g. (-5, 0, 0) walking
	/// left at speed 5.
	/// </summary>
	private Vector3 mWalkDir = Vector3.zero;
	private RaycastHit mWallHit = new RaycastHit();
	private Vector3 mGroundNormal = Vector3.up;
	private Vector3 mGroundDirection = Vector3.zero;
	/// <summary>
	/// Cleared at the start of every UpdateMovement, allowing one bounce per tick.
	/// </summary>
	private bool mBounced = false;
	/// <summary>
	/// True during WaitWallHit; blocks movement updates and new bounces.
	/// </summary>
	private bool mWallHitWaiting = false;
	
	//--------------------------------------------------------------------------

	private static readonly float sGroundDotProductThreshold = 0.75f;
	/// <summary>
	/// A grounded per-frame step longer than 10 (squared 100) is replaced by the plain walk step.
	/// </summary>
	private const float mMaxSqrVelocityThreshold = 100f;
	private const float mSlopeGravity = 0.5f;
	
	//--------------------------------------------------------------------------
	
	[System.Serializable]
	public class RayData
	{
		public Vector3 Offset;
		public float Length;
	}

	//--------------------------------------------------------------------------

	protected override void OnDisable()
	{
		// The base handles its own pause check; this one only guards stopping coroutines such as
		// WaitWallHit.
		base.OnDisable();
		
		if (Singleton<PauseController>.instance.IsPaused)
			return;

		StopAllCoroutines();		
	}
	
	//--------------------------------------------------------------------------
	
	public override void InitProjectile(Vector3 initPos, ProjectileParams pparams)
	{
		base.InitProjectile(initPos, pparams);
		Walking = false;
		Grounded = false;
		// Zero x counts as right; e.g. InitialDirection (-0.2, 1, 0) gives Left and, at WalkSpeed
		// 5, mWalkDir (-5, 0, 0).
		MovementDirection = (Params.InitialDirection.x >= 0f) ? Level2DDirection.Right : Level2DDirection.Left;
		mWalkDir = WalkSpeed * (Vector3.right * MovementDirection.AsScalar());
		mGroundNormal = Vector3.up;
		mGroundDirection = Vector3.zero;
		mBounced = false;
		
		if(OnInitProjectile != null)
		{
			OnInitProjectile();
		}
	}

	//--------------------------------------------------------------------------
	
	protected override void OnCollisionEnter(Collision collision)
	{
		if (!gameObject.activeInHierarchy || !enabled)
			return;
		
		// Check for grounded and wall detections
		CheckGround();
		CheckWall();

		// If the projectile hasn't already begun walking, and its grounded, then start walking
		if (!Walking && Grounded)
		{			
			// Only the landing that starts walking can explode; later collisions skip this block.
			if(mExplodeTonicActive && IsValidCollision(collision.collider))
				TonicExplosion();

			mRigidbody.useGravity = true;
			Walking = true;
		}
	}
	
	//--------------------------------------------------------------------------

	private void OnCollisionExit(Collision collision)
	{
		if (!gameObject.activeInHierarchy || !enabled)
			return;

		CheckGround();
		
		// Walking off an edge sets the velocity to GetWalkVelocity's per-frame step.
		if (Walking && !Grounded)
		{
			mRigidbody.velocity = GetWalkVelocity();
		}
	}

	//--------------------------------------------------------------------------
	
	private void GetGroundDirection()
	{
		if (!Grounded)
		{
			mGroundDirection = mWalkDir;
			return;
		}
		
		RaycastHit hitInfo;
		Vector3 normalOffset = transform.TransformDirection(GroundNormalCheck.Offset);
		if (mWalkDir.x < 0f)
		{
			normalOffset.Set(-normalOffset.x, normalOffset.y, normalOffset.z);
		}

		// Normal
		if (Physics.Raycast(transform.position + normalOffset, -mGroundNormal, out hitInfo, GroundNormalCheck.Length, GroundLayerMask, QueryTriggerInteraction.Ignore))
		{
			mGroundNormal = hitInfo.normal;
			// With forward along +z on flat ground, up × forward is (1, 0, 0); UpdateMovement
			// scales it by mWalkDir.x for speed and sign.
			mGroundDirection = Vector3.Cross(mGroundNormal, transform.forward);
		}
		else
		{
			mGroundDirection = mWalkDir;
		}
	}
	
	//---------------------------------------------------------------------

	private void CheckGround(bool canBecomeGrounded = true)
	{
		bool wasGrounded = Grounded;
		RaycastHit hitInfo = new RaycastHit();
		int count = GroundChecks.Length;
		Grounded = false;
		for (int i = 0; i < count; ++i)
		{
			// Each hitting ray overwrites Grounded, so the last ray in GroundChecks that hits
			// decides the result.
			if (Physics.Raycast(transform.position + GroundChecks[i].Offset, -Vector3.up, out hitInfo, GroundChecks[i].Length, GroundLayerMask, QueryTriggerInteraction.Ignore))
			{
				Grounded = Vector3.Dot(hitInfo.normal, Vector3.up) > sGroundDotProductThreshold;
			}
		}

		if (!wasGrounded && Grounded)
		{
			// Movement updates pass false, so they can lose ground but only collisions can gain
			// it.
			if (!canBecomeGrounded)
			{
				Grounded = false;
				return;
			}
			else
			{
				mRigidbodyMover.DoReset();

				if (PlayHitFXOnGrounded)
				{
					PlayHitFX(hitInfo.point);
				}
				
				mObjectEventDispatcher.Dispatch(mOnGroundedEvent);
			}
		}
		
		if (!Grounded)
		{
			mGroundDirection = mWalkDir;		
		}
	}

	//---------------------------------------------------------------------
	
	public void CheckWall()
	{
		// Uses Grounded from the previous CheckGround; the thrown direction is the arc's velocity
		// at the elapsed lifetime.
		Vector3 direction = Grounded ? mWalkDir.normalized : ProjectileUtils.GetVelocity(Params, mElapsedLifeTime).normalized;
		Vector3 position = transform.position;
		WallDetected = false;
		
		RayData[] DirectionChecks = Grounded ? GroundedWallChecks : ThrownWallChecks;
		
		for (int i = 0; i < DirectionChecks.Length; ++i)
		{
			// The first hit breaks the loop and leaves its data in mWallHit for BounceOffWall.
			if (Physics.Raycast(transform.position + DirectionChecks[i].Offset, direction, out mWallHit, DirectionChecks[i].Length, WallLayerMask, QueryTriggerInteraction.Ignore))
			{
				WallDetected = true;
			}

			if (WallDetected)
				break;
		}

		// Cause a wall bounce if its detected, and we haven't already bounced.
		// NB: Prevents the case where multiple bounce checks are occuring multiples bounces for a single contact
		if (WallDetected && !mBounced && !mWallHitWaiting)
		{
			BounceOffWall();
			mBounced = true;
			// Direction flips right away even when WaitWallHit delays the movement.
			mWalkDir = -mWalkDir;
			MovementDirection = MovementDirection.Inverse();
			WallDetected = false;
		}		
	}
	
	//---------------------------------------------------------------------

	public override void UpdateMovement()
	{
		mBounced = false;
		
		if (mWallHitWaiting)
			return;
		
		if (!Walking)
		{
			base.UpdateMovement();	// Update the base movement velocity only during the thrown path of the projectile
			return;
		}
		
		CheckGround(false);
		Vector3 finalWalkVelocity;

		//Player collision slope sticking. Get down
		if (Grounded)
		{
			GetGroundDirection();
			// Example: flat ground, mWalkDir.x -5 and deltaTime 0.02 give ((-5, 0, 0) + (0, -0.5,
			// 0)) * 0.02 = (-0.1, -0.01, 0).
			finalWalkVelocity = (mGroundDirection * mWalkDir.x);
			finalWalkVelocity += (Vector3.down * mSlopeGravity);
			finalWalkVelocity.Multiply(Time.deltaTime);

			if (finalWalkVelocity.sqrMagnitude > mMaxSqrVelocityThreshold)
			{
				finalWalkVelocity = GetWalkVelocity();
			}
		}
		else
		{
			// Just add walk velocity if not grounded
			finalWalkVelocity = GetWalkVelocity();
		}

		// Adds to the mover's velocity rather than replacing it.
		mRigidbodyMover.AddToVelocity(finalWalkVelocity);
	}

	//---------------------------------------------------------------------
	public Vector3 GetWalkVelocity()
	{
		// mWalkDir is treated as local, so the walk follows the rigidbody's rotation.
		Vector3 walk = mRigidbody.transform.TransformDirection(mWalkDir);
		walk.Multiply(Time.deltaTime);
		return walk;
	}
	
	//---------------------------------------------------------------------

	private void BounceOffWall()
	{
		if (PlayHitFXOnBounceOff)
		{
			PlayHitFX(mWallHit.point);
		}

		if(OnWallBounce != null)
		{
			OnWallBounce(mWallHit);
		}
		
		if (!Walking)
		{
			// BounceOff rewrites Params by ref and returns a new start point, restarting the arc
			// from the wall.
			mInitialPos = ProjectileUtils.BounceOff(ref Params, mElapsedLifeTime, mWallHit.point, mWallHit.normal, BounceOffWallDrag);
		}
		else
		{
			// Wait for a brief amount before continuing in the opposite direction
			if (WaitTimeOnWallHit > 0f)
			{
				StartCoroutine(WaitWallHit());
			}
		}
	}
	
	//---------------------------------------------------------------------

	private IEnumerator WaitWallHit()
	{
		mWallHitWaiting = true;
		mRigidbody.velocity = Vector3.zero;
		yield return Yielders.Seconds(WaitTimeOnWallHit);
		// mWallHitWaiting is still true here, so this only refreshes WallDetected and cannot
		// bounce again.
		CheckWall();
		mWallHitWaiting = false;
	}
	
	//---------------------------------------------------------------------

	public bool CanTurn()
	{
		return !mWallHitWaiting;
	}

	//---------------------------------------------------------------------
	
	public override void DoReset()
	{
		base.DoReset();
		Grounded = false;
		WallDetected = false;
		Walking = false;
		mWallHitWaiting = false;
		mBounced = false;
		
		mRigidbody.velocity = Vector3.zero;
		mGroundNormal = Vector3.up;
		mGroundDirection = Vector3.zero;
	}
}
