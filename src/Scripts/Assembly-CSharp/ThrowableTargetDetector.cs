/*
 * Attack detector for aiming throws: each attackable collider added, removed or cleared through
 * these overrides is mirrored into a sight item tracker, which chooses the highlighted target. It
 * starts disabled. Enabling it turns on its collider, its tracker and its restart and teleport
 * subscriptions, and disabling reverses them; both paths are skipped while the game is paused.
 * Detected items are cleared on enable, disable, destroy, restart and teleport.
 */
using System;

using UnityEngine;

public class ThrowableTargetDetector : AttackDetector {
    [NonSerialized]
    public PlayerSightItemTracker<AttackableCollider> ItemTrackerBehaviour;

    private Collider mCollider;

    public override void Awake() {
        base.Awake();
        ItemTrackerBehaviour = this.GetComponentWithAssert<PlayerSightItemTracker<AttackableCollider>>();
        mCollider = this.GetComponentWithAssert<Collider>();
        enabled = false;
    }

    private void OnEnable() {
        if (Singleton<PauseController>.instance.IsPaused) {
            return;
        }

        // Clearing before the collider is switched on means detection starts from an empty set
        // rather than from whatever was seen when the component was last disabled.
        ClearDetectedItems();
        mCollider.enabled = true;
        ItemTrackerBehaviour.enabled = true;
        EventDispatcher<GameRestartEvent>.Subscribe(new EventDispatcher<GameRestartEvent>.EventCallback(OnGameRestart));
        EventDispatcher<PlayerTeleportedEvent>.Subscribe(new EventDispatcher<PlayerTeleportedEvent>.EventCallback(OnPlayerTeleported));
    }

    private void OnDisable() {
        if (Singleton<PauseController>.instance.IsPaused) {
            return;
        }

        ItemTrackerBehaviour.enabled = false;
        mCollider.enabled = false;
        ClearDetectedItems();
        EventDispatcher<GameRestartEvent>.Unsubscribe(new EventDispatcher<GameRestartEvent>.EventCallback(OnGameRestart));
        EventDispatcher<PlayerTeleportedEvent>.Unsubscribe(new EventDispatcher<PlayerTeleportedEvent>.EventCallback(OnPlayerTeleported));
    }

    private void OnDestroy() {
        ClearDetectedItems();
        EventDispatcher<GameRestartEvent>.Unsubscribe(new EventDispatcher<GameRestartEvent>.EventCallback(OnGameRestart));
        EventDispatcher<PlayerTeleportedEvent>.Unsubscribe(new EventDispatcher<PlayerTeleportedEvent>.EventCallback(OnPlayerTeleported));
    }

    private void OnGameRestart(GameRestartEvent ev) {
        ClearDetectedItems();
    }

    private void OnPlayerTeleported(PlayerTeleportedEvent ev) {
        ClearDetectedItems();
    }

    public PlayerSightItemTracker<AttackableCollider>.TrackedItem? FindHighlightedItem() {
        return ItemTrackerBehaviour.FindHighlightedItem();
    }

    /// <summary>
    /// Each override calls the base first and then the tracker, so the two sets change together on
    /// every add, remove and clear.
    /// </summary>
    protected override void ClearDetectedItems() {
        base.ClearDetectedItems();
        ItemTrackerBehaviour.ClearItems();
    }

    protected override void AddDetectedItem(AttackableCollider item) {
        base.AddDetectedItem(item);
        ItemTrackerBehaviour.AddItem(item);
    }

    protected override void RemoveDetectedItem(AttackableCollider item) {
        base.RemoveDetectedItem(item);
        ItemTrackerBehaviour.RemoveItem(item);
    }
}
