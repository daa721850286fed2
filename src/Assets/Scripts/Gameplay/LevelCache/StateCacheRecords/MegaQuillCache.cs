/*
 * Saves and restores a used flag through the IMegaQuillCache component on the same object.
 */
using UnityEngine;

public class MegaQuillCache : AdditionalStateCache<MegaQuillCacheRecord>
{
}

public class MegaQuillCacheRecord : ObjectDataCacheRecord
{
	private IMegaQuillCache mMegaQuillCache;
	private bool mHasBeenUsed;

	public override void Apply()
	{
		mMegaQuillCache.SetHasBeenUsed( mHasBeenUsed );
	}

	public override void Init( GameObject gameObject )
	{
		mMegaQuillCache = gameObject.GetComponentWithAssert<IMegaQuillCache>();
		// Starts as unused instead of reading the component, so an Apply before any Update
		// restores unused.
		mHasBeenUsed = false;
	}

	public override void Update()
	{
		mHasBeenUsed = mMegaQuillCache.GetHasBeenUsed();
	}
}
