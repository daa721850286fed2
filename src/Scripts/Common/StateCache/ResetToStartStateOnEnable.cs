/*
 * Restores the start state of the ObjectStateCache on this object each time it is re-enabled,
 * except on the first enable or during a pause. It removes itself when a
 * ToggleEnableOnTriggerAreaEvent is on the same object.
 */
using UnityEngine;

[DisallowMultipleComponent]
[RequireComponent(typeof(ObjectStateCache))]
public class ResetToStartStateOnEnable : MonoBehaviour
{
    private ObjectStateCache mObjectStateCache;
    private bool mInitialEnableDone;
    private bool mIsResetting;

    void Awake()
    {
        mObjectStateCache = this.GetComponentWithAssert<ObjectStateCache>();

        var childComponent = GetComponent<ToggleEnableOnTriggerAreaEvent>();
        if (childComponent)
        {
            // Destroy takes effect later, but the first OnEnable is skipped anyway.
            Destroy(this);
        }
    }

    void OnEnable()
    {
        if (!mInitialEnableDone)
        {
            mInitialEnableDone = true;
            return;
        }

        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }
        // Applying the start state can call SetActive on this object, which runs OnEnable again
        // during the reset. This flag stops that nested call.
        if (mIsResetting)
        {
            return;
        }

        mIsResetting = true;
        mObjectStateCache.ResetToStartState();
        mIsResetting = false;
    }
}
