using System;
using UnityEngine;

[DisallowMultipleComponent]
public class OnDisableNotifier : MonoBehaviour
{
    // Private.

    private Action<OnDisableNotifier> mOnDisableCallback;



    // Public.

    void OnDisable()
    {
        // Disables during pause send no notification and do not force the component back on.
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        // If the game object is disabled then notify subscribers.
        // If the component is disabled then keep the component enabled so that OnDisable messages are still received.
        if (gameObject.activeInHierarchy)
        {
            enabled = true;
        }
        else
        {
            if (mOnDisableCallback != null)
            {
                mOnDisableCallback(this);
            }
        }
    }

    public void Subscribe(Action<OnDisableNotifier> callback)
    {
        // Adding the same callback twice makes it run twice per notification.
        mOnDisableCallback += callback;
    }

    public void Unsubscribe(Action<OnDisableNotifier> callback)
    {
        mOnDisableCallback -= callback;
    }

    /// <summary>
    /// Invokes subscribers directly, whatever the object's active state.
    /// </summary>
    public void NotifySubscribers()
    {
        if (mOnDisableCallback != null)
        {
            mOnDisableCallback(this);
        }
    }
}
