/*
 * A burst whose rewards are launched toward a TargetTracker, each turned by a random angle, and
 * spawned offset toward the target.
 */
using UnityEngine;

public class RewardBurstTowardsTarget : RewardBurstController {
    public TargetTracker Target;
    public float OffsetTowardsTarget;
    public float AngleRandomization = 20;

    protected override Vector3 GetLaunchVelocity() {
        Vector3 directionToTarget = Target.GetAsTransform().position - transform.position;
        directionToTarget.Normalize();

        // The angle is drawn from [-AngleRandomization, AngleRandomization] and passed to Rotate
        // with the up vector (0, 1, 0).
        Vector3 launchVelocity = directionToTarget.Rotate(new Vector3(0,1), Random.Range(-1f * AngleRandomization, AngleRandomization)) * RewardLaunchSpeed;
        
        // As in the base class, the vertical part is made non-negative and scaled.
        launchVelocity.y = Mathf.Abs(launchVelocity.y * RewardYLaunchMultiplier);
        return launchVelocity;
    }

    protected override Vector3 GetInitPosition() {
        Vector3 directionToTarget = Target.GetAsTransform().position - transform.position;
        directionToTarget.Normalize();
        // Moves the spawn point OffsetTowardsTarget units along the normalised direction to the
        // target.
        return base.GetInitPosition() + directionToTarget * OffsetTowardsTarget;
    }
}
