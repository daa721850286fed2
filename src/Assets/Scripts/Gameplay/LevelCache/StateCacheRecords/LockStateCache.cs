/*
 * Saves a Lock's locked flag and writes it back through SetLocked on restore.
 */
using UnityEngine;

[RequireComponent( typeof( Lock ) )]
public class LockStateCache : AdditionalStateCache<LockDataCacheRecord>
{
}

public class LockDataCacheRecord : ObjectDataCacheRecord
{
    private Lock mLock;
    private bool mLockedCache;

    public override void Apply()
    {
        mLock.SetLocked(mLockedCache);
    }

    public override void Init( GameObject gameObject )
    {
        mLock = gameObject.GetComponentWithAssert<Lock>();
        // Captured at init so Apply has a value even before the first Update.
        mLockedCache = mLock.Locked;
    }

    public override void Update()
    {
        mLockedCache = mLock.Locked;
    }
}
