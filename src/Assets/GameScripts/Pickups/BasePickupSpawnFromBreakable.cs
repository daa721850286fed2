/*
 * Launches a pickup out of a broken object. InitSpawnable marks the pickup as non-restorable and
 * caches the tweener on its Dynamic object; it must run before SpawnFromBreakableObject. On break,
 * the Dynamic object is tweened away from the hit point and then shown with physics.
 */
using UnityEngine;

public class BasePickupSpawnFromBreakable : SpawnFromBreakable
{
    private BasePickup mBasePickup;
    private SimpleTweenerFixedUpdate mPickupTweener;

    [Tooltip("When ObjectToEnable is of type BasePickup, tween away from the hit point when broken")]
    public TweenParams PickupTweenParams = new TweenParams()
    {
        Mode = TweenMode.Once,
        Ease = ETweens.OutSine,
        Duration = 0.35f,
        StartDelay = 0,
        EndDelay = 0,
    };

    [Tooltip("The distance the spawned pickup will move from it's base position on spawning")]
    public float PickupTweenDistance = 1.5f;

    public override void InitSpawnable()
    {
        base.InitSpawnable();

        mBasePickup = this.GetComponentWithAssert<BasePickup>();
        mBasePickup.RegisterPreventSpawn();

        mPickupTweener = mBasePickup.Dynamic.GetComponentWithAssert<SimpleTweenerFixedUpdate>();
    }

    public override void SpawnFromBreakableObject(Vector3 hitPoint)
    {
        // The params are reapplied on every spawn so inspector edits to PickupTweenParams take
        // effect.
        mPickupTweener.Params = PickupTweenParams;

        // The direction runs from the hit point toward the pickup. If the two coincide, normalized
        // yields zero and the offset is zero.
        var direction = (mPickupTweener.transform.position - hitPoint).normalized;
        var pos = PickupTweenDistance * direction;

        // In 2D scenes the weaker axis of the offset is mirrored. For example, direction (0.8,
        // 0.6, 0) at distance 1.5 gives (1.2, 0.9, 0). Horizontal dominates, so y flips to give
        // (1.2, -0.9, 0).
        if (DestroyableMonoBehaviourSingleton<WorldInfo>.exists && DestroyableMonoBehaviourSingleton<WorldInfo>.instance.IsScene2D)
        {
            float horizontalComponent = Mathf.Abs(Vector3.Dot(Vector3.right, direction));
            float verticalComponent = Mathf.Abs(Vector3.Dot(Vector3.up, direction));

            if (horizontalComponent > verticalComponent)
            {
                pos.y = -pos.y;
            }
            else
            {
                pos.x = -pos.x;
            }
        }

        // Target receives the offset vector itself, of length PickupTweenDistance, not the hit
        // point plus that offset.
        mPickupTweener.Target = pos;
        mPickupTweener.enabled = true;

        // DoSpawn sets visibility first, and EnablePhysics then swaps the Dynamic object in for
        // Static.
        mBasePickup.DoSpawn();
        mBasePickup.EnablePhysics();
    }
}
