/*
 * Calls Instantiate when the object's HealthDepletedEvent fires, either at once or, with
 * WaitTillDisable, on the next OnDisable. A disable while paused leaves the pending flag set, so a
 * pause does not trigger the spawn. The flag is cleared after one instantiation.
 */
using UnityEngine;

/// <summary>
/// Instantiates a GameObject on death.
/// </summary>
[RequireComponent(typeof(ObjectEventDispatcher))]
public class InstantiateOnDeath : InstantiateOn
{
    public bool WaitTillDisable;

    private ObjectEventDispatcher   mObjEventDispatcher;
    private bool                    mShouldInstantiateOnDisable;

    private void Awake()
    {
        mObjEventDispatcher = this.GetComponentWithAssert<ObjectEventDispatcher>();
        mObjEventDispatcher.Subscribe<HealthDepletedEvent>(OnHealthDepleted);
    }

    private void OnDestroy()
    {
        mObjEventDispatcher.Unsubscribe<HealthDepletedEvent>(OnHealthDepleted);
    }

    private void OnHealthDepleted(HealthDepletedEvent healthEvent)
    {
        if (WaitTillDisable)
            mShouldInstantiateOnDisable = true;
        else
            Instantiate();
    }

    private void OnDisable()
    {
        if (PauseController.instance.IsPaused)
        {
            return;
        }

        if (mShouldInstantiateOnDisable)
        {
            Instantiate();
            // Cleared so a later disable without a new death does nothing.
            mShouldInstantiateOnDisable = false;
        }
    }
}
