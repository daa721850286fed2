/*
 * Makes the player ride a moving ground object and keep some of its motion on leaving. Each
 * physics step, PlayerGround passes in the main ground hit and grounded flag. When the hit carries
 * a GroundRigidbodyMover, the player's RigidbodyMover follows it and that step's position and
 * rotation deltas are stored. When the player leaves or jumps, the stored deltas, scaled and
 * divided by the fixed step, become exit velocity. Start must be called before the other methods.
 */
using UnityEngine;
public class PlayerGroundPlatform
{
	private RigidbodyMover mRigidbodyMover;

	private VelocityCache mVelocityCache;

	private GroundRigidbodyMover mPreviousGroundRigidbodyMover;

	private Vector3 mPreviousDeltaPosition;

	private Vector3 mPreviousDeltaRotation;

	private float mExitVelocityScalar;

	public void Start(RigidbodyMover rigidbodyMover, VelocityCache velocityCache, float exitVelocityScalar)
	{
		mRigidbodyMover = rigidbodyMover;
		mVelocityCache = velocityCache;
		mExitVelocityScalar = exitVelocityScalar;
	}

	/// <summary>
	/// Exit velocity is added only on the first step off, because that step stores zero deltas and
	/// later steps then add nothing.
	/// </summary>
	public void MyFixedUpdate(RaycastHitResults groundRaycastHitResults, bool isPlayerGrounded)
	{
		Vector3 deltaPosition = Vector3.zero;
		Vector3 deltaRotation = Vector3.zero;
		if (isPlayerGrounded && DidRaycastHitPlayerGroundPlatform(groundRaycastHitResults))
		{
			RigidbodyHelpers.RigidbodyMoverFollowOtherRigidbodyMover(mRigidbodyMover, groundRaycastHitResults.attachedGroundRigidbodyMover, out deltaPosition, out deltaRotation);
		}
		else if ((bool)mPreviousGroundRigidbodyMover)
		{
			mRigidbodyMover.AddToExitVelocity(GetExitVelocity());
			mRigidbodyMover.AddToExitAngularVelocity(GetExitAngularVelocity());
		}
		mPreviousGroundRigidbodyMover = groundRaycastHitResults.attachedGroundRigidbodyMover;
		mPreviousDeltaPosition = deltaPosition;
		mPreviousDeltaRotation = deltaRotation;
	}

	/// <summary>
	/// After a jump the mover reference is dropped, so the next MyFixedUpdate does not add exit
	/// velocity a second time.
	/// </summary>
	public void OnPlayerJumped()
	{
		mVelocityCache.AddToVelocity(GetExitVelocity());
		mPreviousGroundRigidbodyMover = null;
	}

	public bool DidRaycastHitPlayerGroundPlatform(RaycastHitResults raycastHitResults)
	{
		if (raycastHitResults.isRaycastHit && raycastHitResults.gameObject.activeInHierarchy)
		{
			return raycastHitResults.attachedGroundRigidbodyMover != null;
		}
		return false;
	}

	public void Clear()
	{
		mPreviousGroundRigidbodyMover = null;
	}

	/// <summary>
	/// A stored delta of 0.02 with scalar 0.5 and fixed step 0.02 gives 0.5 per second.
	/// </summary>
	private Vector3 GetExitVelocity()
	{
		return mPreviousDeltaPosition * mExitVelocityScalar / Time.fixedDeltaTime;
	}

	private Vector3 GetExitAngularVelocity()
	{
		return mPreviousDeltaRotation * mExitVelocityScalar / Time.fixedDeltaTime;
	}
}
