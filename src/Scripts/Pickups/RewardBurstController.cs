/*
 * Spawns the rewards in a burst at the end of the frame in which the object is enabled, launching
 * each pickup in a random upward 3D direction, or a direction in the XY plane in 2D scenes.
 */
using System.Collections;
using UnityEngine;

public class RewardBurstController : RewardController {

    private void OnEnable() {

        // Re-enables caused by pausing do not spawn a second burst.
        if (Singleton<PauseController>.instance.IsPaused) {
            return;
        }

        StartCoroutine(SpawnOnNextFrame());
    }

    private IEnumerator SpawnOnNextFrame() {
        // Waiting for the end of the frame delays spawning until the rest of this frame's work has
        // run.
        yield return Yielders.EndOfFrame;
        SpawnReward();
    }

    protected override void ApplyRewardForce(BasePickup rewardPickup) {
        // Apply force
        rewardPickup.EnableGravity(true);
        
        rewardPickup.Rigidbody.AddForce(GetLaunchVelocity(), ForceMode.Impulse);
    }

    protected virtual Vector3 GetLaunchVelocity() {
        // The direction is normalised before scaling, so the speed is exactly RewardLaunchSpeed
        // until z is cleared.
        var launchVelocity = Random.insideUnitSphere.normalized * RewardLaunchSpeed;
        
        if (DestroyableMonoBehaviourSingleton<WorldInfo>.instance.IsScene2D) {
            // Clearing z after normalising makes the 2D speed less than RewardLaunchSpeed.
            launchVelocity.z = 0;
        }
        
        // Forces the vertical part upward. For example, -0.5 * 6 = -3, times 2.5 is -7.5, which
        // becomes 7.5.
        launchVelocity.y = Mathf.Abs(launchVelocity.y * RewardYLaunchMultiplier);

        return launchVelocity;
    }
}
