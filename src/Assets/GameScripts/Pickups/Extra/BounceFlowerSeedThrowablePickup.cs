/*
 * A thrown seed that, once its projectile stops, grows a pooled BounceFlower at the first contact
 * that faces up and is not on an ignored layer, then destroys the projectile. The latest collision
 * is remembered, so contact made before stopping is still checked when the stop happens. DoReset
 * clears both pieces of state.
 */
using UnityEngine;

public class BounceFlowerSeedThrowablePickup : SingleUseThrowablePickup
{
    public GameObject BounceFlower;
    public LayerMask GrowIgnoreLayerMask;
    public GameCamera GrowFX;

    private static readonly float GroundDotThreshold = 0.8f;
    private static readonly float VerticalOffset = 0.15f;

    private bool mReadyToGrow = false;
    private Collision mLastCollision = null;

    public override void DoReset()
    {
        base.DoReset();
        mReadyToGrow = false;
        mLastCollision = null;
    }

    protected override void OnProjectileStop()
    {
        EnableCollidersAndPhysics(false, true, true);
        // Only from this point can OnCollisionEnter grow the flower.
        mReadyToGrow = true;

        if (mLastCollision != null)
        {
            CheckGrow(mLastCollision);
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        mLastCollision = collision;

        if (!mReadyToGrow)
        {
            return;
        }

        CheckGrow(mLastCollision);
    }

    /// <summary>
    /// Contacts are checked in order, and the first one that qualifies wins, so at most one flower
    /// grows per check.
    /// </summary>
    void CheckGrow(Collision collision)
    {
        for (int i = 0; i < collision.contacts.Length; i++)
        {
            if (Layers.IsInLayerMask(collision.contacts[i].otherCollider.gameObject.layer, GrowIgnoreLayerMask))
            {
                continue;
            }

            if (IsConsideredGround(collision.contacts[i].GetHitSurfaceNormal()))
            {
                // The flower is placed 0.15 below the contact point, unrotated.
                DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(BounceFlower, collision.contacts[i].point - Vector3.up * VerticalOffset, Quaternion.identity);
                // Clearing the flag stops later collisions from growing another flower.
                mReadyToGrow = false;

                // Also kill the seed
                Projectile.DestroySelf();

                break;
            }
        }
    }

    bool IsConsideredGround(Vector3 normal)
    {
        // The normal counts as ground when its dot with up exceeds 0.8, within about 36.9 degrees
        // of vertical. A flat floor (1.0) passes; a 45 degree slope (about 0.707) fails.
        return Vector3.Dot(normal, Vector3.up) > GroundDotThreshold;
    }
}
