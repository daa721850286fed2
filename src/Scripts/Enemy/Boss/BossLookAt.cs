/*
 * Turns the boss's rigidbody toward a requested facing at a set angular speed, using a tween that
 * FixedUpdate applies only while the path follower's look-at is off. SetDirection picks a start
 * rotation that keeps the turn on the camera side, sets the duration from the angle and restarts
 * the tween. SetDefault faces the camera.
 */
using UnityEngine;

public class BossLookAt : EnemyExtension<BossController>, IResettable {

	public TweenParams Params;
	public DevBool LogDirectionChanges;

	[MinValue(0.01f)] public float AnglesPerSecond = 270f;

	private TweenFloat mTween = new TweenFloat();
	private PathFollowerAgentLookAt mPathFollowerAgentLookAt;
	private RigidbodyMover mRigidbodyMover;
	private static readonly float sAngleThreshold = 5f;

	private Quaternion mInitRotation;
	
	public Quaternion Rotation {
		get;
		private set;
	}

	protected override void Awake() {
		base.Awake();

		mRigidbodyMover = EnemyController.RigidBody.GetComponentWithAssert<RigidbodyMover>();
	}

	private void Start() {
		mPathFollowerAgentLookAt = EnemyController.PathFollowerAgent.GetComponentWithAssert<PathFollowerAgentLookAt>();
		DoReset();
	}

	public void DoReset() {
		// Faces the camera along -z, upright.
		mRigidbodyMover.transform.rotation = Quaternion.LookRotation(-Vector3.forward, Vector3.up);
	}

	private void FixedUpdate() {
		if (!mPathFollowerAgentLookAt.enabled && mTween.IsTweening()) {
			UpdateLookAtRotation();
		}
	}
	
	private void UpdateLookAtRotation() {
		float time = mTween.TweenValue();
		Quaternion newRotation = Quaternion.Lerp(mInitRotation, Rotation, time);
		// The mover receives the new rotation relative to the current body rotation.
		mRigidbodyMover.AddToRotation(Quaternion.Inverse(EnemyController.EnemyMain.transform.rotation) * newRotation);
	}

	public void SetDirection(Vector3 direction) {
		SetDirection(direction, AnglesPerSecond);
	}

	public void SetDirection(Vector3 direction, float anglesPerSecond) {
		mInitRotation = GetBossRotationTowardsTheCamera();
		Rotation = Quaternion.LookRotation(direction, Vector3.up);
		// Example: a 180 degree turn at 270 degrees per second gives a duration of about 0.67
		// seconds.
		Params.Duration = Quaternion.Angle(mInitRotation, Rotation) / anglesPerSecond;
		mTween.ChangeTweenParameters(0f, 1f, Params);
	}

	/// <summary>
	/// Since the Boss is flipped looking towards the camera, for this method to look right, we need to make sure
	/// rotation speed clockwise and counter-clockwise is the same.
	/// </summary>
	private Quaternion GetBossRotationTowardsTheCamera() {
		var mEnemyTransform = EnemyController.EnemyMain.transform;

		// The start is moved only when the boss faces away from the camera, and then to 85 degrees
		// short of facing it. For example, facing +z (180 degrees off) rotates it by 95 degrees.
		if (Vector3.Dot(mEnemyTransform.forward, -Vector3.forward) <= 0) {
			Quaternion toRotation = Quaternion.LookRotation(-Vector3.forward, Vector3.up);
			float angle = Quaternion.Angle(mEnemyTransform.rotation, toRotation) - 90;

			return Quaternion.RotateTowards(mEnemyTransform.rotation, toRotation, angle + sAngleThreshold);
		}

		return mEnemyTransform.rotation;
	}

	public void SetDefault() {
		SetDirection(-Vector3.forward);
    }

	public void SetDefault(float anglesPerSecond) {
		SetDirection(-Vector3.forward, anglesPerSecond);
    }
}
