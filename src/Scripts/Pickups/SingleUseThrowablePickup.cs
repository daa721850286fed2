/*
 * A throwable pickup that disables itself once its projectile stops.
 */
using UnityEngine;

public class SingleUseThrowablePickup : ThrowablePickup {
    protected override void OnProjectileStop() {
        base.OnProjectileStop();
        Disable();
    }
}
