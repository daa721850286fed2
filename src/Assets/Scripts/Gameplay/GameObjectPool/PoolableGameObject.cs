using System;
using UnityEngine;


// EVERYTHING THAT IS COVERED WITH THIS COMPONENT MUST BE ENABLED BEFORE PLACED INTO THE POOL.
// OTHERWISE THEIR GAME OBJECT STATES WILL BE CACHED INCORRECTLY DUE TO BEING DEACTIVATED INITIALLY.
[DisallowMultipleComponent]
public class PoolableGameObject: MonoBehaviour
{
	[HideInInspector]
	public bool IsCurrentlyPooled;
	private IPoolableResponder[] mPoolableResponders = null;

	public Action<PoolableGameObject> OnReturnedToPool;

	protected virtual void Awake()
	{
		// Gathered once, including children, but children inactive at Awake are skipped.
		// Responders added later are never notified.
		mPoolableResponders = GetComponentsInChildren<IPoolableResponder>();
	}

	/// <summary>
	/// Order: responders, then the callback, then deactivate and unparent. IsCurrentlyPooled is set
	/// last, so the store cannot hand the object out before teardown finishes.
	/// </summary>
	public virtual void ReturnToPool()
	{
		if (mPoolableResponders != null)
		{
			for (int i = 0; i < mPoolableResponders.Length; ++i)
			{
				mPoolableResponders[i].OnReturnedToPool();
			}
		}

		if (OnReturnedToPool != null)
		{
			OnReturnedToPool(this);
		}

		gameObject.SetActive(false);
		this.transform.SetParent(null);
		IsCurrentlyPooled = true;
	}

	/// <summary>
	/// Subclasses override this to delay the return, for example until effects fade.
	/// </summary>
	public virtual void ReturnToPoolDefaultBehaviour()
	{
		ReturnToPool();
	}
}
