using UnityEngine;

public class PlayerMovableByGroundRigidbodyMover : MovableByGroundRigidbodyMover {

  private PlayerLogic mPlayerLogic;

  protected override void Awake() {
    base.Awake();
    mPlayerLogic = this.GetComponentWithAssert<PlayerLogic>();

    // SetEnabled is a no-op here, so these collider events are the only thing that turns this
    // mover on and off.
    mPlayerLogic.MyObjectEventDispatcher.Subscribe<PlayerColliderEnabledEvent>(OnPlayerColliderEnabledEvent);
    mPlayerLogic.MyObjectEventDispatcher.Subscribe<PlayerColliderDisabledEvent>(OnPlayerColliderDisabledEvent);
  }

  protected override void OnDestroy() {
    mPlayerLogic.MyObjectEventDispatcher.Unsubscribe<PlayerColliderEnabledEvent>(OnPlayerColliderEnabledEvent);
    mPlayerLogic.MyObjectEventDispatcher.Unsubscribe<PlayerColliderDisabledEvent>(OnPlayerColliderDisabledEvent);

    base.OnDestroy();
  }

  protected override void FixedUpdate() {
    // Ignore underwater so we don't glitch to platforms (priority is platforms > objects)
    // Note that the Mover in playerLogic handles this override so no velocity is applied to platforms
    //   (vs. simply not doing an update on the platform here, which has been done in the past)
    bool isSwimmingUnderwater = mPlayerLogic.MyPlayerAsk.IsSwimmingUnderwater();
    // While swimming underwater neither the base update nor the platform refresh runs, so the
    // player is not pulled onto platforms.
    if (!isSwimmingUnderwater) {
      if (HasGroundMover) {
        base.FixedUpdate();
      }
      else {
        // We should update this even if HasGroundMover is false
        // because our player can't "miss" our ground raycast
        mPlayerLogic.Ground.UpdatePlatform();
      }
    }
  }

  /// <summary>
  /// Left empty on purpose so the base class cannot toggle this component; the collider events
  /// below do it instead.
  /// </summary>
  protected override void SetEnabled(bool enable) {
    // MovableByGroundRigidbodyMover will only turn ourselves off and on
    // in SetEnabled, which I didn't want. We should handle this ourselves for now.
  }

  private void OnPlayerColliderEnabledEvent(PlayerColliderEnabledEvent eventParams) {
    enabled = true;
  }

  private void OnPlayerColliderDisabledEvent(PlayerColliderDisabledEvent eventParams) {
    // Dropped before disabling so no ground mover is kept while the player's collider is off.
    ClearGroundMover();
    enabled = false;
  }

}
