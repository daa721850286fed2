using System;
using UnityEngine;

/// <summary>
/// Maps one Player's height within this collider's bounds to the LEVEL_HEIGHT RTPC while that
/// Player is inside, and stays disabled otherwise.
/// </summary>
[DisallowMultipleComponent]
public class AudioTargetYPositionTracker : MonoBehaviour
{
    private static readonly int RTPCMax = 100;

    private Collider mCollider;
    private Rigidbody mTarget;
    private Action<OnDisableNotifier> mOnDisableNotifierCallback;

    private void Awake()
    {
        mCollider = this.GetComponentWithAssert<Collider>();
        mOnDisableNotifierCallback = OnTargetDisabled;
        // Stays disabled until a target enters, so Update never runs with a null target.
        this.enabled = false;
    }

    private void OnDisable()
    {
        // Pausing keeps the current target, while any other disable drops it and resets the RTPC.
        if(Singleton<PauseController>.instance.IsPaused) { return; }
        SetTarget(null);
    }

    private void Update()
    {
        Bounds bounds = mCollider.bounds;
        float rtpcValue;

        Vector3 position = mTarget.position;

        rtpcValue = MoveMath.MapClamped(position.y, bounds.min.y, bounds.max.y, 0.0f, RTPCMax);

        AudioEngine.SetRTPCValue(AK.GAME_PARAMETERS.LEVEL_HEIGHT, rtpcValue, this.gameObject);
    }

    private void OnTriggerEnter(Collider other)
    {
        if(!other.gameObject.CompareTag(Tags.TagPlayer))
        {
            return;
        }

        if(mTarget)
        {
            // Already have a target
            return;
        }

        SetTarget(other.attachedRigidbody);
    }

    private void OnTriggerExit(Collider other)
    {
        if(!other.gameObject.CompareTag(Tags.TagPlayer))
        {
            return;
        }

        // Only the current target's exit clears it, and other Players leaving are ignored.
        if(mTarget.gameObject != other.gameObject)
        {
            return;
        }

        SetTarget(null);
    }

    private void SetTarget(Rigidbody target)
    {
        // Clearing first means switching targets never leaves a subscription on the old one.
        if(mTarget)
        {
            OnDisableNotifier onDisableNotifier = mTarget.GetComponentWithAssert<OnDisableNotifier>();
            onDisableNotifier.Unsubscribe(mOnDisableNotifierCallback);
            AkSoundEngine.ResetRTPCValue(AK.GAME_PARAMETERS.LEVEL_HEIGHT, this.gameObject);
            mTarget = null;

            //Disable so we only update the RTPC if something is in the trigger
            this.enabled = false;
        }

        if(target)
        {
            mTarget = target;

            // We need to be made aware if the target becomes disabled, so subscribe
            // to the game object's OnDisableNotifier - making doubly sure that
            // the subscribe works by checking that the Notifier actually exists
            OnDisableNotifier onDisableNotifier = mTarget.GetComponentWithAssert<OnDisableNotifier>();
            onDisableNotifier.Subscribe(mOnDisableNotifierCallback);

            // Enable ourselves, ready to start updating the RTPC
            this.enabled = true;
        }
    }

    private void OnTargetDisabled(OnDisableNotifier onDisableNotifier)
    {
        SetTarget(null);
    }
}
