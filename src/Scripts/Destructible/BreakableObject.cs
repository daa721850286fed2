/*
 * Breaks an object once: it hides the solid part, then runs the configured break outcomes and
 * announces the result through ObjectBrokenEvent on the required ObjectEventDispatcher. Breaking
 * is triggered by Break, by an AttackedEvent, or by a collision with a layer in BreaksOnLayerMask.
 * The outcomes are: reveal or spawn ObjectToEnable, a pooled particle effect, a pooled spawned
 * prefab, a sound, pooled broken pieces pushed away from the hit point, and the Destroy component.
 * Re-enabling the object restores the solid, hides ObjectToEnable again and allows another break.
 * Components on ObjectToEnable that implement ISpawnableFromBreakableObject are told about enable,
 * disable and break.
 */
using UnityEngine;

[RequireComponent(typeof(ObjectEventDispatcher))]
public class BreakableObject : MonoBehaviour
{
	[Header("Basic object setup.")]
	public GameObject Solid;

	public GameObject BrokenPrefab;

	[Header("Breaking effects and things to do once the object breaks:")]
	public string SoundEffect;

	[Tooltip("OPTIONAL: Particle effect to spawn once the object breaks.")]
	public GameObject BreakParticleEffectPrefab;

	public bool InheritRotationForParticleEffect;

	[Header("Spawning options - both optional!")]
	[Tooltip("Prefab of the object that we'd like to spawn upon destruction")]
	public GameObject PrefabToSpawn;

	[Tooltip("Reference to an object in the scene that should be enabled once the object is destroyed.")]
	public GameObject ObjectToEnable;

	[Tooltip("Optional position offset for the spawned object (useful if GameObject's pivot is not in the center of the object for whatever reason)")]
	public Vector3 SpawnOffset = Vector3.zero;

	public float MinImpulsePower = 5f;

	public float MaxImpulsePower = 10f;

	public LayerMask BreaksOnLayerMask;

	private Destroy mDestroy;

	private ObjectEventDispatcher mObjectEventDispatcher;

	private bool mBroken;

	private ObjectBrokenEvent mObjectBrokenEvent = new ObjectBrokenEvent();

	private ISpawnableFromBreakableObject[] mObjectToEnableSpawnableFromBreakableObject = new ISpawnableFromBreakableObject[0];

	/// <summary>
	/// These components are collected and initialised once here, and reused for every later enable,
	/// disable and break.
	/// </summary>
	public void Awake()
	{
		if (ObjectToEnable != null)
		{
			mObjectToEnableSpawnableFromBreakableObject = ObjectToEnable.GetComponents<ISpawnableFromBreakableObject>();
			for (int i = 0; i < mObjectToEnableSpawnableFromBreakableObject.Length; i++)
			{
				mObjectToEnableSpawnableFromBreakableObject[i].InitSpawnable();
			}
		}
		mDestroy = GetComponent<Destroy>();
		mObjectEventDispatcher = GetComponent<ObjectEventDispatcher>();
	}

	private void Start()
	{
		// The data cache is updated only after ObjectToEnable is deactivated, so the start state
		// it records is taken with the object hidden.
		if ((bool)ObjectToEnable)
		{
			ObjectToEnable.SetActive(false);
			GameObjectDataCache component = ObjectToEnable.GetComponent<GameObjectDataCache>();
			if ((bool)component)
			{
				component.UpdateStartState();
			}
		}
	}

	public void Break()
	{
		Break(base.transform.position);
	}

	private void Break(Vector3 hitPoint)
	{
		// The flag keeps repeated hits or collisions from breaking the object twice. Only OnEnable
		// clears it.
		if (mBroken)
		{
			return;
		}
		mBroken = true;
		Transform transform;
		// Effects and spawns are placed using the solid part's transform when one is set,
		// otherwise this object's own transform.
		if (Solid != null)
		{
			Solid.SetActive(false);
			transform = Solid.transform;
		}
		else
		{
			transform = base.transform;
		}
		if (ObjectToEnable != null)
		{
			EnableObject(hitPoint);
		}
		if (BreakParticleEffectPrefab != null)
		{
			Quaternion quaternion = ((!InheritRotationForParticleEffect) ? Quaternion.identity : transform.rotation);
			PoolableGameObject pooledGameObject = DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(BreakParticleEffectPrefab, transform.position, quaternion);
		}
		if (PrefabToSpawn != null)
		{
			SpawnPrefab(hitPoint, transform);
		}
		if (!string.IsNullOrEmpty(SoundEffect))
		{
			AudioEngine.PostEvent(SoundEffect, base.gameObject);
		}
		if ((bool)BrokenPrefab)
		{
			InstantiateBrokenPrefab(hitPoint, transform);
		}
		if (mDestroy != null)
		{
			mDestroy.DestroyObject();
		}
		// The event is sent last, so its SpawnedPrefab and BrokenInstance fields have been filled
		// in by SpawnPrefab and InstantiateBrokenPrefab.
		mObjectEventDispatcher.Dispatch(mObjectBrokenEvent);
	}

	public void OnAttackedEvent(AttackedEvent ev)
	{
		// The attack's position is used as the hit point, so the broken pieces fly away from the
		// attacker.
		Break(ev.AttackHitInfo.Attack.transform.position);
	}

	public void OnEnable()
	{
		// Both OnEnable and OnDisable do nothing while paused. Toggling the object during a pause
		// therefore neither resets the break state nor changes the subscription.
		if (Singleton<PauseController>.instance.IsPaused)
		{
			return;
		}
		if (Solid != null)
		{
			Solid.SetActive(true);
		}
		mObjectEventDispatcher.Subscribe<AttackedEvent>(OnAttackedEvent);
		if ((bool)ObjectToEnable)
		{
			for (int i = 0; i < mObjectToEnableSpawnableFromBreakableObject.Length; i++)
			{
				mObjectToEnableSpawnableFromBreakableObject[i].OnBreakableEnable();
			}
			ObjectToEnable.SetActive(false);
		}
		mBroken = false;
	}

	public void OnDisable()
	{
		if (!Singleton<PauseController>.instance.IsPaused)
		{
			for (int i = 0; i < mObjectToEnableSpawnableFromBreakableObject.Length; i++)
			{
				mObjectToEnableSpawnableFromBreakableObject[i].OnBreakableDisable(mBroken);
			}
			mObjectEventDispatcher.Unsubscribe<AttackedEvent>(OnAttackedEvent);
		}
	}

	private void EnableObject(Vector3 hitPoint)
	{
		for (int i = 0; i < mObjectToEnableSpawnableFromBreakableObject.Length; i++)
		{
			mObjectToEnableSpawnableFromBreakableObject[i].SpawnFromBreakableObject(hitPoint);
		}
		// When ObjectToEnable has spawnable components, they handle their own appearance from the
		// hit point. Only a plain object is activated directly.
		if (mObjectToEnableSpawnableFromBreakableObject.Length == 0)
		{
			ObjectToEnable.SetActive(true);
		}
	}

	private void SpawnPrefab(Vector3 hitPoint, Transform transformToUse)
	{
		// The offset is rotated into the transform's frame. For example, an offset of (0,0,1) with
		// a 90-degree yaw places the prefab at position plus (1,0,0). The prefab itself always
		// spawns with identity rotation.
		Vector3 spawnPosition = transformToUse.position + transformToUse.rotation * SpawnOffset;
		Quaternion identity = Quaternion.identity;
		PoolableGameObject pooledGameObject = DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(PrefabToSpawn, spawnPosition, identity);
		ISpawnableFromBreakableObject[] components = pooledGameObject.GetComponents<ISpawnableFromBreakableObject>();
		for (int i = 0; i < components.Length; i++)
		{
			components[i].InitSpawnable();
			components[i].SpawnFromBreakableObject(hitPoint);
		}
		mObjectBrokenEvent.SpawnedPrefab = pooledGameObject.gameObject;
	}

	private void InstantiateBrokenPrefab(Vector3 hitPoint, Transform transformToUse)
	{
		PoolableGameObject pooledGameObject = DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(BrokenPrefab, transformToUse.position, transformToUse.rotation, transformToUse.lossyScale);
		for (int i = 0; i < pooledGameObject.transform.childCount; i++)
		{
			Transform child = pooledGameObject.transform.GetChild(i);
			Rigidbody component = child.GetComponent<Rigidbody>();
			if ((bool)component)
			{
				component.Sleep();
				// Only direct children with a Rigidbody are pushed. Each one gets an impulse along
				// the normalised vector from the hit point to the child, shifted by its
				// centerOfMass, with a random strength between MinImpulsePower and
				// MaxImpulsePower. For example, a child at (1,0,0) with a hit at the origin and a
				// zero centre of mass gets (1,0,0) times a value such as 7. A zero vector
				// normalises to zero, which gives no push.
				Vector3 force = (component.transform.position - hitPoint + component.centerOfMass).normalized * Random.Range(MinImpulsePower, MaxImpulsePower);
				component.AddForce(force, ForceMode.Impulse);
			}
		}
		mObjectBrokenEvent.BrokenInstance = pooledGameObject.gameObject;
	}

	private void OnCollisionEnter(Collision collision)
	{
		// A collision breaks the object at its own position, not at the contact point.
		if (Layers.IsInLayerMask(collision.collider.gameObject.layer, BreaksOnLayerMask))
		{
			Break();
		}
	}
}
