/*
 * Spawns one ThrowablePickup at a time and holds off further spawns until that pickup is gone.
 * After spawning, it disables itself and subscribes to the pickup's pick-up and disable
 * notifications. Either callback drops the reference and re-enables the spawner, and CanSpawn
 * refuses while a reference is held. Thrown pickups skip the pick-up subscription, so only their
 * disable notification frees the spawner. The two flags record which subscriptions are live, so
 * OnDestroy removes only those.
 */
using System.Collections;
using UnityEngine;

public class PickupSpawner : TimedObjectSpawner
{
    public bool ThrowPickup = false;
    public ProjectileParams ThrowParams;

    protected ThrowablePickup mCurrentSpawnedPickup;
    private System.Action<ThrowablePickup> mOnPickedUp;
    private System.Action<OnDisableNotifier> mOnPickupDisabled;
    private bool mSubscribedToPickup = false;
    private bool mSubscribedToOnDisable = false;

    protected override void Awake()
    {
        base.Awake();

        // Checks to ensure compliance with required constraints.
        ObjectPrefab.GetComponentWithAssert<ThrowablePickup>();
        // Cached once, so each unsubscribe removes the same delegate instance that was added.
        mOnPickedUp = OnPickedUp;
        mOnPickupDisabled = OnPickupDisabled;
        mSubscribedToPickup = false;
        mSubscribedToOnDisable = false;
    }

    protected override void OnDestroy()
    {
        if (mSubscribedToPickup)
        {
            mCurrentSpawnedPickup.OnPickedUp -= mOnPickedUp;
            mSubscribedToPickup = false;
        }

        if (mSubscribedToOnDisable)
        {
            mCurrentSpawnedPickup.UnsubscribeFromOnDisable(mOnPickupDisabled);
            mSubscribedToOnDisable = false;
        }

        base.OnDestroy();
    }

    public override PoolableGameObject SpawnObject()
    {
        PoolableGameObject spawnedObject = base.SpawnObject();
        mCurrentSpawnedPickup = spawnedObject.GetComponent<ThrowablePickup>();
        if (ThrowPickup)
        {
            // The throw runs at the end of the current frame, after SpawnObject has already
            // returned.
            StartCoroutine(ThrowPickupAtEndOfFrame());
        }
        else
        {
            mCurrentSpawnedPickup.OnPickedUp += mOnPickedUp;
            mSubscribedToPickup = true;
        }

        mCurrentSpawnedPickup.SubscribeToOnDisable(mOnPickupDisabled);
        mSubscribedToOnDisable = true;

        // Stays disabled until OnPickedUp or OnPickupDisabled sets enabled back to true.
        enabled = false;

        return spawnedObject;
    }

    private IEnumerator ThrowPickupAtEndOfFrame()
    {
        yield return Yielders.EndOfFrame;
        mCurrentSpawnedPickup.Throw(transform.position, ThrowParams, false, true, true, true);
    }

    private void OnPickedUp(ThrowablePickup pickup)
    {
        pickup.OnPickedUp -= mOnPickedUp;
        mCurrentSpawnedPickup = null;
        mSubscribedToPickup = false;
        enabled = true;
    }

    private void OnPickupDisabled(OnDisableNotifier disableNotifier)
    {
        disableNotifier.Unsubscribe(mOnPickupDisabled);
        mSubscribedToOnDisable = false;

        // A pickup disabled before being picked up still has its pick-up handler attached, so the
        // handler is removed here too.
        if (mSubscribedToPickup)
        {
            mCurrentSpawnedPickup.OnPickedUp -= mOnPickedUp;
            mSubscribedToPickup = false;
        }

        mCurrentSpawnedPickup = null;
        enabled = true;
    }
    
    public override bool CanSpawn()
    {
        if (!base.CanSpawn())
        {
            return false;
        }

        return mCurrentSpawnedPickup == null;
    }
}
