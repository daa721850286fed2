/*
 * Plays a repeating hint sound while the player's detector overlaps at least one secret hint
 * trigger. An enter event adds the trigger, subscribes to its disable notice and turns the
 * component on. Exit events, disable notices and reset remove entries, and the component turns off
 * once none remain, which stops Update. Update counts a delay down, posts the audio event when it
 * reaches zero and then restarts the delay at SecretHintPlayRate seconds.
 */
using System.Collections.Generic;
using AK.Wwise;
using JetBrains.Annotations;
using UnityEngine;

public class PlayerSecretHintDetector : MonoBehaviour, ITriggerEventReceiver<PlayerSecretHintDetectorTriggerEventSender, PlayerSecretHintDetector>, IResettable
{
    private const int mCurrentSecretHintTriggersInitialCapacity = 5;
    [UsedImplicitly]
    private List<SecretHintDetectionTrigger> mCurrentSecretHintTriggers = new List<SecretHintDetectionTrigger>(mCurrentSecretHintTriggersInitialCapacity);

    public SerialisedWwiseID AudioEventSecretHint;
    public float SecretHintPlayRate = 5f;
    /// <summary>
    /// Seconds left until the next hint sound.
    /// </summary>
    private float mNextSecretHintDelay;
    private PlayerSecretHintDetectorTriggerEventSender mSecretHintDetectorTrigger;
    private System.Action<OnDisableNotifier> mSecretOnDisabled;

    #region Unity Callbacks

    private void Awake()
    {
        mSecretHintDetectorTrigger = this.GetComponentWithAssert<PlayerSecretHintDetectorTriggerEventSender>();
        mSecretOnDisabled = SecretOnDisabled;
    }

    private void OnEnable()
    {
        // While paused, enabling keeps the pending delay. Otherwise the countdown restarts at
        // zero.
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        mNextSecretHintDelay = 0f;
    }

    private void Start()
    {
        DoReset();
    }

    private void Update()
    {
        MoveMath.CountdownToZero(ref mNextSecretHintDelay);

        // Example: with SecretHintPlayRate 5, a hint plays, then again after about 5 seconds of
        // enabled Update time.
        if (mNextSecretHintDelay == 0f)
        {
            AudioEngine.PostEvent(AudioEventSecretHint, gameObject);
            mNextSecretHintDelay = SecretHintPlayRate;
        }
    }
    #endregion

    #region ITriggerEventReceiver<PlayerSecretHintDetectorTriggerEventSender,PlayerSecretHintDetector> Callbacks

    public void OnTriggerEnterEvent(Collider collider, PlayerSecretHintDetectorTriggerEventSender sender)
    {
        var secretHint = collider.GetComponent<SecretHintDetectionTrigger>();

        if (!secretHint)
        {
            return;
        }

        // Every enter adds an entry, and an exit removes only the first matching one.
        mCurrentSecretHintTriggers.Add(secretHint);

        secretHint.OnDisableNotifier.Subscribe(mSecretOnDisabled);
        enabled = true;
    }

    public void OnTriggerExitEvent(Collider collider, PlayerSecretHintDetectorTriggerEventSender sender)
    {
        var secretHint = collider.GetComponent<SecretHintDetectionTrigger>();

        if (!secretHint)
        {
            return;
        }

        for (var i = 0; i < mCurrentSecretHintTriggers.Count; ++i)
        {
            if (mCurrentSecretHintTriggers[i] == secretHint)
            {
                RemoveSecret(i);
                return;
            }
        }
    }

    #endregion

    #region Helpers

    /// <summary>
    /// The entry is matched by its notifier, not by collider.
    /// </summary>
    private void SecretOnDisabled(OnDisableNotifier onDisableNotifier)
    {
        for (var i = 0; i < mCurrentSecretHintTriggers.Count; i++)
        {
            if (mCurrentSecretHintTriggers[i].OnDisableNotifier == onDisableNotifier)
            {
                RemoveSecret(i);
                return;
            }
        }
    }

    private void RemoveSecret(int index)
    {
        // The callback is unsubscribed before removal, so a removed trigger no longer reports
        // being disabled.
        mCurrentSecretHintTriggers[index].OnDisableNotifier.Unsubscribe(mSecretOnDisabled);
        mCurrentSecretHintTriggers.RemoveAt(index);

        if (mCurrentSecretHintTriggers.Count == 0)
        {
            enabled = false;
        }
    }

    #endregion

    #region Resetting

    public void DoReset()
    {
        // The sender's collider is switched off and all tracked triggers are cleared. Because
        // Start calls this, the detector begins with its collider off.
        mSecretHintDetectorTrigger.Collider.enabled = false;

        for (var i = mCurrentSecretHintTriggers.Count - 1; i >= 0; --i)
        {
            RemoveSecret(i);
        }

        enabled = false;
    }

    #endregion
}
