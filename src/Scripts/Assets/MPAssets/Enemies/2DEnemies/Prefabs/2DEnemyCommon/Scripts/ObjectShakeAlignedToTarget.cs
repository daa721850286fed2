/*
 * Shakes about the horizontal axis perpendicular to the direction toward the target, set after the
 * base OnEnable has loaded Params.
 */
using UnityEngine;

public class ObjectShakeAlignedToTarget : ObjectShake
{
    public TargetTracker Target;

    protected override void OnEnable()
    {
        base.OnEnable();

        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        Vector3 direction = Target.GetAsTransform().position - transform.position;
        direction.Normalize();
        direction.y = 0.0f;
        Vector3 shakePerpendicularDir = Vector3.Cross(direction, Vector3.up);

        SetShakeAxis(shakePerpendicularDir);
    }
}
