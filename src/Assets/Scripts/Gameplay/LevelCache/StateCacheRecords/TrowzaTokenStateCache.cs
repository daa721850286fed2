/*
 * Saves whether a token was collected and, on restore, writes the flag back and broadcasts it
 * globally.
 */
using UnityEngine;

public class TrowzaTokenStateCache : AdditionalStateCache<TrowzaTokenStateCacheRecord>
{
}

public class TrowzaTokenStateCacheRecord : ObjectDataCacheRecord
{
    /// <summary>
    /// A single static event object is shared by every record and refilled before each dispatch.
    /// </summary>
    private static TrowzaTokenPickupResetEvent mTrowzaTokenPickupResetEvent = new TrowzaTokenPickupResetEvent();

    private bool mCollected;
    private TrowzaTokenPickup mTrowsaToken;

    public override void Init( GameObject token )
    {
        mTrowsaToken = token.GetComponentWithAssert<TrowzaTokenPickup>();
    }

    public override void Apply()
    {
        mTrowsaToken.HasBeenCollected = mCollected;
        mTrowzaTokenPickupResetEvent.Identifier = mTrowsaToken.PickupData.Identifier;
        mTrowzaTokenPickupResetEvent.HasBeenCollected = mTrowsaToken.HasBeenCollected;
        // Listeners get the token's identifier with its flag, so they can match the token without
        // holding a reference to it.
        EventDispatcher<TrowzaTokenPickupResetEvent>.Dispatch( mTrowzaTokenPickupResetEvent );
    }

    public override void Update()
    {
        mCollected = mTrowsaToken.HasBeenCollected;
    }
}
