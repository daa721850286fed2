/*
 * Decides each physics step whether the player capsule is standing on ground, and exposes the
 * contact, slope, edge and surface data that results. MyStart caches collaborators from
 * PlayerLogic, sizes the casts from the capsule radius and runs a first ground check. After that,
 * MyFixedUpdate recomputes those sizes and runs either the default path or one plain sphere cast.
 * The default path does edge detection and then a sorted downward sphere cast filtered by slope,
 * tag and upward speed. It then refines the ground normal with a raycast or, when airborne, casts
 * far down to describe the surface below. UpdatePlatform hands the contact hit to the platform
 * helper, TickFixedUpdateEnd pulls the capsule toward the contact height, MyUpdate accumulates
 * grounded time, and a teleport event clears contact state.
 */
using System;
using UnityEngine;
[Serializable]
public class PlayerGround
{
	public enum EdgeDetectionMode
	{
		None = 0,
		EdgeDetection = 1,
		EdgeClamping = 2
	}

	public enum OverrideModes
	{
		None = 0,
		SimpleSphereCast = 1
	}

	/// <summary>
	/// One buffer shared by the trigger raycast and the ground sphere cast, each of which
	/// overwrites it; hits beyond ten are dropped by the NonAlloc calls.
	/// </summary>
	[NonSerialized]
	private RaycastHit[] mSphereCastResults = new RaycastHit[10];

	[NonSerialized]
	private PlayerGroundPlatform mPlatform = new PlayerGroundPlatform();

	[NonSerialized]
	private RayHitDistanceComparer mRaycastDistanceComparer = new RayHitDistanceComparer();

	/// <summary>
	/// Passed to the platform helper in MyStart to scale the velocity carried off a moving
	/// platform.
	/// </summary>
	public float PlatformExitVelocityScalar = 0.5f;

	public LayerMask CastLayerMask;

	public ObjectSurfaceSettings DefaultObjectSurfaceSettings;

	public ObjectSurfaceSettings WaterObjectSurfaceSettings;

	public ObjectSurfaceSettings StickyObjectSurfaceSettings;

	/// <summary>
	/// Converted to radians only by SetMaxAngleToConsiderAsGroundDefault, so an edit takes effect
	/// only when that method runs again.
	/// </summary>
	[Header("Spherecast Settings"), Tooltip("Note that this is copied at startup and so changing at runtime will have no effect!")]
	public float MaxAngleToConsiderAsGroundDefault = 63f;

	/// <summary>
	/// Gives mMaxDistanceForGroundHit = 2r - 0.9r = 1.1r for capsule radius r; with r = 0.5 that is
	/// 1.0 - 0.45 = 0.55.
	/// </summary>
	public float MaxDistanceOffsetRadiusMultiplier = 0.9f;

	public float SphereCastRadiusMultiplier = 0.99f;

	/// <summary>
	/// Added to the origin offset to get the ground cast length; with r = 0.5 the cast runs 1.25 +
	/// 1.0 = 2.25.
	/// </summary>
	public float SphereCastDistance = 1.25f;

	/// <summary>
	/// Replaces SphereCastDistance in DefaultFixedUpdate only while
	/// IsMaxDistanceToCheckGroundOverridden is set.
	/// </summary>
	public float MaxDistanceToCheckGround = 0.2f;

	/// <summary>
	/// Hits farther than this from the ray origin are not accepted as ground; recomputed from the
	/// radius every step.
	/// </summary>
	private float mMaxDistanceForGroundHit = 0.55f;

	[Header("Non-Grounded Spherecast")]
	public float NotGroundedSpherecastDistance = 20f;

	[Header("Raycast (Central) Settings")]
	public float RaycastDistanceEdgeClamping = 3f;

	public float RaycastDistanceEdgeDetection = 10f;

	public float RaycastMinHitDistanceForFall = 0.5f;

	/// <summary>
	/// Forward offset of the front edge probe, and also the length of the forward wall check that
	/// can cancel a front edge.
	/// </summary>
	public float RayEdgeOffset = 1.25f;

	/// <summary>
	/// An edge counts as high when the capsule position is more than this above the edge probe's
	/// hit point.
	/// </summary>
	public float HighEdgeDetectionStartHeight = 6.5f;

	[Header("Raycast (correct normal value) Settings")]
	[Tooltip("Initially we may want to change this value in the editor whilst we test the efficiency/usefulness of it")]
	public DevBool IsCorrectGroundNormalCheckEnabled = true;

	[Tooltip("This distance needs to be enough to reach the ground even if the player is on a very steep slope")]
	public float GroundNormalRaycastMaxDistance = 2f;

	[Header("Gravity Replacement When Grounded/Idle")]
	public float MinTimeGravityReplacement = 0.2f;

	public float MaxYMovementToBeConsideredIdle = 0.01f;

	public float MaxIllegalYVelocityWhenIdle = 8f;

	public float MinIllegalYVelocityWhenIdle;

	public float MinGroundSurfaceAngleToPreventYVelocityReset = 0.2f;

	[Header("Jump Settings")]
	public float BlockGroundCheckTimeWhenJumped = 0.1f;

	[Header("Dev Only Settings")]
	public DevBool DrawDebugCheckForGround = false;

	public DevBool IsCorrectGroundNormalDrawingEnabled;

	public DevBool DrawDebugTriggerDetectionDistance;

	/// <summary>
	/// Length of the downward raycast that looks for surface triggers from the sphere ray origin.
	/// </summary>
	private static readonly float sDistanceForGroundSurfaceTrigger = 1.35f;

	/// <summary>
	/// A new landing is rejected while the cached upward velocity exceeds this value.
	/// </summary>
	private const float sMaxYVelocityBeforeIgnoreGroundCheck = 0.1f;

	/// <summary>
	/// Ground normal and slope angle; reset to up and zero before each check, so a failed check
	/// leaves flat values.
	/// </summary>
	private Vector3 mGroundSurfaceNormal;

	private float mGroundSurfaceAngleRad;

	/// <summary>
	/// Angle in degrees and normal of the surface hit by the airborne cast; flat when nothing is
	/// hit.
	/// </summary>
	private float mNotGroundedSurfaceBelowAngleDeg;

	private Vector3 mNotGroundedSurfaceBelowNormal;

	[NonSerialized]
	private RaycastHitResults mRaycastHitResultsMain;

	[NonSerialized]
	private RaycastHitResults mRaycastHitResultsNotGrounded;

	[NonSerialized]
	private const int mSphereCastResultsSize = 10;

	[NonSerialized]
	private Ray mSphereRay;

	[NonSerialized]
	private float mSphereCastRadius;

	/// <summary>
	/// Zeroed when contact is lost; mLastContactGroundPosition keeps the last accepted hit point.
	/// </summary>
	[NonSerialized]
	private Vector3 mContactGroundPosition;

	[NonSerialized]
	private Vector3 mLastContactGroundPosition;

	[NonSerialized]
	private GameObject mContactGroundObject;

	/// <summary>
	/// Holds the previous mContactGroundObject at each accepted hit, so it can equal the current
	/// object on consecutive steps.
	/// </summary>
	[NonSerialized]
	private GameObject mLastContactGroundObject;

	[NonSerialized]
	private PlayerLogic mPlayerLogic;

	[NonSerialized]
	private CapsuleCollider mCapsule;

	[NonSerialized]
	private VelocityCache mVelocityCache;

	[NonSerialized]
	private PlayerGravitySets mGravitySets;

	[NonSerialized]
	private float mMaxAngleToConsiderAsGroundRad;

	[NonSerialized]
	private OverrideModes mOverrideMode;

	[NonSerialized]
	private EdgeDetectionMode mEdgeDetectionMode;

	/// <summary>
	/// Twice the capsule radius once MyStart has run.
	/// </summary>
	[NonSerialized]
	private float mSphereCastOriginOffset = 1f;

	[NonSerialized]
	private const float mEdgeDetectionUpdateRate = 0.5f;

	/// <summary>
	/// Reloaded with 0.5 in EdgeDetection mode, so probes run at most twice per second of counted
	/// time.
	/// </summary>
	[NonSerialized]
	private float mEdgeDetectionUpdateCounter;

	[NonSerialized]
	private float mBlockGroundCheckTimer;

	[NonSerialized]
	private float mGroundedDuration;

	/// <summary>
	/// Time.time of the last MyUpdate in which the player was grounded.
	/// </summary>
	[NonSerialized]
	private float mLastGroundedTime;

	/// <summary>
	/// When set, hits steeper than the ground angle limit are still accepted.
	/// </summary>
	[NonSerialized]
	private bool mIgnoreSlopes;

	/// <summary>
	/// Refreshed only by CheckForGround, so the SimpleSphereCast path leaves its last value.
	/// </summary>
	[NonSerialized]
	private ObjectSurface mObjectSurfaceTrigger;

	/// <summary>
	/// Chooses MaxDistanceToCheckGround over SphereCastDistance in DefaultFixedUpdate.
	/// </summary>
	private bool IsMaxDistanceToCheckGroundOverridden;

	/// <summary>
	/// Written by EdgeDetectionFixedUpdate; it keeps its last value on steps where that method
	/// returns early.
	/// </summary>
	public bool IsOnAnEdge
	{
		get;
		private set;
	}

	public bool IsOnAHighEdge
	{
		get;
		private set;
	}

	/// <summary>
	/// Distance from the probe origin to the ground below, the full ray length on a miss, or zero
	/// when a wall cancels a front edge.
	/// </summary>
	public float EdgeHeight
	{
		get;
		private set;
	}

	/// <summary>
	/// Horizontal vector from the edge probe hit point to the contact point, not normalized; in
	/// clamping mode it is applied as a displacement.
	/// </summary>
	public Vector3 EdgeDirection
	{
		get;
		private set;
	}

	public bool AlwaysUseDefaultSurfaceSettings
	{
		get;
		set;
	}

	/// <summary>
	/// IsGrounded requires this, so clearing it keeps contact detected (IsGroundedDetected) while
	/// nothing treats the player as grounded.
	/// </summary>
	public bool StickToGround
	{
		get;
		set;
	}

	public bool IsGrounded
	{
		get
		{
			if (mContactGroundObject != null)
			{
				return StickToGround;
			}
			return false;
		}
	}

	public bool IsGroundedDetected
	{
		get
		{
			return mContactGroundObject != null;
		}
	}

	/// <summary>
	/// Uses the airborne cast result, so it reports true only while not grounded.
	/// </summary>
	public bool IsAbovePlatform
	{
		get
		{
			if (!IsGrounded)
			{
				return mPlatform.DidRaycastHitPlayerGroundPlatform(mRaycastHitResultsNotGrounded);
			}
			return false;
		}
	}

	public float GroundedDuration
	{
		get
		{
			return mGroundedDuration;
		}
	}

	public SurfaceType ExpectedSurfaceType
	{
		get
		{
			if (!(mObjectSurfaceTrigger != null))
			{
				return SurfaceType.Default;
			}
			return mObjectSurfaceTrigger.Settings.Movement.SurfaceType;
		}
	}

	/// <summary>
	/// Clears contact so the next hit is treated as a fresh landing and meets the upward-speed
	/// test; the platform adds its exit velocity to the player.
	/// </summary>
	public void SetPlayerJumped()
	{
		mBlockGroundCheckTimer = BlockGroundCheckTimeWhenJumped;
		mContactGroundObject = null;
		mPlatform.OnPlayerJumped();
	}

	public bool IgnoreSlopes
	{
		set
		{
			mIgnoreSlopes = value;
		}
	}

	/// <summary>
	/// The airborne distance was already reduced by the capsule radius; Max clamps a negative
	/// result to zero, and a miss gives infinity.
	/// </summary>
	public float HeightAboveGround
	{
		get
		{
			if (IsGrounded)
			{
				return 0f;
			}
			return Mathf.Max(0f, mRaycastHitResultsNotGrounded.isRaycastHit ? mRaycastHitResultsNotGrounded.distance : float.PositiveInfinity);
		}
	}

	public Vector3 GroundPosition
	{
		get
		{
			if (!IsGrounded)
			{
				return mRaycastHitResultsNotGrounded.point;
			}
			return mContactGroundPosition;
		}
	}

	public Vector3 LastContactGroundPosition
	{
		get
		{
			return mLastContactGroundPosition;
		}
	}

	public float LastGroundedTime
	{
		get
		{
			return mLastGroundedTime;
		}
	}

	public GameObject GroundObject
	{
		get
		{
			if (!IsGrounded)
			{
				return mRaycastHitResultsNotGrounded.gameObject;
			}
			return mContactGroundObject;
		}
	}

	public ObjectSurface ObjectSurfaceTrigger
	{
		get
		{
			return mObjectSurfaceTrigger;
		}
	}

	public GameObject LastContactGroundObject
	{
		get
		{
			return mLastContactGroundObject;
		}
	}

	public RaycastHitResults GetNotGroundedHitResults()
	{
		return mRaycastHitResultsNotGrounded;
	}

	/// <summary>
	/// The checks go in priority order: sticky area, surface trigger, null when airborne, forced
	/// default, water at puddle depth or deeper, the ground hit's own surface, then default. Sticky
	/// and trigger settings apply even in the air.
	/// </summary>
	public ObjectSurfaceSettings GetGroundSurfaceSettings()
	{
		if (mPlayerLogic.MyStickyAreaTracker.IsInSticky)
		{
			return StickyObjectSurfaceSettings;
		}
		if (mObjectSurfaceTrigger != null)
		{
			return mObjectSurfaceTrigger.Settings;
		}
		if (!IsGrounded)
		{
			return null;
		}
		if (AlwaysUseDefaultSurfaceSettings)
		{
			return DefaultObjectSurfaceSettings;
		}
		if (mPlayerLogic.MyWaterStateMonitor.IsMeasureSameOrDeeperThan(WaterDepth.DepthZone.Puddle))
		{
			return WaterObjectSurfaceSettings;
		}
		if (mRaycastHitResultsMain != null && mRaycastHitResultsMain.isRaycastHit && mRaycastHitResultsMain.objectSurface)
		{
			return mRaycastHitResultsMain.objectSurface.Settings;
		}
		return DefaultObjectSurfaceSettings;
	}

	public RaycastHitResults GetRaycastHitResults()
	{
		return mRaycastHitResultsMain;
	}

	/// <summary>
	/// 57.29578 degrees per radian.
	/// </summary>
	public float GetGroundedSlopeAngleDeg()
	{
		return mGroundSurfaceAngleRad * 57.29578f;
	}

	public Vector3 GetGroundedNormal()
	{
		return mGroundSurfaceNormal;
	}

	public float GetSurfaceBelowSlopeAngleDeg()
	{
		if (IsGrounded)
		{
			return GetGroundedSlopeAngleDeg();
		}
		return mNotGroundedSurfaceBelowAngleDeg;
	}

	public Vector3 GetSurfaceBelowSlopeNormal()
	{
		if (IsGrounded)
		{
			return GetGroundedNormal();
		}
		return mNotGroundedSurfaceBelowNormal;
	}

	public void SetOverrideMode(OverrideModes overrideMode)
	{
		mOverrideMode = overrideMode;
	}

	public OverrideModes GetOverrideMode()
	{
		return mOverrideMode;
	}

	/// <summary>
	/// The distance is written even when wantToOverride is false.
	/// </summary>
	public void SetOverrideGroundCheckDistance(bool wantToOverride, float distance = 0f)
	{
		MaxDistanceToCheckGround = distance;
		IsMaxDistanceToCheckGroundOverridden = wantToOverride;
	}

	/// <summary>
	/// Must run before the update methods, since it creates both result objects and caches the
	/// capsule. With r = 0.5 it sets cast radius 0.495, origin offset 1.0, hit limit 0.55 and a
	/// first cast of 2.25. The teleport subscription is released in MyOnDestroy.
	/// </summary>
	public void MyStart(PlayerLogic logic, TickLog t, PlayerGravitySets playerGravitySets)
	{
		mPlayerLogic = logic;
		mVelocityCache = logic.VelocityCache;
		mGravitySets = playerGravitySets;
		mCapsule = logic.MyCapsuleCollider;
		mRaycastHitResultsMain = new RaycastHitResults();
		mRaycastHitResultsNotGrounded = new RaycastHitResults();
		mSphereRay = default(Ray);
		SetMaxAngleToConsiderAsGroundDefault();
		mPlatform.Start(logic.MyRigidbodyMover, logic.VelocityCache, PlatformExitVelocityScalar);
		mSphereCastRadius = mCapsule.radius * SphereCastRadiusMultiplier;
		mSphereCastOriginOffset = mCapsule.radius * 2f;
		mMaxDistanceForGroundHit = mSphereCastOriginOffset - mCapsule.radius * MaxDistanceOffsetRadiusMultiplier;
		mSphereRay.direction = Vector3.down;
		mSphereRay.origin = mCapsule.transform.position + Vector3.up * mSphereCastOriginOffset;
		StickToGround = true;
		CheckForGround(SphereCastDistance + mSphereCastOriginOffset);
		EventDispatcher<PlayerTeleportedEvent>.Subscribe(OnPlayerTeleportedEvent);
	}

	public void SetMaxAngleToConsiderAsGround(float maxGroundAngleDeg)
	{
		mMaxAngleToConsiderAsGroundRad = maxGroundAngleDeg * ((float)Math.PI / 180f);
	}

	public void SetMaxAngleToConsiderAsGroundDefault()
	{
		SetMaxAngleToConsiderAsGround(MaxAngleToConsiderAsGroundDefault);
	}

	public void MyOnDestroy()
	{
		EventDispatcher<PlayerTeleportedEvent>.Unsubscribe(OnPlayerTeleportedEvent);
	}

	/// <summary>
	/// Hits are walked nearest first and the first acceptable one wins. A hit farther than the
	/// limit only skips to the next hit. If HitGround rejects the hit, false is returned with
	/// contact already null.
	/// </summary>
	private bool CheckForGround(float sphereCastDistance)
	{
		// Runs before the sphere cast because both share mSphereCastResults.
		CheckForSurfaceTrigger();
		int num = Physics.SphereCastNonAlloc(mSphereRay, mSphereCastRadius, mSphereCastResults, sphereCastDistance, (int)GetCastLayerMask(), QueryTriggerInteraction.Ignore);
		Array.Sort(mSphereCastResults, 0, num, mRaycastDistanceComparer);
		for (int i = 0; i < num; i++)
		{
			RaycastHit hit = mSphereCastResults[i];
			float distance = hit.distance;
			float num2 = Vector3Extensions.CalculateAngleRadFromNormal(hit.normal);
			if (!mIgnoreSlopes && num2 >= mMaxAngleToConsiderAsGroundRad)
			{
				continue;
			}
			if (hit.collider.gameObject.CompareTag(Tags.TagPlayerDontGround))
			{
				continue;
			}
			// Zero distance means the sphere started overlapping a collider; a raycast along the
			// same ray supplies the point and normal, or the hit is skipped. The slope angle still
			// comes from the overlap hit.
			if (distance == 0f && !Physics.Raycast(mSphereRay, out hit, mMaxDistanceForGroundHit, (int)GetCastLayerMask(), QueryTriggerInteraction.Ignore))
			{
				continue;
			}
			if (distance <= mMaxDistanceForGroundHit)
			{
				return HitGround(hit, num2);
			}
		}
		// No acceptable hit, so contact, position and grounded time are all cleared.
		mContactGroundObject = null;
		mGroundedDuration = 0f;
		mContactGroundPosition = Vector3.zero;
		mRaycastHitResultsMain.NoContact(mMaxDistanceForGroundHit);
		return false;
	}

	/// <summary>
	/// Trigger colliders are included; the walk stops at the first solid collider, so only triggers
	/// above the nearest solid surface count. The nearest one with an ObjectSurface wins.
	/// </summary>
	private void CheckForSurfaceTrigger()
	{
		mObjectSurfaceTrigger = null;
		int num = Physics.RaycastNonAlloc(mSphereRay, mSphereCastResults, sDistanceForGroundSurfaceTrigger, Layers.LayerOnlyCollidesWithPlayer.Mask | Layers.LayerDetectionTrigger.Mask | Layers.LayerDefault.Mask, QueryTriggerInteraction.Collide);
		Array.Sort(mSphereCastResults, 0, num, mRaycastDistanceComparer);
		for (int i = 0; i < num; i++)
		{
			RaycastHit raycastHit = mSphereCastResults[i];
			if (!raycastHit.collider.isTrigger)
			{
				break;
			}
			ObjectSurface component = raycastHit.collider.GetComponent<ObjectSurface>();
			if ((bool)component)
			{
				mObjectSurfaceTrigger = component;
				break;
			}
		}
	}

	/// <summary>
	/// A landing (no prior contact) while rising is rejected. On a rigidbody, a landing applies an
	/// impulse equal to the downward velocity (vy = -4 gives (0, -4, 0); rising gives zero).
	/// Continued contact applies the current gravity value as a force each step.
	/// </summary>
	private bool HitGround(RaycastHit hit, float slopeAngleRad)
	{
		bool flag = mContactGroundObject == null;
		if (flag && mVelocityCache.GetVelocityY() > sMaxYVelocityBeforeIgnoreGroundCheck)
		{
			return false;
		}
		mContactGroundPosition = hit.point;
		mLastContactGroundPosition = hit.point;
		SetGroundSurface(hit.normal, slopeAngleRad);
		mLastContactGroundObject = mContactGroundObject;
		mContactGroundObject = hit.collider.gameObject;
		mRaycastHitResultsMain.MadeContact(hit);
		if ((bool)hit.collider.attachedRigidbody)
		{
			Vector3 force = Vector3.zero;
			if (flag)
			{
				force.y = Mathf.Min(mVelocityCache.GetVelocityY(), 0f);
				hit.collider.attachedRigidbody.AddForceAtPosition(force, hit.point, ForceMode.Impulse);
			}
			else
			{
				force.y = mGravitySets.GetCurrentGravity();
				hit.collider.attachedRigidbody.AddForceAtPosition(force, hit.point, ForceMode.Force);
			}
		}
		return true;
	}

	public void MyFixedUpdate()
	{
		// Captured before the checks so a landing in this step can be detected.
		bool isGrounded = IsGrounded;
		// Recomputed each step so the casts follow any change to the capsule radius.
		mSphereCastRadius = mCapsule.radius * SphereCastRadiusMultiplier;
		mSphereCastOriginOffset = mCapsule.radius * 2f;
		mMaxDistanceForGroundHit = mSphereCastOriginOffset - mCapsule.radius * MaxDistanceOffsetRadiusMultiplier;
		switch (mOverrideMode)
		{
		case OverrideModes.None:
			DefaultFixedUpdate();
			break;
		case OverrideModes.SimpleSphereCast:
			SimpleSphereCastFixedUpdate();
			break;
		}
		// On landing, downward velocity is zeroed so the player does not keep falling into the
		// ground.
		if (StickToGround && !isGrounded && IsGrounded)
		{
			Vector3 velocity = mVelocityCache.GetVelocity();
			if (velocity.y < 0f)
			{
				velocity.y = 0f;
				mVelocityCache.ForceSetVelocity(velocity);
			}
		}
		mNotGroundedSurfaceBelowAngleDeg = 0f;
		mNotGroundedSurfaceBelowNormal = Vector3.up;
		if (!IsGrounded)
		{
			RaycastHit hitInfo;
			if (Physics.SphereCast(mSphereRay, mSphereCastRadius, out hitInfo, NotGroundedSpherecastDistance, (int)GetCastLayerMask(), QueryTriggerInteraction.Ignore))
			{
				// Removes r (half of 2r) so the distance is measured from the capsule position
				// rather than the raised origin.
				hitInfo.distance -= mSphereCastOriginOffset * 0.5f;
				mRaycastHitResultsNotGrounded.MadeContact(hitInfo);
				mNotGroundedSurfaceBelowAngleDeg = Vector3Extensions.CalculateAngleRadFromNormal(hitInfo.normal) * 57.29578f;
				mNotGroundedSurfaceBelowNormal = hitInfo.normal;
			}
			else
			{
				mRaycastHitResultsNotGrounded.NoContact(NotGroundedSpherecastDistance);
			}
		}
		if (IsGrounded && (bool)IsCorrectGroundNormalCheckEnabled)
		{
			// Cleared first so a missed raycast leaves a flat normal.
			SetGroundSurfaceClear();
			Vector3 origin = mSphereRay.origin;
			Vector3 down = Vector3.down;
			RaycastHit hitInfo2;
			float maxDistance = GroundNormalRaycastMaxDistance;
			int mask = (int)GetCastLayerMask();
			QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.Ignore;
			if (Physics.Raycast(origin, down, out hitInfo2, maxDistance, mask, queryTriggerInteraction))
			{
				SetGroundSurface(hitInfo2.normal);
			}
		}
	}

	/// <summary>
	/// Adds the vertical velocity that would move the capsule bottom to the contact height in one
	/// step; a gap of 0.02 with deltaTime 0.02 gives +1 per second.
	/// </summary>
	public void TickFixedUpdateEnd()
	{
		if (IsGrounded && StickToGround)
		{
			Vector3 point = mRaycastHitResultsMain.point;
			float num = point.y - mCapsule.bounds.min.y;
			float y = num / Time.deltaTime;
			mVelocityCache.AddToExternalVelocity(new Vector3(0f, y, 0f));
		}
	}

	/// <summary>
	/// Both override modes feed the platform the same main hit and grounded flag.
	/// </summary>
	public void UpdatePlatform()
	{
		switch (mOverrideMode)
		{
		case OverrideModes.None:
		case OverrideModes.SimpleSphereCast:
			mPlatform.MyFixedUpdate(mRaycastHitResultsMain, IsGrounded);
			break;
		}
	}

	/// <summary>
	/// The ray is repositioned before edge detection because the edge probes read it. Edge
	/// detection runs before SetGroundSurfaceClear, so it sees the previous step's slope. While the
	/// jump timer runs, no check happens and contact stays null.
	/// </summary>
	private void DefaultFixedUpdate()
	{
		mSphereRay.direction = Vector3.down;
		mSphereRay.origin = mCapsule.transform.position + Vector3.up * mSphereCastOriginOffset;
		EdgeDetectionFixedUpdate();
		SetGroundSurfaceClear();
		if (mBlockGroundCheckTimer <= 0f)
		{
			float sphereCastDistance = (!IsMaxDistanceToCheckGroundOverridden) ? (SphereCastDistance + mSphereCastOriginOffset) : (MaxDistanceToCheckGround + mSphereCastOriginOffset);
			CheckForGround(sphereCastDistance);
		}
		else
		{
			mBlockGroundCheckTimer -= Time.fixedDeltaTime;
		}
	}

	/// <summary>
	/// A bare alternative: no trigger, slope, tag or upward-speed filter, no rigidbody force, and
	/// mContactGroundPosition is not updated on a hit.
	/// </summary>
	private void SimpleSphereCastFixedUpdate()
	{
		mSphereRay.direction = Vector3.down;
		mSphereRay.origin = mCapsule.transform.position + Vector3.up * mSphereCastOriginOffset;
		RaycastHit hitInfo;
		if (Physics.SphereCast(mSphereRay, mSphereCastRadius, out hitInfo, mMaxDistanceForGroundHit, (int)GetCastLayerMask(), QueryTriggerInteraction.Ignore))
		{
			mRaycastHitResultsMain.MadeContact(hitInfo);
			mContactGroundObject = hitInfo.collider.gameObject;
			SetGroundSurface(hitInfo.normal);
		}
		else
		{
			mRaycastHitResultsMain.NoContact(mMaxDistanceForGroundHit);
			mContactGroundObject = null;
			mContactGroundPosition = Vector3.zero;
			mGroundedDuration = 0f;
			SetGroundSurfaceClear();
		}
	}

	/// <summary>
	/// Per-frame counterpart to the physics checks; grounded time resets as soon as IsGrounded is
	/// false.
	/// </summary>
	public void MyUpdate()
	{
		if (IsGrounded)
		{
			mLastGroundedTime = Time.time;
			mGroundedDuration += Time.deltaTime;
		}
		else
		{
			mGroundedDuration = 0f;
		}
	}

	/// <summary>
	/// Grounded duration is not cleared here; MyUpdate zeroes it on the next frame because contact
	/// is gone.
	/// </summary>
	public void DoReset()
	{
		mContactGroundObject = null;
		mRaycastHitResultsMain.Clear();
		mRaycastHitResultsNotGrounded.Clear();
		mPlatform.Clear();
	}

	/// <summary>
	/// A zero counter makes the next EdgeDetection step probe immediately.
	/// </summary>
	public void SetEdgeDetectionMode(EdgeDetectionMode newMode)
	{
		mEdgeDetectionUpdateCounter = 0f;
		mEdgeDetectionMode = newMode;
	}

	/// <summary>
	/// The two cross products project straight down onto the ground plane. Flat ground (normal up)
	/// gives a zero vector, so flatDirection is returned; in the air the result is straight down.
	/// </summary>
	public Vector3 GetDownhillDirection(Vector3 flatDirection)
	{
		if (!IsGrounded)
		{
			return Vector3.down;
		}
		Vector3 vector = Vector3.Cross(mGroundSurfaceNormal, Vector3.down);
		Vector3 v = Vector3.Cross(vector, mGroundSurfaceNormal);
		if (Vector3Extensions.IsZero(v))
		{
			return flatDirection;
		}
		return v.normalized;
	}

	public Vector3 GetDownhillDirection2D(Vector3 flatDirection)
	{
		if (!IsGrounded)
		{
			return Vector3.down;
		}
		Vector3 vector = Vector3.Cross(mGroundSurfaceNormal, Vector3.down);
		Vector3 v = Vector3.Cross(vector, mGroundSurfaceNormal);
		// Dropping z keeps the downhill direction in the XY plane before normalizing.
		v.z = 0f;
		if (Vector3Extensions.IsZero(v))
		{
			return flatDirection;
		}
		return v.normalized;
	}

	/// <summary>
	/// Does nothing unless grounded. EdgeDetection probes at most every 0.5 of counted time;
	/// EdgeClamping probes every step. The front probe runs only on exactly flat ground.
	/// </summary>
	private void EdgeDetectionFixedUpdate()
	{
		if (mEdgeDetectionMode == EdgeDetectionMode.None || !IsGrounded || Time.deltaTime == 0f)
		{
			return;
		}
		if (mEdgeDetectionMode == EdgeDetectionMode.EdgeDetection)
		{
			if (MoveMath.CountdownToZero(ref mEdgeDetectionUpdateCounter) || mEdgeDetectionUpdateCounter == 0f)
			{
				mEdgeDetectionUpdateCounter = 0.5f;
			}
			else
			{
				return;
			}
		}
		Vector3 hitPoint = mCapsule.transform.position;
		IsOnAnEdge = (IsOnAHighEdge = false);
		switch (mEdgeDetectionMode)
		{
		case EdgeDetectionMode.EdgeDetection:
			if (mGroundSurfaceAngleRad == 0f)
			{
				IsOnAnEdge = CheckIfFrontIsOnAnEdge(out hitPoint);
			}
			if (!IsOnAnEdge)
			{
				IsOnAnEdge = CheckIfweAreOnAnEdge(out hitPoint);
			}
			break;
		case EdgeDetectionMode.EdgeClamping:
			IsOnAnEdge = CheckIfweAreOnAnEdge(out hitPoint);
			break;
		}
		if (IsOnAnEdge)
		{
			IsOnAHighEdge = (mCapsule.transform.position.y - hitPoint.y > HighEdgeDetectionStartHeight);
			Vector3 edgeDirection = mContactGroundPosition - hitPoint;
			edgeDirection.y = 0f;
			EdgeDirection = edgeDirection;
			if (mEdgeDetectionMode == EdgeDetectionMode.EdgeClamping)
			{
				// Dividing by deltaTime turns EdgeDirection into the velocity that moves the
				// capsule back by that vector in one step.
				mVelocityCache.AddToExternalVelocity(EdgeDirection / Time.deltaTime);
			}
		}
	}

	/// <summary>
	/// Counts an edge when the ground straight below the raised origin is at least 2r + r away,
	/// which is at least r below the capsule position; with r = 0.5 that is a distance of 1.5 or
	/// more. A miss is an edge at full ray length.
	/// </summary>
	private bool CheckIfweAreOnAnEdge(out Vector3 hitPoint)
	{
		RaycastHit hitInfo;
		float num = GetRaycastDistance();
		if (Physics.Raycast(mSphereRay, out hitInfo, num, (int)GetCastLayerMask(), QueryTriggerInteraction.Ignore))
		{
			hitPoint = hitInfo.point;
			EdgeHeight = hitInfo.distance;
			return hitInfo.distance >= mSphereCastOriginOffset + mCapsule.radius;
		}
		hitPoint = mSphereRay.origin - Vector3.up * num;
		EdgeHeight = num;
		return true;
	}

	private bool CheckIfFrontIsOnAnEdge(out Vector3 hitPoint)
	{
		RaycastHit raycastHit;
		float rayDistance = GetRaycastDistance();
		Vector3 vector = mCapsule.transform.position + Vector3.up * mSphereCastOriginOffset;
		// Only the x and y parts of the forward offset are kept.
		Vector3 vector2 = mCapsule.transform.forward * RayEdgeOffset;
		vector2.z = 0f;
		bool flag = false;
		if (RaycastFrontEdgeDetection(vector + vector2, out raycastHit, rayDistance))
		{
			hitPoint = raycastHit.point;
			EdgeHeight = raycastHit.distance;
			flag = (EdgeHeight >= mSphereCastOriginOffset + mCapsule.radius);
		}
		else
		{
			hitPoint = vector + vector2 - Vector3.up * rayDistance;
			EdgeHeight = rayDistance;
			flag = true;
		}
		// A wall within RayEdgeOffset ahead cancels a front edge, since the player cannot walk off
		// there.
		if (flag && Physics.Raycast(vector, mCapsule.transform.forward, RayEdgeOffset, (int)GetCastLayerMask(), QueryTriggerInteraction.Ignore))
		{
			hitPoint = mCapsule.transform.position;
			EdgeHeight = 0f;
			return false;
		}
		return flag;
	}

	private float GetRaycastDistance()
	{
		return (mEdgeDetectionMode == EdgeDetectionMode.EdgeDetection) ? RaycastDistanceEdgeDetection : RaycastDistanceEdgeClamping;
	}

	private bool RaycastFrontEdgeDetection(Vector3 origin, out RaycastHit raycastHit, float rayDistance)
	{
		return Physics.Raycast(origin, Vector3.down, out raycastHit, rayDistance, (int)GetCastLayerMask(), QueryTriggerInteraction.Ignore);
	}

	public LayerMask GetCastLayerMask()
	{
		return CastLayerMask;
	}

	/// <summary>
	/// Teleporting clears contact and platform state so stale ground data is not reused.
	/// </summary>
	private void OnPlayerTeleportedEvent(PlayerTeleportedEvent eventParams)
	{
		DoReset();
	}

	private void SetGroundSurface(Vector3 groundSurfaceNormal)
	{
		float groundSurfaceAngleRad = Vector3Extensions.CalculateAngleRadFromNormal(groundSurfaceNormal);
		SetGroundSurface(groundSurfaceNormal, groundSurfaceAngleRad);
	}

	private void SetGroundSurface(Vector3 groundSurfaceNormal, float groundSurfaceAngleRad)
	{
		mGroundSurfaceNormal = groundSurfaceNormal;
		mGroundSurfaceAngleRad = groundSurfaceAngleRad;
	}

	private void SetGroundSurfaceClear()
	{
		SetGroundSurface(Vector3.up, 0f);
	}
}
