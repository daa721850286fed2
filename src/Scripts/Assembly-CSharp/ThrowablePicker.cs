/*
 * Collects throwable pickups whose trigger colliders overlap this object's collider and hands them
 * to a sight-based item tracker, which picks the highlighted one. The component starts disabled.
 * Enabling it switches on the collider and the tracker and subscribes to restart and teleport
 * events, and disabling reverses that. Entries are cleared on disable, destroy, game restart and
 * teleport, so the tracker does not keep pickups from an earlier position or session.
 */
using System;

using UnityEngine;

public class ThrowablePicker : MonoBehaviour {
    [NonSerialized]
    public PlayerSightItemTracker<ThrowablePickup> ItemTrackerBehaviour;

    private Collider mCollider;

    private void Awake() {
        ItemTrackerBehaviour = this.GetComponentWithAssert<PlayerSightItemTracker<ThrowablePickup>>();
        mCollider = this.GetComponentWithAssert<Collider>();
        // Starts off, so detection runs only after some caller enables the component.
        enabled = false;
    }

    private void OnEnable() {
        // Enable and disable callbacks are ignored while paused, so pausing keeps the collider,
        // the tracker and the tracked items as they were.
        if (Singleton<PauseController>.instance.IsPaused) {
            return;
        }

        mCollider.enabled = true;
        ItemTrackerBehaviour.enabled = true;
        EventDispatcher<GameRestartEvent>.Subscribe(new EventDispatcher<GameRestartEvent>.EventCallback(OnGameRestart));
        EventDispatcher<PlayerTeleportedEvent>.Subscribe(new EventDispatcher<PlayerTeleportedEvent>.EventCallback(OnPlayerTeleported));
    }

    private void OnDisable() {
        if (Singleton<PauseController>.instance.IsPaused) {
            return;
        }

        // Items are cleared while the tracker is still enabled, before both the tracker and the
        // collider are turned off.
        ClearItems();
        mCollider.enabled = false;
        ItemTrackerBehaviour.enabled = false;
        EventDispatcher<GameRestartEvent>.Unsubscribe(new EventDispatcher<GameRestartEvent>.EventCallback(OnGameRestart));
        EventDispatcher<PlayerTeleportedEvent>.Unsubscribe(new EventDispatcher<PlayerTeleportedEvent>.EventCallback(OnPlayerTeleported));
    }

    private void OnDestroy() {
        ClearItems();
        EventDispatcher<GameRestartEvent>.Unsubscribe(new EventDispatcher<GameRestartEvent>.EventCallback(OnGameRestart));
        EventDispatcher<PlayerTeleportedEvent>.Unsubscribe(new EventDispatcher<PlayerTeleportedEvent>.EventCallback(OnPlayerTeleported));
    }

    private void OnGameRestart(GameRestartEvent ev) {
        ClearItems();
    }

    private void OnPlayerTeleported(PlayerTeleportedEvent ev) {
        ClearItems();
    }

    public PlayerSightItemTracker<ThrowablePickup>.TrackedItem? FindHighlightedItem() {
        return ItemTrackerBehaviour.FindHighlightedItem();
    }

    public void AddItem(ThrowablePickup item) {
        ItemTrackerBehaviour.AddItem(item);
    }

    public void RemoveItem(ThrowablePickup item) {
        ItemTrackerBehaviour.RemoveItem(item);
    }

    private void ClearItems() {
        ItemTrackerBehaviour.ClearItems();
    }

    private void OnTriggerEnter(Collider other) {
        // Only trigger colliders tagged as throwable count. The pickup is reached through their
        // ThrowableTrigger, whose Owner is the ThrowablePickup found in its parents.
        if (other.CompareTag(Tags.TagThrowable) && other.isTrigger) {
            ThrowableTrigger pickupItemTrigger = other.GetComponent<ThrowableTrigger>();
            if (pickupItemTrigger) {
                AddItem(pickupItemTrigger.Owner);
            }
        }
    }

    private void OnTriggerExit(Collider other) {
        if (other.CompareTag(Tags.TagThrowable) && other.isTrigger) {
            ThrowableTrigger pickupItemTrigger = other.GetComponent<ThrowableTrigger>();
            if (pickupItemTrigger) {
                RemoveItem(pickupItemTrigger.Owner);
            }
        }
    }
}
