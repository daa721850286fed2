/*
 * Plays and stops pooled visual effect prefabs by string identifier, where one identifier can map
 * to several AnimationEffect entries. Awake builds the identifier lookup and makes a private copy
 * of each selector asset, which OnDestroy destroys. Looping effects are tracked per identifier
 * with a reference count, and their Destroy components are handed back to the pooled data object
 * when the count reaches zero. One-shot effects that stay parented are tracked in a list until
 * they return to the pool by themselves or are stopped. Disabling this component or returning it
 * to the pool stops everything tracked.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

[DisallowMultipleComponent]
public class VisualEffects : MonoBehaviour, IAnimationEventListener, IPoolableResponder
{
	/// <summary>
	/// Running looping instances for one identifier plus how many callers still want them.
	/// </summary>
	private class InstantiatedEffectData
	{
		public int RefCount = 0;
		public List<Destroy> EffectDestroys = new List<Destroy>();
	}

	[Serializable]
	public class AnimationEffect
	{
		public string EffectIdentifier;
		public GameObject EffectPrefab;
		public VisualEffectSelector EffectSelector;
		public Transform EffectParent;

		public bool DetachFromParent = false;
		public bool PlayOnEnable = false;
		public bool InheritRotation = true;
		public bool KeepObjectTransform = true;
	}

	public DevBool IsLoggingEffects;
	public List<AnimationEffect> AnimationEffects = new List<AnimationEffect>();

	/// <summary>
	/// Identifier to every AnimationEffect sharing it; built in Awake, so lookups before Awake find
	/// nothing.
	/// </summary>
	private Dictionary<string, List<AnimationEffect>> mEffectsLookup = new Dictionary<string, List<AnimationEffect>>();
	private ObjectPool<InstantiatedEffectData> mInstantiatedEffectDataObjectPool;
	private Dictionary<string, InstantiatedEffectData> mInstantiatedEffects;
	/// <summary>
	/// Only one-shots left parented to this object are tracked, so they can be torn down along with
	/// it; detached ones are left to finish on their own.
	/// </summary>
	private List<PoolableGameObject> mOneShotEffectsThatAreNotDetached;
	private Action<PoolableGameObject> mEffectReturnedToPoolCallback;

	public VisualEffects()
	{
		// Capacity passed to the pool; ResetEffectData clears each data object's count and list
		// when it is returned.
		const int cPoolSizeThatShouldBeMoreThanEnough = 5;
		mInstantiatedEffectDataObjectPool = new ObjectPool<InstantiatedEffectData>(cPoolSizeThatShouldBeMoreThanEnough,
			ResetEffectData); 
		mInstantiatedEffects = new Dictionary<string, InstantiatedEffectData>();
		mOneShotEffectsThatAreNotDetached = new List<PoolableGameObject>();
	}

	private static void ResetEffectData(InstantiatedEffectData effectData)
	{
		effectData.RefCount = 0;
		effectData.EffectDestroys.Clear();
	}

	public void SetEnabled(bool enable)
	{
		enabled = enable;
	}

	private void Awake()
	{
		for(int i = 0; i < AnimationEffects.Count; ++i)
		{
			AnimationEffect effect = AnimationEffects[i];

			if(effect.EffectSelector)
			{
				effect.EffectSelector = Instantiate(effect.EffectSelector);
				effect.EffectSelector.Initialise(this);
			}

			if(!mEffectsLookup.ContainsKey(effect.EffectIdentifier))
			{
				List<AnimationEffect> effectsList = new List<AnimationEffect>();
				mEffectsLookup.Add(effect.EffectIdentifier, effectsList);
			}

			mEffectsLookup[effect.EffectIdentifier].Add(effect);
		}

		// The delegate is kept in a field so the same instance can be both subscribed and
		// unsubscribed.
		mEffectReturnedToPoolCallback = EffectReturnedToPool; 
	}

	private void OnEnable()
	{
		if(Singleton<PauseController>.instance.IsPaused)
		{
			return;
		}

		for(int i = 0; i < AnimationEffects.Count; ++i)
		{
			AnimationEffect animationEffect = AnimationEffects[i];

			if(animationEffect.PlayOnEnable)
			{
				// An effect counts as one-shot when its prefab carries DestroySelf; otherwise it
				// is tracked as looping.
				bool oneShot = animationEffect.EffectPrefab.GetComponent<DestroySelf>() != null;
				PlayEffect(animationEffect.EffectIdentifier, oneShot);
			}
		}
	}

	private void OnDisable()
	{
		if(Singleton<PauseController>.instance.IsPaused)
		{
			return;
		}

		StopEffects();
	}

	// When destroyed this object must also destroy any instantiated selector asset
	private void OnDestroy()
	{
		for(int i = 0; i < AnimationEffects.Count; ++i)
		{
			AnimationEffect effect = AnimationEffects[i];

			if(effect.EffectSelector)
			{
				Destroy(effect.EffectSelector);
			}
		}
	}

	/// <summary>
	/// If the identifier is already running, only its count rises, e.g. play, play, stop leaves the
	/// count at 1 and the effect still showing.
	/// </summary>
	public void PlayEffect(string effectIdentifier)
	{
		InstantiatedEffectData instantiatedData = null;
		mInstantiatedEffects.TryGetValue(effectIdentifier, out instantiatedData);
		if(instantiatedData != null)
		{
			++instantiatedData.RefCount;
		}
		else
		{
			PlayEffect(effectIdentifier, false);
		}
	}

	public void PlayOneShotEffect(string effectIdentifier)
	{
		PlayEffect(effectIdentifier, true);
	}

	public void PlayOneShotEffect(string effectIdentifier, Vector3 worldPosition)
	{
		PlayEffect(effectIdentifier, true, worldPosition);
	}

	public void StopEffect(string effectIdentifier)
	{
		StopEffect(effectIdentifier, false);
	}

	public void KillEffect(string effectIdentifier)
	{
		StopEffect(effectIdentifier, true);
	}

	private void StopEffect(string effectIdentifier, bool instantKill)
	{
		InstantiatedEffectData instantiatedData = null;
		mInstantiatedEffects.TryGetValue(effectIdentifier, out instantiatedData);
		if(instantiatedData == null)
		{
			return;
		}

		// The instances are removed only when the last matching stop brings the count to zero.
		--instantiatedData.RefCount;

		if(instantiatedData.RefCount > 0)
		{
			return;
		}

		for(int i = 0; i < instantiatedData.EffectDestroys.Count; ++i)
		{
			Destroy effectDestroy = instantiatedData.EffectDestroys[i];
			if(!effectDestroy || !effectDestroy.gameObject)
			{
				continue;
			}
			DestroyEffect(effectDestroy, instantKill);
		}

		// The entry is removed from the dictionary as well, so the next play spawns fresh
		// instances.
		mInstantiatedEffectDataObjectPool.ReturnToPool(instantiatedData, true);

		mInstantiatedEffects.Remove(effectIdentifier);
	}

	private void StopOneShotEffect(PoolableGameObject poolableEffect, bool instantKill)
	{
		Destroy effectDestroy = poolableEffect.GetComponent<Destroy>();
		if(!effectDestroy || !effectDestroy.gameObject)
		{
			return;
		}

		DestroyEffect(effectDestroy, instantKill);

		mOneShotEffectsThatAreNotDetached.Remove(poolableEffect);
		poolableEffect.OnReturnedToPool -= mEffectReturnedToPoolCallback;
	}

	private void DestroyEffect(Destroy effectDestroy, bool instantKill)
	{
		// Unparents first so the effect can finish on its own without following or dying with this
		// object.
		effectDestroy.gameObject.transform.SetParent(null);

		if(!effectDestroy.IsDestroying())
		{
			if(instantKill)
			{
				effectDestroy.DestroyObjectImmediate();
			}
			else
			{
				effectDestroy.DestroyObject();
			}
		}
	}

	/// <summary>
	/// Returns without spawning when this component is disabled, the identifier is unknown or no
	/// GameObjectPooler exists.
	/// </summary>
	private void PlayEffect(string effectIdentifier, bool oneShot, Vector3? worldPosition = null)
	{
		if(!enabled)
		{
			return;
		}

		if(!mEffectsLookup.ContainsKey(effectIdentifier))
		{
			return;
		}

		if(!GameObjectPooler.exists)
		{
			return;
		}

		List<AnimationEffect> animationEffectsForIdentifier = mEffectsLookup[effectIdentifier];
		for(int i = 0; i < animationEffectsForIdentifier.Count; ++i)
		{
			AnimationEffect animationEffect = animationEffectsForIdentifier[i];

			GameObject effectPrefab = animationEffect.EffectPrefab;

			if(animationEffect.EffectSelector)
			{
				effectPrefab = animationEffect.EffectSelector.GetEffectPrefab();
			}

			PoolableGameObject poolableEffect = GameObjectPooler.instance.GetPooledGameObject(effectPrefab);
			Destroy effectDestroy = poolableEffect.GetComponentWithAssert<Destroy>();

			Transform p = animationEffect.EffectParent ? animationEffect.EffectParent : transform;

			if(!animationEffect.DetachFromParent)
			{
				poolableEffect.transform.SetParent(p, animationEffect.KeepObjectTransform);
			}

			// A given world position overrides the parent position, as
			// PlayOneShotEffect(identifier, position) uses.
			poolableEffect.transform.position = worldPosition.HasValue == false ? p.position : worldPosition.Value;

			if(animationEffect.InheritRotation)
			{
				poolableEffect.transform.rotation = p.rotation;
			}
			else
			{
				poolableEffect.transform.rotation = Quaternion.identity;
			}

			// Every AnimationEffect under the identifier adds its Destroy to one shared entry, and
			// the count is reset to 1 rather than increased.
			if(!oneShot)
			{
				InstantiatedEffectData instantiatedData = null;
				mInstantiatedEffects.TryGetValue(effectIdentifier, out instantiatedData);
				if(instantiatedData == null)
				{
					instantiatedData = mInstantiatedEffectDataObjectPool.GetFromPool();
					mInstantiatedEffects.Add(effectIdentifier, instantiatedData);
				}

				instantiatedData.EffectDestroys.Add(effectDestroy);
				instantiatedData.RefCount = 1;
			}
			else
			{
				// Subscribing lets EffectReturnedToPool drop the entry if the effect finishes
				// before being stopped.
				if(!animationEffect.DetachFromParent)
				{
					poolableEffect.OnReturnedToPool += mEffectReturnedToPoolCallback;
					mOneShotEffectsThatAreNotDetached.Add(poolableEffect);
				}
			}
		}
	}

	public void StopEffects()
	{
		// The last entry stays in place while its count is above zero, so the loop keeps calling
		// stop on it until it is removed; every looping effect ends regardless of its count.
		while(mInstantiatedEffects.Count > 0)
		{
			var kvp = mInstantiatedEffects.ElementAt(mInstantiatedEffects.Count - 1);
			StopEffect(kvp.Key);
		}

		// Walks backwards because StopOneShotEffect removes items from this list.
		for(int i = mOneShotEffectsThatAreNotDetached.Count - 1; i >= 0; --i)
		{
			StopOneShotEffect(mOneShotEffectsThatAreNotDetached[i], false);
		}

		// Clears any entries that StopOneShotEffect skipped because their Destroy was gone.
		mOneShotEffectsThatAreNotDetached.Clear();
	}

	/// <summary>
	/// Pool callback for this object itself: stopping everything keeps its effects from carrying
	/// over to its next use.
	/// </summary>
	public void OnReturnedToPool()
	{
		StopEffects();
	}

	// If a one-shot effect has reached its own return to pool then remove it from our handling
	private void EffectReturnedToPool(PoolableGameObject poolableEffect)
	{
		mOneShotEffectsThatAreNotDetached.Remove(poolableEffect);
		poolableEffect.OnReturnedToPool -= mEffectReturnedToPoolCallback;
	}
}
