/*
 * Lock opened by a key throwable. Awake sets up hit parameters that accept key-tagged throwables
 * whether thrown, held or lying still, limited to Key when one is assigned. A qualifying trigger
 * or collision contact dispatches an UnlockAnimEvent on the object's dispatcher. Unlock only
 * happens when OnUnlockAnimComplete is called. On every change of locked status, Key is marked
 * used if the lock is now open and unused if it is locked again.
 */
using UnityEngine;

public class KeyLock : Lock
{
    public KeyPickup Key;

    private HitByThrowable.HitParams hitParams = new HitByThrowable.HitParams();
    private UnlockAnimEvent mUnlockAnimEvent = new UnlockAnimEvent();

    protected override void Awake()
    {
        base.Awake();

        hitParams.HitWhenNotThrown = true;
        hitParams.HitWhenPickedUp = true;
        hitParams.HitWhenThrown = true;
        hitParams.FilterByTag = ThrowableType.Key;
        hitParams.SpecificThrowable = Key;
    }

    private void OnTriggerEnter(Collider collider)
    {
        // With a specific key, only its pickup trigger counts; other colliders entering the
        // trigger are ignored before the throwable check.
        if (hitParams.SpecificThrowable && hitParams.SpecificThrowable.PickupTrigger != collider)
        {
            return;
        }

        // The shared hitParams carries the current collider into CheckHitByThrowable.
        hitParams.Collider = collider;

        if (HitByThrowable.CheckHitByThrowable(hitParams))
        {
            OnKeyUnlock();
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        hitParams.Collider = collision.collider;

        if (HitByThrowable.CheckHitByThrowable(hitParams))
        {
            OnKeyUnlock();
        }
    }

    protected override void OnLockedStatusChanged()
    {
        base.OnLockedStatusChanged();

        if (Key)
        {
            Key.SetHasBeenUsed(!Locked);
        }
    }

    private void OnKeyUnlock()
    {
        mObjectEventDispatcher.Dispatch<UnlockAnimEvent>(mUnlockAnimEvent);
    }

    public void OnUnlockAnimComplete()
    {
        Unlock();
    }
}
