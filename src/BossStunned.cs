/// <summary>
/// Drops a stunned boss straight down to the ground. OnEnable sizes a position tween from the
/// boss's height and FallSpeed and sets the animator to the falling stage. FixedUpdate moves the
/// rigidbody along the tween and, when the tween ends, sets the ground-hit stage and disables
/// itself.
/// </summary>
public class BossStunned : global::EnemyExtension<global::BossController>
{
	public float FallSpeed;
	public TweenParams FallTweenParams;

	private static readonly int sStunnedFalling = 1;
	private static readonly int sStunnedGroundHit = 2;

	private static readonly int sStunnedStateHash = UnityEngine.Animator.StringToHash ("StunnedState");

	private global::RigidbodyMover mRigidbodyMover;

	private TweenVector3 mFallTween = new TweenVector3();

	protected override void Awake()
	{
		base.Awake ();
		mRigidbodyMover = EnemyController.RigidBody.GetComponentWithAssert<global::RigidbodyMover> ();
	}

	private void OnEnable()
	{
		// While paused, enabling does nothing, so a tween already in progress is left as it is.
		if (global::Singleton<global::PauseController>.instance.IsPaused) {
			return;
		}
		
		float fallDistance = EnemyController.EnemyMain.transform.position.y - EnemyController.GroundReference.position.y;
		// The duration is distance over speed: 6 units up with FallSpeed 3 gives 2 seconds. Abs
		// keeps it positive when the boss is below the ground.
		FallTweenParams.Duration = UnityEngine.Mathf.Abs(fallDistance / FallSpeed);
		UnityEngine.Vector3 groundPosition = new UnityEngine.Vector3 (EnemyController.EnemyMain.transform.position.x, EnemyController.GroundReference.position.y, 0);
		mFallTween.ChangeTweenParameters (EnemyController.EnemyMain.transform.position, groundPosition, FallTweenParams);

		EnemyController.LookAt.SetDefault ();
		EnemyController.Animator.SetInteger (sStunnedStateHash, sStunnedFalling);
	}

	private void FixedUpdate()
	{
		if (mFallTween.IsTweening ())
		{
			mFallTween.TweenValue ();
			// The mover gets the step from the current position to the tweened one, not an
			// absolute position.
			mRigidbodyMover.AddToPosition (mFallTween.CurrentValue - EnemyController.EnemyMain.transform.position);

			if (!mFallTween.IsTweening ())
			{
				EnemyController.Animator.SetInteger (sStunnedStateHash, sStunnedGroundHit);
				enabled = false;
			}
		}
	}
}
