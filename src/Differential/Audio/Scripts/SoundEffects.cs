using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// Receives animation events and posts Wwise events on PlayOn, or on a pooled detached object
/// placed at this transform.
/// </summary>
[DisallowMultipleComponent]
public class SoundEffects : MonoBehaviour, IAnimationEventListener
{
    public DevBool IsPlaySoundEffectLogging;
    public DevBool IsEventNotRecentLogging;

    [Header("Optional override, will use this object if null")]
    public GameObject PlayOn;
    [FormerlySerializedAs("BaseSoundObject")]
    public GameObject DetachedSoundObject;

    [Tooltip("This defines the value of 'recent' so that AkEventNotRecent won't play events that were triggered more recently than this (in realtime).")]
    public float RecentDuration = 0.2f;

    private const int EventHistoryInitialCapacity = 2; // 2 as that should cover most cases expected from the footsteps I'm toying with
    private struct HistoricalEvent {public WwiseID EventID; public float TimeStampRealTime; public HistoricalEvent(WwiseID eventID, float timeStampRealTime) { EventID = eventID; TimeStampRealTime = timeStampRealTime; } }
    private List<HistoricalEvent> mEventHistory = new List<HistoricalEvent>(EventHistoryInitialCapacity);

    /// <summary>
    /// The ?? operator skips Unity's overloaded null check, so PlaySoundEffect tests PlayOn again
    /// before using it.
    /// </summary>
    private void Awake()
    {
        // Needed this null check because I had to add an entry to the prefab's inspector to test the detached function
        // and it seems that after the help function it set PlayOn to null
        PlayOn = PlayOn ?? this.gameObject;
    }

    private void Start()
    {
    }

    public void SetEnabled(bool enable)
    {
        this.enabled = enable;
    }

    public void PlaySoundEffect(WwiseID eventID, bool detached)
    {
        // Nothing plays while disabled, yet AkEventNotRecent still updates its history first.
        if (!this.enabled)
        {
            return;
        }

        if (IsPlaySoundEffectLogging)
        {
        }

        if (eventID.IsNull())
        {
            return;
        }

        GameObject goToPlayOn;
        if (detached)
        {
            // Detached sounds post on a pooled DetachedSoundObject given this transform's position
            // and rotation, not on PlayOn.
            goToPlayOn = DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(DetachedSoundObject, transform.position, transform.rotation).gameObject;
        }
        else
        {
            goToPlayOn = PlayOn ? PlayOn : this.gameObject;
        }

        AudioEngine.PostEvent(eventID, goToPlayOn);
    }


    // Animation load
    public void AkEvent(string eventName)
    {
        PlaySoundEffect(eventName, false);
    }

    // Animation load, playing on a detached instance of BaseAKGameObject
    public void AkEventDetached(string eventName)
    {
        PlaySoundEffect(eventName, true);
    }

    // This is similar to AkEvent, however it won't trigger the sound if has recently been played
    // eg [footsteps for stompiness]
    public void AkEventNotRecent(string eventName)
    {
        var eventID = new WwiseID(eventName);
        var currentTimeRT = Time.realtimeSinceStartup;
        // An event is recent if it last played after this point: at 10.0 s with RecentDuration
        // 0.2, a play at 9.9 s blocks and one at 9.8 s allows.
        float triggerableAfterRT = currentTimeRT - RecentDuration;

        // History holds one entry per event ID, so the first match decides and the loop returns.
        for (int historicalEventIndex = 0; historicalEventIndex < mEventHistory.Count; historicalEventIndex++)
        {
            var historicalEvent = mEventHistory[historicalEventIndex];
            if (historicalEvent.EventID.ID == eventID.ID)
            {
                // It's not recent
                if (mEventHistory[historicalEventIndex].TimeStampRealTime <= triggerableAfterRT)
                {
                    if (IsEventNotRecentLogging)
                    {
                    }

                    // Update the historical event's time
                    var updatedEvent = new HistoricalEvent(eventID, currentTimeRT);
                    // The timestamp moves only when the event plays, so blocked attempts do not
                    // extend the window.
                    mEventHistory[historicalEventIndex] = updatedEvent;

                    PlaySoundEffect(eventID, false);
                }
                // It's recent
                else
                {
                    if (IsEventNotRecentLogging)
                    {
                    }
                }

                return;
            }
        }

        // Failed to find anything in our history, so add it
        var newEvent = new HistoricalEvent(eventID, currentTimeRT);
        mEventHistory.Add(newEvent);

        PlaySoundEffect(eventID, false);

        if (IsEventNotRecentLogging)
        {
        }
    }
}
