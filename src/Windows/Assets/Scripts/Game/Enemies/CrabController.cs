/*
 * Drives a crab that paces along its path. Each movement end reported by the path follower starts
 * a WaitTime countdown in Update, and when it runs out ChangeDirection plays a random section back
 * the other way. While the crab is alive, Update also feeds a smoothed signed speed to the
 * animator. It also switches the body colliders and the CrabPunch trigger according to where the
 * tracked player stands relative to the Vulnerability point.
 */
using UnityEngine;

public partial class CrabController : MobileEnemyController, ICustomizableComponent
{
	static readonly int sSpeedHash = Animator.StringToHash("Speed");

	[Tooltip("This GameObject's forward represents the area in which the player can harm this enemy")]
	public Transform Vulnerability;
	[Range(0f, 90f)]
	public float VulnerableAngle;
	[Range(0f, 1f)]
	public float MinPathInterval;
	public float WaitTime;

	public CustomParams Params;

	public PlayerTargetTracker PlayerTracker;

	public float SpeedSmoothness;

	private CrabPunch mCrabPunch;
	private float mCurrentWait;
	private float mSmoothSpeed;

	protected override void Awake()
	{
		base.Awake();

		mCrabPunch = this.GetComponentWithAssert<CrabPunch>();
	}

	protected override void OnEnable ()
	{
		base.OnEnable();

		// While paused, enabling and disabling are skipped, so a pause leaves the wait and the
		// OnMovementFinish subscription as they were.
		if (Singleton<PauseController>.instance.IsPaused)
			return;

		mCurrentWait = 0;

		mPathFollower.PathFollower.OnMovementFinish += OnMovementFinish;
	}

	void OnDisable()
	{
		if (Singleton<PauseController>.instance.IsPaused)
			return;

		mPathFollower.PathFollower.OnMovementFinish -= OnMovementFinish;
	}

	void OnMovementFinish()
	{
		StartWait();
	}

	void StartWait()
	{
		mCurrentWait = WaitTime;
	}

	void Update()
	{
		if (!IsDead)
		{
			UpdateVulnerability();

			float speed = mPathFollower.NormalizedSpeed * mPathFollower.PathFollower.Direction.GetScalar();
			// The lerp factor is per frame: with SpeedSmoothness 10 and a 0.016 s frame, it closes
			// 16% of the gap.
			mSmoothSpeed = Mathf.Lerp(mSmoothSpeed, speed, Time.deltaTime * SpeedSmoothness);

			Animator.SetFloat(sSpeedHash, mSmoothSpeed);
		}

		// The countdown runs whether or not the crab is dead.
		if(MoveMath.CountdownToZero(ref mCurrentWait))
		{
			ChangeDirection();
		}
	}

	void UpdateVulnerability()
	{
		Vector3 vulnerabilityZone = PlayerTracker.GetAsTransform().position - Vulnerability.position;
		float angle = Vector3.Angle(Vector3.up, vulnerabilityZone.normalized);

		// True when the player is outside the cone of VulnerableAngle around world up from the
		// Vulnerability point; inside that cone, the body colliders and punch trigger are switched
		// off. A change is applied only when it differs from the punch collider's current state.
		bool inVulnerableArea = angle > VulnerableAngle;
		if (mCrabPunch.Enabled != inVulnerableArea)
		{
			// toggle body colliders
			SetCollidersEnabled(inVulnerableArea);
			mCrabPunch.SetEnable(inVulnerableArea);
		}
	}

	public float GetSnappedAngleTo(Transform target)
	{
		// Returns 0 when the target has a lower X than the crab, and 180 otherwise, including an
		// equal X.
		float snappedAngle = (target.position - transform.position).x < 0 ? 0 : 180;
		return snappedAngle;
	}

	public void ChangeDirection()
	{
		float intervalLength = Random.Range(MinPathInterval, 1);
		// change sign depending on direction
		intervalLength *= mPathFollower.PathFollower.Direction.GetInvertedDirection().GetScalar();

		float startTime = mPathFollower.PathFollower.CurrentProgress;
		float endTime = startTime + intervalLength;

		// limit interval to path's valid space
		if (endTime < 0)
		{
			intervalLength -= endTime;
			endTime = 0;
		}
		else if (endTime > 1)
		{
			intervalLength -= endTime - 1;
			endTime = 1;
		}

		float finalSectionDuration = Mathf.Abs(intervalLength) * mPathFollower.GetDuration();

		mPathFollower.PathFollower.RunSection(startTime, endTime, finalSectionDuration);
	}

	public System.Type GetCustomizableParametersType()
	{
		return typeof(CrabParameters);
	}
}
