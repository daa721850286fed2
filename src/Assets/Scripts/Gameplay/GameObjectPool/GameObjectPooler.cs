using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

// Creates and manages an array of pooled GameObjects, one pool for each prefab defined in the inspector.
public class GameObjectPooler: ReplaceableDestroyableMonoBehaviourSingleton<GameObjectPooler>
{
	public DevBool WarnAboutPoolerGrowth = false;
	[System.Serializable]
	public class PoolInfo
	{
		public GameObject Prefab;
		public List<PoolableGameObject> Instances;
		public int TotalRequired;
	}

	public List<PoolInfo>	PoolInfoSourceList = new List<PoolInfo>(); // Management structure for setting up the game object pools.


	/// <summary>
	/// Only the first pooler, or this one again, runs base.Awake. A second pooler is deactivated,
	/// but its instances are still unparented and handed to the store below.
	/// </summary>
	protected override void Awake()
	{
		if ((DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance == null) || (DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance == this))
		{
			base.Awake();

			// We don't need to set this object active because, its contents are moved into the GameObjectPoolerStore instead.
		}
		else
		{
			base.gameObject.SetActive(false);
		}

		// For each pool item, unparent its instances (because they are already loaded in to the scene inside this object)
		for (int i = 0; i < PoolInfoSourceList.Count; ++i)
		{
			PoolInfo poolInfo = PoolInfoSourceList[i];

			if (poolInfo.Prefab != null)
			{
				for (int j = 0; j < poolInfo.Instances.Count; ++j)
				{
					PoolableGameObject instance = poolInfo.Instances[j];
					if (instance)
					{
						// Only instances still parented under this pooler are marked pooled and
						// unparented. Instances already moved elsewhere keep their state.
						if (instance.transform.parent == this.transform)
						{
							instance.IsCurrentlyPooled = true;
							instance.transform.SetParent(null);
						}
					}
				}
			}
		}


		// This runs for both the primary pooler and a duplicate, so instances from a deactivated
		// duplicate can still be handed out.
		GameObjectPoolerStore.instance.AddObjectsToStore(PoolInfoSourceList);


		EventDispatcher<SceneLoaderUnloadingSceneEvent>.Subscribe(OnSceneLoaderUnloadingSceneEvent);
	}


	protected override void OnEnable()
	{
		// While paused, enabling does nothing, so the singleton handoff below only happens on an
		// unpaused enable.
		if (PauseController.instance.IsPaused)
			return;

		if (!exists)
		{
			base.OnEnable();
		}
		else if (DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance != this)
		{
			// If the replacement GameObjectPooler is already enabled, disable this one
			base.gameObject.SetActive(false);
		}
	}


	/// <summary>
	/// Every listed instance is destroyed, including ones currently in use.
	/// </summary>
	protected override void OnDestroy()
	{
		EventDispatcher<SceneLoaderUnloadingSceneEvent>.Unsubscribe(OnSceneLoaderUnloadingSceneEvent);

		for (int i = 0; i < PoolInfoSourceList.Count; ++i)
		{
			PoolInfo poolInfo = PoolInfoSourceList[i];
			for (int j = 0; j < poolInfo.Instances.Count; ++j)
			{
				PoolableGameObject instance = poolInfo.Instances[j];
				if (instance)
				{
					Destroy(instance.gameObject);
				}
			}

			// A null Prefab never matches a non-null prefab in GetPoolInfo, so this entry is no
			// longer found.
			poolInfo.Prefab = null;
		}

		// There could potentially be many objects left in the pooler.
		// Lets notify the store that there are no objects left.
		if (GameObjectPoolerStore.exists)
		{
			GameObjectPoolerStore.instance.PooledObjectsHaveBeenDestroyed();
		}

		base.OnDestroy();
	}

	private void OnSceneLoaderUnloadingSceneEvent(SceneLoaderUnloadingSceneEvent ev)
	{
		// If this pooler's own scene is unloading, every instance is put back in the pool and
		// moved into that scene to unload with it. Otherwise only instances living in the
		// unloading scene are pooled and moved into this pooler's scene.
		bool isUnloadingThisObjectsScene = (this.gameObject.scene == ev.Scene);

		for (int i = 0; i < PoolInfoSourceList.Count; ++i)
		{
			PoolInfo poolInfo = PoolInfoSourceList[i];
			for (int j = 0; j < poolInfo.Instances.Count; ++j)
			{
				PoolableGameObject instance = poolInfo.Instances[j];
				if (instance)
				{
					if (isUnloadingThisObjectsScene)
					{
						if (instance.IsCurrentlyPooled == false)
						{
							instance.ReturnToPool();
						}
						SceneManager.MoveGameObjectToScene(instance.gameObject, ev.Scene);
					}
					else if (instance.gameObject.scene == ev.Scene)
					{
						if (instance.IsCurrentlyPooled == false)
						{
							instance.ReturnToPool();
						}

						// Prevent this object from destroying on load
						// Move object to this GameObject's scene, and it will stay persistent
						SceneManager.MoveGameObjectToScene(instance.gameObject, this.gameObject.scene);
					}
				}
			}
		}

		if (isUnloadingThisObjectsScene)
		{
			// Once its own scene unloads, this pooler stops listening. OnDestroy unsubscribes
			// again.
			EventDispatcher<SceneLoaderUnloadingSceneEvent>.Unsubscribe(OnSceneLoaderUnloadingSceneEvent);
		}
	}

	public PoolableGameObject GetPooledGameObject(GameObject prefab, Transform targetParent)
	{
		// A non-null parent makes the offsets local to it.
		bool relativeToParent = (targetParent != null);
		return GetPooledGameObject(prefab, Vector3.zero, Quaternion.identity, targetParent:targetParent, relativeToParent:relativeToParent);
	}

	public PoolableGameObject GetPooledGameObject(GameObject prefab, Transform targetParent, Vector3 positionOffset)
	{
		bool relativeToParent = (targetParent != null);
		return GetPooledGameObject(prefab, positionOffset, Quaternion.identity, targetParent: targetParent, relativeToParent: relativeToParent);
	}

	public PoolableGameObject GetPooledGameObject(GameObject prefab, Transform targetParent, Vector3 positionOffset, Quaternion rotationOffset)
	{
		bool relativeToParent = (targetParent != null);
		return GetPooledGameObject(prefab, positionOffset, rotationOffset, targetParent: targetParent, relativeToParent: relativeToParent);
	}

	/// <summary>
	/// With a parent, the instance is attached with worldPositionStays false and zeroed before the
	/// target pose is applied. Scale is set only when given; otherwise it keeps the prefab scale
	/// the store reset it to.
	/// </summary>
	public PoolableGameObject GetPooledGameObject(GameObject prefab, Vector3 targetPosition, Quaternion targetRotation, Vector3? targetScale = null, Transform targetParent = null, bool relativeToParent = false, bool activate = true)
	{
		PoolableGameObject instance = GetOrInstantiatePooledGameObject(prefab);
		if (instance)
		{
			if (targetParent != null)
			{
				instance.transform.SetParent(targetParent, false);
				instance.transform.localPosition = Vector3.zero;
				instance.transform.localRotation = Quaternion.identity;
			}

			if (relativeToParent)
			{
				instance.transform.localPosition = targetPosition;
				instance.transform.localRotation = targetRotation;
			}
			else
			{
				instance.transform.position = targetPosition;
				instance.transform.rotation = targetRotation;
			}

			if (targetScale != null)
			{
				instance.transform.localScale = (Vector3)targetScale;
			}

			if (activate)
			{
				instance.gameObject.SetActive(true);
			}
		}

		return instance;
	}

	public PoolableGameObject GetPooledGameObject(GameObject prefab)
	{
		// The instance keeps whatever position and parent it already has.
		PoolableGameObject instance = GetOrInstantiatePooledGameObject(prefab);
		instance.gameObject.SetActive(true);

		return instance;
	}


	/// <summary>
	/// The store is tried first, and only when it has no idle instance is a new one created.
	/// Returns null only for a null prefab.
	/// </summary>
	private PoolableGameObject GetOrInstantiatePooledGameObject(GameObject prefab)
	{
		if (prefab == null)
			return null;

		PoolableGameObject instance = GameObjectPoolerStore.instance.GetPooledGameObject(prefab);

		if (instance)
		{
			// The SceneManager.MoveGameObjectToScene function accepts a gameobject instead of a pooledobject, 
			// so we must grab a reference to the gameObject.
			SceneManager.MoveGameObjectToScene(instance.gameObject, this.gameObject.scene);
		}

		if (!instance)
		{
			instance = InstantiatePoolableGameObject(prefab);
			// InstantiatePoolableGameObject registers the new instance as idle, so it is flipped
			// to in-use here before the store can hand it out again.
			instance.IsCurrentlyPooled = false;
			instance.transform.SetParent(null);
		}

		return instance;
	}

	private PoolableGameObject InstantiatePoolableGameObject(GameObject prefab)
	{
		// Instantiate game object
		GameObject gameObject = null;
		gameObject = (GameObject)Object.Instantiate(prefab);

		// Make sure we have a PoolableGameObject
		PoolableGameObject instance = gameObject.GetComponent<PoolableGameObject>();
		if (instance == null)
		{
			instance = gameObject.AddComponent<PoolableGameObject>();
		}

		// Add instance to runtime pool
		PoolInfo poolInfo = GetPoolInfo(prefab);
		if (poolInfo == null)
		{
			poolInfo = GenerateNewPoolInfo(prefab);
		}
		// Growth is recorded on this pooler, with a new PoolInfo created when the prefab is not
		// listed yet.
		poolInfo.Instances.Add(instance);

		// Add instance to "visible" pool
		gameObject.SetActive(true);

		// Activate / Deactivate children, and store information about them.
		gameObject.SetActive(false);

		// Set only after the activate and deactivate pass, matching the store's warm-up.
		instance.IsCurrentlyPooled = true;

		GameObjectDataCache dataCache = instance.GetComponent<GameObjectDataCache>();
		if (dataCache)
		{
			dataCache.UpdateStartState();
		}

		GameObjectPoolerStore.instance.AddObjectToStore(prefab, instance);

		return instance;
	}


	/// <summary>
	/// An amount of zero or less adds nothing.
	/// </summary>
	public void AddPoolableGameObjects(GameObject prefab, int amount)
	{
		for (int i = 0; i < amount; ++i)
		{
			InstantiatePoolableGameObject(prefab);
		}
	}

	/// <summary>
	/// Removes up to amount idle instances, newest first, and skips in-use ones. An amount of zero
	/// or less never meets the break, so every idle instance is removed.
	/// </summary>
	public void RemovePoolableGameObjects(GameObject prefab, int amount)
	{
		PoolInfo poolInfo = GetPoolInfo(prefab);
		if (poolInfo == null)
			return;

		int removedCount = 0;
		for (int i = poolInfo.Instances.Count - 1; i >= 0 ; --i)
		{
			PoolableGameObject instance = poolInfo.Instances[i];
			if (instance.IsCurrentlyPooled == false)
				continue;

			poolInfo.Instances.RemoveAt(i);
			Object.Destroy(instance.gameObject);

			removedCount++;
			if (removedCount == amount)
				break;
		}

		// We need to update the store when we remove these game objects
		if (GameObjectPoolerStore.exists)
		{
			GameObjectPoolerStore.instance.PooledObjectsHaveBeenDestroyed();
		}
	}

	/// <summary>
	/// Linear search that returns the first entry whose Prefab matches.
	/// </summary>
	private PoolInfo GetPoolInfo(GameObject prefab)
	{
		for (int i = 0; i < PoolInfoSourceList.Count; ++i)
		{
			if (PoolInfoSourceList[i].Prefab == prefab)
			{
				return PoolInfoSourceList[i];
			}
		}

		return null;
	}

	/// <summary>
	/// The new entry has an empty instance list and TotalRequired of 0.
	/// </summary>
	public PoolInfo GenerateNewPoolInfo(GameObject prefab)
	{
		PoolInfo poolInfo = new PoolInfo
		{
			Prefab = prefab,
			Instances = new List<PoolableGameObject>()
		};
		PoolInfoSourceList.Add(poolInfo);
		return poolInfo;
	}
}
