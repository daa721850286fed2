/*
 * A projectile whose flight is the component's enabled state: Fire enables it, and Disable turns
 * it off while switching back on the child ComponentLODs that stay off in flight. Qualifying
 * trigger or collision hits start BeginStopThrowable. It raises OnBeginStop, waits for the end of
 * the frame, then destroys the object or plays the hit effect, and finally calls StopThrowable to
 * disable and raise OnStop. mStoppingThrowable keeps a stop from starting twice. While
 * mExplodeTonicActive is set, hits and successful attacks also trigger TonicExplosion.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(ObjectEventDispatcher))]
public class ThrowableProjectile : Projectile
{
	//--------------------------------------------------------------------------
	
	public System.Action OnBeginStop = null;
	public System.Action OnStop = null;
	
	//--------------------------------------------------------------------------
	
	[Tooltip("Play the OnHitEffect when the projectile's stops.")]
	public bool PlayHitEffectOnStop = true;
	public bool CameraShakeOnAttackSuccess;
	
	//--------------------------------------------------------------------------

	[Header("Tonic Explosion")]
	public SerialisedWwiseID AudioEventTonicExplode;
	public GameObject OnTonicExplodeEffect;
	public GameObject ExplodeTonicAttackPrefab;
	
	//-------------------------------------------------------------------------  
	
	private ComponentLOD[] mComponentLODs = new ComponentLOD[0];

	protected bool mExplodeTonicActive;

	//-------------------------------------------------------------------------
	
	protected ObjectEventDispatcher mObjectEventDispatcher;
	private bool mStoppingThrowable;
	
	//-------------------------------------------------------------------------  

	protected override void Awake()
	{
		base.Awake();	

		mObjectEventDispatcher = this.GetComponentWithAssert<ObjectEventDispatcher>();
		// Paired with the Unsubscribe in OnDestroy.
		mObjectEventDispatcher.Subscribe<AttackSuccessfulEvent>(OnAttackSuccessful);
	}

	protected virtual void Start()
	{
		// Collected once; later enables and disables only toggle these.
		mComponentLODs = GetComponentsInChildren<ComponentLOD>();
		EnableComponentLOD(false);
	}

	protected virtual void OnDestroy()
	{
		mObjectEventDispatcher.Unsubscribe<AttackSuccessfulEvent>(OnAttackSuccessful);
	}
		
	protected virtual void OnEnable()
	{
		if (Singleton<PauseController>.instance.IsPaused) return;

		EnableComponentLOD(false);
		mExplodeTonicActive = false;
	}

	protected virtual void OnDisable()
	{
		if (Singleton<PauseController>.instance.IsPaused) return;

		// Disable clears enabled before this runs, so this branch only runs when the object is
		// deactivated mid-flight, and the IsDestroying check keeps it from destroying twice.
		if (enabled && !mDestroy.IsDestroying())
		{
			Disable();
			if (DestroysOnHit)
			{
				mDestroy.DestroyObject();
			}
		}
		// Deactivation halts a running BeginStopThrowable before it reaches StopThrowable, so the
		// guard is cleared here.
		mStoppingThrowable = false;
	}

	private void EnableComponentLOD(bool enable)
	{
		for (int i = 0; i < mComponentLODs.Length; ++i)
		{
			mComponentLODs[i].enabled = enable;
		}
	}
	
	//-------------------------------------------------------------------------  
	
	public void Fire()
	{
		enabled = true;
	}

	public void Disable()
	{
		EnableComponentLOD(true);
		// Setting this raises OnDisable with enabled already false, so its destroy branch is
		// skipped.
		enabled = false;
	}
	
	//------------------------------------------------------------------------
	
	public override void OnTriggerEnter(Collider other)
	{
		if (!isActiveAndEnabled)
			return;
		
		if (!IsSelfHit(other) && TriggerStopsThrowable(other))
		{
			StartCoroutine(BeginStopThrowable(transform.position));

			if (mExplodeTonicActive)
				TonicExplosion();
		}
	}
	
	protected virtual void OnCollisionEnter(Collision collision)
	{
		if (!isActiveAndEnabled)
			return;
		
		Collider collider = collision.collider;
		if (IsValidCollision(collider))
		{
			// With DestroysOnHit any valid collider stops it; without it, enemy collisions don't
			// stop it but everything else does.
			if (ColliderStopsThrowable(collider))
			{
				StartCoroutine(BeginStopThrowable(collision.contacts[0].point));
			}

			// Explodes on any valid collision, whether or not it stopped.
			if (mExplodeTonicActive)
				TonicExplosion();
		}
	}
	
	//------------------------------------------------------------------------------------------------------------
	
	void OnAttackSuccessful(AttackSuccessfulEvent ev)
	{
		// TonicExplosion shakes the camera itself, so the plain shake only applies otherwise.
		if (mExplodeTonicActive)
			TonicExplosion();
		else if (CameraShakeOnAttackSuccess)
		{
			CameraManager.Instance.TriggerCameraShake(ECameraShakePreset.Default, false);
		}
	}

	protected void TonicExplosion()
	{
		if (ExplodeTonicAttackPrefab)
		{
			GameObject poolObj = (DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(ExplodeTonicAttackPrefab, transform.position, transform.rotation)).gameObject;
		}

		CameraManager.Instance.TriggerCameraShake(ECameraShakePreset.Default, false);

		if (OnTonicExplodeEffect)
		{
			GameObject effectObj = (DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(OnTonicExplodeEffect, transform.position, transform.rotation)).gameObject;
		}

		if (AudioEventTonicExplode.IsValid())
		{
			AudioEngine.PostEvent(AudioEventTonicExplode, gameObject);
		}

	}
	
	public IEnumerator BeginStopThrowable(Vector3 position)
	{
		// Later hits before StopThrowable finishes start coroutines that exit at once.
		if (!mStoppingThrowable)
		{
			mStoppingThrowable = true;
			if (OnBeginStop != null)
			{
				OnBeginStop();
			}
			
			yield return Yielders.EndOfFrame;	// This is to solve an issue with Celestine losing an attack momentum, and causing him to fall when he should be attacking

			if (DestroysOnHit)
			{
				DestroySelf();
			}
			else if (OnHitEffect && PlayHitEffectOnStop)
			{
				PlayHitFX(position);
			}

			// Runs even after DestroySelf, so OnStop is still raised.
			StopThrowable();
		}
	}
	
	public void StopThrowable()
	{
		Disable();
		if (OnStop != null)
		{
			OnStop();
		}
		// Cleared after OnStop, so a stop begun from an OnStop handler is ignored.
		mStoppingThrowable = false;
	}
	
	private bool ColliderStopsThrowable(Collider other)
	{
		return DestroysOnHit || !other.CompareTag(Tags.TagEnemy);
	}
	
	private bool TriggerStopsThrowable(Collider other)
	{
		return DestroysOnHit && other.CompareTag(Tags.TagEnemy);
	}
}
