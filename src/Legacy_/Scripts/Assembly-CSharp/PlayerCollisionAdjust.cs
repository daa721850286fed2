/*
 * Adjusts the player rigidbody's velocity when a collision begins. It acts only after MyStart has
 * supplied the rigidbody and velocity cache and Set2DAdjustmentEnable(true) has been called.
 * OnCollisionEnterAdjust checks whether the contacting colliders are kinematic or non-kinematic
 * rigidbodies, may skip the adjustment based on the options, and then computes one impulse that
 * both later steps share. RemoveImpulseX subtracts that impulse's x component from the velocity.
 * ReduceYVelocityOnImpact scales upward velocity by a curve sampled at the angle of the most
 * downward-facing contact normal.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerCollisionAdjust
{
	[Header("Adjustment Options")]
	public bool OptionRemoveImpulseX = true;

	public bool OptionRemoveImpulseXClearTinyVelocityXAfterImpulseRemoved = false;

	public bool OptionRemoveImpulseXClearTinyVelocityXWhenNoImpulseExists = false;

	public bool OptionRemoveImpulseXOnMovingCollidersToo = true;

	public bool OptionReduceYVelocityOnImpact = true;

	public bool OptionSkipCollisionAdjustOnNonKinematicRigidbodies = true;

	public bool OptionSkipCollisionAdjustOnKinematicRigidbodies = false;

	public bool OptionCorrectImpulseForKinematicRigidbodies = true;

	[Header("Development Options")]
	public DevBool IsStackPrintingCollisionAdjustments;

	public DevBool IsStackPrintingSkipCollisionAdjustOnNonKinematicRigidbodies;

	public DevBool IsStackPrintingSkipCollisionAdjustOnKinematicRigidbodies;

	public DevBool IsStackPrintingOnCollisionEnterAdjust;

	public DevBool IsStackPrintingCorrectImpulseForKinematicRigidbodies;

	[Space(10f)]
	public DevBool IsDrawingCollisionContactPointNormal;

	public DevBool IsDrawingCollisionImpulse;

	public DevBool IsDrawingCollisionRaycastSurfaceNormal;

	[Space(10f)]
	public DevBool IsDrawingReduceYVelocityOnImpact;

	[Tooltip("How much to visually scale the velocity line by.")]
	public DevFloat DrawingReduceYVelocityScalar = (DevFloat)1f;

	[Tooltip("How much to offset the second (amended velocity) line from the original velocity line in the x and y (offset is for visual clarity).")]
	public DevFloat DrawingReduceYVelocityOffset = (DevFloat)0.02f;

	[Space(10f)]
	[Range(0.015f, 10f)]
	public float LineDrawDuration = 2f;

	[Header("Angle (0 to 90) VS Y-Velocity Scalar (0 to 1) Curve")]
	public AnimationCurve ReduceYVelocityAngleVersusScalarCurve;

	private Rigidbody mRigidbody;

	private VelocityCache mVelocityCache;

	private bool mIs2DAdjustmentEnabled;

	public void MyStart(Rigidbody rigidbody, VelocityCache velocityCache)
	{
		mRigidbody = rigidbody;
		mVelocityCache = velocityCache;
	}

	public void Set2DAdjustmentEnable(bool wantEnabled)
	{
		mIs2DAdjustmentEnabled = wantEnabled;
	}

	public void OnCollisionEnterAdjust(Collision collision)
	{
		if (!mIs2DAdjustmentEnabled)
		{
			return;
		}
		bool areRigidbodiesInvolved = collision.AreAnyContactingCollidersRigidbodies();
		bool areKinematicRigidbodiesInvolved = areRigidbodiesInvolved && collision.AreAnyContactingCollidersKinematicRigidbodies();
		bool areNonKinematicRigidbodiesInvolved = areRigidbodiesInvolved && collision.AreAnyContactingCollidersNonKinematicRigidbodies();
		if ((bool)IsStackPrintingOnCollisionEnterAdjust)
		{
		}
		// Either skip option is enough on its own to abort, so a collision touching both kinematic
		// and non-kinematic bodies is skipped if either matching option is set.
		if ((OptionSkipCollisionAdjustOnKinematicRigidbodies && areKinematicRigidbodiesInvolved) || (OptionSkipCollisionAdjustOnNonKinematicRigidbodies && areNonKinematicRigidbodiesInvolved))
		{
			return;
		}
		// The impulse is computed once, before any velocity change. The y step then reads
		// mRigidbody.velocity after the x step has written it, so the x removal carries through.
		Vector3 impulse = CalculateCorrectedCollisionImpulse(collision, areKinematicRigidbodiesInvolved);
		if (OptionRemoveImpulseX)
		{
			RemoveImpulseX(collision, impulse, areKinematicRigidbodiesInvolved);
		}
		if (OptionReduceYVelocityOnImpact)
		{
			ReduceYVelocityOnImpact(collision, impulse, areKinematicRigidbodiesInvolved);
		}
	}

	private Vector3 CalculateCorrectedCollisionImpulse(Collision collision, bool areKinematicRigidbodiesInvolved)
	{
		if (OptionCorrectImpulseForKinematicRigidbodies && areKinematicRigidbodiesInvolved)
		{
			// Each axis keeps the impulse magnitude but takes the sign of the relative velocity.
			// Example: impulse (-3, 2, 0) with relativeVelocity (1, -5, 0) gives (3, -2, 0).
			// Mathf.Sign returns 1 for 0, so a zero relative-velocity axis becomes positive.
			Vector3 correctedImpulse = new Vector3(Mathf.Abs(collision.impulse.x) * Mathf.Sign(collision.relativeVelocity.x), Mathf.Abs(collision.impulse.y) * Mathf.Sign(collision.relativeVelocity.y), Mathf.Abs(collision.impulse.z) * Mathf.Sign(collision.relativeVelocity.z));
			if ((bool)IsStackPrintingCorrectImpulseForKinematicRigidbodies && correctedImpulse != collision.impulse)
			{
			}
			return correctedImpulse;
		}
		return collision.impulse;
	}

	private void RemoveImpulseX(Collision collision, Vector3 correctedOnCollisionImpulse, bool areKinematicRigidbodiesInvolved)
	{
		float impulseX = correctedOnCollisionImpulse.x;
		float velocityX = mRigidbody.velocity.x;
		// Only an exactly zero impulse reaches the else branch, which is the only place a tiny
		// velocity is cleared when no impulse exists.
		if (impulseX != 0f)
		{
			if (OptionRemoveImpulseXOnMovingCollidersToo || collision.AreAllContactingCollidersStationary())
			{
				// Example: impulse.x 2 and velocity.x 5 give a new velocity.x of 3; y and z are
				// kept unchanged.
				Vector3 impulseRemoval = new Vector3(0f - impulseX, 0f, 0f);
				Vector3 velocity = mRigidbody.velocity + impulseRemoval;
				if ((bool)IsStackPrintingCollisionAdjustments)
				{
				}
				// A nonzero result that MoveMath.IsInRangeAroundZero accepts for the 0.001 range
				// is snapped to exactly zero.
				if (OptionRemoveImpulseXClearTinyVelocityXAfterImpulseRemoved && velocity.x != 0f && MoveMath.IsInRangeAroundZero(velocity.x, 0.001f))
				{
					if ((bool)IsStackPrintingCollisionAdjustments)
					{
					}
					velocity.x = 0f;
				}
				mRigidbody.velocity = velocity;
			}
		}
		else if (velocityX != 0f && MoveMath.IsInRangeAroundZero(velocityX, 0.001f) && OptionRemoveImpulseXClearTinyVelocityXWhenNoImpulseExists)
		{
			if ((bool)IsStackPrintingCollisionAdjustments)
			{
			}
			mRigidbody.velocity = new Vector3(0f, mRigidbody.velocity.y, mRigidbody.velocity.z);
		}
	}

	private void ReduceYVelocityOnImpact(Collision collision, Vector3 correctedOnCollisionImpulse, bool areKinematicRigidbodiesInvolved)
	{
		float velocityY = mVelocityCache.GetVelocityY();
		// A downward impulse together with a positive cached y velocity means the player struck
		// something while moving up. The current rigidbody y velocity must also still be
		// non-negative before it is scaled.
		bool isImpactWhileRising = correctedOnCollisionImpulse.y < 0f && velocityY > 0f;
		if (isImpactWhileRising)
		{
			float rigidbodyVelocityY = mRigidbody.velocity.y;
			if (rigidbodyVelocityY >= 0f)
			{
				Vector3 normal = CalculateLowestYNormal(collision);
				float angle = normal.CalculateAngleDegFromNormal();
				// The normal's angle is shifted by 90 and wrapped into 0 to 360. For example, a
				// raw angle of 180 becomes 90, the top of the curve's range. Results above 90
				// leave velocity untouched.
				angle = MoveMath.DegClamp0To360(angle - 90f);
				if (angle >= 0f && angle <= 90f)
				{
					// The curve maps the shifted angle to a multiplier. A scalar of 0.5 halves the
					// upward velocity, and 0 stops it.
					float scalar = ReduceYVelocityAngleVersusScalarCurve.Evaluate(angle);
					Vector3 velocity = mRigidbody.velocity;
					if ((bool)IsDrawingReduceYVelocityOnImpact)
					{
					}
					if ((bool)IsStackPrintingCollisionAdjustments)
					{
					}
					velocity.y *= scalar;
					mRigidbody.velocity = velocity;
					if ((bool)IsDrawingReduceYVelocityOnImpact)
					{
					}
				}
			}
		}
	}

	/// <summary>
	/// Starts from Vector3.up, so it returns up when there are no contacts. Among normals with
	/// equal lowest y, the first one is kept.
	/// </summary>
	private Vector3 CalculateLowestYNormal(Collision collision)
	{
		int contactCount = collision.contacts.Length;
		Vector3 result = Vector3.up;
		for (int i = 0; i < contactCount; i++)
		{
			ContactPoint contactPoint = collision.contacts[i];
			if (contactPoint.normal.y < result.y)
			{
				result = contactPoint.normal;
			}
		}
		return result;
	}
}
