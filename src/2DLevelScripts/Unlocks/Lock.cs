using UnityEngine;
using NodeCanvas.StateMachines;

public class Lock : MonoBehaviour
{
    public FSMOwner OnUnlockFSM;

    /// <summary>
    /// A single instance is reused for every unlock dispatch.
    /// </summary>
    private UnlockedEvent mUnlockedEvent = new UnlockedEvent();
    private bool mLocked = true;       ///  True if the object is locked and can trigger a dispatch of UnlockedEvent the first time it receives some input

    public bool Locked
    {
        get { return mLocked; }
    }
    protected ObjectEventDispatcher mObjectEventDispatcher;

    protected virtual void Awake()
    {
        // Every lock starts locked.
        mLocked = true;
        // Unlock and the subscribe methods use this dispatcher, so they must not run before Awake.
        mObjectEventDispatcher = this.GetComponentWithAssert<ObjectEventDispatcher>();
    }

    ///  Sets whether the object is locked
    ///  param name="locked" - Whether the object should be locked
    public void SetLocked( bool locked )
    {
        /// If we are becoming unlocked, trigger the unlock event
        if ( mLocked && !locked )
        {
            // Only a locked-to-unlocked transition dispatches. Unlocking an already unlocked lock,
            // or relocking, sends nothing.
            Unlock();
        }
        mLocked = locked;
        // This runs on every call, even when the state did not change.
        OnLockedStatusChanged();
    }

    ///  Called from SetLocked if the locked status is changed
    protected virtual void OnLockedStatusChanged()
    {
        /// Implement in derived class
    }

    ///  Unlocks the object and notifies all UnlockListener behaviours subscribed to this lock that the object has been unlocked
    protected void Unlock()
    {
        /// Give the event dispatcher the unlocked event to dispatch
        mObjectEventDispatcher.Dispatch( mUnlockedEvent );

        // This is set after the dispatch, so subscribers still read Locked as true inside their
        // callbacks. There is no guard here: calling Unlock while already unlocked dispatches
        // again.
        mLocked = false;

        // The FSM is optional. It starts only after subscribers have been notified.
        if ( OnUnlockFSM )
        {
            OnUnlockFSM.StartBehaviour();
        }
    }

    ///  Subscribe to when this object is unlocked
    public void SubscribeToUnlock( EventDispatcher<UnlockedEvent>.EventCallback onUnlockCallback )
    {
        mObjectEventDispatcher.Subscribe( onUnlockCallback );
    }

    ///  Unsubscribe to when this object is unlocked
    public void UnsubscribeFromUnlock( EventDispatcher<UnlockedEvent>.EventCallback onUnlockCallback )
    {
        mObjectEventDispatcher.Unsubscribe( onUnlockCallback );
    }

}
