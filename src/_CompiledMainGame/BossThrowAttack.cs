/// <summary>
/// Throws a pooled pickup from the boss at a moment set by the Throw animation. ThrowWithDirection
/// or ThrowRigidbodyWithDirection stores a shaped direction and a throw type, then starts the
/// attack, which enables Update. Update copies PlayerSide into ThrowSide every frame. On the frame
/// the animation handler reports the Throw flag, it spawns and launches the pickup, dispatches
/// BossThrowEvent with it and stops the attack.
/// </summary>
public class BossThrowAttack : global::EnemyAttackModule<BossController>, IResettable
{
	private static readonly int sThrowSideHash = UnityEngine.Animator.StringToHash("ThrowSide");
	private static readonly int sPlayerSideHash = UnityEngine.Animator.StringToHash("PlayerSide");

	private static readonly string sThrowAnimFlag = "Throw";

	private enum ThrowingType
	{
		Throwable,
		Rigidbody
	}

	public ThrowablePickup Throwable;
	public UnityEngine.Transform ThrowingPoint;
	public float ThrowStrength;
	public float VerticalBoost;

	private ProjectileParams mParams;

	private AnimationEventHandler mAnimEventHandler;

	private UnityEngine.Vector3 mDirection;
	private ThrowingType mType;

	private global::BossThrowEvent mThrowEvent = new global::BossThrowEvent();


	public void DoReset()
	{
		enabled = false;
	}

	protected override void Awake()
	{
		base.Awake ();
		mAnimEventHandler = EnemyController.EnemyMain.GetComponentInChildren<global::AnimationEventHandler> ();
	}

	public override void StartAttack ()
	{
		base.StartAttack ();
		EnemyController.SetState (global::BossController.States.Throwing);
		enabled = true;
	}

	public override void StopAttack ()
	{
		base.StopAttack ();
		enabled = false;
	}

	public UnityEngine.Vector3 GetDirectionToTarget()
	{
		return EnemyController.GetDirectionToTargetFrom (ThrowingPoint.position);
	}

	private void Update()
	{		
		// This runs before the flag check, so the throw side follows the player while the
		// animation winds up.
		EnemyController.Animator.SetFloat (sThrowSideHash, EnemyController.Animator.GetFloat (sPlayerSideHash));

		if (!mAnimEventHandler.IsUpdateFlagSet (sThrowAnimFlag))
			return;

		global::ThrowablePickup thrown = null;

		switch (mType)
		{
			case ThrowingType.Rigidbody:
			{
				thrown = ThrowAsRigidbody();
				break;
			}
			case ThrowingType.Throwable:
			{
				thrown = ThrowThrowable();
				break;
			}
		}

		mThrowEvent.Throwable = thrown;
		ObjectEventDispatcher.Dispatch<BossThrowEvent>(mThrowEvent);

		StopAttack ();
	}

	private global::ThrowablePickup ThrowThrowable()
	{
		mParams.Speed = ThrowStrength;
		// The vertical boost is added after the direction was normalized, so it raises the arc and
		// also lengthens the direction vector.
		mParams.InitialDirection = mDirection + UnityEngine.Vector3.up * VerticalBoost;
		// Gravity is kept as a positive size: Unity's default of -9.81 becomes 9.81.
		mParams.Gravity = UnityEngine.Mathf.Abs(UnityEngine.Physics.gravity.y);

		global::PoolableGameObject poolableGo = global::DestroyableMonoBehaviourSingleton<global::GameObjectPooler>.instance.GetPooledGameObject (Throwable.gameObject, ThrowingPoint.position, UnityEngine.Quaternion.identity, Throwable.transform.localScale);

		global::ThrowablePickup pickup = poolableGo.GetComponentWithAssert<global::ThrowablePickup> ();
		pickup.Throw (ThrowingPoint.position, mParams, true);
		return pickup;
	}

	private global::ThrowablePickup ThrowAsRigidbody()
	{
		global::PoolableGameObject poolableGo = global::DestroyableMonoBehaviourSingleton<global::GameObjectPooler>.instance.GetPooledGameObject (Throwable.gameObject, ThrowingPoint.position, UnityEngine.Quaternion.identity, Throwable.transform.localScale);

		UnityEngine.Rigidbody rigidbody = poolableGo.GetComponentWithAssert<UnityEngine.Rigidbody> ();
		// The velocity is the direction times ThrowStrength plus VerticalBoost straight up; the
		// boost is not scaled by strength.
		rigidbody.velocity = mDirection * ThrowStrength + UnityEngine.Vector3.up * VerticalBoost;

		return poolableGo.GetComponentWithAssert<global::ThrowablePickup> ();
	}

	public void ThrowWithDirection(UnityEngine.Vector3 direction)
	{
		mType = ThrowingType.Throwable;

		// Only the sign of x is kept, and then y is clamped: (3, 4, 0) normalizes to (0.6, 0.8,
		// 0), becomes (1, 0.5, 0) and renormalizes to about (0.894, 0.447, 0).
		mDirection = direction.normalized;
		mDirection.x = UnityEngine.Mathf.Sign (direction.x);
		mDirection.y = UnityEngine.Mathf.Clamp (mDirection.y, -0.5f, 0.5f);
		mDirection.Normalize ();
		StartAttack ();
	}

	public void ThrowRigidbodyWithDirection(UnityEngine.Vector3 direction)
	{
		mType = ThrowingType.Rigidbody;

		mDirection = direction.normalized;
		mDirection.x = UnityEngine.Mathf.Sign (direction.x);
		// The rigidbody throw keeps flatter angles: the same (3, 4, 0) becomes (1, 0.25, 0), about
		// (0.970, 0.243, 0).
		mDirection.y = UnityEngine.Mathf.Clamp (mDirection.y, -0.25f, 0.25f);
		mDirection.Normalize ();
		StartAttack ();
	}
}
