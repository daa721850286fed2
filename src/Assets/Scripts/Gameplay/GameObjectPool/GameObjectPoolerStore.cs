using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// The idea with this class is that is stores references to the pooled objects in a dictionary
// instead of having to search the whole scene. This makes it much faster.
// Anyone can store objects in it, IE. things that need to be replaced and destroyed.
// It is then up to the receiver of that object to determine when the pooled object has been
// destroyed.
public class GameObjectPoolerStore: MonoBehaviourSingleton<GameObjectPoolerStore>
{
	// Pre-allocated temp variables:
	private Dictionary<GameObject, List<PoolableGameObject>> mPools = new Dictionary<GameObject, List<PoolableGameObject>>();
	/// <summary>
	/// Cached once so the recursive child walk does not allocate a delegate on every call.
	/// </summary>
	private System.Action<Transform> mEnableChildrenIfDisabled;
	private List<Transform>	mChildrenToDisable = new List<Transform>();

	protected override void Awake()
	{
		base.Awake();

		mEnableChildrenIfDisabled = new System.Action<Transform>(EnableChildrenIfDisabled);
	}

	/// <summary>
	/// Lists from several poolers that share a prefab merge into one list per prefab. Warm-up runs
	/// a frame later.
	/// </summary>
	public void AddObjectsToStore(List<GameObjectPooler.PoolInfo> poolInfoSourceList)
	{
		for (int i = 0; i < poolInfoSourceList.Count; ++i)
		{
			GameObjectPooler.PoolInfo poolInfo = poolInfoSourceList[i];

			if (poolInfo.Prefab != null)
			{
				List<PoolableGameObject> pool = null;
				if (mPools.TryGetValue(poolInfo.Prefab, out pool) == false)
				{
					pool = GenerateNewPoolForPrefab(poolInfo.Prefab);
				}
				
				pool.AddRange(poolInfo.Instances);
			}
		}

		StartCoroutine(InitialiseNextFrame(poolInfoSourceList));
	}

	private IEnumerator InitialiseNextFrame(List<GameObjectPooler.PoolInfo> poolInfoSourceList)
	{
		yield return null; // Wait till objects destroyed

		// During the pooling process we need to turn them on and then back off causing
		// issues with single use callback subscribers like the GameObjectPoolDelegate
		PauseController.instance.Pause(true);

		for (int i = 0; i < poolInfoSourceList.Count; ++i)
		{
			GameObjectPooler.PoolInfo poolInfo = poolInfoSourceList[i];

			if (poolInfo.Prefab)
			{
				// The count is read once, so instances added during the loop are not warmed.
				int count = poolInfo.Instances.Count;
				for (int j = 0; j < count; ++j)
				{
					PoolableGameObject instance = poolInfo.Instances[j];
					// Only idle instances that are inactive in the hierarchy get the activate and
					// deactivate pass.
					if (instance != null && instance.IsCurrentlyPooled)
					{
						GameObject gameObject = instance.gameObject;

						if (! gameObject.activeInHierarchy)
						{
							// Wake up all children
							gameObject.SetActive(true);

							// Activate / Deactivate children, and store information about them.
							TransformExtensions.ForEachChildRecursive(gameObject.transform, mEnableChildrenIfDisabled);
							// Re-disables exactly the children that were inactive, so their own
							// state is restored after the wake-up.
							foreach (Transform disableThisChild in mChildrenToDisable)
							{
								disableThisChild.gameObject.SetActive(false);
							}
							mChildrenToDisable.Clear();

							// Notify ReplaceableObject module that an instance is ready to be used.
							gameObject.SetActive(false);

							GameObjectDataCache dataCache = instance.GetComponent<GameObjectDataCache>();
							if (dataCache)
							{
								dataCache.UpdateStartState();
							}
						}
					}
				}
			}
		}

		PauseController.instance.Pause(false);
	}

	/// <summary>
	/// Records each child it turns on so the caller can switch it back off.
	/// </summary>
	private void EnableChildrenIfDisabled(Transform child)
	{
		if (! child.gameObject.activeSelf)
		{
			child.gameObject.SetActive(true);
			mChildrenToDisable.Add(child);
		}
	}

	public void AddObjectToStore(GameObject prefab, PoolableGameObject pooledObject)
	{
		List<PoolableGameObject> pool = null;
		if (mPools.TryGetValue(prefab, out pool) == false)
		{
			pool = GenerateNewPoolForPrefab(prefab);
		}
		
		pool.Add(pooledObject);
	}

	/// <summary>
	/// Returns the existing list when present, so a second call never reaches Dictionary.Add with a
	/// duplicate key.
	/// </summary>
	private List<PoolableGameObject> GenerateNewPoolForPrefab(GameObject prefab)
	{
		List<PoolableGameObject> pool = null;
		if (mPools.TryGetValue(prefab, out pool))
		{
			return pool;
		}
		
		pool = new List<PoolableGameObject>();
		mPools.Add(prefab, pool);
		return pool;
	}

	/// <summary>
	/// Hands out the first idle instance in list order and marks it in use before returning.
	/// Returns null when the prefab has no list or no idle entry.
	/// </summary>
	public PoolableGameObject GetPooledGameObject(GameObject prefab)
	{
		if (prefab == null)
			return null;

		List<PoolableGameObject> pool = null;
		if (mPools.TryGetValue(prefab, out pool) == false)
		{
			return null;
		}

		// Check if there's one in the pool that we can use
		for (int i = 0; i < pool.Count; ++i)
		{
			PoolableGameObject pooledObject = pool[i];

			// In some cases objects might have been removed from the list but
			// the client has still yet to remove its internal reference.
			// In this case we remove that client object from the list.
			if (pooledObject != null)
			{
				if (pooledObject.IsCurrentlyPooled)
				{
					pooledObject.IsCurrentlyPooled = false;

					// We have to reset the scale since we're not parenting it to a transform
					pooledObject.transform.localScale = prefab.transform.localScale;

					return pooledObject;
				}
			}
			else
			{
				pool.RemoveAt(i);
				// Steps back so the element shifted into slot i is not skipped.
				--i;
			}
		}
		return null;
	}

	// Because the PoolableGameObject may have been destroyed we must clean up our dictionary.
	public void PooledObjectsHaveBeenDestroyed()
	{
		// NOTE: We need this delay to be in a coroutine because this method
		// is called within the OnDestroy callback function of another script.
		// Therefor the object will still count itself as a member of the dictionary when we are/
		// trying to clean up. Therefore we wait a frame, until actually cleaning up.
		StartCoroutine(CleanupPoolInfoSourceListNextFrame());
	}

	private IEnumerator CleanupPoolInfoSourceListNextFrame()
	{
		yield return null;

		// Indexes with ElementAt instead of foreach, since entries are removed during the loop.
		for (int poolIndex = mPools.Count - 1; poolIndex >= 0 ; --poolIndex)
		{
			// Clear any pool that is now empty (due to its prefab being destroyed).
			var kvp = mPools.ElementAt(poolIndex);
			// A destroyed prefab compares equal to null through Unity's overloaded ==, yet its
			// reference still removes the key.
			if (kvp.Key == null)
			{
				mPools.Remove(kvp.Key);
				continue;
			}

			// Cleanup any null references as well.
			kvp.Value.RemoveAll((PoolableGameObject instance) =>
			{
				// Also true for destroyed instances, through Unity's null comparison.
				return instance == null;
			});

			if (kvp.Value.Count == 0)
			{
				mPools.Remove(kvp.Key);
			}
		}
	}
}
