using UnityEngine;

/// Subscribes to the given Lock and re-dispatches its unlock event
/// through this GameObject's event dispatcher.
[RequireComponent(typeof(ObjectEventDispatcher))]
public class UnlockListener : MonoBehaviour
{
    public Lock Lock;
    private ObjectEventDispatcher mObjectEventDispatcher;

    private void Start()
    {
        // This is fetched in Start rather than Awake, because Start runs after the Lock's Awake
        // has assigned its dispatcher.
        mObjectEventDispatcher = this.GetComponentWithAssert<ObjectEventDispatcher>();

        if (Lock != null)
        {
            Lock.SubscribeToUnlock( OnUnlockedEvent );
        }
    }

    private void OnDestroy()
    {
        if (Lock != null)
        {
            // Unsubscribing keeps the lock from calling back into a destroyed listener.
            Lock.UnsubscribeFromUnlock( OnUnlockedEvent );
        }
    }

    /// Re dispatch the event onto this GameObject
    private void OnUnlockedEvent(UnlockedEvent eventParams)
    {
        mObjectEventDispatcher.Dispatch( eventParams );
    }
}
