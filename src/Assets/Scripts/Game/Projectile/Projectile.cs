/*
 * Moves a pooled projectile using velocities computed from its ProjectileParams, and removes it
 * after a valid trigger hit or when its lifetime runs out. A launcher calls one of the
 * InitProjectile variants to place it, set its direction and post the fire sound. After that, each
 * FixedUpdate hands a fresh velocity to the RigidbodyMover. A hit only sets mDestroyNextFrame,
 * which stops movement at once. The next Update then calls DestroySelf, which spawns any on-hit
 * attack and effect before handing the object to its Destroy component.
 */
using UnityEngine;
using UnityEngine.Serialization;
using ParadoxNotion.Design;

[RequireComponent(typeof(Destroy))]
[RequireComponent(typeof(PoolableGameObject))]
[RequireComponent(typeof(RigidbodyMover))]
public class Projectile : MonoBehaviour, IResettable
{
	/// <summary>
	/// A value of zero or less disables the lifetime limit.
	/// </summary>
	[SerializeField] public float				MaxLifeTime			= 2.0f;  // The time after which we're destructing

	// The audio event to play when the projectile is shooted.
	public			SerialisedWwiseID					AudioEventFire;

	// The audio event to play when the projectil hits an enemy.
	public 			SerialisedWwiseID					AudioEventHit;

	public			ProjectileParams			Params;

	// a particle prefab to spawn when the projectile gets destroyed
	public 			GameObject					OnHitEffect = null;

	// a hitbox to use when the projectile gets destroyed
	public 			GameObject					OnHitAttack = null;

	// If the projectile gets destroyed after a collision or after hitting the MaxLifeTime and a OnHitEffect is set play it
	[Tooltip("Play the OnHitEffect when the projectile's lifetime expires.")]
	public		bool					PlayHitEffectWhenDeactivated	= false;

	/// <summary>
	/// FormerlySerializedAs keeps values that were serialized under the name DestroyOnCollision.
	/// </summary>
	[FormerlySerializedAs("DestroyOnCollision")]
	public bool DestroysOnHit = true;

	/// <summary>
	/// When true, colliders on the owner's ancestors also count as self hits.
	/// </summary>
	public bool IsSelfHitAboveOwner = true;

	// Private stuff
	protected Vector3		mInitialPos				= Vector3.zero;
	/// <summary>
	/// Advanced in UpdateMovement and compared with MaxLifeTime in Update.
	/// </summary>
	protected float			mElapsedLifeTime		= 0;
	protected ProjectileLauncher mProjectileLauncher;
	protected Rigidbody mRigidbody;
	protected RigidbodyMover mRigidbodyMover;
	protected Destroy mDestroy;
	/// <summary>
	/// Set by a hit. It halts movement in FixedUpdate, and the next Update then destroys the
	/// projectile.
	/// </summary>
	protected bool mDestroyNextFrame = false;

  /// <summary>
  /// Read through the Destroy component rather than stored on this class.
  /// </summary>
  public PoolableGameObject PoolableGameObject
  { get { return mDestroy.PoolableGameObject; } }

  #region Monobehaviour
  //---------------------------------------------------------------
  // Awake()
  //---------------------------------------------------------------
  protected virtual void Awake()
	{
		mDestroy = this.GetComponentWithAssert<Destroy>();
		mRigidbody = this.GetComponentWithAssert<Rigidbody>();
		mRigidbodyMover = this.GetComponentWithAssert<RigidbodyMover>();
	}
	#endregion

  public virtual void DoReset() { }

  //---------------------------------------------------------------
  // Init()
  //---------------------------------------------------------------
  protected virtual void Init(Vector3 position)
	{
		mInitialPos = position;
		transform.position = mInitialPos;
		mElapsedLifeTime = 0;
		mDestroyNextFrame = false;
		if (AudioEventFire.IsValid ())
			AudioEngine.PostEvent (AudioEventFire, gameObject);
	}

	public virtual void InitProjectile(Vector3 initPos, ProjectileParams pparams)
	{
		Params = pparams;
		Init (initPos);
	}

	public virtual void InitProjectile(ProjectileLauncher launcher, ProjectileParams pparams)
	{
		mProjectileLauncher = launcher;
		InitProjectile (launcher.transform.position, pparams);
	}

	public virtual void InitProjectile(ProjectileLauncher launcher, Transform point)
	{
		mProjectileLauncher = launcher;
		// The firing point's forward axis sets the shot direction.
		Params.InitialDirection = point.forward;
		Init (point.position);
	}

	public virtual void InitProjectileWithTimeOffset(ProjectileLauncher launcher, Transform point, float timeOffset)
	{
		mProjectileLauncher = launcher;
		Params.InitialDirection = point.forward;
		// Moves the spawn point forward by the distance the projectile would already have covered
		// in timeOffset seconds. For example, a speed of 10 and an offset of 0.02 place it 0.2
		// units ahead of the point.
		Vector3 position = point.position + Params.InitialDirection * Params.Speed * timeOffset;
		Init (position);
	}

	public virtual void InitProjectileWithSpeed(ProjectileLauncher launcher, Transform point, float speed)
	{
		Params.Speed = speed;
		InitProjectile (launcher, point);
	}

	public virtual void InitProjectileWithSpeedAndTimeOffset(ProjectileLauncher launcher, Transform point, float speed, float timeOffset)
	{
		Params.Speed = speed;
		InitProjectile (launcher, point);
		// InitProjectile has already placed the projectile at the point and posted the fire sound.
		// This line then applies the same forward shift as InitProjectileWithTimeOffset, using the
		// new speed.
		mInitialPos += Params.InitialDirection * Params.Speed * timeOffset;
		transform.position = mInitialPos;
	}
	#region Monobehaviour
	//---------------------------------------------------------------
	// Update()
	//---------------------------------------------------------------
	public void Update()
	{
		// When MaxLifeTime is 0 or less, only a hit reaches DestroySelf through this path.
		if ((MaxLifeTime > 0 && mElapsedLifeTime >= MaxLifeTime) || mDestroyNextFrame)
		{
			DestroySelf ();
		}
	}

	//---------------------------------------------------------------
	// FixedUpdate()
	//---------------------------------------------------------------
	public void FixedUpdate()
	{
		if (!mDestroyNextFrame)
		{
			UpdateMovement ();
		}
	}
	#endregion

	//---------------------------------------------------------------
	// UpdateMovement()
	//---------------------------------------------------------------
	public virtual void UpdateMovement()
	{
        // Called from FixedUpdate, where Time.deltaTime returns the fixed timestep, so lifetime
        // advances by one physics step per call.
        mElapsedLifeTime += Time.deltaTime;

		Vector3 velocity = ProjectileUtils.GetVelocity(Params, mElapsedLifeTime);

		// RigidbodyMover clears requested velocities after each step, so the velocity must be
		// supplied again every FixedUpdate. A zero vector requests nothing.
		mRigidbodyMover.AddToVelocity(velocity);
	}

	#region Monobehaviour
	//---------------------------------------------------------------
	// OnTriggerEnter()
	//---------------------------------------------------------------
	public virtual void OnTriggerEnter(Collider other)
	{
		// Unity still sends trigger messages to disabled components, so a disabled projectile
		// would react without this check.
		if (!enabled)
			return;

		if (!mDestroyNextFrame && DestroysOnHit && IsValidCollision (other))
		{
			OnDestroyHit (other);
			return;
		}
	}
	#endregion

	protected void OnDestroyHit(Collider other)
	{
		if (AudioEventHit.IsValid ())
			AudioEngine.PostEvent (AudioEventHit, gameObject);
		// Destruction is deferred to Update. The flag also blocks later hits and any further
		// movement.
		mDestroyNextFrame = true;
	}

	/// <summary>
	/// Use when parenting the projectile to its owner.
	/// </summary>
	protected bool IsValidCollision(Collider other)
	{
		return !other.isTrigger && !IsSelfHit (other);
	}

	/// <summary>
	/// Use when parenting the projectile to its owner.
	/// </summary>
	protected bool IsSelfHit(Collider other)
	{
		// Without a launcher or owner, only the projectile itself and its children count as self.
		// IsChildOf returns true for the same transform as well as for descendants.
		if (!mProjectileLauncher || mProjectileLauncher.Owner == null)
			return other.transform.IsChildOf(transform);

		GameObject owner = mProjectileLauncher.Owner.gameObject;
		GameObject otherGo = other.gameObject;
		// A self hit is the owner, any owner descendant, the projectile or its children, or, when
		// IsSelfHitAboveOwner is set, any ancestor of the owner.
		return otherGo == owner ||
			otherGo.transform.IsChildOf(owner.transform) ||
			otherGo.transform.IsChildOf(transform) ||
			(IsSelfHitAboveOwner && owner.transform.IsChildOf(otherGo.transform));
	}

	//---------------------------------------------------------------
	// DestroySelf()
	//---------------------------------------------------------------
	public void DestroySelf()
	{
		// Ignores repeat calls while a destroy is already under way, so the on-hit attack and
		// effects spawn only once.
		if (mDestroy.IsDestroying())
			return;
		if (OnHitAttack)
		{
			GameObject instance = DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.
				GetPooledGameObject(OnHitAttack, transform.position, transform.rotation).gameObject;
			var realAttack = instance.GetComponentInChildrenWithAssert<Attack> ();
			// Stopping before starting makes the pooled attack instance begin again from the
			// start.
			realAttack.StopAttack ();
			realAttack.StartAttack ();
		}
		// Hit fx
		if (PlayHitEffectWhenDeactivated)
		{
			// The visual effect path also posts the hit sound, so the sound alone is posted only
			// when there is no effect.
			if (OnHitEffect != null)
			{
				PlayHitFX (transform.position);
			}
			else if (AudioEventHit.IsValid ())
				AudioEngine.PostEvent (AudioEventHit, gameObject);
		}

      mDestroy.DestroyObject ();
	}
	//---------------------------------------------------------------
	// PlayHitFX()
	//---------------------------------------------------------------
	public void PlayHitFX(Vector3 position)
	{
		// The effect appears at the given position but uses the projectile's rotation.
		GameObject instance = DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.
			GetPooledGameObject(OnHitEffect, position, transform.rotation).gameObject;
		if (AudioEventHit.IsValid ())
			AudioEngine.PostEvent (AudioEventHit, gameObject);
	}
}
