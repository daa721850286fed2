/*
 * Keeps a collider switched off for Delay seconds each time the object is enabled, then turns it
 * back on through a callback registered with TimedCallbackManager. Awake records whether the
 * collider started enabled. OnEnable disables the collider and schedules ReenableCollider, which
 * turns it on and drops the callback. OnDisable and OnDestroy remove any pending callback.
 * Enabling and disabling do nothing while PauseController reports a pause.
 */
using System;
using UnityEngine;

/// <summary>
/// Example usage: prevents the player from being hit by pickups right after they are spawned
///  by a Spawner.
/// </summary>
public class DelayColliderActivation : MonoBehaviour
{
    // Fields ----------------------------------------------------------------------------------------------------------

    public float Delay;

    private bool mOriginallyEnabled;
    private Collider mCollider;
    private Action mReenableColliderAction;
    private TimedCallbackManager.TimedCallbackData mTimedCallbackData;


    // Unity Methods ---------------------------------------------------------------------------------------------------

    private void Awake()
    {
        mCollider = this.GetComponentWithAssert<Collider>();

        mOriginallyEnabled = mCollider.enabled;
        // The delegate is created once, so the same Action instance is passed each time the
        // callback is registered.
        mReenableColliderAction = ReenableCollider;
    }

    private void OnEnable()
    {
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        // A collider that started disabled stays disabled. With a Delay of zero or less, the
        // collider is simply set back to its original state.
        if (Delay > 0 && mOriginallyEnabled)
        {
            mCollider.enabled = false;

            mTimedCallbackData = MonoBehaviourSingleton<TimedCallbackManager>.instance.AddUpdateAction(mReenableColliderAction, Delay, false);
        }
        else
        {
            mCollider.enabled = mOriginallyEnabled;
        }
    }

    private void OnDisable()
    {
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        RemoveTimedCallback();
    }

    private void OnDestroy()
    {
        RemoveTimedCallback();
    }


    // Other Methods ---------------------------------------------------------------------------------------------------

    private void ReenableCollider()
    {
        mCollider.enabled = true;
        RemoveTimedCallback();
    }

    private void RemoveTimedCallback()
    {
        if (MonoBehaviourSingleton<TimedCallbackManager>.exists && mTimedCallbackData)
        {
            MonoBehaviourSingleton<TimedCallbackManager>.instance.RemoveUpdateAction(mTimedCallbackData);
            mTimedCallbackData = null;
        }
    }
}
