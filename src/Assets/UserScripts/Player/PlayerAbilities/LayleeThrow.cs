/*
 * Runs a thrown Laylee that flies out and comes back. OnEnter starts the throw attack and takes
 * one health from the handler. It then places Laylee at the centre of the player's capsule and
 * sends it along the player's facing X with spin unlocked. Each physics step adds spin and
 * velocity. The state stays Flying until the distance moved reaches ThrowDistance, then switches
 * to Returning and steers toward the capsule centre. Collisions reflect the direction and can
 * force the return early. Entering the pickup trigger collects Laylee, and OnExit re-freezes
 * rotation and removes the camera target.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;

[CreateAssetMenu(fileName = "LayleeThrow", menuName = "ComponentSettings/LayleeFlyBehaviour/LayleeThrow")]
public class LayleeThrow : LayleeFlyBehaviour
{
	public float ForwardSpeed;
	public AnimationCurve ForwardSpeedScalarCurve;
	public float ReturnSpeed;
	public AnimationCurve ReturnSpeedScalarCurve;
	public float TurnSpeed;
	public AnimationCurve TurnSpeedScalarCurve;
	/// <summary>
	/// The curves are sampled at distance moved divided by this value, so curve time 0–1 spans one
	/// throw length in each state.
	/// </summary>
	public float ThrowDistance;
	/// <summary>
	/// Bounces allowed before the next collision forces a return. With 2, the first two collisions
	/// reflect and count, and the third calls StartReturning; with 0, the first collision returns
	/// at once.
	/// </summary>
	public int AllowedCollisions;

	private State mState;
	private Attacker mAttacker;
	private RigidbodyMover mRigidbodyMover;
	private Vector3 mMoveDirection;
	private float mDistanceMoved;
	private int mNumberOfCollisions;
	/// <summary>
	/// Fixed at throw time as ForwardSpeed plus the player's absolute X velocity, e.g. 10 + |−4| =
	/// 14.
	/// </summary>
	private float mForwardSpeed;

	private const float sCameraTransitionDuration = 1f;

	public override void Initialise(DetachedLaylee detachedLaylee)
	{
		base.Initialise(detachedLaylee);
		mAttacker = Laylee.GetComponentWithAssert<Attacker>();
		mRigidbodyMover = Laylee.GetComponentWithAssert<RigidbodyMover>();
	}

	public override void OnEnter()
	{
		base.OnEnter();

		mAttacker.StartAttack(AttackTypes.LayleeThrow);

		Laylee.PlayerLayleeHandler.GetComponent<Health>().SubtractHealth(1);

		Laylee.PickupTrigger.enabled = false;
		Laylee.Collider.enabled = true;

		Vector3 returnToPosition = GetReturnToPosition();
		// Forcing z to 0 keeps Laylee on the 2D plane even though the capsule centre may sit off
		// it.
		returnToPosition.z = 0f;
		Laylee.transform.position = returnToPosition;
		Laylee.transform.rotation = Quaternion.LookRotation(Vector3.right);

		Laylee.SnapToState(PlayerAnimationHash.AnimatorState2DLayleeThrow.Hash, PlayerAnimationHash.AnimatorState2DLayleeThrow.LayerID);

		mState = State.Flying;
		mNumberOfCollisions = 0;
		mDistanceMoved = 0f;
		mMoveDirection = Vector3.right * Laylee.PlayerLogic.Rotate.GetSignOfTargetDirection2DInX();
		mForwardSpeed = ForwardSpeed + Mathf.Abs(Laylee.PlayerLogic.VelocityCache.GetVelocityX());

		AddCameraTarget();

		// Lets the per-step angular velocity spin Laylee about Z; OnExit freezes the axis again
		// and zeroes the spin.
		mRigidbodyMover.Rigidbody.constraints &= ~RigidbodyConstraints.FreezeRotationZ;
	}

	public override void OnExit()
	{
		base.OnExit();

		Laylee.PickupTrigger.enabled = false;
		Laylee.Collider.enabled = false;
		mAttacker.StopAttack(AttackTypes.LayleeThrow);

		RemoveCameraTarget();

		mRigidbodyMover.Rigidbody.constraints |= RigidbodyConstraints.FreezeRotationZ;
		mRigidbodyMover.Rigidbody.angularVelocity = Vector3.zero;
		mRigidbodyMover.Rigidbody.rotation = Quaternion.identity;
	}

	public override void OnFixedUpdate()
	{
		base.OnFixedUpdate();

		const float angularVelocityMagnitude = 1080f;
		mRigidbodyMover.AddToAngularVelocity(Vector3.forward * angularVelocityMagnitude);

		float speed = GetCurrentSpeed();
		Vector3 velocity = mMoveDirection * speed;
		mRigidbodyMover.AddToVelocity(velocity);

		// Inside fixed update Time.deltaTime is the fixed step, e.g. speed 14 at a 0.02 step adds
		// 0.28 per step.
		mDistanceMoved += speed * Time.deltaTime;

		switch (mState)
		{
			case State.Flying:
				if (mDistanceMoved >= ThrowDistance)
					StartReturning();
				break;

			case State.Returning:

				const float returnThreshold = 170f;
				// Points from Laylee to the capsule centre, read each step so the return follows a
				// moving player.
				Vector3 directionDelta = Vector3.Normalize(GetReturnToPosition() - Laylee.transform.position);
				float differenceBetweenDirections =  Vector3.SignedAngle(mMoveDirection, directionDelta, Vector3.forward);
				float turnSpeedSignMultiplier;
				// When the player is almost straight behind (beyond 170° either way), the angle's
				// sign can flip between steps. Instead, the turn direction is fixed from the sign
				// of the current X movement.
				if (Mathf.Abs(differenceBetweenDirections) > returnThreshold)
					turnSpeedSignMultiplier = mMoveDirection.x > 0f ? 1f : -1f;
				else
					turnSpeedSignMultiplier = Mathf.Sign(differenceBetweenDirections);

				// mDistanceMoved was reset on return, so the turn-rate curve starts from 0 when
				// Returning begins.
				float turnSpeed = TurnSpeedScalarCurve.Evaluate(mDistanceMoved / ThrowDistance) * TurnSpeed;
				mMoveDirection = mMoveDirection.Rotate(Vector3.forward, turnSpeed * turnSpeedSignMultiplier * Time.deltaTime);

				break;
		}
	}

	public override void OnCollisionEnter(Collision collision)
	{
		// Reflects off the first contact's normal before the count check, so a forced return also
		// starts from the bounced direction.
		mMoveDirection = Vector3.Reflect(mMoveDirection, collision.contacts[0].normal);

		if (mNumberOfCollisions == AllowedCollisions)
		{
			StartReturning();
			return;
		}

		// After a bounce the pickup trigger turns on, so Laylee can be collected mid-flight.
		Laylee.PickupTrigger.enabled = true;
		mNumberOfCollisions++;
	}

	public override void OnTriggerEnterEvent(Collider collider, LayleePickupTrigger sender)
	{
		Laylee.OnCollected(false);
	}

	private float GetCurrentSpeed()
	{
		switch (mState)
		{
			case State.Flying:
				return ForwardSpeedScalarCurve.Evaluate(mDistanceMoved / ThrowDistance) * mForwardSpeed;
			case State.Returning:
				return ReturnSpeedScalarCurve.Evaluate(mDistanceMoved / ThrowDistance) * ReturnSpeed;
		}

		// Reached only in State.None, which yields no movement.
		return 0f;
	}

	private void StartReturning()
	{
		mState = State.Returning;

		// Turning off the collider stops Laylee.Collider from bouncing on the way back; only the
		// pickup trigger stays active.
		Laylee.Collider.enabled = false;
		Laylee.PickupTrigger.enabled = true;

		// Restarts distance so the return curves and turn curve sample from time 0.
		mDistanceMoved = 0f;
	}

	private Vector3 GetReturnToPosition()
	{
		return Laylee.PlayerLogic.MyCapsuleCollider.bounds.center;
	}

	private void AddCameraTarget()
	{
		// Adds Laylee with full horizontal and vertical influence, blended in over one second.
		ProCamera2D.Instance.AddCameraTarget(Laylee.transform, 1f, 1f, 1f);
	}

	private void RemoveCameraTarget()
	{
		ProCamera2D.Instance.RemoveCameraTarget(Laylee.transform, 1f);
	}

	private enum State
	{
		None,
		Flying,
		Returning,
	}
}
