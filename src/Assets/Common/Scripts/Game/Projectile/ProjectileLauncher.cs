using UnityEngine;

public class ProjectileLauncher : MonoBehaviour, IResettable
{
	// The object who fired the projectiles
	public GameObject 				Owner;

	// A reference event dispatcher to post events.
	public ObjectEventDispatcher 	ObjEventDispatcher;

	// Used when we want to wait the destruction of the projectile before resuming the shoot in the parent attack
	public bool 					WaitForProjectileDestruction = false;

	public GameObject Projectile;

	public bool			OrientateProjectile = false;

	// Used to describe the behaviour of firing: if true it can be constantly be shooting at a steady rate
	[Tooltip("Can constantly be shooting at a steady rate")]
	public bool			ShootContinuously				= false;
	// if you want to fire multiple projectiles from different firing points
	[Tooltip("If you want to fire multiple projectiles from different firing points")]
	public bool			FireMultipleProjectiles			= false;
	[Tooltip("This is independent from the attack cooldown. It represents how often "
		+"a projectile is shot by this attack while it is active.")]
	public float		TimeBetweenShots		= 0.2f; // time between shots per second.
	public Transform[]	AttachmentPoints;

	// burst
	public bool			BurstMode				= false;			//enable burst mode
	public int			BurstProjectilesNumber	= 1;				// number of projectile to spit at a time when the burst mode is enabled
	public float		BurstProjectilesDelay;
    
  // Muzzle flash particle prefab
  public GameObject 		MuzzleFlash = null;

	public float			TimeTilNextShot { get { return mTimeTilNextShot; } }
	public bool				IsShooting { get { return mShooting; } }

	protected float			mTimeTilNextShot 		= 0; // When reaches 0, it's time to shoot something
	protected float			mSpeed					= 0;
	protected bool			mIsSpeedSet				= false;

	private bool			mShooting				= false;
	private int				mCurrentBurstProjectile = 0;
	private bool			mSkipBurstAdvance		= false;
	private ProjectileFiredEvent mFireEvent = new ProjectileFiredEvent();

	/// <summary>
	/// The speed override persists for later shots until Stop or DoReset clears mIsSpeedSet.
	/// </summary>
	public virtual void SetSpeed(float speed)
	{
		mSpeed = speed;
		mIsSpeedSet = true;
	}

	public void StartShooting()
	{
		// The cooldown timer is not reset here, so a cooldown left over from the previous shot
		// still delays the first shot.
		mCurrentBurstProjectile = 0;
		mShooting = true;
	}

  #region  IResettable
  public void DoReset()
  {
    mCurrentBurstProjectile = 0;
    mTimeTilNextShot = 0f;
    mShooting = false;
    mIsSpeedSet = false;
  }
  #endregion

  public void ApplyParams(ProjectileLauncherParams launcherParams)
	{
		Projectile = launcherParams.Projectile;
		TimeBetweenShots = launcherParams.TimeBetweenShots;
		WaitForProjectileDestruction = launcherParams.WaitForProjectileDestruction;
		BurstMode = launcherParams.BurstMode;
		BurstProjectilesNumber = launcherParams.BurstProjectilesNumber;
		BurstProjectilesDelay = launcherParams.BurstProjectilesDelay;
		OrientateProjectile = launcherParams.OrientateProjectile;
		ShootContinuously = launcherParams.ShootContinuously;
	}

	#region Monobehaviour
	//---------------------------------------------------------------
	// Update()
	//---------------------------------------------------------------
	public void Update()
	{
		// Fire effect
		mTimeTilNextShot -= Time.deltaTime;
		// The timer keeps counting down while not shooting, so after a long pause the next
		// StartShooting fires on the first Update.
		if (mShooting)
		{
			if (mTimeTilNextShot <= 0)
			{
				// The overshoot is used only if the timer crossed zero this frame. Example: timer
				// 0.01, deltaTime 0.03 gives -0.02, and the projectile is placed as if fired 0.02
				// s ago. If the timer was already expired before this frame, the offset is 0 so
				// stale time is not applied.
				float timeOffset = mTimeTilNextShot + Time.deltaTime <= 0 ? 0 : Mathf.Abs(mTimeTilNextShot);
				if (FireMultipleProjectiles)
				{
					for (int i=0; i<AttachmentPoints.Length; i++)
					{
						// Only the first attachment point advances the burst counter, so one
						// volley from all points counts as a single burst shot.
						mSkipBurstAdvance = i > 0;
						FireProjectile (AttachmentPoints[i], timeOffset);
					}
					mSkipBurstAdvance = false;
				}
				else
					FireProjectile(transform, timeOffset);
			}
		}
	}
	#endregion

	public void Stop()
	{
		// Only burst mode rewinds the counter. Clearing the speed flag makes the next start use
		// the projectile's own speed.
		if (BurstMode)
			mCurrentBurstProjectile = 0;
		mShooting = false;
		mIsSpeedSet = false;
	}

	protected virtual void FireProjectile(Transform fireTransform, float timeOffset)
	{
		if (MuzzleFlash != null)
		{
			GameObject instance = DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.
				GetPooledGameObject(MuzzleFlash, fireTransform.position, fireTransform.rotation).gameObject;
		}
		// With OrientateProjectile off, the projectile spawns unrotated, whatever the fire point's
		// rotation.
		GameObject projGo = DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance
			.GetPooledGameObject(Projectile, fireTransform.position, OrientateProjectile ? fireTransform.rotation : Quaternion.identity).gameObject;

		Projectile proj = projGo.GetComponent<Projectile>();

		FireProjectile (fireTransform, proj, timeOffset);
	}

	private void FireProjectile(Transform fireTransform, Projectile projectile, float timeOffset)
	{
		// Projectile init
		// speed overriden
		if (mIsSpeedSet)
			projectile.InitProjectileWithSpeedAndTimeOffset (this, fireTransform, mSpeed, timeOffset);
		else
			projectile.InitProjectileWithTimeOffset (this, fireTransform, timeOffset);
		// No burst type firings
		if (!BurstMode)
		{
			// Reset cooldown
			mTimeTilNextShot = TimeBetweenShots;

			// The launcher disables itself until this projectile returns to the pool.
			if (WaitForProjectileDestruction)
				StartProjectileWait (projectile);

			// In single-shot mode, one projectile ends shooting unless ShootContinuously is set.
			mShooting = ShootContinuously;

		}
		// Burst type firings
		else
		{
			if (!mSkipBurstAdvance)
				FireBurstProjectile (projectile);
			// A burst keeps shooting until the counter wraps back to 0 on its last projectile.
			mShooting = mCurrentBurstProjectile != 0 || ShootContinuously;
		}

		// call fire event only once we have fired
		DispatchFireEvent(projectile);
	}

	private void FireBurstProjectile(Projectile projectile)
	{
		// The last projectile of the burst (index BurstProjectilesNumber - 1) applies the full
		// TimeBetweenShots and rewinds the counter. With BurstProjectilesNumber 1, every shot
		// takes this branch, so BurstStart is never dispatched.
		if (mCurrentBurstProjectile == BurstProjectilesNumber -1)
		{
			mTimeTilNextShot = TimeBetweenShots;
			mCurrentBurstProjectile = 0;
			if (ObjEventDispatcher != null)
				ObjEventDispatcher.Dispatch<ProjectileLauncherBurstEnd>();
			if (WaitForProjectileDestruction)
				StartProjectileWait (projectile);
		}
		else
		{
			// Burst start is dispatched only for the first projectile of a burst.
			if (mCurrentBurstProjectile == 0 && ObjEventDispatcher != null)
				ObjEventDispatcher.Dispatch<ProjectileLauncherBurstStart>();
			mCurrentBurstProjectile++;
			// Between projectiles of a burst, the shorter BurstProjectilesDelay applies instead of
			// TimeBetweenShots.
			mTimeTilNextShot = BurstProjectilesDelay;
		}
	}

	private void StartProjectileWait(Projectile projectile)
	{
		var poolable = projectile.GetComponentWithAssert<PoolableGameObject>();
		poolable.OnReturnedToPool += OnProjectileReturnedToPool;
		// Disabling the component stops Update, so the cooldown timer freezes until
		// OnProjectileReturnedToPool re-enables it.
		enabled = false;
	}

	private void OnProjectileReturnedToPool(PoolableGameObject obj)
	{
		// Unsubscribing matters because the pooled object is reused. Otherwise a later, unrelated
		// return of it would re-enable this launcher.
		obj.OnReturnedToPool -= OnProjectileReturnedToPool;
		enabled = true;
	}

	private void DispatchFireEvent(Projectile projectile)
	{
		if (ObjEventDispatcher != null)
		{
			// A single event instance is reused, so listeners must not keep it: Projectile is
			// overwritten on the next shot.
			mFireEvent.Projectile = projectile;
			ObjEventDispatcher.Dispatch (mFireEvent);
		}
	}

	/// <summary>
	/// -1 means "continuous, no fixed end". Burst example: 3 projectiles at 0.1 s delay give 0.3.
	/// Single shots report 0.
	/// </summary>
	public float GetDuration()
	{
		if (ShootContinuously)
			return -1;
		if (BurstMode)
			return BurstProjectilesDelay * BurstProjectilesNumber;
		return 0;
	}
}
