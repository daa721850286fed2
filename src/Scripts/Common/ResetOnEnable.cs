/*
 * Makes re-enabling this object reset its resettable components through the ObjectReset on the
 * same object. The first enable and enables during a pause do nothing.
 */
using UnityEngine;

[DisallowMultipleComponent]
[RequireComponent(typeof(ObjectReset))]
public class ResetOnEnable : MonoBehaviour
{
    // Private.

    private ObjectReset mObjectReset;
    private bool mInitialEnableDone;
    


    // Private.

    private void Awake()
    {
        mObjectReset = this.GetComponentWithAssert<ObjectReset>();
    }

    private void OnEnable()
    {
        // The first OnEnable is skipped, so the initial activation does not cause a reset.
        if (!mInitialEnableDone)
        {
            mInitialEnableDone = true;
            return;
        }

        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        // No new reset starts while ObjectReset reports one already in progress.
        if (!mObjectReset.IsPerformingReset)
        {
            mObjectReset.DoResetOnResettableComponents();
        }
    }
}
