/*
 * Tracks whether the player is inside an area and notifies subscribed observers on entry and exit.
 * Entry happens on the first player collider enter. The area then stores the player's
 * OnDisableNotifier, which is what IsPlayerInside checks, and enables itself. Exit always goes
 * through Deactivate, which is reached when the player's object is disabled, when this object goes
 * inactive, or when ShouldDeactivate returns true in FixedUpdate; the base class never returns
 * true there. Global events can suspend the notifier path, and the polled path is suspended from a
 * player kill until the fade-out ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TriggerArea : MonoBehaviour {
    public static Vector3 DefaultProximitySize = new Vector3(60.0f, 35.0f, 10.0f);
    public static Vector3 Default3DProximitySize = new Vector3(60.0f, 35.0f, 60.0f);
    public static Vector3 DefaultDirectionalSize = new Vector3(4.0f, 30.0f, 10.0f);

    public float LogicTimeOffset;
    /// <summary>
    /// Tracks raw collider overlap. This is separate from IsPlayerInside, which stays true after
    /// the player leaves the collider until Deactivate runs.
    /// </summary>
    public bool PlayerIsInTriggerCollider { get; private set; }
    public bool IsPlayerInside { get { return mOnDisableNotifier != null; } }

    private OnDisableNotifier mOnDisableNotifier;
    private System.Action<OnDisableNotifier> mOnTargetDisabledCallback;
    private bool mIgnoreOnDisableNotifer;
    private bool mDisableDeactivation;

    private static readonly int InitialListSize = 5;

    private List<ITriggerObserver> mObservers = new List<ITriggerObserver>(InitialListSize);

    protected virtual void Awake() {
        mOnTargetDisabledCallback = OnTargetDisabled;
        // Kept disabled, so FixedUpdate stays idle, until the player enters.
        enabled = false;
        EventDispatcher<TriggerAreaIgnoreOnDisableNotifierEvent>.Subscribe(OnTriggerAreaIgnoreOnDisableNotifierEvent);
        EventDispatcher<PlayerKilledEvent>.Subscribe(OnPlayerKilled);
        EventDispatcher<FadeOutEnd>.Subscribe(OnFadeOutEnd);
    }

    private void OnDisable() {
        if (Singleton<PauseController>.instance.IsPaused) {
            return;
        }

        // Deactivates only when the whole object has gone inactive; switching off just the
        // component, as Deactivate does, does not count.
        if (IsPlayerInside && !gameObject.activeInHierarchy) {
            Deactivate();
        }
        PlayerIsInTriggerCollider = false;
    }

    private void OnDestroy() {
        EventDispatcher<TriggerAreaIgnoreOnDisableNotifierEvent>.Unsubscribe(OnTriggerAreaIgnoreOnDisableNotifierEvent);
        EventDispatcher<PlayerKilledEvent>.Unsubscribe(OnPlayerKilled);
        EventDispatcher<FadeOutEnd>.Unsubscribe(OnFadeOutEnd);
    }

    private void FixedUpdate() {
        CheckTriggerExit();
    }

    public virtual bool ShouldDeactivate() {
        return false;
    }

    public void Subscribe(ITriggerObserver triggerAreaObserver) {
        if (!mObservers.Contains(triggerAreaObserver)) {
            mObservers.Add(triggerAreaObserver);
        }
    }

    public void Unsubscribe(ITriggerObserver triggerAreaObserver, bool immediate) {
        if (immediate) {
            mObservers.Remove(triggerAreaObserver);
        } else {
            UnsubscribeDelayed(triggerAreaObserver);
        }
    }

    protected virtual void OnTriggerEnter(Collider other) {
        if (!other.CompareTag(Tags.TagPlayer)) {
            return;
        }
        PlayerIsInTriggerCollider = true;

        // A second enter while the player is inside only updates the collider flag, so observers
        // hear each entry once.
        if (IsPlayerInside) {
            return;
        }

        // Observers run before the notifier is stored, so IsPlayerInside is still false during
        // their callbacks.
        for (int i = 0; i < mObservers.Count; ++i) {
            mObservers[i].OnTriggerAreaEnter();
        }
        mOnDisableNotifier = other.attachedRigidbody.GetComponentWithAssert<OnDisableNotifier>();
        mOnDisableNotifier.Subscribe(mOnTargetDisabledCallback);
        enabled = true;
    }

    private void OnTriggerExit(Collider other) {
        if (!other.CompareTag(Tags.TagPlayer)) {
            return;
        }

        PlayerIsInTriggerCollider = false;
    }

    private void OnTargetDisabled(OnDisableNotifier onDisableNotifier) {
        PlayerIsInTriggerCollider = false;
        if (!mIgnoreOnDisableNotifer) {
            Deactivate();
        }
    }

    private void CheckTriggerExit() {
        if (!mDisableDeactivation && ShouldDeactivate()) {
            Deactivate();
        }
    }

    private void Deactivate() {
        for (int i = 0; i < mObservers.Count; ++i) {
            mObservers[i].OnTriggerAreaExit();
        }
        if (mOnDisableNotifier) {
            mOnDisableNotifier.Unsubscribe(mOnTargetDisabledCallback);
            mOnDisableNotifier = null;
        }
        enabled = false;
    }

    public void UnsubscribeDelayed(ITriggerObserver triggerAreaObserver) {
        // Removal waits one frame, so an observer can unsubscribe from inside its own enter or
        // exit callback without mObservers changing during the loop that called it.
        StartCoroutine(UnsubscribeDelayedCoroutine(triggerAreaObserver));
    }

    private IEnumerator UnsubscribeDelayedCoroutine(ITriggerObserver triggerAreaObserver) {
        yield return null;
        mObservers.Remove(triggerAreaObserver);
    }

    private void OnTriggerAreaIgnoreOnDisableNotifierEvent(TriggerAreaIgnoreOnDisableNotifierEvent ev) {
        mIgnoreOnDisableNotifer = ev.Ignore;
    }

    private void OnPlayerKilled(PlayerKilledEvent ev) {
        mDisableDeactivation = true;
    }

    private void OnFadeOutEnd(FadeOutEnd ev) {
        mDisableDeactivation = false;
    }
}

/// <summary>
/// Dispatched on an object's event dispatcher by TriggerAreaObserver when its area is entered or
/// left.
/// </summary>
public class TriggerAreaEnterEvent : EventParams {
}

public class TriggerAreaExitEvent : EventParams {
}

public class TriggerLightAreaEnterEvent : EventParams {
}

public class TriggerLightAreaExitEvent : EventParams {
}

public class TriggerAreaIgnoreOnDisableNotifierEvent : EventParams {
    public bool Ignore;
}
